/*
 * A drop target that collects pours from Cup objects, add-ons and runes, records them in a CupData
 * and draws them as a stack of sprite layers. SetCupDetail resets the cup, sizes its drop collider
 * and loads the asset bundle. LoadCupAssets then builds the back, front, rune, fill and top layers
 * under the bouncer. Drops pass through ShouldAllowDrop and DidDrop. While a pour or rune is in
 * progress, the cup locks its own dragging and tells contentDelegate to wait. DidFinishPour or
 * DidApplyRune frees it and reports the new contents.
 */
using System.Collections.Generic;
using UnityEngine;
using Lanretor.Touch;
using Lanretor.AssetLoader;
using Lanretor.Recycler;
using Inutil;

[RequireComponent(typeof(Draggable))]
public class ServingCup : MonoBehaviour, IDraggable, IDropDelegate {
	public ICupContentDelegate contentDelegate;

	[SerializeField] private Transform fillPoint;
	[SerializeField] private DropArea dropArea;
	[SerializeField] private JellyBouncer bouncer;
	[SerializeField] private CondimentAnimator condimentAnimator;

	private int currentFill;
	private int currentAddon;

	private SpriteRenderer frontSprite;
	private SpriteRenderer backSprite;

	private List<SpriteRenderer> fills;

	private SpriteRenderer topSprite;

	private List<AddOnSpritePair> addOns;

	private SpriteRenderer runeSprite;

	public bool allowDrop = true;
	public bool cupPouring = false;

	private CupDetailAssetData cupAssetData;
	private CupDetail cupDetail;

	public List<FillFillerData> progressFills;

	private CupData cupData;

	/// <summary>
	/// Links a garnish renderer with the index that SetZOrder passes to cupDetail.OrderForIndex to
	/// place it in the sort order.
	/// </summary>
	public class AddOnSpritePair {
		public SpriteRenderer spriter;
		public int index;
		public AddOnSpritePair(SpriteRenderer spriter, int index) {
			this.spriter = spriter;
			this.index = index;
		}
	}

    /// <summary>
    /// While a draggable hovers over the drop area, the bounce stops and the cup is held at 1.1
    /// scale. Deselect restarts the bounce.
    /// </summary>
    void IDropDelegate.OnDropAreaSelect() {
        bouncer.StopBounce();
        bouncer.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
    }

    void IDropDelegate.OnDropAreaDeselect() {
        bouncer.Bounce();
    }

    public CupDetail CupDetail {
        get { return cupDetail; }
    }

    public CupData CupData {
        get { return cupData; }
    }

    /// <summary>
    /// The first Empty resets counters and the old cupData. When a previous detail exists, Purge
    /// also destroys this transform's child objects and clears fills, so LoadCupAssets can rebuild
    /// the layers. The final Empty clears the freshly created cupData.
    /// </summary>
    public void SetCupDetail(CupDetail cupDetail) {
        Empty();
		if (this.cupDetail != null) {
			Purge();
			this.cupDetail = null;
		}
		this.cupDetail = cupDetail;
		cupData = new CupData (cupDetail.cupSize);
		cupAssetData = cupDetail.assetsLocation;
        progressFills = cupDetail.progressFillTables;
        fillPoint.localPosition = cupDetail.dropPoint;
        fillHeight = cupDetail.dropHeight;
		// The layers only exist once LoadCupAssets runs as this callback. SetZOrder, StartPour and
		// AddOn all dereference them.
		AssetLoader.Instance.LoadAssetBundle(cupAssetData.assetBundleName, LoadCupAssets);
        condimentAnimator.SetCondimentFill(cupDetail.condimentFillTables);

        BoxCollider2D dropCollider = GetComponent<BoxCollider2D>();
        dropCollider.offset = cupDetail.dropAreaOffset;
        dropCollider.size = cupDetail.dropAreaSize;

		Empty();
	}

    public void SetIsActive(bool isActive) {
        this.isActive = isActive;
    }

