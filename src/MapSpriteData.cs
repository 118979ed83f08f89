/*
 * Serializable pair linking a string key to an AssetLocation for a map sprite.
 */
using System;
using UnityEngine;
using Lanretor.AssetLocation;

[Serializable]
public class MapSpriteData {
	public string key;
	public AssetLocation sprite;
}
