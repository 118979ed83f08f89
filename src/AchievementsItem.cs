/*
 * Fills one recycled scroller row for an achievement and handles claiming it. SetAchievementsData
 * stores the entry, starts the icon bundle load and calls Refresh. Refresh picks one of three
 * states from PlayerData: claimed (key level 1), claimable (condition level reaches
 * amountRequired) or in progress. For coin, ruby or sapphire rewards, DidPressClaim records the
 * claim, spawns currency items and credits the amount. It then redraws the row, plays
 * ClaimAnimation, reports the key through didAchieveCallback and saves.
 */
using System.Collections;
using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;
using TalnoRa;
using Lanretor.AssetLoader;
using UnityEngine;
using UnityEngine.UI;
using System;
using Lanretor.AssetLocation;

public class AchievementsItem : EnhancedScrollerCellView {
	[SerializeField]
	private Text name;
	[SerializeField]
	private Text description;
	[SerializeField]
	private Image	icon;
	[SerializeField]
	private Outline titleOutline;
	[SerializeField]
	private Image background;
	[SerializeField]
	private Text rewardText;
	[SerializeField]
	private Image rewardIcon;
	[SerializeField]
	private Image progressBarContainer;
	[SerializeField]
	private Image progressBar;
	[SerializeField]
	private Button claimButton;
	[SerializeField]
	private Image checkIcon;

	private AchievementsData data;
	private string achievementKey;
	private Material iconMaterial;

	public Action<string> didAchieveCallback;

	public ParticleSystem system;

	public AnimationCurve claimCurve;
	public float animSpeed = 2f;

	/// <summary>
	/// Runs when the icon bundle finishes loading; it reads the sprite for whatever data the cell
	/// holds at that moment and reveals the icon.
	/// </summary>
	private void DidLoadBundle(string bundlename) {
		icon.gameObject.SetActive(true);
		icon.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(data.icon.assetName, typeof(Sprite));
	}

	public void SetAchievementsData(AchievementsData aData) {
		data = aData;
		achievementKey = aData.key;

		name.text = aData.name;
		description.text = aData.description;

		icon.gameObject.SetActive(false);
		AssetLoader.Instance.LoadAssetBundle(aData.icon.assetBundleName, DidLoadBundle);
		rewardText.text = TalnoRa.Constants.Constants.FormattedCoins(aData.reward);

		// Reward types other than rubies and sapphires fall through to the coin sprite.
		if (aData.rewardType == AchievementRewardType.RubyGems) {
			rewardIcon.sprite = AssetLoader.Instance.ObjectForKey<Sprite>("universal_ruby", typeof(Sprite));
		} else if (aData.rewardType == AchievementRewardType.SapphireGems) {
			rewardIcon.sprite = AssetLoader.Instance.ObjectForKey<Sprite>("universal_sapphire", typeof(Sprite));
		} else {
			rewardIcon.sprite = AssetLoader.Instance.ObjectForKey<Sprite>("universal_coin", typeof(Sprite));
		}

		rewardIcon.SetNativeSize();

		// Hidden entries deactivate the whole row.
		if (data.hidden) {
			gameObject.SetActive(false);
		}

		Refresh();
	}

