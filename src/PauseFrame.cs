/*
 * Pause menu: showing it pauses the game and loads both sliders from AudioManager's stored
 * volumes, hiding it unpauses, and slider moves go straight to AudioManager.
 */
using UnityEngine;
using UnityEngine.UI;
using TalnoRa.UI;

public class PauseFrame : ScalingFrame {

    public Slider musicSlider;
    public Slider sfxSlider;

    /// <summary>
    /// Settings are saved and all frames hidden before the map-scene coroutine starts; the music
    /// stops only after that coroutine has run to its first yield.
    /// </summary>
    public void DidPressExit() {

        PlayerManager.Instance.SaveSettings();
        Inutil.Singleton<GameManager>.Instance.WillExit();
        PPFrameManager.Instance.HideAll(true);
        PPFrameManager.Instance.NavigateToScene("MapScene");
        Inutil.Singleton<BGMPlayer>.Instance.bgmSource.Stop();

    }

    public void DidPressResume() {

        PlayerManager.Instance.SaveSettings();
        PPFrameManager.Instance.HideCurrent(true);
        // Once this frame is hidden, the newly current frame gets shouldHide set to true.
        PPFrameManager.Instance.CurrentFrame.shouldHide = true;
    }

    protected override void WillShow() {
        base.WillShow();
        Inutil.Singleton<GameManager>.Instance.PauseGame(true);

        musicSlider.value = AudioManager.musicVolume;
        sfxSlider.value = AudioManager.sfxVolume;
    }

    protected override void DidHide() {
        base.DidHide();
        Inutil.Singleton<GameManager>.Instance.PauseGame(false);
    }

    public void DidChangeMusicVolume(float progress) {
        Inutil.Singleton<AudioManager>.Instance.SetMusicVolume(progress);
    }

    public void DidChangeSFXVolume(float progress) {
        Inutil.Singleton<AudioManager>.Instance.SetSFXVolume(progress);
    }

}
