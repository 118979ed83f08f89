/*
 * Runs one drink dispenser: a drop container that accepts a cup, pours one serving into it over
 * time, tracks how many servings remain and refills when asked. Setup needs two calls:
 * SetDispenserParams sets the fill, capacity, timings and prices, and SetDispenserDetail starts
 * the asset bundle loads whose callbacks fill the level sprite tables and tap sprites. Dropping a
 * cup goes through ShouldAllowDrop, then DidDrop, which starts the Fill coroutine; that coroutine
 * spends one serving, animates the pour and then hands the cup on to the drop target set by
 * SetDropTarget. Refilling runs in the RefillToAmount coroutine. While it runs, refillRoutine is
 * non-null, which blocks drops, further refills and the used-fill count.
 */
using UnityEngine;
using System.Collections;
using Lanretor.Touch;
using Lanretor.AssetLoader;
using System.Collections.Generic;

public class Dispenser : DraggableContainer, IGenericButtonDelegate, IRefillable {
	[SerializeField] private SpriteRenderer fillRenderer;
	[SerializeField] private SpriteRenderer fillTopRenderer;

    [SerializeField] private Refiller refiller;
	private short fillKey;
	private Fill fill;

	private DispenserParameters parameter;
	public int posIndex;

	private Draggable currentItem;
	private Coroutine fillRoutine;

	private DispenserDetail detail;

	[SerializeField] private int currentAmount;
	private FillLevel fillLevel;

	private bool isFilling;

	private DropArea onFillTarget;

	[SerializeField] private JellyBouncer bouncer;

	private Sprite tapUp;
	private Sprite tapDown;

	[SerializeField] private GameObject fillPosition;

    [SerializeField] private SpriteRenderer frontSprite;
	[SerializeField] private SpriteRenderer backSprite;
	[SerializeField] private SpriteRenderer tapSprite;

	private float price;
	private float fillRate;
	private int maxFill;
	private float restockRate;
	private float patienceRefill;
	private float discardCost;

	private Hashtable spriteTable;
	private Hashtable spriteTopTable;

	public GenericButton button;

	private ExpenseSpriter expenseSpriter;

	[SerializeField] private AudioSource audioSource;
	[SerializeField] private AudioSource audioSourceExtra;
	[SerializeField] private AudioClip fillAudio;
	[SerializeField] private AudioClip cupFinishAudio;
	[SerializeField] private AudioClip emptyAudio;
	[SerializeField] private AudioClip refillStartAudio;
	[SerializeField] private AudioClip refillDuringAudio;
	[SerializeField] private AudioClip refillFinishAudio;

	/// <summary>
	/// Sorting orders put the parts back to front: back 320, fill and particle mesh 321, fill top
	/// 322, front 323, tap 325 and refiller 326. A filled cup is later raised to 340, so it draws
	/// above the whole dispenser. Both shader progress values start at 1, the same values Fill sets
	/// before each pour animation.
	/// </summary>
	public override void Awake() {
		base.Awake();

		refiller.refillable = this;

        button.buttonDelegate = this;

        backSprite.sortingOrder = 320;
		fillRenderer.sortingOrder = 321;
		fillTopRenderer.sortingOrder = 322;
		frontSprite.sortingOrder = 323;
		fillPosition.GetComponent<MeshRenderer>().sortingOrder = 321;
		tapSprite.sortingOrder = 325;
		refiller.sortOrder = 326;

        expenseSpriter = GameObject.FindGameObjectWithTag("ExpenseSpriter").GetComponent<ExpenseSpriter>();

        fillPosition.GetComponent<MeshRenderer>().material.SetFloat("_TopProgress",1);
        fillPosition.GetComponent<MeshRenderer>().material.SetFloat("_BottomProgress",1);
	}

	private bool isActive = true;
	private Coroutine refillRoutine;

	/// <summary>
	/// A running refill counts as no servings used. Otherwise, with maxFill 10 and currentAmount 7,
	/// the result is 3.
	/// </summary>
	public int  UsedFills() {
		if(refillRoutine != null) {
			return 0;
		} else {
			return maxFill - currentAmount;
		}
	}

