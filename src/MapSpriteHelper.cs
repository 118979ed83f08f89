/*
 * Editor helper for map sprites. OnValidate sets each child's z to a tenth of its y, so sprites
 * lower on screen get a smaller z. SaveAssets appends one instance record per child to the map
 * asset list.
 */
using UnityEngine;
using Lanretor.AssetLocation;
using Lanretor.AssetLoader;

public class MapSpriteHelper : MonoBehaviour {

	public MapAssetList mapAssets;

	public void SaveAssets() {
		foreach (Transform child in transform) {
			Vector3 position = child.transform.position;
			MapSpriteInstance instance = new MapSpriteInstance();
			instance.key = gameObject.name;
			instance.position = position;
			this.mapAssets.instances.Add(instance);
		}
	}

	void OnValidate() {
		foreach(Transform child in transform){
			Vector3 position = child.transform.position;
			// For example, y = 4 gives z = 0.4.
			position.z = position.y * 0.1F;
			child.transform.position = position;
		}
	}
}
