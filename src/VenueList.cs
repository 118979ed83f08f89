/*
 * Holds the serialized venues and reads them by index. Most getters take the current venue and its
 * day count from PlayerData and pass the day to that venue's per-day method. No index is
 * range-checked, so an index outside the array throws.
 */
using UnityEngine;

public class VenueList : ScriptableObject
{
    // MARK: Properties
    [SerializeField] private VenueData[] venueList;

    // MARK: Accessors
    public VenueData GetVenueForIndex(int index)
    {
        return this.venueList[index];
    }

    public VenueData[] GetVenueList()
    {
        // Returns the array itself, so changes made by the caller change the asset's data.
        return this.venueList;
    }

    public VenueData GetCurrentVenue()
    {
        return this.venueList[PlayerData.Instance.GetCurrentVenue()];
    }

    /// <summary>
    /// special chooses between the venue's special customer pool and its regular pool.
    /// </summary>
    public string GetRandomCustomerForVenue(int index, bool special)
    {
        if (special)
        {
            return this.venueList[index].GetRandomSpecialCustomer();
        }
        else
        {
            return this.venueList[index].GetRandomCustomer();
        }
    }

    public int GetOrdersPerCustomer()
    {
        // Both indices are read fresh on every call, so results follow PlayerData without any
        // caching.
        int venue_index = PlayerData.Instance.GetCurrentVenue();
        int day_index = PlayerData.Instance.GetDaysForCurrentVenue();

        return this.venueList[venue_index].GetOrderCount(day_index);
    }

    public int GetComponentsPerOrder()
    {
        int venue_index = PlayerData.Instance.GetCurrentVenue();
        int day_index = PlayerData.Instance.GetDaysForCurrentVenue();

        return this.venueList[venue_index].GetComponentCount(day_index);
    }

    /// <summary>
    /// The minimum and maximum come from separate per-day methods on the venue, and nothing here
    /// checks that min is not above max.
    /// </summary>
    public int GetMinComponents()
    {
        int venue_index = PlayerData.Instance.GetCurrentVenue();
        int day_index = PlayerData.Instance.GetDaysForCurrentVenue();

        return this.venueList[venue_index].GetMinComponentsForDay(day_index);
    }

    public int GetMaxComponents()
    {
        int venue_index = PlayerData.Instance.GetCurrentVenue();
        int day_index = PlayerData.Instance.GetDaysForCurrentVenue();

        return this.venueList[venue_index].GetMaxComponentsForDay(day_index);
    }

    public float GetArrivalRate()
    {
        int venue_index = PlayerData.Instance.GetCurrentVenue();
        int day_index = PlayerData.Instance.GetDaysForCurrentVenue();

        return this.venueList[venue_index].GetArrivalRateForDay(day_index);
    }

    public float GetAverageArrivalRate()
    {
        int venue_index = PlayerData.Instance.GetCurrentVenue();
        int day_index = PlayerData.Instance.GetDaysForCurrentVenue();

        return this.venueList[venue_index].GetAverageArrivalRate(day_index);
    }

    public int GetCustomersPerArrival()
    {
        int venue_index = PlayerData.Instance.GetCurrentVenue();
        int day_index = PlayerData.Instance.GetDaysForCurrentVenue();

        return this.venueList[venue_index].GetCustomersPerArrival(day_index);
    }

    public BossOrder GetBossOrder()
    {
        int venue_index = PlayerData.Instance.GetCurrentVenue();
        int day_index = PlayerData.Instance.GetDaysForCurrentVenue();

        return this.venueList[venue_index].GetBossOrderForDay(day_index);
    }
}
