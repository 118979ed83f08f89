/*
 * Indexes customer blueprints by key on enable and returns customer data from the blueprint for a
 * race key, either a named preset or a random one.
 */
using System.Collections;
using UnityEngine;

public class CustomerList : ScriptableObject {
    public CustomerBlueprint[] customerBlueprintList;
    private Hashtable customerBlueprintTable;

    void OnEnable() {
        customerBlueprintTable = new Hashtable();

        foreach(CustomerBlueprint blueprint in customerBlueprintList) {
            customerBlueprintTable.Add(blueprint.key, blueprint);
        }
    }

    public CustomerData GetCustomerPreset(CustomerKey key) {
        // A null or empty preset key falls through to a random pick; in both branches the race key
        // must be in the table.
        if(key.presetKey != null && key.presetKey != string.Empty) {
            return ((CustomerBlueprint)customerBlueprintTable[key.raceKey]).CustomerDataWithPresetKey(key.presetKey);
        } else {
            return ((CustomerBlueprint)customerBlueprintTable[key.raceKey]).RandomCustomerData();
        }
    }
}
