/*
 * Indexes snack details by key on enable, calling each detail's OnStart first. Random and indexed
 * access treat only the first availableSnacks entries of the array as unlocked, while keyed lookup
 * ignores that count.
 */
using UnityEngine;
using System.Collections;
using Lanretor.AssetLoader;

public class SnackList : ScriptableObject {
    // MARK: Properties
    [SerializeField] private SnackDetail[] snackDetails;
    private Hashtable snackTable;

    private int availableSnacks = 0;

    // MARK: Startup
    void OnEnable()
    {
        snackTable = new Hashtable();
        foreach (SnackDetail detail in snackDetails)
        {
            detail.OnStart();
            // A repeated key makes Hashtable.Add throw.
            snackTable.Add(detail.key, detail);
        }
    }

    // MARK: Accessors
    public SnackDetail SnackDetailForKey(string key)
    {
        if (snackTable.ContainsKey(key))
            return (SnackDetail)snackTable[key];
        else
            return null;
    }

    public SnackDetail RandomSnackDetail()
    {
        if (this.availableSnacks > 0)
        {
            // The upper bound is exclusive, so rand runs from 0 to availableSnacks - 1.
            int rand = Random.Range(0, this.availableSnacks);
            return this.snackDetails[rand];
        }
        else
        {
            return null; // should never happen
        }
    }

    public SnackDetail SnackDetailForIndex(int index)
    {
        // Only the upper bound is checked, so a negative index throws.
        if (index < this.availableSnacks)
            return this.snackDetails[index];
        else
            return null;
    }

    // MARK: Mutation
    public void SetAvailableSnacks(int available)
    {
        this.availableSnacks = available;
    }

    /// <summary>
    /// A count of zero means every snack is locked.
    /// </summary>
    public bool AreSnacksLocked()
    {
        return this.availableSnacks == 0;
    }
}
