/*
 * Serialized configuration for one venue: its assets, cost and the day-based tables that drive
 * customer generation. Each lookup by day scans its array in order and uses the first entry whose
 * day range contains the day, or returns 0 when none does. Count lookups add 1 to the index picked
 * by a weighted random choice. Customer picks return the key of a weighted random entry.
 */
using UnityEngine;
using Lanretor.AssetLocation;

[System.Serializable]
public class VenueData  {
    public int index;
    public string name;
    public AssetLocation thumbnail;
    public AssetLocation background;
    public int cost;
    public CupSize maxCupSize;
    public AudioClip music;
    public int emblemBonus;

    public BoostCost boostCost;

    public VenueGoal[] venueGoals;

    public CustomerChance[] customerChance;
    public CustomerChance[] specialCustomerChance;

    public OrderProgression[] ordersPerCustomer;
    public OrderProgression[] componentsPerOrder;

    public RangeSpecificIntRange[] totalComponents;

    public RangeSpecificFloatRange[] arrivalRates;
    public OrderProgression[] customersPerArrival;

    public BossOrderSet bossOrderSet;

	private int totalChance;
	/// <summary>
	/// The weights are the entries' chance values in array order, and the index that
	/// Balance.WeightedRandomizer returns selects the key.
	/// </summary>
	public string GetRandomCustomer()
	{
		int[] chances = new int[customerChance.Length];
		for(int i = 0; i < chances.Length; i++)
		{
			chances[i] = customerChance[i].chance;
		}
		
		int itemIndex = Balance.WeightedRandomizer(chances);
		return customerChance[itemIndex].key;
	}

    public string GetRandomSpecialCustomer() {
        int[] chances = new int[specialCustomerChance.Length];
        for(int i = 0; i < chances.Length; i++) {
            chances[i] = specialCustomerChance[i].chance;
        }

        int itemIndex = Balance.WeightedRandomizer(chances);
        return specialCustomerChance[itemIndex].key;
    }

    /// <summary>
    /// An entry matches when startDay ≤ day ≤ endDay, or, when endDay is below startDay, for any
    /// day from startDay on with no upper limit. Picking index 0 of the preference list means one
    /// order. The same range rule and +1 apply to the component and customers-per-arrival lookups.
    /// </summary>
    public int GetOrderCount(int day) {
        foreach(OrderProgression orderProgression in ordersPerCustomer) {
            if(day >= orderProgression.startDay && day <= orderProgression.endDay) {
                return Balance.WeightedRandomizer(orderProgression.chance.GetPreferenceList()) + 1;
            } else if(day >= orderProgression.startDay && orderProgression.endDay < orderProgression.startDay) {
                return Balance.WeightedRandomizer(orderProgression.chance.GetPreferenceList()) + 1;
            }
        }
        return 0;
    }

    public int GetComponentCount(int day) {
        foreach(OrderProgression orderProgression in componentsPerOrder) {
            if(day >= orderProgression.startDay && day <= orderProgression.endDay) {
                return Balance.WeightedRandomizer(orderProgression.chance.GetPreferenceList()) + 1;
            } else if(day >= orderProgression.startDay && orderProgression.endDay < orderProgression.startDay) {
                return Balance.WeightedRandomizer(orderProgression.chance.GetPreferenceList()) + 1;
            }
        }
        return 0;
    }

    public int GetMinComponentsForDay(int day) {
        foreach(RangeSpecificIntRange componentRange in totalComponents) {
            if(day >= componentRange.startDay && day <= componentRange.endDay) {
                return componentRange.min;
            } else if(day >= componentRange.startDay && componentRange.endDay < componentRange.startDay) {
                return componentRange.min;
            }
        }
        return 0;
    }

    public int GetMaxComponentsForDay(int day) {
        foreach(RangeSpecificIntRange componentRange in totalComponents) {
            if(day >= componentRange.startDay && day <= componentRange.endDay) {
                return componentRange.max;
            } else if(day >= componentRange.startDay && componentRange.endDay < componentRange.startDay) {
                return componentRange.max;
            }
        }
        return 0;
    }

    /// <summary>
    /// UnityEngine.Random.Range with float arguments can return any value from min to max,
    /// including both ends.
    /// </summary>
    public float GetArrivalRateForDay(int day) {
        foreach(RangeSpecificFloatRange arrivalRate in arrivalRates) {
            if(day >= arrivalRate.startDay && day <= arrivalRate.endDay) {
                return UnityEngine.Random.Range(arrivalRate.min, arrivalRate.max);
            } else if(day >= arrivalRate.startDay && arrivalRate.endDay < arrivalRate.startDay) {
                return UnityEngine.Random.Range(arrivalRate.min, arrivalRate.max);
            }
        }
        return 0;
    }

    /// <summary>
    /// Returns the midpoint of the matching range: a min of 2 and a max of 4 give 3.
    /// </summary>
    public float GetAverageArrivalRate(int day) {
        foreach(RangeSpecificFloatRange arrivalRate in arrivalRates) {
            if(day >= arrivalRate.startDay && day <= arrivalRate.endDay) {
                return (arrivalRate.min + arrivalRate.max) / 2f;
            } else if(day >= arrivalRate.startDay && arrivalRate.endDay < arrivalRate.startDay) {
                return (arrivalRate.min + arrivalRate.max) / 2f;
            }
        }
        return 0;
    }

    public int GetCustomersPerArrival(int day) {
        foreach(OrderProgression orderProgression in customersPerArrival) {
            if(day >= orderProgression.startDay && day <= orderProgression.endDay) {
                return Balance.WeightedRandomizer(orderProgression.chance.GetPreferenceList()) + 1;
            } else if(day >= orderProgression.startDay && orderProgression.endDay < orderProgression.startDay) {
                return Balance.WeightedRandomizer(orderProgression.chance.GetPreferenceList()) + 1;
            }
        }
        return 0;
    }

    /// <summary>
    /// Integer division steps the boss level every ten days, and the result is capped at 5. Day 9
    /// gives 10/10 - 1 = 0, day 58 gives 5 - 1 = 4, and day 70 gives 6, capped to 5. Days 0 to 8
    /// give -1, and that value is passed on unchanged to every table.
    /// </summary>
    public BossOrder GetBossOrderForDay(int day) {
        int level = (day+1)/10 - 1;
        level = Mathf.Min(level, 5);
        BossOrder order = new BossOrder();
        order.potions = bossOrderSet.potions.GetIntForLevel(level);
    	order.layers = bossOrderSet.layers.GetIntForLevel(level);
    	order.maxEssences = bossOrderSet.maxEssences.GetIntForLevel(level);
    	order.maxAddOns = bossOrderSet.maxAddOns.GetIntForLevel(level);
    	order.snacks = bossOrderSet.snacks.GetIntForLevel(level);
    	return order;
    }
}

/// <summary>
/// One venue goal: a condition key with the amount required to meet it, plus the text shown for it.
/// </summary>
[System.Serializable]
public class VenueGoal {
    public string key;
    public string description;
    public string conditionKey;
    public float amountRequired;
}