	/// <summary>
	/// Assignment runs only when a different parameters object is passed, so calling again with the
	/// same one keeps the current amount. A new one resets the dispenser to full. fillLevel is set
	/// to Empty so that the next UpdateFillGraphic sees a level change and redraws.
	/// </summary>
	public void SetDispenserParams(DispenserParameters parameter) {
		if(this.parameter != parameter) {

			this.parameter = parameter;

			fillKey = parameter.fillKey;
			price = parameter.price;
			maxFill = parameter.capacity;
			fillRate = parameter.fillRate;
			restockRate = parameter.restockRate;
			patienceRefill = parameter.patienceRefill;
			discardCost = parameter.discardCost;
			fillPosition.transform.localPosition = parameter.particlePosition;

			currentAmount = maxFill;
			fillLevel = FillLevel.Empty;

			fill = Inutil.Singleton<GameManager>.Instance.FillForKey(fillKey);
			fillRenderer.color = fill.Primary;
			fillTopRenderer.color = fill.Secondary;

			fillPosition.GetComponent<MeshRenderer>().material.color = fill.Primary;
			isFilling = false;
		}
	}

	/// <summary>
	/// Tops the dispenser up for free (shouldSpend is false), and only if it holds fewer servings
	/// than minimumFill and no refill is running yet.
	/// </summary>
	public void SetMinimumFill(int minimumFill) {
		if(minimumFill > currentAmount && refillRoutine == null)
		{
			refillRoutine = StartCoroutine(RefillToAmount(minimumFill,false));
		}
	}

	/// <summary>
	/// Clamped into 0..maxFill. With maxFill 10, a usedFill of 12 gives 0 and a usedFill of -3
	/// gives 10.
	/// </summary>
	public void SetUsedFill(int usedFill) {
		currentAmount = Mathf.Clamp(maxFill - usedFill, 0, maxFill);
	}

	public void SetIsActive(bool enabled) {
		isActive = enabled;
        button.isActive = isActive;
	}

	/// <summary>
	/// Asset bundle callback. It picks the tap sprite pair by posIndex, so posIndex must be set
	/// before the bundle finishes loading.
	/// </summary>
	private void LoadTapAsset(string bundlename) {
		TapAssetPair tapAssetPair = detail.tapAssets.pairs[posIndex];

        tapUp = AssetLoader.Instance.ObjectForKey<Sprite>(tapAssetPair.upSprite, typeof(Sprite));
        tapDown = AssetLoader.Instance.ObjectForKey<Sprite>(tapAssetPair.downSprite, typeof(Sprite));
		tapSprite.sprite = tapUp;
	}

	/// <summary>
	/// Asset bundle callback. The tables get entries only for Full, Half and NearEmpty, so
	/// UpdateFillGraphic shows no fill sprite at Empty. After loading, the graphic is drawn and an
	/// empty dispenser is reported to the refiller without the empty sound.
	/// </summary>
	private void LoadDispenserAssets(string bundlename) {
		if(detail.dispenserAssets.frontSprite != null) {
            frontSprite.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(detail.dispenserAssets.frontSprite, typeof(Sprite));
		}

        backSprite.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(detail.dispenserAssets.backSprite, typeof(Sprite));

		spriteTable.Add(FillLevel.Full, AssetLoader.Instance.ObjectForKey<Sprite>(detail.dispenserAssets.fullSprite, typeof(Sprite)));
		spriteTable.Add(FillLevel.Half, AssetLoader.Instance.ObjectForKey<Sprite>(detail.dispenserAssets.halfSprite, typeof(Sprite)));
		spriteTable.Add(FillLevel.NearEmpty, AssetLoader.Instance.ObjectForKey<Sprite>(detail.dispenserAssets.nearEmptySprite, typeof(Sprite)));

		spriteTopTable.Add(FillLevel.Full, AssetLoader.Instance.ObjectForKey<Sprite>(detail.dispenserAssets.fullSpriteTop, typeof(Sprite)));
		spriteTopTable.Add(FillLevel.Half, AssetLoader.Instance.ObjectForKey<Sprite>(detail.dispenserAssets.halfSpriteTop, typeof(Sprite)));
		spriteTopTable.Add(FillLevel.NearEmpty, AssetLoader.Instance.ObjectForKey<Sprite>(detail.dispenserAssets.nearEmptySpriteTop, typeof(Sprite)));

        ParticleAssetPlacer particlePlacer = this.GetComponent<ParticleAssetPlacer>();
        if(particlePlacer) {
            particlePlacer.ReplaceAssets(null);
        }

		UpdateFillGraphic();

		CheckIfEmpty(false);
	}

