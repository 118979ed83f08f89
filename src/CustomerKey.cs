/*
 * Holds the strings identifying a customer: a race key and an optional preset key.
 */
using UnityEngine;

public class CustomerKey {
    public string raceKey;
    public string presetKey;

    public CustomerKey(string raceKey, string presetKey = null)
    {
        this.raceKey = raceKey;
        this.presetKey = presetKey;
    }
}
