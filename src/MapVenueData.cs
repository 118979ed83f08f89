/*
 * Serializable map venue record: its value, keys, sprite, placement, collider and its own sprite
 * instances.
 */
using System;
using UnityEngine;
using Lanretor.AssetLocation;
using System.Collections.Generic;

[Serializable]
public class MapVenueData {
	public int venueValue;
	public string unlockKey;
	public string venueLockKey;
	public AssetLocation spriteDetail;
	public Vector3 position;
	public Vector3 labelPos;
	public Vector2 colliderSize;
	public Vector2 colliderOffset;
	public List<MapSpriteInstance> instances;
	
	public MapVenueData() {
		// Starts with an empty list, so venues created at runtime can take instances without a
		// null check.
		instances = new List<MapSpriteInstance>();
	}
}
