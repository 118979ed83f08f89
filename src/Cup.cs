/*
 * A pooled, draggable mixing cup that holds a Fill, blends colours when fills are combined, and
 * pours into a target ServingCup. Fills combine by OR-ing their bit-flag FillValues and looking up
 * the resulting recipe from GameManager. The copied recipe's refill, price and discard cost are
 * the sums of both parts. Pouring is a timed coroutine sequence: tilt, start the pour on the
 * target, drain the shader diagonal while driving the target's fill, end the stream, notify the
 * target, tilt back, then report the finish. Recycler spawn and despawn callbacks reset the shader
 * state and toggle dragging.
 */
using UnityEngine;
using System.Collections;
using Lanretor.Touch;
using Lanretor.Recycler;

public class Cup : MonoBehaviour, IDraggable {

	/// <summary>
	/// null means the cup is empty; Fill, IsCleanable and ContainsFillKey branch on it.
	/// </summary>
	private Fill fillData;
	public Fill FillData{get{return fillData;}}

	public Draggable draggable;

	[SerializeField] private MeshRenderer fillSprite;
	[SerializeField] private SpriteRenderer frontSprite;
	[SerializeField] private SpriteRenderer backSprite;

	public ServingCup targetCup;
	/// <summary>
	/// The sorting order DidEndDrag applies when a drag ends; Pour sets it to -60.
	/// </summary>
	public int endZOrder;

	public AudioSource audioSource;
	public AudioClip pourClip;
	public AudioClip selectClip;
	[SerializeField] private MeshRenderer lineRenderer;

	[SerializeField] private int currentZOrder;

	/// <summary>
	/// Fill progress 0..1 maps to the shader's _Progress range 0.4..0.9, so 0.5 gives 0.65.
	/// </summary>
	private float startPercentage = 0.4f;
	private float endPercentage = 0.9f;
	private float fillProgress;

	/// <summary>
	/// Pour progress 0..1 maps to _DiagonalProgress 0.2..0.9.
	/// </summary>
	private float startDiagonalPercentage = 0.2f;
	private float endDiagonalPercentage = 0.9f;

	private Coroutine currentRoutine;

	/// <summary>
	/// Resets a cup reused from the pool to empty: flat fill, zero level, stream lines at 1.0.
	/// </summary>
	private void OnSpawn()
	{
		draggable.isDraggable = true;

		fillSprite.material.SetFloat("_UseDiagonal", 0.0f);
		fillSprite.material.SetFloat("_Progress", 0.0f);
		
		lineRenderer.material.SetFloat("_TopProgress", 1.0f);
		lineRenderer.material.SetFloat("_BottomProgress", 1.0f);
		fillProgress = 0.0f;
		fillData = null;
	}

	private void OnDespawn()
	{
		draggable.isDraggable = false;
	}

	/// <summary>
	/// Removes the handlers added in Awake, so the Recyclable keeps no reference to a destroyed
	/// cup.
	/// </summary>
	private void OnDestroy()
	{
		GetComponent<Lanretor.Recycler.Recyclable>().OnSpawnDelegate -= OnSpawn;
		GetComponent<Lanretor.Recycler.Recyclable>().OnRecycleDelegate -= OnDespawn;
	}

	private void Awake()
	{
		draggable.dragDelegate = this;
		GetComponent<Lanretor.Recycler.Recyclable>().OnSpawnDelegate += OnSpawn;
		GetComponent<Lanretor.Recycler.Recyclable>().OnRecycleDelegate += OnDespawn;
	}

	/// <summary>
	/// Only changes colour; fillData is replaced later by Fill. With a fill already present it
	/// fades from the current primary colour to the combined recipe's colour over fillRate seconds.
	/// For example, values 1 and 2 combine to key 3.
	/// </summary>
	public virtual void StartFill(Fill newFill, float fillRate)
	{
		if(fillData != null)
		{
			// OR means adding an ingredient that is already in the cup leaves the key unchanged.
			short combinedFillValue = (short) (newFill.FillValue | fillData.FillValue);

			Fill combinedFill = Inutil.Singleton<GameManager>.Instance.FillForKey(combinedFillValue);
			Color combinedColor = combinedFill.Primary;

			StartCoroutine(MergeColors(fillData.Primary, combinedColor, fillRate));
		}
		else
		{
			fillSprite.material.color = newFill.Primary;
			lineRenderer.material.color = newFill.Primary;
		}
	}

