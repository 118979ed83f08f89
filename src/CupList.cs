/*
 * Groups serialized cup details by size when enabled and resolves each cup's condiment keys into
 * fill data, so a random cup of a size can be picked or spawned from a template. RandomCupDetail
 * and RandomCup read the size table that OnEnable builds. UpdateCondimentFill edits only the
 * serialized list, so its changes reach the tables at the next OnEnable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]

public class CupList : ScriptableObject, IFrameLoad {
	[SerializeField] private List<CupDetail> cupDetails;
	private Hashtable cupsDetailsTable;
	[SerializeField] private List<CondimentFillData> condimentFills;
	private Hashtable condimentFillsTable;
	[SerializeField] private GameObject cupTemplate;
	
	public CupDetail RandomCupDetail(CupSize size) {
		List<CupDetail> cupForSizeList = (List<CupDetail>)cupsDetailsTable[size];
		// Expects at least one cup registered for the size; Range's upper bound is exclusive, so
		// any entry in the list can be chosen.
		CupDetail randomCup = cupForSizeList[UnityEngine.Random.Range(0, cupForSizeList.Count)];
		return randomCup;
	}
	
	public ServingCup RandomCup(CupSize size) {
		// Clones the template and sets a random detail on its ServingCup component, making the
		// same pick as RandomCupDetail.
		GameObject cupObject = Instantiate(cupTemplate.gameObject);
		ServingCup cup = cupObject.GetComponent<ServingCup>();
		List<CupDetail> cupForSizeList = (List<CupDetail>)cupsDetailsTable[size];
		CupDetail randomCup = cupForSizeList[UnityEngine.Random.Range(0, cupForSizeList.Count)];
		cup.SetCupDetail(randomCup);
		return cup;
	}
	
	void OnEnable() {
		condimentFillsTable = new Hashtable();

		foreach(CondimentFillData fill in condimentFills) {
			// The first fill with a given key wins; later duplicates are skipped rather than
			// thrown on.
			if(!condimentFillsTable.ContainsKey(fill.key)) {
				condimentFillsTable.Add(fill.key, fill);
			}
		}
		
		cupsDetailsTable = new Hashtable();
		
		foreach(CupDetail detail in cupDetails) {
			// Cleared first so re-enabling does not append the fills a second time; a key absent
			// from the fill table adds null.
			detail.condimentFillTables.Clear();
			
			foreach(string fillKey in detail.condimentKeys) {
				CondimentFillData fill = (CondimentFillData)condimentFillsTable[fillKey];
				detail.condimentFillTables.Add(fill);
			}
			
			CupSize index = detail.cupSize;
			
			if(!cupsDetailsTable.ContainsKey(index)) {
				List<CupDetail> cupList = new List<CupDetail>();
				cupsDetailsTable.Add(index, cupList);
			}
			
			List<CupDetail> typedList = (List<CupDetail>)cupsDetailsTable[index];
			typedList.Add(detail);
		}
	}
	
	public void UpdateCondimentFill(CondimentFillData data) {
		if(data != null) {
			for(int i=0; i<condimentFills.Count; i++) {
				CondimentFillData candidateData = condimentFills[i];
				// Replaces the entry with a matching key in place, otherwise appends; null data is
				// ignored.
				if(candidateData.key == data.key) {
					condimentFills[i] = data;
					return;
				}
			}

			condimentFills.Add(data);
		}
	}

	public List<string> AssetsToLoad() {
		List<string> results = new List<string>();

		foreach(CupDetail cup in cupDetails) {
			// Two bundle names are added per cup, and duplicates are kept.
			results.Add(cup.thumbnailLocation.assetBundleName);
			results.Add(cup.assetsLocation.assetBundleName);
		}

		return results;
	}
}
