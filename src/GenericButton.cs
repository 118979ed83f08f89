/*
 * A press starts only when the button is active and TouchManager allows touches in its category.
 * The release then always clears the highlight, but reports a press only when the button is still
 * active and the pointer is still over its 2D collider.
 */
using Lanretor.Touch;
using UnityEngine;

/// <summary>
/// A tappable world object: highlights while pressed and reports a press released over it.
/// </summary>
public class GenericButton : MonoBehaviour
{
	public IGenericButtonDelegate buttonDelegate;
	public bool isActive = true;
	public string category;

	private bool pressed;

	void OnMouseDown()
	{
		if (!isActive || !TouchManager.AllowTouches || !TouchManager.AllowCategoryTouch(category))
		{
			return;
		}
		pressed = true;
		if (buttonDelegate != null)
		{
			buttonDelegate.OnHighlightButton(this);
		}
	}

	void OnMouseUp()
	{
		if (!pressed)
		{
			return;
		}
		pressed = false;
		if (buttonDelegate != null)
		{
			buttonDelegate.OnUnhighlightButton(this);
			if (isActive && IsUnderPointer())
			{
				buttonDelegate.DidPressButton(this);
			}
		}
	}

	private bool IsUnderPointer()
	{
		// The pointer's screen position is converted to world space with the main camera, and any
		// 2D collider there belonging to this object counts.
		foreach (Collider2D hit in Physics2D.OverlapPointAll(Camera.main.ScreenToWorldPoint(Input.mousePosition)))
		{
			if (hit.gameObject == gameObject)
			{
				return true;
			}
		}
		return false;
	}
}