	private IEnumerator MergeColors(Color startColor, Color endColor, float fillRate)
	{
		float currentTime = 0.0f;
		while(currentTime < fillRate)
		{
			currentTime += Time.deltaTime;
			// The clamp keeps the last frame from overshooting when deltaTime passes fillRate.
			float progress = Mathf.Clamp(currentTime / fillRate, 0.0f, 1.0f);

			Color newColor = Color.Lerp(startColor, endColor, progress);
			fillSprite.material.color = newColor;
			lineRenderer.material.color = newColor;
			yield return null;
		}
		fillSprite.material.color = endColor;
		lineRenderer.material.color = endColor;
	}

	public void SetMixingCupData(MixingCupData data)
	{
		frontSprite.sprite = Lanretor.AssetLoader.AssetLoader.Instance.ObjectForKey<Sprite>(data.front, typeof(Sprite));
		backSprite.sprite = Lanretor.AssetLoader.AssetLoader.Instance.ObjectForKey<Sprite>(data.back, typeof(Sprite));
		Material mat = Lanretor.AssetLoader.AssetLoader.Instance.ObjectForKey<Material>(data.cupFill, typeof(Material));

		fillSprite.material = mat;

		Lanretor.AssetLoader.ParticleAssetPlacer placer = GetComponent<Lanretor.AssetLoader.ParticleAssetPlacer>();
		if(placer)
		{
			placer.ReplaceAssets(null);
		}
		
	}

	/// <summary>
	/// Layers the parts around startOrder: back -1, fill 0, front +1, line +2. During a drag that
	/// is 359 to 362.
	/// </summary>
	public void SetZOrder(int startOrder)
	{
		currentZOrder = startOrder;
		frontSprite.sortingOrder = startOrder + 1;
		fillSprite.sortingOrder = startOrder;
		backSprite.sortingOrder = startOrder - 1;
		lineRenderer.sortingOrder = startOrder + 2;
	}

	public void SetFillProgress(float progress)
	{
		// Progress only rises; lower values are ignored.
		if(fillProgress < progress)
		{
			fillProgress = progress;
			fillSprite.material.SetFloat("_Progress", Mathf.Lerp(startPercentage, endPercentage, fillProgress));
		}
	}

	public void SetDiagonalProgress(float progress)
	{
		fillSprite.material.SetFloat("_DiagonalProgress", Mathf.Lerp(startDiagonalPercentage, endDiagonalPercentage, progress));
	}

	public bool IsCleanable()
	{
		return fillData != null;
	}

  	public virtual void Fill(Fill newFill)
  	{
  		if(fillData == null)
  		{
  			SetFill(newFill);
  		}
  		else
  		{
  			// Same OR rule as StartFill, so the colour fade and the stored recipe agree.
  			short combinedFillValue = (short) (newFill.FillValue | fillData.FillValue);

  			// A copy, so the sums don't change the shared recipe that orders are made from.
  			Fill combinedFill = Inutil.Singleton<GameManager>.Instance.FillForKey(combinedFillValue).Copy();
  			// The summed costs carry everything poured in so far, so Clean and the serving cup see
  			// the whole mix.
  			combinedFill.patienceRefill = newFill.patienceRefill + fillData.patienceRefill;
  			combinedFill.fillPrice = newFill.fillPrice + fillData.fillPrice;
  			combinedFill.discardCost = newFill.discardCost + fillData.discardCost;

  			SetFill(combinedFill);
  		}
  	}

  	private void SetFill(Fill fill)
  	{
  		fillData = fill;
  		fillSprite.material.color = fill.Primary;

		// Tutorial conditions are keyed by the resulting value, such as DID_MIX_COLOR_3.
		Inutil.Singleton<EventManager>.Instance.TriggerEvent(new TutorialConditionEvent("DID_MIX_COLOR_" + fill.FillValue));
  	}

  	public bool ContainsFillKey(short fillKey)
  	{
  		if(fillData == null)
  		{
  			return false;
  		}
  		else
  		{
  			// True only when every bit of fillKey is set: a fill of 3 contains keys 1, 2 and 3 but
  			// not 4.
  			return (fillData.FillValue & fillKey) == fillKey;
  		}
  	}
  	public void Pour()
  	{
  		// The cup sits at -20 while pouring, and a later drag end moves it to -60.
  		endZOrder = -60;
  		SetZOrder(-20);
  		fillSprite.material.SetFloat("_UseDiagonal", 1.0f);
  		lineRenderer.material.SetFloat("_TopProgress", 1.0f);
  		lineRenderer.material.SetFloat("_BottomProgress", 1.0f);

  		LineFillRenderer lineFill = lineRenderer.GetComponent<LineFillRenderer>();
  		// The stream is sized to the target cup's fillHeight.
  		lineFill.SetLength(targetCup.fillHeight);


  		StartCoroutine(PourRoutine());
  	}

  	private void OnPour()
  	{
  		targetCup.OnPour(this);
  	}

