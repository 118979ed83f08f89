/*
 * Creates and tracks the booster stations the player has unlocked. AssetsToLoad lists the
 * thumbnail and bag bundles for unlocked boosters not yet built. Load instantiates them at their
 * slots and reports to GameManager how many are unlocked. The boosters Hashtable, created in Awake
 * and filled on creation, is shared by the tutorial handler and by SaveBoosters. The handler
 * toggles making and sets minimum fills, and SaveBoosters writes back how many each booster has
 * given out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BoosterManager : MonoBehaviour, IFrameLoad
{
    [SerializeField] private Transform[] positions;
    /// <summary>
    /// Number of unlocked boosters, reset to zero at the start of each Load; boosters created by
    /// earlier calls still count.
    /// </summary>
    private int boostersCount;
    /// <summary>
    /// Maps BOOSTER1 and BOOSTER2 to their BoosterMaker, with at most one entry per key.
    /// </summary>
    private Hashtable boosters;

    [SerializeField] private GameObject boosterMakerPrefab;

    private void Awake()
    {
        boosters = new Hashtable();
    }

    void OnEnable()
    {
        Inutil.Singleton<EventManager>.Instance.AddListener<TutorialActionEvent>(DidReceiveTutorialActionEvent);
    }

    void OnDisable()
    {
        if(Inutil.Singleton<EventManager>.Instance != null)
            Inutil.Singleton<EventManager>.Instance.RemoveListener<TutorialActionEvent>(DidReceiveTutorialActionEvent);
    }

    /// <summary>
    /// ActivateBoosters toggles making from bool values, and BoosterFill sets minimum fills from
    /// integer values; values that fail to parse become false or 0.
    /// </summary>
    void DidReceiveTutorialActionEvent(TutorialActionEvent tutorialEvent)
    {
        if(tutorialEvent.eventKey == "ActivateBoosters")
        {
            foreach (ActionKeyPair pair in tutorialEvent.table)
            {
                bool activate;
                bool.TryParse(pair.value, out activate);

                // An ALL pair sets every created booster and stops the loop, so later pairs in
                // this event are skipped.
                if (pair.key == "ALL")
                {
                    foreach (BoosterMaker booster in boosters.Values)
                    {
                        booster.canMake = activate;
                    }
                    break;
                }
                else
                {
                    BoosterMaker boosterMaker = (BoosterMaker)boosters[pair.key];
                    if (boosterMaker != null)
                        boosterMaker.canMake = activate;
                }
            }
        }
        else if(tutorialEvent.eventKey == "BoosterFill")
        {
            foreach (ActionKeyPair pair in tutorialEvent.table.table)
            {
                int amount = 0;
                int.TryParse(pair.value, out amount);

                // Unlike the activate branch, ALL does not end the loop here, so later pairs can
                // still set individual boosters.
                if (pair.key == "ALL")
                {
                    foreach (BoosterMaker booster in boosters.Values)
                    {
                        booster.SetMinimumFill(amount);
                    }
                }
                else
                {
                    // A key that isn't loaded returns null from the table and is skipped.
                    BoosterMaker boosterMaker = (BoosterMaker)boosters[pair.key];
                    if (boosterMaker != null)
                        boosterMaker.SetMinimumFill(amount);
                }
            }
        }
    }

    /// <summary>
    /// Booster 1 goes to position 0 and booster 2 to position 1, so positions needs at least two
    /// entries when both are unlocked.
    /// </summary>
    public void Load()
    {
        //get my boosters to be loaded
        boostersCount = 0;
        LoadBooster("BOOSTER1_UNLOCK", "BOOSTER1", 0);
        LoadBooster("BOOSTER2_UNLOCK", "BOOSTER2", 1);

        Inutil.Singleton<GameManager>.Instance.SetAvailableBoosters(boostersCount);
    }

    public List<string> AssetsToLoad()
    {
        List<string> newList = new List<string>();

        BundlesToLoad(newList, "BOOSTER1_UNLOCK", "BOOSTER1");
        BundlesToLoad(newList, "BOOSTER2_UNLOCK", "BOOSTER2");

        return newList;
    }

    /// <summary>
    /// Adds the thumbnail and bag bundle names for an unlocked booster that has not been created;
    /// once it exists, it is no longer listed.
    /// </summary>
    void BundlesToLoad(List<string> newList, string unlockKey, string boosterKey)
    {
        //if this booster is unlocked and it hasn't been loaded yet
        if (PlayerData.Instance.LevelForKey(unlockKey) > 0 && !boosters.ContainsKey(boosterKey))
        {
            BoosterDetail booster = Inutil.Singleton<GameManager>.Instance.BoosterDetailForKey(boosterKey);
            newList.Add(booster.thumbnail.assetBundleName);

            string boosterBag = booster.boosterBag.assetBundleName;
            newList.Add(boosterBag);
        }
    }

    void LoadBooster(string unlockKey, string boosterKey, int position)
    {
        //if this booster is unlocked
        if(PlayerData.Instance.LevelForKey(unlockKey) > 0)
        {
            //if it isn't loaded then load it.
            if(!boosters.ContainsKey(boosterKey))
            {
                CreateBooster(boosterKey, position);
            }

            //mark it as enabled
            boostersCount++;
        }
    }

    /// <summary>
    /// Instantiates the prefab under its slot at local origin, gives it its detail and bag,
    /// registers it, and then restores its quantity from the saved value.
    /// </summary>
    void CreateBooster(string boosterKey, int position)
    {
        GameObject slot = GameObject.Instantiate(boosterMakerPrefab);
        BoosterMaker boosterMaker = slot.GetComponent<BoosterMaker>();

        Transform parent = positions[position];
        boosterMaker.posIndex = position;
        slot.transform.SetParent(parent.transform);
        slot.transform.localPosition = Vector3.zero;
        boosterMaker.posIndex = position;

        BoosterDetail detail = Inutil.Singleton<GameManager>.Instance.BoosterDetailForKey(boosterKey);
        boosterMaker.SetBoosterDetail(detail);
        boosterMaker.SetBag(detail.boosterBag);

        boosters.Add(boosterKey, boosterMaker);

        // The quantity key is the booster key plus _QUANTITY, for example BOOSTER1_QUANTITY, and
        // has no venue index, unlike add-on usage.
        int boostersGiven = PlayerData.Instance.LevelForKey(boosterKey + "_QUANTITY");
        boosterMaker.SetQuantity(boostersGiven);
    }

    /// <summary>
    /// Only boosters that have already been created are saved, under the same _QUANTITY keys that
    /// CreateBooster reads.
    /// </summary>
    public void SaveBoosters()
    {
        string[] boosterKeys = { "BOOSTER1", "BOOSTER2" };
        //Store off the current boosters given out for this place
        foreach (string boosterKey in boosterKeys)
        {
            if (boosters.ContainsKey(boosterKey))
            {
                BoosterMaker booster = (BoosterMaker)boosters[boosterKey];
                int boostersGiven = booster.GetQuantity();

                string quantityKey = boosterKey + "_QUANTITY";
                PlayerData.Instance.SetKeyValue(quantityKey, boostersGiven);
            }
        }
    }
}
