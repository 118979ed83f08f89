/*
 * Sets up a grill's visuals and its three snack makers from saved progress, and lets tutorial
 * events switch individual makers on or off. AssetsToLoad is meant to run first: it reads the
 * saved grill level into grillLevel and lists the bundles needed, namely the grill art for that
 * level, the coal art and one bundle per unlocked snack. Load then uses that stored level,
 * requests bundles through AssetLoader and fills sprites in the callbacks, while isLoaded and
 * isCoalLoaded turn every later Load call into a no-op. Awake hides all makers first, so only
 * makers whose unlock key has a level above zero become visible.
 */
using System.Collections.Generic;
using Inutil;
using Lanretor.AssetLoader;
using UnityEngine;

public class Grill : MonoBehaviour, IFrameLoad
{
    [SerializeField]
    private SnackMaker[] makers;
    [SerializeField]
    private List<string> keys;
    /// <summary>
    /// Counts the makers enabled during the current Load and is reported to GameManager afterwards.
    /// </summary>
    private int unlockedSnacks;
    [SerializeField]
    private GrillAssets grillAsset;

    private bool isLoaded = false;
    private bool isCoalLoaded = false;
    private GrillAsset currentAsset;

    [SerializeField]
    private SpriteRenderer grillSprite;
    [SerializeField]
    private SpriteRenderer grateSprite;

    [SerializeField]
    private SpriteRenderer[] coalSprites;

    [SerializeField]
    private SpriteRenderer[] burningSprites;

    [SerializeField]
    private ParticleSystem[] particles;

    private int grillLevel;

    private Coroutine emberRoutine;

    /// <summary>
    /// Same order as makers and keys: entry 0 unlocks makers[0] with the snack named by keys[0].
    /// </summary>
    private string[] unlockKeys = new string[3] { "DIST1_UNLOCK", "DIST2_UNLOCK", "DIST3_UNLOCK" };

    private void Awake()
    {
        foreach (SnackMaker maker in makers)
        {
            maker.gameObject.SetActive(false);
        }

        // Sorting orders come from the Layer enum, so the grill, grate, coal, burning coal and
        // smoke stack by that enum's values.
        grillSprite.sortingOrder = (int)Layer.Grill;
        grateSprite.sortingOrder = (int)Layer.Grate;

        foreach (SpriteRenderer coalSprite in coalSprites)
        {
            coalSprite.sortingOrder = (int)Layer.Coal;
        }

        foreach (SpriteRenderer burningSprite in burningSprites)
        {
            burningSprite.sortingOrder = (int)Layer.BurningCoal;
        }

        foreach (ParticleSystem particle in particles)
        {
            ParticleSystemRenderer particleRenderer = particle.GetComponent<ParticleSystemRenderer>();
            particleRenderer.sortingOrder = (int)Layer.Smoke;
        }
    }

    /// <summary>
    /// Callback for the grill bundle; it reads currentAsset, so that field must be set before the
    /// bundle load is requested, as Load does.
    /// </summary>
    void LoadGrillAsset(string bundlename)
    {
        grillSprite.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(currentAsset.grillAssetName, typeof(Sprite));
        grateSprite.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(currentAsset.grateAssetName, typeof(Sprite));
        ParticleAssetPlacer particlePlacer = this.GetComponent<ParticleAssetPlacer>();
        if (particlePlacer)
        {
            particlePlacer.ReplaceAssets();
        }
    }

    void LoadCoalAsset(string bundlename)
    {
        // Nine coal slots share three art variants in reverse blocks of three: k = 0..2 gives
        // index 2 - 0 = 2, k = 3..5 gives index 1, and k = 6..8 gives index 0.
        for (int k = 0; k < 9; k++)
        {
            coalSprites[k].sprite = AssetLoader.Instance.ObjectForKey<Sprite>(grillAsset.GetCoalAsset().normalCoalAssetName[2 - k / 3], typeof(Sprite));
            burningSprites[k].sprite = AssetLoader.Instance.ObjectForKey<Sprite>(grillAsset.GetCoalAsset().burningCoalAssetName[2 - k / 3], typeof(Sprite));
        }
    }

