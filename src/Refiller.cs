/*
 * Drives the refill indicator of an IRefillable. Initialize loads the sprites, Empty shows a
 * bouncing arrow and a "TAP TO REFILL" label, OnRefill switches to a spinning icon, and Full hides
 * everything. Empty and Full report back through DidEmpty and DidFull, and button presses go to
 * DidPressRefill. Initialize must run before Empty, and Empty before OnRefill, because each uses
 * what the earlier one set up.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Lanretor.AssetLoader;
using Inutil;

public class Refiller : MonoBehaviour, IGenericButtonDelegate
{
	public IRefillable refillable;
	public SpriteRenderer indicator;
	public SpriteRenderer indicatorIcon;
	public Vector3 bounceOrigin;
	public Vector3 bounceDestination;
	private Coroutine indicatorBounce;
	private Coroutine indicatorRotate;
	public int sortOrder;
	public bool isEmpty;
	public GenericButton button;
	private GameObject textObject;
	public GameObject textPrefab;

	private Sprite arrowSprite;
	private Sprite spinSprite;
	public int fontSize = 20;

	public void Initialize ()
	{
		arrowSprite = AssetLoader.Instance.ObjectForKey<Sprite>("game_refill_arrow", typeof(Sprite));
		spinSprite = AssetLoader.Instance.ObjectForKey<Sprite>("game_refill_loop", typeof(Sprite));

		indicator.enabled = true;
		indicator.sortingOrder = sortOrder;
		indicator.sprite = AssetLoader.Instance.ObjectForKey<Sprite>("game_refill_banner", typeof(Sprite));
		indicator.enabled = false;
		indicatorIcon.enabled = true;
		// The icon sorts one above the banner so it draws on top of it.
		indicatorIcon.sortingOrder = sortOrder + 1;
		if (!isEmpty) {
			indicatorIcon.enabled = false;
		}
	}
	
	public void Empty ()
	{
		isEmpty = true;
		
		indicatorIcon.enabled = indicator.enabled = true;
		indicatorIcon.sprite = arrowSprite;
		// Clears any spin left over from the refilling state so the arrow shows upright.
		indicatorIcon.transform.localRotation = Quaternion.identity;

		if (indicatorBounce == null) {
			indicatorBounce = StartCoroutine (IndicatorBounce ());
		}

		// Any earlier label is destroyed first, so each refiller keeps at most one label.
		if (textObject != null) {
			Destroy(textObject);
			textObject = null;
		}

		textObject = Instantiate(textPrefab);
		textObject.transform.SetParent (GameManager.Instance.GameCanvas.transform);
		textObject.transform.position = transform.position;
		textObject.transform.localScale = Vector3.one;

		Text text = textObject.GetComponent<Text>();

		text.text = "TAP TO\nREFILL";
		text.fontSize = fontSize;
		refillable.DidEmpty ();
	}

	IEnumerator Rotate (Transform rotateable)
	{
		// The speed is in degrees per second. Scaling by deltaTime keeps the turn rate independent
		// of frame rate, and the loop runs until the coroutine is stopped.
		float speed = 360;

		while (true) {
			Vector3 rotation = rotateable.transform.localRotation.eulerAngles;
			rotation.z = rotation.z + (Time.deltaTime * speed);
			rotateable.transform.localRotation = Quaternion.Euler (rotation);
			yield return null;
		}
		
	}

	public void OnRefill ()
	{

		Text text = textObject.GetComponent<Text> ();
		
		text.text = "REFILLING...";
		indicatorIcon.sprite = spinSprite;

		if (indicatorRotate == null) {
			indicatorRotate = StartCoroutine (Rotate (indicatorIcon.transform));
		}
	}
	
	public void Full ()
	{
		Destroy(textObject);

		if (indicatorBounce != null) {
			StopCoroutine (indicatorBounce);
		}
		indicatorBounce = null;
		StopCoroutine (indicatorRotate);
		indicatorRotate = null;

		indicatorIcon.enabled = indicator.enabled = false;
		isEmpty = false;
		refillable.DidFull ();
	}
	
	private IEnumerator IndicatorBounce ()
	{
		while (true) {
			// Each leg takes 0.5 seconds, so one back-and-forth cycle lasts one second.
			yield return StartCoroutine (Actions.MoveObject (indicator, bounceOrigin, bounceDestination, .5f));
			yield return StartCoroutine (Actions.MoveObject (indicator, bounceDestination, bounceOrigin, .5f));
		}
	}

	public void DidPressButton(GenericButton button)
	{
		refillable.DidPressRefill ();
	}

	/// <summary>
	/// Left empty; the interface requires it.
	/// </summary>
	public void OnHighlightButton(GenericButton button)
	{		
	}

	public void OnUnhighlightButton(GenericButton button)
	{		
	}
}
