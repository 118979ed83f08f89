/*
 * Serializable record placing a keyed map sprite at position, with a second offPosition.
 */
using System;
using UnityEngine;
using Lanretor.AssetLocation;

[Serializable]
public class MapSpriteInstance {
	public string key;
	public Vector3 position;
	public Vector3 offPosition;
}
