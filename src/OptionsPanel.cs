/*
 * Runs the controls of the options screen. It syncs the sliders from AudioManager, passes slider
 * and language changes on, and runs a two-step reset. Pressing reset shows a warning whose Yes
 * button stays disabled through a five-second countdown. Yes clears save data and shows a
 * completion modal whose button returns to the main menu through OptionsFrame.
 */
using System.Collections;
using System.Collections.Generic;
using Inutil;
using UnityEngine;
using UnityEngine.UI;
public class OptionsPanel : MonoBehaviour {

    [SerializeField]
    private OptionsFrame optionsFrame;

    [SerializeField]
    private Dropdown languageDropdown;

    [SerializeField]
    private Slider musicSlider;

    [SerializeField]
    private Slider soundSlider;

    [SerializeField]
    private Text playfabIdText;

    [SerializeField]
    private Text gameVersionText;

    [SerializeField]
    private Button resetButton;

    [SerializeField]
    private GameObject resetModalWarning;

    [SerializeField]
    private Button yesResetButton;

    [SerializeField]
    private Text yesResetText;

    [SerializeField]
    private GameObject resetModalComplete;

    private Coroutine resetRoutine;

    void Start()
    {
        this.musicSlider.value = AudioManager.musicVolume;
        this.soundSlider.value = AudioManager.sfxVolume;
        this.playfabIdText.text = "Playfab ID: " + Singleton<PlayfabManager>.Instance.playfabId;
        this.gameVersionText.text = "Game Version: 1.2";
    }

    public void LanguageSelectionChanged(int index)
    {
        PlayerData.Instance.SetKeyValue("LANGUAGE_SELECTED", index);
    }

    public void MusicVolumeChanged(float value)
    {
        Singleton<AudioManager>.Instance.SetMusicVolume(value);
    }

    public void SoundVolumeChanged(float value)
    {
        Singleton<AudioManager>.Instance.SetSFXVolume(value);
    }

    public void ResetButtonPressed()
    {
        this.resetModalWarning.SetActive(true);
        // resetRoutine is kept so that No can stop the countdown.
        this.resetRoutine = this.StartCoroutine(this.ButtonCountdown());
    }

    public void ResetDataYesPressed()
    {
        // Yes can only be pressed after the countdown has ended, since the button stays disabled
        // until then.
        PlayerManager.Instance.ClearSaveData();
        this.resetModalWarning.SetActive(false);
        this.resetModalComplete.SetActive(true);
    }

    public void ResetDataNoPressed()
    {
        this.resetModalWarning.SetActive(false);
        this.StopCoroutine(this.resetRoutine);
    }

    public void ReturnToMainMenu()
    {
        this.resetModalComplete.SetActive(false);
        this.optionsFrame.DidPressMainMenu();
    }

    public IEnumerator ButtonCountdown()
    {
        this.yesResetButton.interactable = false;
        // Counts 5, 4, 3, 2, 1 at one second each, shown as Yes (5) down to Yes (1) because these
        // whole floats print without decimals. After about five seconds the label becomes Yes and
        // the button is enabled.
        float startTime = 5.0f;
        while (startTime > 0.0f)
        {
            this.yesResetText.text = "Yes (" + startTime + ")";
            yield return new WaitForSeconds(1.0f);
            startTime -= 1.0f;
        }

        this.yesResetText.text = "Yes";
        this.yesResetButton.interactable = true;

    }
}
