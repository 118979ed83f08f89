/*
 * Builds spawners for the cold and hot runes from saved progress and keeps their levels current.
 * Load may run repeatedly: the runes table, keyed by unlock key, makes each spawner only once,
 * while quality and cooldown levels are reapplied on every call. runesCount counts the runes
 * unlocked in the current Load and is passed to GameManager.
 */
using System.Collections;
using System.Collections.Generic;
using Inutil;
using UnityEngine;

public class RuneManager : MonoBehaviour, IFrameLoad
{

    [SerializeField]
    private GameObject runeSpawnerPrefab;
    [SerializeField]
    private Transform[] positions;

    /// <summary>
    /// Maps an unlock key to the RuneSpawner built for it; this class never removes entries.
    /// </summary>
    private Hashtable runes;

    [SerializeField]
    private RuneAssets runeAssets;

    private int runesCount;

    private void Awake()
    {
        runes = new Hashtable();

    }

    public void Load()
    {
        runeAssets.Load();
        runesCount = 0;

        LoadRuneSpawner("COLD_RUNE_UNLOCK_KEY", "COLD_RUNE_QUALITY_KEY", "COLD_RUNE_COOLDOWN_KEY", 0);
        LoadRuneSpawner("HOT_RUNE_UNLOCK_KEY", "HOT_RUNE_QUALITY_KEY", "HOT_RUNE_COOLDOWN_KEY", 1);

        Singleton<GameManager>.Instance.SetAvailableRunes(runesCount);
    }

    private void LoadRuneSpawner(string unlockKey, string qualityKey, string cooldownKey, int posIndex)
    {
        if (PlayerData.Instance.LevelForKey(unlockKey) > 0)
        {
            if (!runes.ContainsKey(unlockKey))
            {
                MakeSpawner(unlockKey, posIndex);
            }

            UpdateLevels(unlockKey, qualityKey, cooldownKey);

            runesCount++;

        }
    }

    private void UpdateLevels(string unlockKey, string qualityKey, string cooldownKey)
    {
        RuneSpawner spawner = (RuneSpawner)runes[unlockKey];
        int qualityLevel = PlayerData.Instance.LevelForKey(qualityKey);
        int cooldownLevel = PlayerData.Instance.LevelForKey(cooldownKey);

        spawner.SetCooldownLevel(cooldownLevel);
        spawner.SetPriceLevel(qualityLevel);
    }

    private void MakeSpawner(string unlockKey, int posIndex)
    {
        RuneDetail detail = runeAssets.RuneDetailForKey(unlockKey);

        GameObject spawnerObject = GameObject.Instantiate(runeSpawnerPrefab);
        // The spawner is parented to the slot at posIndex, 0 for cold and 1 for hot, and centred
        // on it.
        spawnerObject.transform.SetParent(positions[posIndex]);
        spawnerObject.transform.localPosition = Vector3.zero;

        RuneSpawner spawner = spawnerObject.GetComponent<RuneSpawner>();
        spawner.SetRuneDetail(detail);

        runes.Add(unlockKey, spawner);
    }

    public List<string> AssetsToLoad()
    {
        return runeAssets.AssetBundles();
    }

}