	/// <summary>
	/// Fresh tables are made here because LoadDispenserAssets adds to them with Hashtable.Add, and
	/// that call throws on a key that is already present.
	/// </summary>
	public void SetDispenserDetail(DispenserDetail detail) {
		spriteTable = new Hashtable();
		spriteTopTable = new Hashtable();

		this.detail = detail; 

		refiller.Initialize();

        AssetLoader.Instance.LoadAssetBundle(detail.dispenserAssets.assetBundleName, LoadDispenserAssets);
        AssetLoader.Instance.LoadAssetBundle(detail.tapAssets.assetBundleName, LoadTapAsset);

	}

	public void SetDropTarget(DropArea area) {
		onFillTarget = area;
	}

	/// <summary>
	/// A cup is poured into only if it has no fill data, or if its FillValue bit mask lacks at
	/// least one bit of this dispenser's fill. Either way the cup is drawn at order 320 while it
	/// sits here. This method reads the cup without a null check, so it relies on ShouldAllowDrop
	/// having accepted only cups.
	/// </summary>
	public override void DidDrop (Draggable draggable) {
		base.DidDrop(draggable);

		Cup cup = draggable.GetComponent<Cup>();

		bool shouldFill = false;
        if (cup.FillData != null) {
            if((cup.FillData.FillValue & fill.FillValue) != fill.FillValue) {
                shouldFill = true;
            }
        } else {
            shouldFill = true;
        }

        if (shouldFill) {
			currentItem = draggable;
			currentItem.isDraggable = false;
			fillRoutine = StartCoroutine(Fill());
			Inutil.Singleton<EventManager>.Instance.TriggerEvent(new TutorialConditionEvent("CUP_START_FILL"));
		}
		cup.endZOrder = 320;
		cup.SetZOrder(cup.endZOrder);
	}

	/// <summary>
	/// Refuses drops when no servings are left, a refill is running or the dispenser is inactive.
	/// It also refuses objects without a Cup and cups that already hold this fill key. Only then
	/// does it fall back to the base capacity check.
	/// </summary>
	override public bool ShouldAllowDrop(Draggable draggable) {
		if(currentAmount <= 0 || refillRoutine != null || !isActive) {
			return false;
		}

		Cup cup = draggable.GetComponent<Cup>();
	
		if(cup != null) {
			if(cup.ContainsFillKey(fillKey)) {
				return false;
			}

			return base.ShouldAllowDrop(draggable);
		}
		return false;
	}

	override public void OnDropAreaSelect() {
		bouncer.StopBounce();
		bouncer.transform.localScale = new Vector3(1.1f,1.1f,1.1f);
	}

	override public void OnDropAreaDeselect() {
		bouncer.Bounce();
	}

	/// <summary>
	/// Maps the remaining share to a level: above 0.7 is Full, above 0.4 is Half, above 0 is
	/// NearEmpty, else Empty. With maxFill 10, an amount of 5 (0.5) gives Half, and an amount of 4
	/// (exactly 0.4) gives NearEmpty. A maxFill of 0 gives 0/0, which is NaN; every comparison then
	/// fails, so the level is Empty.
	/// </summary>
	private void UpdateFillGraphic() {
		float fillProgress = currentAmount/(float)maxFill;
		FillLevel nextLevel;

		if(fillProgress > 0.7f){
			nextLevel = FillLevel.Full;
		} else if(fillProgress > 0.4) {
			nextLevel = FillLevel.Half;
		} else if(fillProgress > 0.0f) {
			nextLevel = FillLevel.NearEmpty;
		} else {
			nextLevel = FillLevel.Empty;
		}

		// Sprites are swapped only when the level changes, or when no fill sprite has been set
		// yet, which covers the first draw after assets load.
		if(nextLevel != fillLevel || fillRenderer.sprite == null) {
			fillLevel = nextLevel;
			Sprite sprite = null;
			if (spriteTable.ContainsKey(fillLevel)){
				sprite = (Sprite)spriteTable[fillLevel];
			}

			fillRenderer.sprite = sprite;

			if (spriteTopTable.ContainsKey(fillLevel)){
				sprite = (Sprite)spriteTopTable[fillLevel];
			}
			fillTopRenderer.sprite = sprite;
		}
	}

