/*
 * Owns the four saved data objects for player progress, phone settings, shop display and session,
 * and writes each to its own file under Application.persistentDataPath with BinaryFormatter. Awake
 * keeps the first instance and loads every file into memory, substituting a fresh object whenever
 * a file is absent or fails to deserialize. Callers reach the data through the instance properties
 * and choose when to persist with Save, SaveSettings, SaveShopData or SaveSessionData. Session
 * data is also written on quit and after a resume that follows a long absence, and each settings
 * save pushes the volumes to AudioManager.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Inutil;
using UnityEngine;

public class PlayerManager : MonoBehaviour
{

    /// <summary>
    /// Assigned only after Initialize finishes, so the loaded data is in place before other code
    /// can reach the manager through this property.
    /// </summary>
    public static PlayerManager Instance { get; private set; }
    private PlayerData _playerData;
    private PhoneSettings _phoneSettings;
    private ShopDisplayData _shopDisplayData;
    private SessionData _sessionData;

    private void Awake()
    {
        // A later duplicate destroys its own object and returns before loading anything, leaving
        // the first manager's data untouched.
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        Initialize();

        Instance = this;
    }

    private void Initialize()
    {
        if (!LoadPlayerData())
        {
            _playerData = new PlayerData();
        }

        if (!LoadPhoneSettings())
        {
            // Fresh defaults go to the audio manager at once, just as loaded settings do in
            // LoadPhoneSettings.
            _phoneSettings = new PhoneSettings();
            UpdatePhoneSettings();
        }

        if (!LoadShopData())
        {
            _shopDisplayData = new ShopDisplayData();
        }

        if (!LoadSessionData())
        {
            _sessionData = new SessionData();
        }
    }


    public PlayerData PlayerData { get { return _playerData; } }
    public PhoneSettings PhoneSettings { get { return _phoneSettings; } }
    public ShopDisplayData ShopDisplayData { get { return _shopDisplayData; } }

    public SessionData SessionData { get { return _sessionData; } }

    public void SaveSettings()
    {
        if (_phoneSettings != null)
        {
            // Settings are refreshed before being written, and the static volumes on AudioManager
            // are updated only after the file is closed.
            _phoneSettings.UpdateSettings();
            BinaryFormatter settingsFormatter = new BinaryFormatter();
            // FileMode.Create truncates an existing file, so each save replaces the previous one
            // entirely.
            FileStream settingsFile = File.Open(Application.persistentDataPath
                       + "/phoneSettings.dat", FileMode.Create);
            settingsFormatter.Serialize(settingsFile, _phoneSettings);
            settingsFile.Close();
            AudioManager.musicVolume = _phoneSettings.musicVolume;
            AudioManager.sfxVolume = _phoneSettings.sfxVolume;
        }
    }

    public void Save()
    {
        if (_playerData != null)
        {
            BinaryFormatter playerFormatter = new BinaryFormatter();
            FileStream playerFile = File.Open(Application.persistentDataPath
                        + "/playerInfo.dat", FileMode.Create);
            playerFormatter.Serialize(playerFile, _playerData);
            playerFile.Close();
        }
        if (_phoneSettings != null)
        {
            _phoneSettings.UpdateSettings();
            BinaryFormatter settingsFormatter = new BinaryFormatter();
            FileStream settingsFile = File.Open(Application.persistentDataPath
                       + "/phoneSettings.dat", FileMode.Create);
            settingsFormatter.Serialize(settingsFile, _phoneSettings);
            settingsFile.Close();
            AudioManager.musicVolume = _phoneSettings.musicVolume;
            AudioManager.sfxVolume = _phoneSettings.sfxVolume;
        }

        // Both tables of player values are flattened to text and logged, then parsed back into
        // tables.
        string valueString = ConvertHashtableToString(_playerData.GetValues());
        Debug.Log("This is the value save data: " + valueString);

        string stringValueString = ConvertHashtableToString(_playerData.GetStringValues());
        Debug.Log("This is the string value save data: " + stringValueString);

        Hashtable reCreatedValueTable = ConvertStringToHashtable(valueString);
        Hashtable reCreatedStringValueTable = ConvertStringToHashtable(stringValueString);

    }

    /// <summary>
    /// Joins entries as key=value separated by '|': a table holding score→5 and name→x gives
    /// "score=5|name=x" or the reverse, since Hashtable has no fixed order. The trailing '|' is
    /// trimmed, and an empty table yields an empty string.
    /// </summary>
    public string ConvertHashtableToString(Hashtable table)
    {
        string resultString = string.Empty;
        foreach (DictionaryEntry pair in table)
        {
            resultString += (pair.Key + "=" + pair.Value + "|");
        }

        if (resultString != string.Empty)
        {
            resultString = resultString.Remove(resultString.Length - 1);
        }

        return resultString;
    }

    /// <summary>
    /// Reverses ConvertHashtableToString: "score=5|name=x" yields keys score and name with the
    /// string values "5" and "x", so numbers come back as text. Empty input gives an empty table.
    /// </summary>
    public Hashtable ConvertStringToHashtable(string input)
    {
        Hashtable table = new Hashtable();
        if (input != string.Empty)
        {
            string[] pairStrings = input.Split('|');
            foreach (string pair in pairStrings)
            {
                string[] parts = pair.Split('=');
                table.Add(parts[0], parts[1]);
            }
        }

        return table;
    }

    public void SaveShopData()
    {
        if (_shopDisplayData != null)
        {
            BinaryFormatter formatter = new BinaryFormatter();
            FileStream file = File.Open(Application.persistentDataPath
                        + "/shopDisplayData.dat", FileMode.Create);
            formatter.Serialize(file, _shopDisplayData);
            file.Close();

        }
    }

    public void SaveSessionData()
    {
        if (_sessionData != null)
        {
            BinaryFormatter formatter = new BinaryFormatter();
            FileStream file = File.Open(Application.persistentDataPath
                        + "/sessionData.dat", FileMode.Create);
            formatter.Serialize(file, _sessionData);
            file.Close();
        }
    }

    //Loads
    public bool LoadPlayerData()
    {
        string path = Application.persistentDataPath + "/playerInfo.dat";
        if (File.Exists(path))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            FileStream file = File.Open(path, FileMode.Open);
            // On a failed read the method returns before migration, and _playerData keeps whatever
            // it held, which Initialize then replaces with a new object.
            if (!TryDeserialize(formatter, file, ref _playerData))
                return false;

            // Runs only after a successful read, so every player file that loads passes through
            // SaveFileMigration before use.
            _playerData.SaveFileMigration();

            return true;
        }

        return false;
    }

    public bool LoadPhoneSettings()
    {
        string path = Application.persistentDataPath + "/phoneSettings.dat";
        if (File.Exists(path))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            FileStream file = File.Open(path, FileMode.Open);
            if (!TryDeserialize(formatter, file, ref _phoneSettings))
                return false;

            // Applies the loaded volumes to the audio manager straight away.
            UpdatePhoneSettings();

            return true;
        }

        return false;
    }

    public bool LoadShopData()
    {
        string path = Application.persistentDataPath + "/shopDisplayData.dat";
        if (File.Exists(path))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            FileStream file = File.Open(path, FileMode.Open);
            if (!TryDeserialize(formatter, file, ref _shopDisplayData))
                return false;

            return true;
        }

        return false;
    }

    public bool LoadSessionData()
    {
        string path = Application.persistentDataPath + "/sessionData.dat";
        if (File.Exists(path))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            FileStream file = File.Open(path, FileMode.Open);
            if (!TryDeserialize(formatter, file, ref _sessionData))
                return false;

            return true;
        }

        return false;
    }

    // An unreadable save file loads as a missing one does, and the data it would replace stays.
    private static bool TryDeserialize<T>(BinaryFormatter formatter, FileStream file, ref T data)
    {
        // Only SerializationException counts as a bad file; other exceptions propagate, though the
        // finally block still closes the stream.
        try
        {
            data = (T)formatter.Deserialize(file);
            return true;
        }
        catch (SerializationException)
        {
            return false;
        }
        finally
        {
            file.Close();
        }
    }

    /// <summary>
    /// Deletes all four save files and replaces every in-memory object with a new one, then
    /// reapplies the default volumes; nothing is written back until a later save.
    /// </summary>
    public void ClearSaveData()
    {
        string path = Application.persistentDataPath + "/playerInfo.dat";
        if (File.Exists(path))
        {
            File.Delete(path);
        }
        _playerData = new PlayerData();

        string shopPath = Application.persistentDataPath + "/shopDisplayData.dat";
        if (File.Exists(shopPath))
        {
            File.Delete(shopPath);
        }
        _shopDisplayData = new ShopDisplayData();

        string sessionPath = Application.persistentDataPath + "/sessionData.dat";
        if (File.Exists(sessionPath))
        {
            File.Delete(sessionPath);
        }
        _sessionData = new SessionData();

        string settingsPath = Application.persistentDataPath + "/phoneSettings.dat";
        if (File.Exists(settingsPath))
        {
            File.Delete(settingsPath);
        }
        _phoneSettings = new PhoneSettings();
        UpdatePhoneSettings();
    }

    private void UpdatePhoneSettings()
    {
        Singleton<AudioManager>.Instance.SetMusicVolume(_phoneSettings.musicVolume);
        Singleton<AudioManager>.Instance.SetSFXVolume(_phoneSettings.sfxVolume);
    }

    private void OnApplicationQuit()
    {
        // Resets the tracker's current time before the session file is written on exit.
        StatsTracker.ResetCurrentTime();

        SaveSessionData();
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            // Pausing records the session time through SessionData.Instance, and resuming compares
            // against it.
            SessionData.Instance.SaveNewSession();
        }

        if (!pauseStatus)
        {
            System.DateTime lastTime = SessionData.Instance.lastSession;
            System.DateTime thisTime = System.DateTime.Now;

            // A resume counts as a new session after more than 120 seconds away: a 180-second
            // absence resets the tracked time and saves, while a 90-second one changes nothing.
            if((thisTime - lastTime).TotalSeconds > 120)
            {
                StatsTracker.ResetCurrentTime();

                SaveSessionData();
            }
        }
    }
}