	public void Refresh() {
		// Every state element is reset first because rows are reused for other entries; only the
		// matching branch below turns its parts back on.
		progressBarContainer.gameObject.SetActive(false);
		claimButton.gameObject.SetActive(false);
		checkIcon.gameObject.SetActive(false);
		// The icon gets its own material copy, made once per cell and reused on each refresh, so its
		// _Progress value does not leak to other recycled cells.
		if (iconMaterial == null) {
			iconMaterial = Instantiate(icon.material);
		}
		iconMaterial.SetFloat("_Progress", 0f);
		icon.material = iconMaterial;
		titleOutline.enabled = false;
		description.color = new Color (0.72f, 0.33f, 0.53f);
		background.sprite = AssetLoader.Instance.ObjectForKey<Sprite>("achvui_row_unclaimed", typeof(Sprite));

		// A key level of exactly 1 marks the reward as claimed, as set by DidPressClaim.
		if (PlayerData.Instance.LevelForKey(data.key) == 1) {
			checkIcon.gameObject.SetActive(true);
			icon.material.SetFloat("_Progress", 1f);
			titleOutline.enabled = true;
			description.color = new Color (1f, 0.81f, 0.41f);
			background.sprite = AssetLoader.Instance.ObjectForKey<Sprite>("achvui_row_claimed", typeof(Sprite));
		} else if (PlayerData.Instance.LevelForKey(data.conditionKey) >= data.amountRequired) {
			claimButton.gameObject.SetActive(true);
		} else {
			progressBarContainer.gameObject.SetActive(true);
			// Fill is the condition level over amountRequired, e.g. 3 of 10 gives 0.3.
			progressBar.fillAmount = PlayerData.Instance.LevelForKey(data.conditionKey) / data.amountRequired;
		}
	}

	public void DidPressClaim() {
		//give achievement
		PlayerData.Instance.SetKeyValue(data.key, 1);
		CurrencySpawner spawner = GameObject.FindWithTag("CoinLayer").GetComponent<CurrencySpawner>();
		if (data.rewardType == AchievementRewardType.Coins) {
			CurrencyItem.total = 0;
			// Reads the balance before EarnCoins so the spawned items animate from the old total.
			float startAmount = PlayerData.Instance.CurrentCoins;
			// One item per 100 coins with at least 30; a reward of 5000 gives 50 items of 100
			// each, and a reward of 1000 gives 30 items of about 33.3.
			int numSpawned = Mathf.Max(data.reward / 100, 30);
			float animateAmount = (float)data.reward / numSpawned;
			spawner.SpawnItem(claimButton.transform.position, startAmount, numSpawned, animateAmount, CurrencyType.Coin);
			PlayerData.Instance.EarnCoins(data.reward);
		}
		else if (data.rewardType == AchievementRewardType.RubyGems) {
			CurrencyItem.total = 0;
			float startAmount = PlayerData.Instance.CurrentRubies;
			// Gem rewards use one item per 5 gems, at least 20; a reward of 50 gives 20 items of
			// 2.5.
			int numSpawned = Mathf.Max(data.reward / 5, 20);
			float animateAmount = (float)data.reward / numSpawned;
			spawner.SpawnItem(claimButton.transform.position, startAmount, numSpawned, animateAmount, CurrencyType.Ruby);
			PlayerData.Instance.EarnRubyGems(data.reward);
		}
        else if (data.rewardType == AchievementRewardType.SapphireGems)
        {
            CurrencyItem.total = 0;
            float startAmount = PlayerData.Instance.CurrentSapphires;
            int numSpawned = Mathf.Max(data.reward / 5, 20);
            float animateAmount = (float)data.reward / numSpawned;
            spawner.SpawnItem(claimButton.transform.position, startAmount, numSpawned, animateAmount, CurrencyType.Sapphire);
            PlayerData.Instance.EarnSapphireGems(data.reward);
        }


		if (EventManager.Instance != null) {
			EventManager.Instance.TriggerEvent( new TutorialConditionEvent("DID_CLAIM_" + achievementKey));
		}

		Refresh();

		StartCoroutine( ClaimAnimation() );

 		if	(didAchieveCallback != null) {
			didAchieveCallback(achievementKey);
		}

		PlayerManager.Instance.Save();
	}

	/// <summary>
	/// Scales the icon along claimCurve as progress climbs by deltaTime times animSpeed, so with
	/// animSpeed 2 it runs about half a second, then resets the scale and plays the particle
	/// system.
	/// </summary>
	public IEnumerator ClaimAnimation() {
		AudioManager.PlaySFX(GetComponent<AudioSource>());

		float progress = 0f;
		while (progress < 1f) {
			progress += Time.deltaTime * animSpeed;
			float scale = claimCurve.Evaluate(progress);
			icon.transform.localScale = new Vector3(scale, scale, scale);
			yield return null;
		}

		icon.transform.localScale = Vector3.one;
		system.Play();
	}
}
