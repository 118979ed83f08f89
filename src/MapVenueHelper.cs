/*
 * Editor helper that writes this venue object's scene layout into the map asset entry for its
 * value. It saves the sprite asset location, the "label" child's position, the venue's own
 * position, and up to two fog instances. Each fog instance takes its position from a named child
 * and its off position from a matching target child.
 */
using UnityEngine;
using Lanretor.AssetLocation;
using Lanretor.AssetLoader;

public class MapVenueHelper : MonoBehaviour {

	public MapAssetList mapAssets;
	public int value;

	public void SaveVenue() {

		Transform labelTransform = transform.Find("label");

		MapVenueData mapVenueData = mapAssets.DataForKey(this.value);
		// Stores this object's name and its current sprite's name as the asset location.
		mapVenueData.spriteDetail = new AssetLocation(gameObject.name, GetComponent<SpriteRenderer>().sprite.name);
		mapVenueData.labelPos = labelTransform.position;
		mapVenueData.position = transform.position;
		// Clearing first makes a repeated save replace the fog entries instead of adding them
		// again.
		mapVenueData.instances.Clear();

		MapSpriteInstance fogInstance = AddMapSpriteInstance("map_fog", "map_fog_target");
		if (fogInstance != null) {
			mapVenueData.instances.Add(fogInstance);
		}

		fogInstance = AddMapSpriteInstance("map_fog_small", "map_fog_small_target");
		if (fogInstance != null) {
			mapVenueData.instances.Add(fogInstance);
		}

	}

	public MapSpriteInstance AddMapSpriteInstance(string childName, string targetName) {

		// Returns null when the fog child is missing, so the caller skips it. When the fog child
		// exists, the target child is looked up as well.
		Transform fogTransform = transform.Find(childName);
		if (fogTransform != null) {
			MapSpriteInstance instance = new MapSpriteInstance();
			instance.position = fogTransform.position;
			instance.key = fogTransform.name;
			Transform fogTargetTransform = transform.Find(targetName);
			instance.offPosition = fogTargetTransform.position;
			return instance;
		}
		return null;
	}
}
