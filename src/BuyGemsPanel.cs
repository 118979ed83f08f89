/*
 * Shows the stored quantities for two booster keys as text; the buy handler only writes a log
 * line.
 */
using UnityEngine;
using UnityEngine.UI;
using TalnoRa;

public class BuyGemsPanel : MonoBehaviour {

	[SerializeField]
	private Text rubyCountText;
	[SerializeField]
	private Text sapphireCountText;
	[SerializeField]
	private Button buyGemsButton;

	public void SetData() {
		// Concatenating with an empty string turns the level into text.
		rubyCountText.text = (PlayerData.Instance.LevelForKey("BOOSTER1_QUANTITY")) + "";
		sapphireCountText.text = (PlayerData.Instance.LevelForKey("BOOSTER2_QUANTITY")) + "";
	}

	public void DidPressBuyButton() {
		Debug.Log("YOU BOUGHT GEMS!! THANKS!!");
	}
}