	/// <summary>
	/// Raises the amount in five bounce steps, then sets it to targetAmount exactly. Each bounce
	/// uses a rate of 2 / (restockRate / 5): restockRate 2.5 gives 0.5 s per bounce and a rate of
	/// 4. After bounce i, the amount becomes (i+1)/5 of maxFill, truncated, if that is still below
	/// the target. Otherwise the loop stops early. With maxFill 10 and a target of 10, the steps
	/// are 2, 4, 6, 8, then a break, then 10. With a target of 5, the steps are 2, 4, then a break,
	/// then 5.
	/// </summary>
	private IEnumerator RefillToAmount(int targetAmount, bool shouldSpend = true) {
        refiller.OnRefill();

        audioSource.clip = refillStartAudio;
        AudioManager.PlaySFX(audioSource);

		if(shouldSpend) {
	        expenseSpriter.MakeExpense("-"+parameter.refillCost, transform.position + new Vector3(0f,0.3f,0f));
			Inutil.Singleton<GameManager>.Instance.Spend(parameter.refillCost);
		}

		int bounceCount = 5;
		float timePerBounce =restockRate / bounceCount;
		float bounceRate = (1f/timePerBounce) * 2f;
		float bounceMult = 1f/bounceCount;
		for(int i = 0; i < bounceCount; i++) {
			yield return bouncer.MiniBounce(0.05f,bounceRate);
            
            audioSource.clip = refillDuringAudio;
            AudioManager.PlaySFX(audioSource);

			int currentBounceValue = (int)(bounceMult * (i+1) * maxFill);
			if(currentBounceValue < targetAmount) {
				currentAmount = currentBounceValue;
				UpdateFillGraphic();
			} else {
				break;
			}
		}
		currentAmount = targetAmount;
		UpdateFillGraphic();

		refiller.Full();

		// Clearing this handle is what re-enables drops, UsedFills and the refill buttons.
		refillRoutine = null;

        audioSource.clip = refillFinishAudio;
        AudioManager.PlaySFX(audioSource);
	}

	/// <summary>
	/// Lerps a float on the particle mesh material from start to end over duration seconds, one
	/// step per frame. It then sets the exact end value, because the last frame's lerp usually
	/// stops short of it.
	/// </summary>
	private IEnumerator ProgressAnimation(string name, float startProgress, float endProgress, float duration) {
		MeshRenderer meshR = fillPosition.GetComponent<MeshRenderer>();
		meshR.material.SetFloat(name, startProgress);

		float elapsedTime = 0f;

		while(elapsedTime < duration) {
			meshR.material.SetFloat(name, Mathf.Lerp(startProgress,endProgress,elapsedTime/duration));
			elapsedTime += Time.deltaTime;
			yield return null;
		}

		meshR.material.SetFloat(name, endProgress);
	}

