/*
 * Holds the AddOnLevels value type used by the add-on code and a singleton AudioManager. The
 * manager keeps shared static music and effect volumes, applies them to audio sources, and mutes
 * or unmutes the background music player.
 */
using Inutil;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Groups the three upgrade levels of one add-on; the constructor takes them in price, restock,
/// capacity order.
/// </summary>
public struct AddOnLevels
{
    public int priceLevel;
    public int restockLevel;
    public int capacityLevel;

    public AddOnLevels(int priceLevel, int restockLevel, int capacityLevel)
    {
        this.priceLevel = priceLevel;
        this.restockLevel = restockLevel;
        this.capacityLevel = capacityLevel;
    }
}

public class AudioManager : Singleton<AudioManager>
{
    public const string buttonPressKey = "button_press";

    [SerializeField] private AudioSource audioSource;
    [SerializeField] private AudioClip buttonPress;

    /// <summary>
    /// Static, so every caller of PlaySFX and PlayAudioSource reads the latest volume without
    /// needing an instance.
    /// </summary>
    public static float musicVolume = 1f;
    public static float sfxVolume = 1f;

    private void Awake()
    {
        // An AudioManager that is not the registered instance destroys its own game object, so
        // only the registered one stays active.
        if (Singleton<AudioManager>.Instance != null)
        {
            if (Singleton<AudioManager>.Instance == this)
            {
                Initialize();
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }

    private void Initialize()
    {
    }

    public static void PlaySFX(AudioSource source)
    {
        source.volume = sfxVolume;
        source.PlayOneShot(source.clip, sfxVolume);
    }

    public static void PlayAudioSource(AudioSource source)
    {
        source.volume = sfxVolume;
        source.Play();
    }

    /// <summary>
    /// Stores the value and, if a background music player exists, applies it at once.
    /// </summary>
    public void SetMusicVolume(float volume)
    {
        musicVolume = volume;

        if (Singleton<BGMPlayer>.Instance != null)
            Singleton<BGMPlayer>.Instance.bgmSource.volume = volume;
    }

    public void SetSFXVolume(float volume)
    {
        sfxVolume = volume;
    }

    public void Mute()
    {
        Singleton<BGMPlayer>.Instance.bgmSource.mute = true;
    }

    public void UnMute()
    {
        Singleton<BGMPlayer>.Instance.bgmSource.mute = false;
    }

    /// <summary>
    /// Only the button press key plays anything; other keys are ignored.
    /// </summary>
    public void PlaySound(string key)
    {
        if (key == buttonPressKey)
        {
            audioSource.clip = buttonPress;
            PlaySFX(audioSource);
        }
    }

    public void PlayButtonPress()
    {
        PlaySound(buttonPressKey);
    }
}