	public int tablePosition;

	private int currentZOrder;

    private bool isActive = true;

	/// <summary>
	/// Creates the layers from the base order -60: back and rune at -60, fills at -59 upward, top
	/// at base + FillCount + 3, front at -40. The closing SetZOrder then reassigns them: with 3
	/// fills, back -60, fills -58..-56, top -54, front -40, rune -39.
	/// </summary>
	public void LoadCupAssets(string bundlename) {
		currentZOrder = -60;
		Sprite frontSpriteDef = AssetLoader.Instance.ObjectForKey<Sprite>(cupAssetData.frontSprite, typeof(Sprite));
		frontSprite = AddSprite (currentZOrder + 20, frontSpriteDef, "front",  Vector3.zero);

		Sprite backSpriteDef = AssetLoader.Instance.ObjectForKey<Sprite>(cupAssetData.backSprite, typeof(Sprite));
		backSprite =  AddSprite (currentZOrder, backSpriteDef, "back",  Vector3.zero);
		runeSprite = AddSprite (currentZOrder, null, "rune", Vector3.zero);

		for (int i = 0; i < cupAssetData.FillCount; i++) {
			FillSpriteData data = cupAssetData.FillSpriteDataForIndex(i);
			Sprite fillDef = AssetLoader.Instance.ObjectForKey<Sprite>(data.fillSprite, typeof(Sprite));
			// Appends to fills, which Awake creates and Purge clears before a new detail. The
			// position in the list is the fill index used by StartPour.
			fills.Add(AddFillSprite (currentZOrder + (i + 1), fillDef, "fill " + (i + 2), data.fillPosition));
		}

		Sprite topDef = AssetLoader.Instance.ObjectForKey<Sprite>(cupAssetData.topSprite, typeof(Sprite));
		topSprite = AddSprite (currentZOrder + cupAssetData.FillCount + 3, topDef, "top ", Vector3.zero);
        // The top surface starts at zero scale. FillProgress and OnPour grow and move it using the
        // progress tables.
        topSprite.transform.localScale = Vector3.zero;

		SetZOrder(currentZOrder);
	}

	/// <summary>
	/// Keeps every layer at a fixed offset from order. Add-ons and the condiment go above the rune
	/// (order + 21) plus cupDetail.OrderForIndex. With order 360 while dragging, the front is 380
	/// and the rune is 381.
	/// </summary>
	public void SetZOrder(int order) {
		currentZOrder = order;

		frontSprite.sortingOrder = order + 20;
		backSprite.sortingOrder = order;
		runeSprite.sortingOrder = order + 21;

		for (int i = 0; i < fills.Count; i++) {
			fills [i].sortingOrder = order + i + 2;
		}

		topSprite.sortingOrder = order + fills.Count + 3;

		condimentAnimator.SetSortOrder (order + 21 + cupDetail.OrderForIndex (0));

		for (int i = 0; i < addOns.Count; i++) {
			AddOnSpritePair pair = addOns [i];
			pair.spriter.sortingOrder = order + 21 + cupDetail.OrderForIndex (pair.index);
		}
	}

    public GameObject spriteFillPrefab;
    public float fillHeight;

    /// <summary>
    /// Clones spriteFillPrefab instead of creating a bare object. It is parented to the bouncer so
    /// the fill moves and scales with the bounce.
    /// </summary>
    private SpriteRenderer AddFillSprite(int level, Sprite sprite, string spriteName, Vector3 localPos) {
        GameObject instance = GameObject.Instantiate(spriteFillPrefab);
        instance.name = spriteName;
        instance.transform.SetParent(bouncer.transform);
        instance.transform.localPosition = localPos;

        SpriteRenderer renderer = instance.GetComponent<SpriteRenderer>();
		renderer.sprite = sprite;
		renderer.sortingOrder = level;

		return renderer;
    }


