/*
 * A grill snack that can only be dragged once it is cooked. Cook starts a timed coroutine. The
 * coroutine shows the uncooked sprite, locks dragging and plays spark and smoke effects. After the
 * delay, it swaps to the cooked sprite, unlocks dragging and raises a tutorial event keyed by
 * snackKey. SetSprites should come before Cook so both sprites are set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Lanretor.Touch;
using Lanretor.AssetLoader;
using Inutil;

[RequireComponent(typeof(Draggable))]
public class Snack : MonoBehaviour, IDraggable {
	public int basePosition;
	public bool isCooked = false;

	[SerializeField] private SpriteRenderer asset;
    [SerializeField] private ParticleSystem smokeParticle;
	[SerializeField] private ParticleSystem sparkParticle;

    private Sprite cooked;
    private Sprite uncooked;

    public string snackKey;

	public float price;

	private Coroutine cookingRoutine;

	private Draggable draggable;

	void Awake() {
		draggable = GetComponent<Draggable>();
		draggable.dragDelegate = this;
	}

    /// <summary>
    /// Any ParticleAssetPlacer on this object is asked to refresh its assets after the sprites
    /// change.
    /// </summary>
    public void SetSprites(Sprite uncooked, Sprite cooked) {
        this.cooked = cooked;
        this.uncooked = uncooked;

        ParticleAssetPlacer placer = GetComponent<ParticleAssetPlacer>();
        if (placer) {
            placer.ReplaceAssets();
        }
    }

    private void SetCooked(bool isCooked) {
        if (isCooked) {
            asset.sprite = cooked;
        } else {
            asset.sprite = uncooked;
        }
    }

	/// <summary>
	/// Repeated calls are ignored while a routine runs. Clearing cookingRoutine at the end lets a
	/// later Cook start again.
	/// </summary>
	public void Cook(float duration) {
		if (cookingRoutine == null) {
			cookingRoutine = StartCoroutine(CookingRoutine(duration));
		}
	}

    /// <summary>
    /// Both particle renderers sit one above the sprite so the effects draw over it.
    /// </summary>
    public void SetZOrder(int zOrder) {
        asset.sortingOrder = zOrder;

        ParticleSystemRenderer render = smokeParticle.gameObject.GetComponent<ParticleSystemRenderer> ();
        render.sortingOrder = zOrder + 1;

        render = sparkParticle.gameObject.GetComponent<ParticleSystemRenderer> ();
        render.sortingOrder = zOrder + 1;
    }

	private IEnumerator CookingRoutine(float duration) {
		isCooked = false;
        SetCooked (isCooked);
        draggable.isDraggable = isCooked;

        audioSource.clip = cookClip;
        AudioManager.PlaySFX(audioSource);

		sparkParticle.Play();
		smokeParticle.Play();
		// Only the sparks stop after the wait. The smoke keeps playing on the cooked snack.
		yield return new WaitForSeconds(duration);

		sparkParticle.Stop();
		isCooked = true;
        SetCooked(isCooked);
        draggable.isDraggable = isCooked;
		cookingRoutine = null;

        Singleton<EventManager>.Instance.TriggerEvent(new TutorialConditionEvent("DID_COOK_" + snackKey));

        audioSource.clip = doneClip;
        AudioManager.PlaySFX(audioSource);
    }

    /// <summary>
    /// Lifts the snack to order 360 and 1.1 scale for the drag.
    /// </summary>
    public void DidBeginDrag(Draggable draggable) {
        SetZOrder(360);

        Singleton<EventManager>.Instance.TriggerEvent(new TutorialConditionEvent("SNACK_BEGIN_DRAG"));
        transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);

        audioSource.clip = selectClip;
        AudioManager.PlaySFX(audioSource);
    }

    /// <summary>
    /// Restores scale and raises a success or failure tutorial event depending on whether the drop
    /// was accepted.
    /// </summary>
    public void DidEndDrag(Draggable draggable, bool didDrop) {
        transform.localScale = Vector3.one;

        if (didDrop) {
            Singleton<EventManager>.Instance.TriggerEvent(new TutorialConditionEvent("SNACK_SUCCESS_DROP"));
        } else {
            Singleton<EventManager>.Instance.TriggerEvent(new TutorialConditionEvent("SNACK_FAIL_DROP"));
        }
    }

    [SerializeField] private AudioSource audioSource;
    [SerializeField] private AudioClip cookClip;
    [SerializeField] private AudioClip doneClip;
    [SerializeField] private AudioClip selectClip;
}
