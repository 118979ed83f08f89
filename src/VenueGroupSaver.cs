/*
 * Runs in the editor too. It writes each child SpriteRenderer's sprite name, local transform and
 * sorting order into the upgrade list group named after this object, creating the group if it is
 * missing and replacing its items.
 */
using UnityEngine;

[ExecuteInEditMode]
public class VenueGroupSaver : MonoBehaviour {
	
	string groupName;

	public string bundlename;

	public VenueUpgradeList upgradeList;

	public void SaveToGroup()
	{
		groupName = this.name;
		
		if (upgradeList == null) {
			Debug.Log("upgrade list not found");
			return;
		}
		
		VenueUpgradeGroup group = upgradeList.EditGroupForKey(groupName);
		if (group == null) {
			group = new VenueUpgradeGroup();
			upgradeList.AddGroup(group);
		}
		group.upgradeKey = groupName;

		group.assetBundleName = bundlename;
		// Old items are cleared so a resave reflects only the current children.
		group.items.Clear();

		SpriteRenderer[] renderers = this.gameObject.GetComponentsInChildren<SpriteRenderer>();
		
		foreach(SpriteRenderer renderer in renderers) {
			VenueUpgradeItem item = new VenueUpgradeItem();
			item.assetName = renderer.sprite.name;
			
			item.position = renderer.transform.localPosition;
			item.rotation = renderer.transform.localRotation.eulerAngles;
			item.scale = renderer.transform.localScale;
			item.drawOrder = renderer.sortingOrder;
			
			group.AddItem(item);
		}
	}
}
