/*
 * Turns dispenser upgrade levels into concrete parameters. DispenserLevelList carries four levels.
 * DispenserParameterBlueprint maps each level to a value through its UpgradeString fields and
 * copies its fixed costs and particle position. DispenserParameters compares field by field.
 * DispenserList serves blueprints by index and forwards level lists to one DispenserBlueprint.
 */
using System;
using System.Collections;
using UnityEngine;

public struct DispenserLevelList {
	public int qualityLevel;	// PRICE
	public int capacityLevel;	// CAPACITY
	public int restockRateLevel;	// RESTOCK TIME
	public int fillRateLevel;	// FILL TIME
	
	/// <summary>
	/// Arguments follow field order: quality, capacity, restock rate, fill rate.
	/// </summary>
	public DispenserLevelList(int quality, int capacity, int restockRate, int fillRate) {
		this.qualityLevel = quality;
		this.capacityLevel = capacity;
		this.restockRateLevel = restockRate;
		this.fillRateLevel = fillRate;
	}
}

public class DispenserList : ScriptableObject {

	[SerializeField] private DispenserBlueprint blueprint;
	[SerializeField] private DispenserParameterBlueprint[] dispensers;
	private Hashtable dispenserTable;
	
	void OnEnable() {
		dispenserTable = new Hashtable();
	}
	
	public DispenserDetail DispenserDetailForLevel(DispenserLevelList levelList) {
		// Every level list goes to the one serialized blueprint, whichever dispenser it came from.
		return blueprint.DetailForLevel(levelList);
	}
			
	public DispenserParameterBlueprint BlueprintForIndex(int index) {
		// Zero-based index into the serialized array.
		return dispensers[index];
	}
}

[Serializable]
public class DispenserParameterBlueprint { 
	public short fillKey;
	public UpgradeString price;
	public UpgradeString restockRate;
	public UpgradeString capacity;
	public UpgradeString fillRate;
	public Vector3 particlePosition;
	public float discardCost;
	public float refillCost;
	public float patienceRefill;
		
	public DispenserParameters ParametersForLevelList(DispenserLevelList levelList) {
		// The quality level drives price, and capacity alone is read as an int.
		return new DispenserParameters() {
			fillKey = fillKey,
			price = price.GetFloatForLevel(levelList.qualityLevel),
			restockRate = restockRate.GetFloatForLevel(levelList.restockRateLevel),
			capacity = capacity.GetIntForLevel(levelList.capacityLevel),
			fillRate = fillRate.GetFloatForLevel(levelList.fillRateLevel),
			discardCost = this.discardCost,
			refillCost = this.refillCost,
			patienceRefill = this.patienceRefill,
			particlePosition = this.particlePosition
		};
	}

}

[Serializable]
public class DispenserParameters {
	public short fillKey;
	public float price;
	public float restockRate;
	public int capacity;
	public float fillRate;
	public float discardCost;
	public float refillCost;
	public float patienceRefill;
	public Vector3 particlePosition;

	public static bool operator ==(DispenserParameters a, DispenserParameters b) {
		// The same reference, including both null, counts as equal.
		if(System.Object.ReferenceEquals(a, b)) {
			return true;
		}
		
		// Casting to object compares references, so the null test does not call this operator
		// again.
		if(((object)a == null) || ((object)b == null)) {
			return false;
		}
		
		// Floats use exact equality, while Unity's Vector3 equality treats very close positions as
		// equal.
		return a.fillKey == b.fillKey && 
			a.price == b.price &&
			a.restockRate == b.restockRate &&
			a.capacity == b.capacity &&
			a.fillRate == b.fillRate &&
			a.discardCost == b.discardCost &&
			a.refillCost == b.refillCost &&
			a.patienceRefill == b.patienceRefill &&
			a.particlePosition == b.particlePosition;
	}
	
	public static bool operator !=(DispenserParameters a, DispenserParameters b) {
		return !(a == b);
	}
}
