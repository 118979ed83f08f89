/*
 * Keeps upgrade groups and categories in serialized lists and indexes both by key in OnEnable.
 * GroupForKey and CategoryForKey read those tables, while EditGroupForKey scans the list directly.
 * Groups added through AddGroup go into the list only, so the table does not see them until
 * OnEnable runs again. A category maps a one-based index to a collection of group names.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Lanretor.AssetLocation;
using UnityEngine;

[ExecuteInEditMode]
public class VenueUpgradeList : ScriptableObject
{
    // MARK: Properties

    [SerializeField] private List<VenueUpgradeGroup> upgradeGroups;
    private Hashtable groupsTable;
	
    [SerializeField] private List<VenueUpgradeCategory> categories;
    private Hashtable categoriesTable;

    // MARK: Accessors
    public VenueUpgradeGroup EditGroupForKey(string key)
    {
        // The linear search also finds groups added after OnEnable built groupsTable.
        foreach (VenueUpgradeGroup group in this.upgradeGroups)
        {
            if (group.upgradeKey == key)
                return group;
        }
        return null;
    }

    public void AddGroup(VenueUpgradeGroup group)
    {
        this.upgradeGroups.Add(group);
    }

    void OnEnable()
    {
        // Repeated category keys or upgrade keys make Hashtable.Add throw.
        this.categoriesTable = new Hashtable();
        foreach (VenueUpgradeCategory category in this.categories)
            this.categoriesTable.Add(category.key, category);

        this.groupsTable = new Hashtable();
        foreach (VenueUpgradeGroup group in this.upgradeGroups)
            this.groupsTable.Add(group.upgradeKey, group);
    }
    
    public VenueUpgradeCategory CategoryForKey(string key)
    {
        if (this.categoriesTable.ContainsKey(key))
            return (VenueUpgradeCategory) this.categoriesTable[key];
        else
            return null;
    }

    public VenueUpgradeGroup GroupForKey(string key)
    {
        if (this.groupsTable.ContainsKey(key))
            return (VenueUpgradeGroup) this.groupsTable[key];
        else
            return null;
    }
}

[Serializable]
[ExecuteInEditMode]
public class VenueUpgradeGroup : BundleLocation
{
    public string upgradeKey;
    public List<VenueUpgradeItem> items;

    /// <summary>
    /// The items list starts empty, so AddItem works on a newly constructed group.
    /// </summary>
    public VenueUpgradeGroup()
    {
        this.items = new List<VenueUpgradeItem>();
    }
    public void AddItem(VenueUpgradeItem item)
    {
        this.items.Add(item);
    }
}

[Serializable]
[ExecuteInEditMode]
public class VenueUpgradeItem
{
    public string assetName;
    public Vector3 position;
    public Vector3 rotation;
    public Vector3 scale;
    public int drawOrder;
}

[Serializable]
[ExecuteInEditMode]
public class VenueUpgradeCategory
{
    public string key;
    [SerializeField] private List<VenueGroupCollection> groups;

    public VenueGroupCollection CollectionForIndex(int index)
    {
        // The index is one-based, so index 1 returns the first collection and index 0 throws
        // ArgumentOutOfRangeException.
        return this.groups[index - 1];
    }
}

[Serializable]
[ExecuteInEditMode]
public class VenueGroupCollection
{ 
    public List<string> groupNames;
}
