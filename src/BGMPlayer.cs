/*
 * Plays background music as a singleton. Start applies the AudioManager music volume. After each
 * LoadingFinishStart event, it starts the default clip in MapScene or MainMenu unless something is
 * already playing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BGMPlayer : Inutil.Singleton<BGMPlayer> 
{
    public AudioClip defaultBGM;

    public AudioSource bgmSource;

    void Awake()
    {
        // A second copy destroys itself. If Instance is null, nothing is done and bgmSource keeps
        // its serialized value.
        if (Instance != null)
        {
            if (Instance == this)
            {
                Initialize();
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }

    private void Start()
    {
        bgmSource.volume = AudioManager.musicVolume;
    }
    #region Initialization

    private void Initialize()
    {
        bgmSource = GetComponent<AudioSource>();
    }

    #endregion

    private void OnEnable()
    {
        Inutil.Singleton<EventManager>.Instance.AddListener<LoadingFinishStart>(DidLoadFinish);
    }

    private void OnDisable()
    {
        // Skips the removal when no EventManager instance is left.
        if (Inutil.Singleton<EventManager>.Instance != null)
        {
            Inutil.Singleton<EventManager>.Instance.RemoveListener<LoadingFinishStart>(DidLoadFinish);
        }
    }

    private void DidLoadFinish(LoadingFinishStart finishStart)
    {
        var scene = SceneManager.GetActiveScene().name;
        if (scene == "MapScene" || scene == "MainMenu")
        {
            if (!bgmSource.isPlaying)
            {
                bgmSource.clip = defaultBGM;
                bgmSource.Play();
            }
        }
    }

}