	/// <summary>
	/// Creates an empty GameObject with a SpriteRenderer under the bouncer. A null sprite is
	/// accepted, which is how the rune layer starts.
	/// </summary>
	private SpriteRenderer AddSprite(int level, Sprite sprite, string spriteName, Vector3 localPos) {
		GameObject gameObjectSprite = new GameObject (spriteName, typeof (SpriteRenderer));
		gameObjectSprite.transform.SetParent (bouncer.transform);
		gameObjectSprite.transform.localPosition = localPos;

		SpriteRenderer renderer = gameObjectSprite.GetComponent<SpriteRenderer>();
		renderer.sprite = sprite;
		renderer.sortingOrder = level;

		return renderer;
	}

	/// <summary>
	/// Wires both delegates and creates the lists, which SetCupDetail, Empty and LoadCupAssets rely
	/// on.
	/// </summary>
	void Awake() {
		myDraggable = GetComponent<Draggable >();
		myDraggable.dragDelegate = this;

        dropArea.dropDelegate = this;

        fills = new List<SpriteRenderer>();
        addOns = new List<AddOnSpritePair>();

		expenseSpriter = GameObject.FindGameObjectWithTag("ExpenseSpriter").GetComponent<ExpenseSpriter>();
	}

	/// <summary>
	/// Destroys every direct child of this transform, then forgets the fill renderers.
	/// </summary>
	private void Purge() {
		Empty ();

		foreach (Transform child in transform) {
			Destroy (child.gameObject);
		}
		fills.Clear ();
	}
		
	/// <summary>
	/// Fill renderers are only hidden, because StartPour reuses them by index. Add-on renderers are
	/// destroyed, because each AddOn creates a new one.
	/// </summary>
	public void Empty() {
		currentFill = 0;
		foreach (SpriteRenderer fillRenderer in fills) {
			fillRenderer.gameObject.SetActive (false);
		}

		currentAddon = 0;
		foreach (AddOnSpritePair pair in addOns) {
			Destroy (pair.spriter.gameObject);
		}
		addOns.Clear ();

		if (cupData != null) {
			cupData.Empty ();
		}
	}

	/// <summary>
	/// currentFill counts completed pours and is the index of the next fill layer for StartPour.
	/// </summary>
	public void Fill(Fill fill) {
		currentFill++;
		condimentAnimator.SetFill (currentFill);
		cupData.AddFill (fill);
	}

	/// <summary>
	/// A garnish gets its own sprite layer, created at order 0 with sort index data.index - 2. Any
	/// other type only swaps the condiment animator's sprite. SetZOrder then re-sorts so the new
	/// layer takes its proper place. The delegate hears about the change here only when no pour is
	/// running, since DidFinishPour reports it afterwards.
	/// </summary>
	private void AddOn(AddOnData data) {
		if (data.type == AddOnType.Garnish) {
			Sprite addonSprite = AssetLoader.Instance.ObjectForKey<Sprite>(cupAssetData.AddOnKeyForIndex(data.index), typeof(Sprite));
			SpriteRenderer addOnRenderer = AddSprite (0, addonSprite, "addon " + data.key,  Vector3.zero);
			addOns.Add (new AddOnSpritePair(addOnRenderer, data.index - 2));
		} else {
            string spriteKey = cupAssetData.AddOnKeyForIndex (data.index);
			Sprite sprite = AssetLoader.Instance.ObjectForKey<Sprite> (spriteKey, typeof (Sprite));
			condimentAnimator.SetSprite (sprite);
		}

		cupData.AddAddOn (data);

		SetZOrder (currentZOrder);
        if (contentDelegate != null && !cupPouring)
        {
            contentDelegate.DidChangeCupContents(cupData, tablePosition);
        }
    }

