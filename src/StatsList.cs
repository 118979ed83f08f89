/*
 * Returns the serialized category array itself and finds a category's label by key, giving null
 * when no key matches.
 */
using UnityEngine;

public class StatsList : ScriptableObject
{
    [SerializeField] private StatsCategory[] statsList;

    public StatsCategory[] GetCategoryList()
    {
        return statsList;
    }

    public string GetLabelForKey(string key)
    {
        foreach (StatsCategory category in statsList)
        {
            if (category.key == key)
                return category.label;
        }
        return null;
    }
}
