/*
 * Indexes customer presets, color sets and voice sets by key when enabled, and its lookups return
 * null on a missing key. Each CustomerPreset builds randomized sprite data by drawing one key from
 * each of its part arrays and resolving it through the sprite assets and preset list held by the
 * GameManager singleton. It then draws cloth, hair and skin colors from its color set. Voices are
 * found in steps: the preset, then a random voice key from it, then the voice set.
 */
using System;
using System.Collections;
using UnityEngine;

public class CustomerPresetList : ScriptableObject {
	public CustomerPreset[] customerPresetList;
	private Hashtable customerPresetTable;
	public CustomerColors[] customerColorList;
	private Hashtable customerColorTable;

	public CustomerVoices[] customerVoicesList;
	private Hashtable customerVoicesTable;

	void OnEnable() {
		customerPresetTable = new Hashtable();

		foreach(CustomerPreset detail in customerPresetList) {
			// Add throws on duplicate keys, so keys must be unique within each list.
			customerPresetTable.Add(detail.key, detail);
		}

		customerColorTable = new Hashtable();

		foreach(CustomerColors detail in customerColorList) {
			customerColorTable.Add(detail.key, detail);
		}

		customerVoicesTable = new Hashtable();

		foreach(CustomerVoices detail in customerVoicesList) {
			customerVoicesTable.Add(detail.key, detail);
		}
	}

	public CustomerSpriteData GetCustomerPreset(string key) {
		if(customerPresetTable.ContainsKey(key)) {
			CustomerPreset preset = (CustomerPreset)customerPresetTable[key];
			return preset.RandomSpriteData();
		}

		return null;
	}

	public CustomerColors GetCustomerColor(string key) {
		if(customerColorTable.ContainsKey(key)) {
			return (CustomerColors)customerColorTable[key];
		}

		return null;
	}

	public CustomerVoices GetCustomerVoices(string presetKey) {
		CustomerPreset preset;
		string voiceSetKey;

		if(customerPresetTable.ContainsKey(presetKey)) {
			preset = (CustomerPreset)customerPresetTable[presetKey];
			// A missing preset yields null before any voice key is drawn; a drawn key absent from
			// the voice table also yields null.
			voiceSetKey = preset.RandomVoiceKey();
		} else {
			return null;
		}

		if(customerVoicesTable.ContainsKey(voiceSetKey)) {
			return (CustomerVoices)customerVoicesTable[voiceSetKey];
		}

		return null;
	}
}

[Serializable]
public class CustomerPreset {
	public string key;
	public string[] outfitKey;
    public string[] headgearKey;
    public string[] headKey;
    public string[] hairKey;
    public string[] bodyKey;
    public string[] earKey;
    public string[] mouthKey;
    public string[] eyesKey;
    public string colorKey;
    public CustomerSpritePositions positions;
	public string[] voiceKeys;

	public CustomerSpriteData RandomSpriteData() {
		CustomerSpriteData spriteData = new CustomerSpriteData();

		// A part array that is null or empty gives a null key, which the sprite lookup turns into
		// a null asset instead of throwing.
		spriteData.outfitAsset = Inutil.Singleton<GameManager>.Instance.spriteAssets.FindOutfitWithKey(GetRandomString(outfitKey));
		spriteData.bodyAsset = Inutil.Singleton<GameManager>.Instance.spriteAssets.FindBodyWithKey(GetRandomString(bodyKey));
		spriteData.earsAsset = Inutil.Singleton<GameManager>.Instance.spriteAssets.FindEarsWithKey(GetRandomString(earKey));
		spriteData.headAsset = Inutil.Singleton<GameManager>.Instance.spriteAssets.FindHeadWithKey(GetRandomString(headKey));

        string hairKey = GetRandomString(this.hairKey);
        spriteData.hairAsset = Inutil.Singleton<GameManager>.Instance.spriteAssets.FindHairWithKey(hairKey);

        Debug.Log("GETTING RANDOM SPRITE: " + spriteData.hairAsset + " HK: " + hairKey);

        spriteData.headgearAsset = Inutil.Singleton<GameManager>.Instance.spriteAssets.FindHeadgearWithKey(GetRandomString(headgearKey));
		spriteData.eyesAsset = Inutil.Singleton<GameManager>.Instance.spriteAssets.FindEyesWithKey(GetRandomString(eyesKey));
		spriteData.mouthAsset = Inutil.Singleton<GameManager>.Instance.spriteAssets.FindMouthWithKey(GetRandomString(mouthKey));

		// The color key must name an existing color set, since its arrays are read directly below.
		CustomerColors colors = Inutil.Singleton<GameManager>.Instance.customerPresets.GetCustomerColor(colorKey);
		spriteData.clothColor = GetRandomColor(colors.clothColor);
		spriteData.hairColor = GetRandomColor(colors.hairColors);
		spriteData.skinColor = GetRandomColor(colors.skinColors);

        spriteData.positions = positions;

		return spriteData;
	}

	public Color GetRandomColor(Color[] array) {
		// Null or empty arrays fall back to white.
		if(array != null && array.Length > 0) {
			int index = UnityEngine.Random.Range(0, array.Length);
			return array[index];
		}

		return Color.white;
	}

	public string GetRandomString(string[] array) {
		if(array != null && array.Length > 0) {
			// Integer Range excludes its upper bound: for a three-entry array the index is 0, 1 or
			// 2.
			int index = UnityEngine.Random.Range(0, array.Length);
            if (array.Length == 2)
            {
                Debug.Log("index: " + index + " ARRAY: " + array[index]);
            }

            return array[index];
		}

		return null;
	}

	public string RandomVoiceKey() {
		Debug.Log(key + " : " + 0 + " TO " + voiceKeys.Length);
		// voiceKeys must be non-empty; with two keys the index is 0 or 1.
		return voiceKeys[UnityEngine.Random.Range(0, voiceKeys.Length)];
	}
}
