using UnityEngine;
using System.Collections.Generic;
using Inutil;
using Lanretor.Touch;
using Lanretor.AssetLoader;

/// <summary>
/// A customer's payment left on the counter: a tap (or closing time) turns it into a CoinParticle
/// that flies to the coin counter and credits the bill and tip.
/// </summary>
public class Tip : MonoBehaviour, ICoinParticleDelegate
{
	public Customer controller;

	[SerializeField] private GameObject coinParticlePrefab;
	[SerializeField] private SpriteRenderer tipRenderer;
	[SerializeField] private List<string> ratingSprites;

	public string category;

	private float bill;
	private float tip;
	private bool isPressed;

	public void SetValue(float bill, float tip, int rating)
	{
		this.bill = bill;
		this.tip = tip;

		if (rating >= 0 && rating < ratingSprites.Count)
		{
			tipRenderer.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(ratingSprites[rating], typeof(Sprite));
		}
	}

	void OnMouseDown()
	{
		isPressed = TouchManager.AllowTouches && TouchManager.AllowCategoryTouch(category);
	}

	void OnMouseUp()
	{
		if (isPressed)
		{
			isPressed = false;
			CreateTip();
		}
	}

	public void CreateTip()
	{
		GameObject particle = Instantiate(coinParticlePrefab, transform.position, Quaternion.identity) as GameObject;
		CoinParticle coinParticle = particle.GetComponent<CoinParticle>();
		coinParticle.controller = this;
		coinParticle.SetValues(bill, tip);

		gameObject.SetActive(false);

		Singleton<EventManager>.Instance.TriggerEvent(new TipParticleSpawnEvent() { particle = particle });
	}

	public void ParticleGone()
	{
		Destroy(gameObject);
	}
}