	/// <summary>
	/// The serving is taken from the amount at the start of the pour, not at the end. The cup gets
	/// a copy of the fill carrying this dispenser's price, patience refill and discard cost.
	/// </summary>
	private IEnumerator Fill() {
		isFilling = true;

		Cup cup = currentItem.GetComponent<Cup>();
        Fill newFill = fill.Copy();
        newFill.patienceRefill = patienceRefill;
        newFill.fillPrice = price;
        newFill.discardCost = discardCost;
		cup.StartFill(newFill, fillRate);

		tapSprite.sprite = tapDown;
		
		currentAmount--;

        audioSource.clip = fillAudio;
        AudioManager.PlaySFX(audioSource);

		fillPosition.GetComponent<MeshRenderer>().material.SetFloat("_TopProgress",1);
		fillPosition.GetComponent<MeshRenderer>().material.SetFloat("_BottomProgress",1);

		// The bottom of the stream closes in over the first 0.2 s. The top close is timed to start
		// 0.2 s before the pour ends.
		StartCoroutine(ProgressAnimation("_BottomProgress",1,0,0.2f));

		cup.SetFillProgress(0f);

		float currentTime = 0f;
		bool hasTriggeredClose = false;
		while (currentTime < fillRate) {
			currentTime += Time.deltaTime;

			float prog = currentTime/fillRate;
			cup.SetFillProgress(prog);
			if(!hasTriggeredClose && currentTime > fillRate-0.2f) {
				hasTriggeredClose = true;
				StartCoroutine(ProgressAnimation("_TopProgress",1,0,0.2f));
			}
			yield return null;
		}
		cup.SetFillProgress(1f);
		// The loop starts the top close on its last frame at the latest, so this branch runs only
		// when the loop never ran, which happens when fillRate is 0 or less.
		if(!hasTriggeredClose) {
			hasTriggeredClose = true;
			StartCoroutine(ProgressAnimation("_TopProgress",1,0,0.2f));
		}
		cup.endZOrder = 340;
		cup.SetZOrder(cup.endZOrder);

		tapSprite.sprite = tapUp;

		cup.Fill(newFill);

		currentItem.isDraggable = true;
		fillRoutine = null;
		// The cup is made draggable again before the drop attempt. fillRoutine is cleared before
		// it as well.
		currentItem.AttemptDropOnArea(onFillTarget);

		UpdateFillGraphic();
		CheckIfEmpty(true);

		Inutil.Singleton<GameManager>.Instance.DispenserWasUsed(posIndex);
		Inutil.Singleton<EventManager>.Instance.TriggerEvent(new TutorialConditionEvent("CUP_END_FILL"));
		isFilling = false;

        audioSource.clip = cupFinishAudio;
        AudioManager.PlaySFX(audioSource);
	}

	/// <summary>
	/// Subtracting (0.5, 0.5, 0.5, 0) darkens each color channel by 0.5 and leaves alpha alone;
	/// white becomes (0.5, 0.5, 0.5, 1).
	/// </summary>
	public void DidEmpty() {
		Color dimming = new Color(0.5f,0.5f,0.5f,0);
		frontSprite.color = Color.white - dimming;
		backSprite.color = Color.white - dimming;
		tapSprite.color = Color.white - dimming;

		fillRenderer.color = fill.Primary - dimming;
		fillTopRenderer.color = fill.Secondary - dimming;
	}

	public void DidFull() {
		frontSprite.color = Color.white;
		backSprite.color = Color.white;
		tapSprite.color = Color.white;
		fillRenderer.color = fill.Primary;
		fillTopRenderer.color = fill.Secondary;
	}

	/// <summary>
	/// Refill gates: the dispenser must be completely empty, with no refill and no pour running.
	/// This refill is paid for.
	/// </summary>
	public void DidPressRefill() {
		if(currentAmount == 0 && refillRoutine == null && !isFilling) {
			refillRoutine = StartCoroutine(RefillToAmount(maxFill, true));
		}
	}

	/// <summary>
	/// justEmptied decides only whether the empty sound plays. The refiller is told about an empty
	/// dispenser in both cases.
	/// </summary>
	private void CheckIfEmpty(bool justEmptied) {
		if(currentAmount == 0) {
			if(justEmptied) {
                audioSourceExtra.clip = emptyAudio;
                AudioManager.PlaySFX(audioSourceExtra);
			}

			refiller.Empty();
		}
	}

    /// <summary>
    /// The button press uses the same gates as DidPressRefill and starts a paid refill up to full
    /// capacity.
    /// </summary>
    public void DidPressButton(GenericButton button) {
        if(currentAmount == 0 && refillRoutine == null && !isFilling) {
			refillRoutine = StartCoroutine(RefillToAmount(maxFill, true));
		}
	}

	public void OnHighlightButton(GenericButton button) {
		
	}

	public void OnUnhighlightButton(GenericButton button) {

	}
}
