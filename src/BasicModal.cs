/*
 * Modal with title, description and button text that reports confirm and close to an IModal
 * delegate.
 */
using UnityEngine;
using UnityEngine.UI;

public class BasicModal : MonoBehaviour {
	[SerializeField]
	private Text title;
	[SerializeField]
	private Text description;
	[SerializeField]
	private Text buttonText;

	[HideInInspector]
	public GameObject closeButton;
	[HideInInspector]
	public GameObject confirmButton;

	public IModal modalDelegate;

	public virtual void ActivateClose(bool enabled) {
		closeButton.SetActive(enabled);
	}

	public virtual void SetString(string title, string description, string button) {
		this.title.text = title;
		this.description.text = description;
		this.buttonText.text = button;
	}

	/// <summary>
	/// Confirm only notifies the delegate; the modal stays open.
	/// </summary>
	public virtual void Confirm() {
		if (modalDelegate != null) {
			modalDelegate.DidPressConfirm(this);
		}
	}

	public virtual void Close() {
		if (modalDelegate != null) {
			modalDelegate.DidCloseModal(this);
		}
		// The delegate hears of the close before the GameObject is destroyed.
		Destroy(this.gameObject);
	}
}
