/*
 * Applies player-data changes when level conditions are met and returns whether any condition
 * fired during this pass.
 */
using System;
using UnityEngine;

public class UnlockList : ScriptableObject
{
    [SerializeField] private UnlockCondition[] unlocks;

    public bool CheckUnlocks()
    {
        bool didUnlock = false;

        foreach (UnlockCondition unlockCondition in this.unlocks)
        {
            ConditionPair condition = unlockCondition.conditionPair;

            // When both keys are set, the rule fires while the condition key's level is at least
            // condition.level and the isUnlockedKey level is still 0. It keeps firing on every
            // call until that level becomes nonzero. An empty condition key paired with a nonempty
            // isUnlockedKey matches neither branch.
            if (condition.key != String.Empty && unlockCondition.isUnlockedKey != String.Empty)
            {
                if (PlayerData.Instance.LevelForKey(condition.key) >= condition.level && PlayerData.Instance.LevelForKey(unlockCondition.isUnlockedKey) == 0)
                {
                    didUnlock = true;
                    foreach (ConditionPair pair in unlockCondition.unlocks)  // Someones unlock key pair for this new feature is set on an unlock level
                    {
                        // Increase adds pair.level to the key's value, and any other type sets the
                        // value to pair.level.
                        if (pair.type == UnlockType.Increase)
                        {
                            PlayerData.Instance.IncrementKey(pair.key, pair.level);
                        }
                        else
                        {
                            PlayerData.Instance.SetKeyValue(pair.key, pair.level);
                        }
                    }
                }
            } 
            else if (unlockCondition.isUnlockedKey == String.Empty && PlayerData.Instance.LevelForKey(condition.key) == condition.level)
            {
                // Without an isUnlockedKey, the rule fires only when the level equals
                // condition.level exactly, and it fires again on every call while the level stays
                // there. Its pairs are always set, whatever their type.
                didUnlock = true;
                foreach (ConditionPair pair in unlockCondition.unlocks)  // Someones unlock key pair for this new feature is set on an unlock level
                {
                    PlayerData.Instance.SetKeyValue(pair.key, pair.level);
                }
            }
        }

        return didUnlock;

    }
}

[Serializable]
public class UnlockCondition
{
    public ConditionPair conditionPair;
    public string isUnlockedKey;
    public ConditionPair[] unlocks;
}

[Serializable]
public class ConditionPair
{
    public string key;
    public int level;
    /// <summary>
    /// Pairs default to setting the value rather than increasing it.
    /// </summary>
    public UnlockType type = UnlockType.Set;
}