	/// <summary>
	/// The rune layer is reset to unit scale at the origin with alpha 0. It is handed to the
	/// RuneEffect, which plays from the instantiated effect prefab parented to this cup.
	/// </summary>
	private void CastRune(Rune rune) {
        rune.cupTarget = this;
        rune.CastRune();

        RuneData data = rune.RuneData;

        GameObject runeEffect = GameObject.Instantiate(data.effectPrefab);
		runeEffect.transform.SetParent (this.transform);
		runeEffect.transform.localPosition = Vector3.zero;

        Sprite sprite = AssetLoader.Instance.ObjectForKey<Sprite>(cupAssetData.RuneKeyForIndex(data.Index), typeof(Sprite));
		runeSprite.sprite = sprite;
		runeSprite.transform.localScale = Vector3.one;
		runeSprite.transform.localPosition = Vector3.zero;
		runeSprite.color = new Color (runeSprite.color.r, runeSprite.color.g, runeSprite.color.b, 0);

		RuneEffect effect = runeEffect.GetComponent<RuneEffect> ();
		effect.SetRuneSprite (runeSprite);
		effect.PlayEffect ();
	}

	/// <summary>
	/// Charges discardCost unconditionally. Clean below charges only when a contentDelegate is set,
	/// after notifying it.
	/// </summary>
	public void LeaveCleanup() {
		Singleton<GameManager>.Instance.Spend (cupData.discardCost);
	}

	public void Clean() {
		if (contentDelegate != null) {
			contentDelegate.CupIsCleaned (cupDetail, tablePosition);
			Singleton<GameManager> .Instance.Spend (cupData.discardCost);
		}
	}

	public bool IsCleanable() {
		return cupData.IsCleanable ();
	}

	public int GetFillCount() {
		return currentFill;
	}

	/// <summary>
	/// Dragging from a rejected source is refused when drops are disabled or the cup is inactive. A
	/// Cup with fill data is refused outside a pour once cupData holds FillCount fills: with
	/// FillCount 3 and 3 fills, the result is false. Add-ons are checked even during a pour. Runes
	/// are not.
	/// </summary>
	public bool ShouldAllowDrop(Draggable draggable) {
		if (!allowDrop || !isActive) {
			return false;
		}

		Cup cup = draggable.GetComponent<Cup> ();
		if (!cupPouring && cup != null && cup.FillData != null) {
			if (cupAssetData.FillCount == cupData.fills.Count) {
				return false;
			}
			return cup.FillData != null;
		}

		AddOn addOn = draggable.GetComponent<AddOn> ();
		if (addOn != null) {
			return cupData.CanAdd (addOn.AddOnData);
		}

		Rune rune = draggable.GetComponent<Rune> ();
		if (!cupPouring && rune != null) {
			return cupData.CanAdd (rune.RuneData);
		}

		return false;
	}
	/// <summary>
	/// Accepting a Cup parents it to fillPoint and starts its pour. Both draggables are locked, and
	/// cupPouring stays true until DidFinishPour.
	/// </summary>
	public void DidDrop(Draggable draggable) {
		Cup cup = draggable.GetComponent<Cup> ();
		if (cup != null) {
            draggable.transform.SetParent (fillPoint);
			draggable.transform.localPosition = Vector3.zero;
            draggable.isDraggable = false;
			cup.targetCup = this;
			cup.Pour ();
			cupPouring = true;
			myDraggable.isDraggable = false;
			contentDelegate.CupShouldWait();
			Singleton<EventManager >.Instance.TriggerEvent(new TutorialConditionEvent("SERVING_CUP_START_FILL_ADD"));
		}

		AddOn addOn = draggable.GetComponent<AddOn> ();
		if (addOn != null) {
			this.AddOn (addOn.AddOnData);
			Destroy (draggable.gameObject);
			Singleton<EventManager >.Instance.TriggerEvent(new TutorialConditionEvent("SERVING_CUP_START_ADDON_ADD"));
		}

		Rune rune = draggable.GetComponent<Rune> ();
		if (rune != null) {
			CastRune (rune);
			allowDrop = false;
			myDraggable.isDraggable = false;
			contentDelegate.CupShouldWait();
			Singleton<EventManager >.Instance.TriggerEvent(new TutorialConditionEvent("SERVING_CUP_START_RUNE_ADD"));
		}
	}
	public void DidRemove(Draggable draggable) { }
	/// <summary>
	/// Raising the order to 360 lifts the cup above the scene while dragging. DidEndDrag restores
	/// -60. Random.Range with ints excludes the upper bound, so any clip can play.
	/// </summary>
	public void DidBeginDrag(Draggable draggable) {
		transform.localScale = new Vector3 (1.1f, 1.1f, 1.1f);
		SetZOrder (360);
        audioSource.clip = selectAudio[Random.Range(0, selectAudio.Count)];
        AudioManager.PlaySFX(audioSource);
    }
	public void DidEndDrag(Draggable draggable, bool didDrop) {
		transform.localScale = Vector3.one;
		SetZOrder (-60);
	}
	private Draggable myDraggable;
	private ExpenseSpriter expenseSpriter;

