/*
 * Level intro: SetData fills level name, day and goal from a DataTable and player progress, and
 * once shown the frame hides itself after two seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Lanretor.AssetLoader;
using TalnoRa.UI;

public class PregameFrame : ScalingFrame {

    [SerializeField]
    private Text levelText;
    [SerializeField]
    private Text dayText;
    [SerializeField]
    private Text goalText;
    [SerializeField]
    private AudioSource audioSource;

    [SerializeField]
    private AudioClip dayStartAudio;

    [SerializeField]
    private ImageAssetPlacer assetPlacer;

    protected override void DidShow()
    {
        base.DidShow();
        StartCoroutine(HideInDuration(2.0f));
    }

    IEnumerator HideInDuration(float duration) {
        yield return new WaitForSeconds(duration);
        // Hides whichever frame is current when the delay ends.
        PPFrameManager.Instance.HideCurrent(true);
    }

    public void SetData(DataTable table) {

        levelText.text = table.StringForKey("LEVEL_NAME_KEY");
        // Adds one to the count PlayerData returns, so 0 shows as DAY 1.
        dayText.text = "DAY " + (PlayerData.Instance.GetDaysForCurrentVenue() + 1);
        
        // A target of 1 shows the boss goal; any other value, such as 12, reads Serve 12
        // customers.
        if(table.IntForKey("TARGET_CUSTOMERS") == 1) {
            goalText.text = "Serve boss customer";
        }
        else {
            goalText.text = "Serve " + table.IntForKey("TARGET_CUSTOMERS") + " customers";
        }

        assetPlacer.ReplaceAssets(null);
    }
}
