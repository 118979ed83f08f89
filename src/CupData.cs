/*
 * Tracks the contents of one cup being prepared. Each fill, add-on or rune appended through the
 * Add methods is also added into running totals for price, patience and discard cost, so those
 * totals only match the lists when contents go through these methods. The CanAdd overloads check
 * uniqueness before an add. Equals compares two cups by size and contents, and Clone gives an
 * independent copy of the lists.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class CupData {
	public CupSize cupSize;
	public int fillLevel;
	public List<Fill> fills;
	public List<AddOnData> addOns;
    public List<RuneData> runes;
	public float price;
	public float patience;
	public float discardCost;

	public CupData(CupSize size) {
		
		this.cupSize = size;
		this.fills = new List<Fill>();
		this.addOns = new List<AddOnData>();
        this.runes = new List<RuneData>();
		this.price = 0.0f;
		this.patience = 0.0f;
		this.discardCost = 0.0f;
	}

	public void AddFill (Fill fill) {
		this.fills.Add(fill);
		this.price += fill.fillPrice;
		this.patience += fill.patienceRefill;
		this.discardCost += fill.discardCost;
	}

	public void AddAddOn(AddOnData data) {
        this.addOns.Add(data);
		this.price += data.price;
		this.patience += data.patienceRefill;
		this.discardCost += data.discardCost;
	}

    /// <summary>
    /// Runes add to price and patience only; discard cost is unchanged.
    /// </summary>
    public void AddRune(RuneData data) {
        this.runes.Add(data);
		this.price += data.Price;
		this.patience += data.Patience;
    }

    /// <summary>
    /// Allows at most one add-on per AddOnType; an empty cup accepts any add-on.
    /// </summary>
    public bool CanAdd(AddOnData data) {
        foreach (AddOnData addOn in this.addOns) {
            if (addOn.type == data.type) {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Runes are unique by Key, not by type.
    /// </summary>
    public bool CanAdd(RuneData newRune) {
        foreach (RuneData rune in this.runes) {
            if (rune.Key == newRune.Key) {
                return false;
            }
        }
        return true;
    }

	/// <summary>
	/// True as soon as anything has been put in the cup, runes included.
	/// </summary>
	public bool IsCleanable() {
		return (this.fills.Count > 0 || this.addOns.Count > 0 || this.runes.Count > 0);
	}

	public void Empty() {
		this.fills.Clear();
		this.addOns.Clear();
	}

	/// <summary>
	/// Counts must match first, which also keeps the inner loops within the other cup's lists.
	/// Fills must match in the same order, while add-ons and runes match by index in any order; for
	/// example, add-ons with indices [2,5] equal [5,2]. Each item only needs some match in the
	/// other cup, so [2,2] against [2,5] also passes.
	/// </summary>
	public bool Equals(CupData other) {
		if (this.cupSize == other.cupSize && this.fills.Count == other.fills.Count && this.addOns.Count == other.addOns.Count && this.runes.Count == other.runes.Count) {
			
			int fillsMatch = 0;
			for (int i = 0; i < this.fills.Count; i++) {
				// Fills are compared with ==, which is reference equality unless Fill defines the
				// operator.
				if (this.fills[i] == other.fills[i]){
					fillsMatch++;
				}
			}

			int addOnsMatch = 0;
			for (int i = 0; i < this.addOns.Count; i++) { 
                for (int j = 0; j < this.addOns.Count; j++) {
				    if (this.addOns[i].index == other.addOns[j].index) {
					    addOnsMatch++;
                        break;
                    }
			    }
            }

            int runesMatch = 0;
            for (int i = 0; i < this.runes.Count; i++) {
                for (int j = 0; j < this.runes.Count; j++) {
                    if (this.runes[i].Index == other.runes[j].Index) {
                        runesMatch++;
                        break;
                    }
                }
            }
            if (fillsMatch == this.fills.Count && addOnsMatch == this.addOns.Count && runesMatch == this.runes.Count) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// New lists are made, so adding to the clone leaves this cup's lists untouched, but the
	/// AddOnData entries are shared by reference.
	/// </summary>
	public CupData Clone() {
        CupData clone = new CupData(this.cupSize);
        clone.cupSize = this.cupSize;
        clone.fillLevel = this.fillLevel;
        clone.fills = new List<Fill>(this.fills);
        clone.addOns = new List<AddOnData>(this.addOns);
        clone.runes = new List<RuneData>(this.runes);
        clone.price = this.price;
        clone.patience = this.patience;
        clone.discardCost = this.discardCost;
        return clone;
    }
}