	[SerializeField] private AudioSource audioSource;
	[SerializeField] private List<AudioClip> selectAudio;

    private SpriteRenderer currentFiller;

    private FillFillerData currentFillerData;

    /// <summary>
    /// Shows the fill layer at index currentFill, tints it and the top with the fill's colours, and
    /// resets the shader progress. currentFill must be below fills.Count and progressFills.Count.
    /// </summary>
    public void StartPour(Fill fill) {
        currentFiller = fills[currentFill];
        currentFiller.gameObject.SetActive(true);
        currentFiller.color = fill.Primary;
        topSprite.color = fill.Secondary;

        this.currentFillerData = progressFills[currentFill];

        currentFiller.material.SetFloat("_UseDiagonal", 0);
		currentFiller.material.SetFloat("_Progress", 0);
	}

    /// <summary>
    /// progress drives the layer shader, and the progress table gives the top sprite's position and
    /// scale for that percent.
    /// </summary>
    public void FillProgress(float progress){
        Debug.Log("MY FILL: " + currentFill + " PROG: " + progress);

        currentFiller.material.SetFloat("_Progress", progress);
        ScaleFillerData data = currentFillerData.DataForPercent(progress);
        topSprite.transform.localPosition = data.position;
        topSprite.transform.localScale = data.scale;
    }

    /// <summary>
    /// Snaps everything to full progress, then records the fill. This advances currentFill, so the
    /// next StartPour uses the next layer.
    /// </summary>
    public void OnPour(Cup cup) {
        ScaleFillerData data = currentFillerData.DataForPercent(1f);
        currentFiller.material.SetFloat("_Progress", 1f);
        topSprite.transform.localPosition = data.position;
        topSprite.transform.localScale = data.scale;

        Fill(cup.FillData);
    }

	/// <summary>
	/// Returns the poured cup, despawns it, unlocks dragging and reports the new contents.
	/// </summary>
	public void DidFinishPour(Cup cup) {
		CupArea.ReturnCup ();
		ObjectRecycler.Despawn (cup.gameObject);
        contentDelegate.CupFreeWait();
		cupPouring = false;
        myDraggable.isDraggable = true;
        if (contentDelegate != null)
        {
            contentDelegate.DidChangeCupContents(cupData, tablePosition);
        }
    }

	/// <summary>
	/// Records the rune in cupData. DidApplyRune later removes the rune object and lifts the drop
	/// lock set in DidDrop.
	/// </summary>
	public void OnRune(Rune rune) {
		cupData.AddRune (rune.RuneData);
	}

	public void DidApplyRune(Rune rune) {
		Destroy (rune.gameObject);
        contentDelegate.CupFreeWait();
		allowDrop = true;
		myDraggable.isDraggable = true;
        if (contentDelegate != null)
        {
            contentDelegate.DidChangeCupContents(cupData, tablePosition);
        }
    }
}