  	public void DidFinishPour()
  	{
  		targetCup.DidFinishPour(this);
  	}

  	public void Clean()
  	{
		// Charges the accumulated discard cost. It needs a fill, which IsCleanable reports.
		Inutil.Singleton<GameManager>.Instance.Spend(fillData.discardCost);
  	}

  	private IEnumerator ProgressAnimation(string name, float startProgress, float endProgress, float duration)
  	{
  		lineRenderer.material.SetFloat(name, startProgress);
  		float elapsedTime = 0.0f;
  		while(elapsedTime < duration)
  		{
  			// Time is added after the write, so the first frame shows startProgress exactly.
  			lineRenderer.material.SetFloat(name, Mathf.Lerp(startProgress, endProgress, elapsedTime / duration));
  			elapsedTime += Time.deltaTime;
  			yield return null;
  		}
  		lineRenderer.material.SetFloat(name, endProgress);
  	}

  	private IEnumerator RotateTo(Vector3 startRotation, Vector3 endRotation, float duration)
  	{
   		this.transform.rotation = Quaternion.Euler(startRotation);
   		float elapsedTime = 0.0f;
   		while(elapsedTime < duration)
   		{
   			elapsedTime += Time.deltaTime;
   			float progress = elapsedTime / duration;
   			this.transform.rotation = Quaternion.Euler(Vector3.Lerp(startRotation, endRotation, progress));
   			yield return null;
   		}
   		this.transform.rotation = Quaternion.Euler(endRotation);
  	}

  	private IEnumerator PourRoutine()
  	{
  		//Arm the cup to pour
  		yield return StartCoroutine(RotateTo(new Vector3(0.0f, 0.0f, 0.0f), new Vector3(0.0f, 0.0f, 45.0f), 0.2f));
  		//when the cup is armed, start pouring into the serving cup
  
  		targetCup.StartPour(FillData);
		audioSource.clip = pourClip;
		AudioManager.PlaySFX(audioSource);

  		// Not awaited, so the 0.2 s bottom animation runs alongside the 0.6 s loop below.
  		StartCoroutine(ProgressAnimation("_BottomProgress", 1.0f, 0.0f, 0.2f));
  		float duration = 0.6f;
  		// With 0.3 s left, progress is 0.5, so the diagonal is 0.55 and the target fill 0.5.
  		float currentDuration = duration;
		while(currentDuration > 0.0f)
		{
			currentDuration -= Time.deltaTime;
			// Countdown form 1.0.
			float progress = Mathf.Clamp(currentDuration / duration, 0.0f, 1.0f);
			SetDiagonalProgress(progress);
			
			// Countup from 0.0, so we have to subtract from 1.
			targetCup.FillProgress(1.0f - progress);
			yield return null;
		}
  		SetDiagonalProgress(0.0f);
  		// The following 0.1 s wait matches this animation's length, so the stream ends before
  		// OnPour.
  		StartCoroutine(ProgressAnimation("_TopProgress", 1.0f, 0.0f, 0.1f));
  		yield return new WaitForSeconds(0.1f);

  		//When the cup finishes pouring process new fill start

  		OnPour();

  		//Rotate back
  		yield return StartCoroutine(RotateTo(new Vector3(0.0f, 0.0f, 45.0f), new Vector3(0.0f, 0.0f, 0.0f), 0.2f));

  		//give the glass time to drain
  		yield return new WaitForSeconds(0.2f);

  		// Reported only after the tilt back and a further 0.2 s.
  		DidFinishPour();
  	}

  	public void DidBeginDrag(Draggable draggable)
  	{
  		Inutil.Singleton<EventManager>.Instance.TriggerEvent(new TutorialConditionEvent("CUP_BEGIN_DRAG"));
  		// While held, the cup grows by 10% and draws above the table cups at 360.
  		transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
  		SetZOrder(360);
  		audioSource.clip = selectClip;
		AudioManager.PlaySFX(audioSource);
  	}

  	public void DidEndDrag(Draggable draggable, bool didDrop)
  	{
   		transform.localScale = Vector3.one;

  		if(didDrop)
  		{
  			Inutil.Singleton<EventManager>.Instance.TriggerEvent(new TutorialConditionEvent("CUP_SUCCESS_DROP"));
  		}
  		else
  		{
  			Inutil.Singleton<EventManager>.Instance.TriggerEvent(new TutorialConditionEvent("CUP_FAIL_DROP"));
  		}

   		// Whatever endZOrder holds now is applied, which is -60 once Pour has run.
   		SetZOrder(endZOrder);

   		if(!didDrop)
   		{
   			audioSource.clip = selectClip;
			AudioManager.PlaySFX(audioSource);
   		}
  	}
}
