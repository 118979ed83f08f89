/*
 * Holds the serialized recipe fills, each keyed by a short bitmask built from the components 1, 2,
 * 4, 8 and 16, and builds random orders from them. OnEnable indexes every recipe by FillValue.
 * SetAvailableFills must then run before RandomFill or GetAvailableDispensers, because both read
 * the unlocked list it stores and RandomFill looks up its result in the table it builds.
 * RandomFill makes weighted picks and narrows the candidate fills after each pick. It uses
 * RemoveIncompatibleFills to do the narrowing and AdjustPreferenceList to zero the weights of
 * components that no candidate can still contain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PotionMasterList : ScriptableObject
{
    // MARK: Properties
    [SerializeField] private Fill[] recipes;
    private Hashtable recipeTable;

    private List<Fill> availableFills;
    private Hashtable availableFillTable;
    private List<short> unlockedFills;

    [SerializeField] private Fill badFill;


    // MARK: Startup
    void OnEnable()
    {
        recipeTable = new Hashtable();
        // Hashtable.Add throws on a repeated key, so every FillValue in recipes must be unique.
        foreach (Fill fill in recipes)
            recipeTable.Add(fill.FillValue, fill);
    }

    // MARK: Accessors
    public Fill FillForKey(short key)
    {
        // The Hashtable indexer returns null for a missing key instead of throwing, which is how
        // unknown keys reach the badFill fallback.
        Fill fill = (Fill) recipeTable[key];
        if (fill != null)
            return fill;
        else
            return badFill;
    }

    public FillExtended RandomFill(int complexity, int[] preferenceList, bool[] addOnsTaken)
    {
        FillExtended returnFill = new FillExtended();

        // Slots 0–4 weight the components 1, 2, 4, 8 and 16, and slots 5–7 weight condiment,
        // garnish and rune. The add-on slots start at zero, so the first pick is always a fill
        // component. preferenceList needs at least five entries.
        int[] shadowList = new int[8];
        for (int i = 0; i < 5; i++) shadowList[i] = preferenceList[i];
        for (int j = 0; j < 3; j++) shadowList[j+5] = 0;

        // Some fills are inaccessable without the right dispenser, fix second list if this is so
        List<short> availableFills = new List<short>();
        for (int i = 0; i < this.unlockedFills.Count; i++)
        {
            availableFills.Add(this.unlockedFills[i]);
        }
        // Components 4, 8 and 16 get weight zero when that single-component value is not unlocked;
        // 1 and 2 are not checked here.
        if (!availableFills.Contains(4)) shadowList[2] = 0;
        if (!availableFills.Contains(8)) shadowList[3] = 0;
        if (!availableFills.Contains(16)) shadowList[4] = 0;

        short[] fillComponents = new short[5] { 1, 2, 4, 8, 16 } ;
        short returnFillValue = 0;
        for (int n = 0; n < complexity; n++)
        {
            // From the second pick on, each add-on not already taken gets weight 20, so with
            // complexity 1 no add-on can be chosen. addOnsTaken needs at least three entries.
            if (n == 1)
            {
                // ignore addOns we have already provided
                for (int i = 0; i < 3; i++)
                {
                    if (addOnsTaken[i] == false) shadowList[i + 5] = 20;
                }
            }

            // Indices below 5 choose a fill component; 5, 6 and 7 choose an add-on.
            int nextItem = Balance.WeightedRandomizer(shadowList);

            if (nextItem < 5)
            {
                short fillComponent = fillComponents[nextItem];
                // Example: picking index 2 (component 4) keeps candidates such as 4, 5 or 12,
                // which contain bit 4, and drops 1 or 2.
                availableFills = RemoveIncompatibleFills(availableFills, fillComponent);
                shadowList = AdjustPreferenceList(shadowList, availableFills);

                // The slot is zeroed after AdjustPreferenceList, so the same component cannot be
                // drawn twice.
                shadowList[nextItem] = 0; // No repetitions
                returnFillValue = (short) (returnFillValue | fillComponent);

                // The loop ends early once one candidate remains or when every weight, add-ons
                // included, is zero.
                if (availableFills.Count == 1) break;
                if (CheckPrefListIfEmpty(shadowList)) break;
            }
            else if (nextItem == 5)
            {
                returnFill.condiment = true;
            }
            else if (nextItem == 6)
            {
                returnFill.garnish = true;
            }
            else if (nextItem == 7)
            {
                returnFill.rune = true;
            }
        }
        // Combined bits, e.g. 1|4 = 5, that are no unlocked fill give the first unlocked fill holding
        // them all.
        if (!availableFills.Contains(returnFillValue) && availableFills.Count > 0) returnFillValue = availableFills[0];
        // If returnFillValue is not a key of availableFillTable, the indexer yields null and
        // returnFill.fill is null.
        returnFill.fill = (Fill) availableFillTable[returnFillValue];
        return returnFill;
    }

    /// <summary>
    /// Keeps only the values that contain every bit of preferred. It returns a new list and leaves
    /// the input unchanged.
    /// </summary>
    public List<short> RemoveIncompatibleFills(List<short> availableList, short preferred)
    {
        List<short> adjustedList = new List<short>();

        foreach (short fillValue in availableList)
        {
            if ((fillValue & preferred) == preferred)
                adjustedList.Add(fillValue);
        }

        return adjustedList;
    }

    /// <summary>
    /// Zeroes a component's weight when no value in availableList contains that bit. For example,
    /// with the list {5}, the weights for 2, 8 and 16 become zero. It writes into the passed array
    /// and returns that same array, leaving slots 5–7 untouched.
    /// </summary>
    public int[] AdjustPreferenceList(int[] preferenceList, List<short> availableList)
    {
        short[] fillComponents = new short[5] { 1, 2, 4, 8, 16 };

        for (int i = 0; i < fillComponents.Length; i++)
        {
            bool remove = true;
            for (int j = 0; j < availableList.Count; j++)
            {
                if ((fillComponents[i] & availableList[j]) == fillComponents[i])
                {
                    remove = false;
                    break;
                }
            }

            if (remove == true) preferenceList[i] = 0;
        }
        return preferenceList;
    }

    /// <summary>
    /// Returns true for an array that is empty or all zero.
    /// </summary>
    public bool CheckPrefListIfEmpty(int[] prefList)
    {
        foreach (int weight in prefList)
        {
            if (weight > 0)
            {
                return false;
            }
        }
        return true;
    }

    // Mark: Mutators
    public void SetAvailableFills(List<short> availableList)
    {
        // Stores the caller's list reference, not a copy, so later changes to that list are seen
        // by RandomFill and GetAvailableDispensers.
        this.unlockedFills = availableList;
        this.availableFills = new List<Fill>();

        foreach (short component in availableList)
        {
            // Every key must exist in recipeTable. A missing key adds null, and reading FillValue
            // on that null in the next loop throws; repeated keys make Add throw.
            this.availableFills.Add((Fill)recipeTable[component]);
        }
        this.availableFillTable = new Hashtable();
        foreach (Fill item in this.availableFills)
        {
            this.availableFillTable.Add(item.FillValue, item);
        }
    }

    /// <summary>
    /// Counts how many of the five single-component values are unlocked. Combined values such as 3
    /// are not counted.
    /// </summary>
    public int GetAvailableDispensers()
    {
        int amount = 0;
        if (this.unlockedFills.Contains(1)) amount++;
        if (this.unlockedFills.Contains(2)) amount++;
        if (this.unlockedFills.Contains(4)) amount++;
        if (this.unlockedFills.Contains(8)) amount++;
        if (this.unlockedFills.Contains(16)) amount++;
        return amount;
    }
}
