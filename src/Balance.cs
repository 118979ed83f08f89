/*
 * Holds game-wide tuning constants and static helpers for a weighted random pick, a random split
 * of a sum, and the total days completed across unlocked venues.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanretor.Touch;
using UnityEngine;
using UnityEngine.Purchasing;

public class Balance
{
    // constants
    public const string gameVersion = "1.2";

    public const float origMaxTime = 60f;

    public const float cleaningTime = 0.5f;

    public const float drinkOrderChance = 0.8f;
    public const float boosterOrderChance = 0.35f;

    public const float addCondimentChance = 0.4f;
    public const float addGarnishChance = 0.4f;
    public const float addRuneChance = 0.2f;

    public const int daysToUnlockNextVenue = 30;

    public const float maxPatienceToAdd = 10f;
    public const float maxBoosterPatience = 5f;

    /// <summary>
    /// BoosterMaker compares quantities against boosterAmountHalf and boosterAmountNearEmpty to
    /// choose the gem sprite.
    /// </summary>
    public const int boosterAmountFull = 200;
    public const int boosterAmountHalf = 100;
    public const int boosterAmountNearEmpty = 10;

    public const int availableVenues = 2; // HARDCODED;

    // helper functions
    public static int WeightedRandomizer(int[] weights)
    {
        // Picks an index with probability proportional to its weight by counting a draw from
        // Random.Range(0, total) down through the weights, skipping zero entries. For example,
        // weights [2, 0, 3] send draws 0 and 1 to index 0 and draws 2 to 4 to index 2. It expects
        // a non-empty array.
        int total = 0;
        foreach (int weight in weights)
            total += weight;

        int randomized = UnityEngine.Random.Range(0, total);

        int index = 0;
        int currentWeight = weights[index];

        while (randomized >= 0)
        {
            while (currentWeight == 0)
            {
                index++;
                if (index < weights.Length)
                    currentWeight = weights[index];
                else
                {
                    currentWeight = weights[0];
                    break;
                }
            }

            randomized--;
            currentWeight--;
        }

        return index;
    }

    public static int[] SequenceGenerator(int sum, int length, int max, bool allowZero)
    {
        // Walks the slots at random. A slot below max gets a unit on half of its visits, and the
        // walk moves on half the time, wrapping at the end.
        List<int> returnValue = new List<int>(new int[length]);
        var index = 0;

        // If sum cannot fit, every slot is set to max and the total falls short of sum.
        if (sum > length * max)
        {
            for (int i = 0; i < length; i++)
            {
                returnValue[i] = max;
            }
            return returnValue.ToArray();
        }

        // Without zeros, each slot is first seeded with 1; for example, sum 5 and length 3 start
        // at [1, 1, 1] with 2 left to place.
        if (!allowZero)
        {
            for (int i = 0; i < length; i++)
            {
                returnValue[i]++;
                sum--;
            }
        }

        while (sum > 0)
        {
            if (returnValue[index] < max)
            {
                if (UnityEngine.Random.Range(0f, 1f) < 0.5f)
                {
                    returnValue[index]++;
                    sum--;
                }
            }

            if (UnityEngine.Random.Range(0f, 1f) < 0.5f)
                index++;
            if (index == length)
                index = 0;
        }

        // With zeros allowed, empty slots are removed, so the result can be shorter than length.
        if (allowZero)
            returnValue.RemoveAll(i => i == 0);

        return returnValue.ToArray();
    }

    public static int CountDaysCompleted()
    {
        int count = 0;
        // Adds VENUE0_DAYS, VENUE1_DAYS and so on for each unlocked venue; for example, 2 unlocked
        // venues sum the first two keys.
        int maxVenue = PlayerData.Instance.LevelForKey("VENUES_UNLOCKED");

        for (int i = 0; i < maxVenue; i++)
        {
            count += PlayerData.Instance.LevelForKey("VENUE" + i + "_DAYS");
        }

        return count;
    }

}