    public void Load()
    {
        if (!isLoaded)
        {
            isLoaded = true;
            GrillAsset grillAssetForLevel = grillAsset.GrillAssetForLevel(grillLevel);
            // Skips the bundle request when the asset for this level is the one already applied.
            if (grillAssetForLevel != currentAsset)
            {
                currentAsset = grillAssetForLevel;
                AssetLoader.Instance.LoadAssetBundle(currentAsset.assetBundleName, LoadGrillAsset);
            }

            // Reset before counting so the total reflects only the makers unlocked in this pass.
            unlockedSnacks = 0;
            LoadSnackMaker(unlockKeys[0], keys[0], 0);
            LoadSnackMaker(unlockKeys[1], keys[1], 1);
            LoadSnackMaker(unlockKeys[2], keys[2], 2);
            Singleton<GameManager>.Instance.SetAvailableSnacks(unlockedSnacks);
        }

        if (!isCoalLoaded)
        {
            isCoalLoaded = true;
            AssetLoader.Instance.LoadAssetBundle(grillAsset.GetCoalAsset().assetBundleName, LoadCoalAsset);
        }
    }

    private void LoadSnackMaker(string unlockedKey, string snackKey, int index)
    {
        if (PlayerData.Instance.LevelForKey(unlockedKey) > 0)
        {
            SnackMaker maker = makers[index];
            if (!maker.gameObject.activeSelf)
            {
                maker.gameObject.SetActive(true);
            }

            SnackDetail snackDetail = Singleton<GameManager>.Instance.SnackDetailForKey(snackKey);
            maker.SetSnackDetail(snackDetail);
            // The cook reduction uses the grill level read in AssetsToLoad; that level is 0 if
            // that method never ran.
            maker.grillBonusSpeed = Singleton<GameManager>.Instance.GetGrillCookReduction(grillLevel);
            unlockedSnacks++;
        }
    }

    private void OnEnable()
    {
        Singleton<EventManager>.Instance.AddListener<TutorialActionEvent>(DidReceiveTutorialActionEvent);
    }

    private void OnDisable()
    {
        if (Singleton<EventManager>.Instance != null)
        {
            Singleton<EventManager>.Instance.RemoveListener<TutorialActionEvent>(DidReceiveTutorialActionEvent);
        }
    }

    private void DidReceiveTutorialActionEvent(TutorialActionEvent tutorialEvent)
    {
        if (tutorialEvent.eventKey == "ActivateGrill")
        {
            foreach (ActionKeyPair pair in tutorialEvent.table)
            {
                bool value;
                // A value that fails to parse leaves value false, so anything but a boolean string
                // disables the maker.
                bool.TryParse(pair.value, out value);

                // "ALL" applies one value to every maker and ends the loop, so pairs after it in
                // the table are ignored.
                if (pair.key == "ALL")
                {
                    foreach(SnackMaker maker in makers)
                    {
                        maker.canMake = value;
                    }
                    break;
                }

                int index;
                // A key that is not a number parses to 0 and therefore targets makers[0].
                int.TryParse(pair.key, out index);

                SnackMaker selectedMaker = makers[index];

                selectedMaker.canMake = value;
            }
        }
    }

    public List<string> AssetsToLoad()
    {

        grillLevel = PlayerData.Instance.LevelForKey("GRILL_LEVEL");
        GrillAsset grillAssetForLevel = grillAsset.GrillAssetForLevel(grillLevel);

        List<string> bundleNames = new List<string>();
        bundleNames.Add(grillAssetForLevel.assetBundleName);
        bundleNames.Add(grillAsset.GetCoalAsset().assetBundleName);

        // Local copy of the same unlock keys; each unlocked slot k adds the bundle of the snack
        // named by keys[k].
        string[] tempUnlockKeys = new string[3] { "DIST1_UNLOCK", "DIST2_UNLOCK", "DIST3_UNLOCK" };
        for (int k = 0; k < tempUnlockKeys.Length; k++)
        {
            string unlockKey = tempUnlockKeys[k];


            if (PlayerData.Instance.LevelForKey(unlockKey) > 0)
            {
                SnackDetail snackDetail = Singleton<GameManager>.Instance.SnackDetailForKey(keys[k]);
                bundleNames.Add(snackDetail.bundle.assetBundleName);
            }
        }

        return bundleNames;

    }
}
