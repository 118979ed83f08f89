/*
 * Customer definitions. A CustomerBlueprint copies its tuning values into a new CustomerData, then
 * fills the sprites and voices from the GameManager's customer presets under a preset key, which
 * is either given or picked at random. CustomerData turns remaining patience into a satisfaction
 * rating index, and that index also selects the tip value when the customer pays.
 */
using UnityEngine;

using Lanretor.AssetLoader;

[System.Serializable]
public class CustomerData {
    public string key;
	public float maxPatience;
	public UpgradeString tipValues;
    public UpgradeString satisfactionRating;
    public float angerThreshold;
    public float satisfactionThreshold;
    public PreferenceString drinkPreference;
    public CustomerSpriteData sprites;
    public CustomerVoices voiceSet;

    public CustomerData() { }

	/// <summary>
	/// Scans the satisfactionRating thresholds from the highest level down and returns the first
	/// level whose threshold the patience fraction exceeds, or 0 if none does. Example: thresholds
	/// 0, 0.25, 0.5 and 0.75 with patience 60 of 100 give a fraction of 0.6, which fails 0.75 and
	/// passes 0.5, so the result is 2.
	/// </summary>
	public int SatisfactionRatingForPatience(float patience){
		float fraction = patience / maxPatience;
		int i = satisfactionRating.Count - 1;
		for (; i > 0; i--) {
			if(fraction > satisfactionRating.GetFloatForLevel(i)) {
				break;
			}
		}
		return i;
	}
}

[System.Serializable]
public class CustomerBlueprint {
    public string key;
    public float maxPatience;
    public UpgradeString tipValues;
    public UpgradeString satisfactionRating;
    public float angerThreshold;
    public float satisfactionThreshold;
    public PreferenceString drinkPreference;
    public string[] presetsKey;

    public CustomerBlueprint() { }

    public CustomerData RandomCustomerData () {
        string presetKey = GetRandomString(this.presetsKey);
        return CustomerDataWithPresetKey(presetKey);
    }

    public CustomerData CustomerDataWithPresetKey(string preset) {
        CustomerData data = this.CustomerData();
        data.sprites = Inutil.Singleton<GameManager>.Instance.customerPresets.GetCustomerPreset(preset);
        data.voiceSet = Inutil.Singleton<GameManager>.Instance.customerPresets.GetCustomerVoices(preset);
        return data;
    }

    /// <summary>
    /// Leaves sprites and voiceSet unset; CustomerDataWithPresetKey fills them afterwards.
    /// </summary>
    private CustomerData CustomerData () {
        return new CustomerData(
            ) { key = key,
            maxPatience = maxPatience,
            tipValues = tipValues,
            satisfactionRating = satisfactionRating,
            angerThreshold = angerThreshold,
            satisfactionThreshold = satisfactionThreshold,
            drinkPreference = this.drinkPreference
        };
    }

    /// <summary>
    /// Random.Range with ints excludes the upper bound, so the draw covers every element exactly. A
    /// null or empty array yields null.
    /// </summary>
    public string GetRandomString (string[] array) {
        if (array != null && array.Length > 0) {
            int index = UnityEngine.Random.Range(0, array.Length);
            return array[index];
        }
        return null;
    }
}

public class CustomerSpriteData {
    public HairSpriteAsset hairAsset;
    public HeadSpriteAsset headAsset;
    public HeadgearSpriteAsset headgearAsset;
    public EyesSpriteAsset eyesAsset;
    public EarSpriteAsset earsAsset;
    public MouthSpriteAsset mouthAsset;
    public BodySpriteAsset bodyAsset;
    public OutfitSpriteAsset outfitAsset;
    public CustomerSpritePositions positions;
    public Color hairColor = Color.blue;
    public Color skinColor = Color.red;
    public Color clothColor = Color.green;

    public CustomerSpriteData () { }
}

[System.Serializable]
public class CustomerSpritePositions {
    public Vector3 hairPosition;
    public Vector3 headPosition;
    public Vector3 headgearPosition;
    public Vector3 angryVeinPosition;

    public CustomerSpritePositions() { }
}

[System.Serializable]
public class CustomerColors {
    public string key;
    public Color[] skinColors;
    public Color[] hairColors;
    public Color[] clothColor;

    public CustomerColors () { }
}

[System.Serializable]
public class CustomerVoices {
    public string key;
    public AudioClip orderVoice;
    public AudioClip ecstaticVoice;
    public AudioClip happyVoice;
    public AudioClip stoicVoice;
    public AudioClip sadVoice;
    public AudioClip angryVoice;
    public AudioClip furiousVoice;

    public CustomerVoices () { }
}
