/*
 * Gathers asset bundle names from ten upgradeable parts of the scene and tells each of those parts
 * to load. AssetsToLoad and Load visit the same ten parts, in a different order. The first
 * instance to awake becomes Instance; any later one destroys its GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpgradeManager : MonoBehaviour, IFrameLoad {

    [SerializeField]
    DispenserManager dispenserManager;
    
	[SerializeField]
	CupArea cupArea;

	[SerializeField]
	WashBasin cleaningArea;

    [SerializeField]
    Grill grillManager;

    [SerializeField]
    TableManager tableManager;

    [SerializeField]
    AddOnManager addOnManager;

    [SerializeField]
    VenueManager venueManager;

    [SerializeField]
    RuneManager runeManager;

    [SerializeField]
    BoosterManager boosterManager;

    [SerializeField]
    Counter counter;
		
	private static UpgradeManager s_instance;

	public static UpgradeManager Instance
	{
		get { return s_instance; }
		private set { s_instance = value; }
	}
	
	void Awake()
	{
		// Instance is set only by the first object, so a duplicate is removed together with its
		// whole GameObject.
		if (Instance != null)
		{
			Destroy(gameObject);
		}
		else
		{
			Initialize();
			Instance = this;
		}
	}
	
	void Initialize()
	{
	}

    public List<string> AssetsToLoad()
    {
        // Lists are appended in order without removing duplicates, so a bundle named by two parts
        // appears twice.
        List<string> assets = new List<string>();
        Merge(assets, cupArea.AssetsToLoad());
        Merge(assets, dispenserManager.AssetsToLoad());
        Merge(assets, tableManager.AssetsToLoad());
        Merge(assets, runeManager.AssetsToLoad());
        Merge(assets, venueManager.AssetsToLoad());
        Merge(assets, addOnManager.AssetsToLoad());
        Merge(assets, grillManager.AssetsToLoad());
        Merge(assets, boosterManager.AssetsToLoad());
        Merge(assets, cleaningArea.AssetsToLoad());
        Merge(assets, counter.AssetsToLoad());
        return assets;
    }

    void Merge(List<string> origin, List<string> toMerge)
    {
        // A null or empty list from a part adds nothing.
        if (toMerge != null && toMerge.Count > 0) {
            foreach (string item in toMerge) {
                origin.Add(item);
            }
        }
    }

    public void Load()
    {
        dispenserManager.Load();
        cupArea.Load();
        cleaningArea.Load();
        grillManager.Load();
        addOnManager.Load();
        venueManager.Load();
        tableManager.Load();
        runeManager.Load();
        boosterManager.Load();
        counter.Load();
    }
}
