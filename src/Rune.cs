/*
 * A draggable rune that, once cast, hides itself and reports to its target cup in two steps:
 * OnRune after 0.5 seconds, then DidApplyRune after another 0.5 seconds.
 */
using System.Collections;

using Lanretor.Touch;

using UnityEngine;

[RequireComponent (typeof(Draggable))]
public class Rune : MonoBehaviour
{
	public ServingCup cupTarget;
	
	[SerializeField]
	private SpriteRenderer image;

	private RuneData _data;
	public RuneData RuneData {
		get {
			return _data;
		}
	}

	private Draggable draggable;

	void Awake ()
	{
		draggable = GetComponent<Draggable>();
	}
	
	/// <summary>
	/// Sets the rune data.  Should be called in initialized
	/// </summary>
	/// <param name="data">Data.</param>
	public void SetRuneData (RuneData data)
	{
		_data = data;

		// Init based on rune stats
		image.sprite = data.Sprite;
	}
	
	public void CastRune ()
	{
		Color colorNew = image.color;
		// Alpha 0 hides the sprite while the object lives on for the coroutine, and turning off
		// dragging keeps the rune from being moved mid-cast.
		colorNew.a = 0f;
		image.color = colorNew;
		draggable.isDraggable = false;
		StartCoroutine(AnimationRoutine());
	}
	
	private IEnumerator AnimationRoutine()
	{
		yield return new WaitForSeconds(0.5f);
		OnRuneApply();

		yield return new WaitForSeconds(0.5f);
		DidApplyRune();
	}

	private void OnRuneApply()
	{
		cupTarget.OnRune(this);
	}

	private void DidApplyRune()
	{
		cupTarget.DidApplyRune (this);
	}
}
