/*
 * Maps a 1-based mixing cup level to its data.
 */
using UnityEngine;
using System.Collections.Generic;
using Lanretor.AssetLocation;

public class MixingCupList : ScriptableObject {
    [SerializeField] private List<MixingCupData> mixingCups;

    public MixingCupData DataForLevel(int level) {
        int index = level - 1;

        // Level 0 or a level past the end of the list returns null instead of throwing.
        if(index < 0 || index >= mixingCups.Count) {
            return null;
        }

        return mixingCups[index];
    }
}
