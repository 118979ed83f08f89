/*
 * Builds a layered 2D customer out of child SpriteRenderers, loads the sprites for its parts from
 * asset bundles, and animates it. Awake creates one renderer for each fixed part under the hair,
 * head, headgear and body parents, and files each one in spriteTable with its layer offset.
 * LoadSpriteData then applies colors and positions and requests one bundle for each part that is
 * present. Each load callback fills its renderers, may add accessory renderers, and decrements
 * loadCount; the listener is told once the count is back to zero. The satisfaction level picks the
 * eye, eyebrow, mouth and nose sprites, while the Breathe, Bob and Blink coroutines keep the
 * figure moving.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Lanretor.AssetLoader;

public interface ICustomerSpriteLoad
{
	/// <summary>
	/// Called from CheckDidLoad once the last pending bundle callback has run, passing the customer
	/// that finished.
	/// </summary>
	void DidFinishLoading(CustomerSprite customer);
}

public class CustomerSprite : MonoBehaviour
{
	/// <summary>
	/// Optional listener; while it is null, finishing the load is simply not reported.
	/// </summary>
	public ICustomerSpriteLoad customerSpriteLoader;

	// --- Angry Veins

	private SpriteRenderer angryVeins;
	
	// -- Z-ORDERS	
	private enum CustomerZOrder
	{
		/// <summary>
		/// Layer offsets added to currentLevel, with later members drawn on top; with a level of
		/// 100, the head (8) sorts at 108 and the angry veins (18) at 118.
		/// </summary>
		HeadgearBack = 1,
		HairBack,
		HairBackAccessory,
		Body,
		Clothes,
		Ears,
		EarsAccessory,
		Head,
		Eyes,
		Eyebrows,
		Beard,
		BeardAcc,
		Mouth,
		Nose,
		HairFront,
		HairFrontAccessory,
		HeadgearFront,
		AngryVeins
	}
	
	// ---- PARENTS

	[SerializeField]
	private Transform hairParent;
	[SerializeField]
	private Transform bodyParent;
	[SerializeField]
	private Transform headParent;
	/// <summary>
	/// Rest position of the head taken from the data; Bob offsets the head around this value rather
	/// than around its live position, so the bob does not drift.
	/// </summary>
	private Vector3 headPosition;
	[SerializeField]
	private Transform headgearParent;

	/// <summary>
	/// Per-level sprite lists, null until their bundle callback runs; index 0 of the eye and
	/// eyebrow lists is the closed-eye frame used by blinks.
	/// </summary>
	private List<Sprite> eyeSprites;
	private List<Sprite> eyebrowSprites;
	private List<Sprite> mouthSprites;
	private List<Sprite> noseSprites;

	private SpriteRenderer eyeSpriter;
	private SpriteRenderer eyebrowSpriter;
	private SpriteRenderer mouthSpriter;
	private SpriteRenderer noseSpriter;

	private Coroutine breathingRoutine = null;
	private Coroutine bobRoutine = null;
	private Coroutine blinkRoutine = null;
	
	/// <summary>
	/// -1 means no level has been set yet; SetSatisfactionLevel ignores negative values, so the
	/// load callbacks can reapply it before any level arrives.
	/// </summary>
	private int currentSatisfactionLevel = -1;
	/// <summary>
	/// True during the closed-eye frame, so that a satisfaction change does not overwrite the
	/// closed eyes; Blink restores the level afterwards.
	/// </summary>
	private bool isBlinking = false;

	/// <summary>
	/// Number of bundle requests still waiting for their callback.
	/// </summary>
	private int loadCount;
	/// <summary>
	/// Base sorting order that every part's offset is added to; it is kept so that parts added
	/// later line up with earlier ones.
	/// </summary>
	private int currentLevel;

	// --- COLORS

	private List<SpriteRenderer> skinColorables;
	private Color skinColor;
	private List<SpriteRenderer> hairColorables;
	private Color hairColor;
	private List<SpriteRenderer> clothColorables;
	private Color clothColor;

	// --- SPRITE DATA

	private Hashtable spriteTable;
	/// <summary>
	/// Kept for the load callbacks, which read asset keys from it after their bundles arrive.
	/// </summary>
	private CustomerSpriteData data;

	public CustomerSprite()
	{
	}

	/// <summary>
	/// A renderer plus its fixed layer offset, so SetZOrder can re-sort every part from a new base
	/// level.
	/// </summary>
	class SpriteRenderPair
	{
		public SpriteRenderer spriteRenderer;
		public int sortingOffset;

		public SpriteRenderPair(SpriteRenderer renderer, int offset)
		{
			spriteRenderer = renderer;
			sortingOffset = offset;
		}
	}

	/// <summary>
	/// Returns null for an unknown key; the callers dereference the result directly, so they only
	/// pass keys that Awake has added.
	/// </summary>
	SpriteRenderPair SpritePairForKey(string key)
	{
		if (spriteTable.Contains(key))
		{
			return (SpriteRenderPair)spriteTable[key];
		}

		return null;
	}

	/// <summary>
	/// Must run before LoadSpriteData, which relies on the renderers, color lists and spriteTable
	/// built here. Most sprites start as null and are filled in by the bundle callbacks.
	/// </summary>
	void Awake()
	{
		spriteTable = new Hashtable();

		// Add pairs

		// Hair
		AddSpritePair(null, hairParent, (int)CustomerZOrder.HairFront, "frontHair");
		AddSpritePair(null, hairParent, (int)CustomerZOrder.HairBack, "backHair");
				
		// Headgear
		AddSpritePair(null, headgearParent, (int)CustomerZOrder.HeadgearFront, "frontHeadgear");
		AddSpritePair(null, headgearParent, (int)CustomerZOrder.HeadgearBack, "backHeadgear");
		
		// Head
		AddSpritePair(null, headParent, (int)CustomerZOrder.Ears, "ears");
		AddSpritePair(null, headParent, (int)CustomerZOrder.Head, "head");
		eyeSpriter = AddSpritePair(null, headParent, (int)CustomerZOrder.Eyes, "eyes");
		eyebrowSpriter = AddSpritePair(null, headParent, (int)CustomerZOrder.Eyebrows, "eyebrows");
		mouthSpriter = AddSpritePair(null, headParent, (int)CustomerZOrder.Mouth, "mouth");
		noseSpriter = AddSpritePair(null, headParent, (int)CustomerZOrder.Nose, "nose");

		// Body
		AddSpritePair(null, bodyParent, (int)CustomerZOrder.Body, "body");
		AddSpritePair(null, bodyParent, (int)CustomerZOrder.Clothes, "clothes");

		// The veins sprite is fetched by key right here rather than through a bundle callback, so
		// it does not count toward loadCount.
		Sprite veins = Lanretor.AssetLoader.AssetLoader.Instance.ObjectForKey<Sprite>("game_angry_veins", typeof(Sprite));
		angryVeins = AddSpritePair(veins, headParent, (int)CustomerZOrder.AngryVeins, "angry");

		// COLORABLES

		// Initialize skin colorables
		skinColorables = new List<SpriteRenderer>();
		
		// Renderers in these lists are recolored by SetSkinColor and SetHairColor; at this point
		// they receive whatever the color fields already hold.
		string[] skinKeys = {"body", "head", "ears", "nose"};
		foreach (string skinKey in skinKeys)
		{
			SpriteRenderPair pair = SpritePairForKey(skinKey);
			skinColorables.Add(pair.spriteRenderer);
			pair.spriteRenderer.color = skinColor;
		}
		
		// Initialize hair colorables

		hairColorables = new List<SpriteRenderer>();
		
		string[] hairKeys = {"eyebrows", "frontHair", "backHair"};
		foreach (string hairKey in hairKeys)
		{
			SpriteRenderPair pair = SpritePairForKey(hairKey);
			hairColorables.Add(pair.spriteRenderer);
			pair.spriteRenderer.color = hairColor;
		}

		// Initialize cloth colorables
		clothColorables = new List<SpriteRenderer>();

	}

	/// <summary>
	/// Colors and positions apply at once. Each asset that is present adds one to loadCount before
	/// its request is made, so the decrement in the matching callback balances it. If the data has
	/// none of these assets, CheckDidLoad is never reached and the listener is not notified.
	/// </summary>
	public void LoadSpriteData(CustomerSpriteData data)
	{
		this.data = data;

		// --- LOAD COLORS

		SetSkinColor(data.skinColor);
		SetHairColor(data.hairColor);
		SetClothColor(data.clothColor);

		headPosition = data.positions.headPosition;
		headParent.transform.localPosition = data.positions.headPosition;
		hairParent.transform.localPosition = data.positions.hairPosition;
		headgearParent.transform.localPosition = data.positions.headgearPosition;
		// The veins sit under headParent, so this position is relative to the head.
		angryVeins.transform.localPosition = data.positions.angryVeinPosition;

		// z-order
		SetZOrder(currentLevel);

		if (data.hairAsset != null)
		{
			Debug.Log ("HAS HAIR");
			loadCount += 1;
			Lanretor.AssetLoader.AssetLoader.Instance.LoadAssetBundle(data.hairAsset.assetBundleName, DidLoadHair);
		}
		else
		{
			Debug.Log ("HAS NO HAIR");
		}

		if (data.earsAsset != null)
		{
			loadCount += 1;
			Lanretor.AssetLoader.AssetLoader.Instance.LoadAssetBundle(data.earsAsset.assetBundleName, DidLoadEars);
		}

		if (data.headAsset != null)
		{
			loadCount += 1;
			Lanretor.AssetLoader.AssetLoader.Instance.LoadAssetBundle(data.headAsset.assetBundleName, DidLoadHead);
		}

		if (data.headgearAsset != null)
		{
			loadCount += 1;
			Lanretor.AssetLoader.AssetLoader.Instance.LoadAssetBundle(data.headgearAsset.assetBundleName, DidLoadHeadgear);
		}
		
		if (data.eyesAsset != null)
		{
			loadCount += 1;
			Lanretor.AssetLoader.AssetLoader.Instance.LoadAssetBundle(data.eyesAsset.assetBundleName, DidLoadEyes);
		}

		if (data.mouthAsset != null)
		{
			loadCount += 1;
			Lanretor.AssetLoader.AssetLoader.Instance.LoadAssetBundle(data.mouthAsset.assetBundleName, DidLoadMouth);
		}
		
		if (data.bodyAsset != null)
		{
			loadCount += 1;
			Lanretor.AssetLoader.AssetLoader.Instance.LoadAssetBundle(data.bodyAsset.assetBundleName, DidLoadBody);
		}
		
		if (data.outfitAsset != null)
		{
			loadCount += 1;
			Lanretor.AssetLoader.AssetLoader.Instance.LoadAssetBundle(data.outfitAsset.assetBundleName, DidLoadClothes);
		}

		// Start Animations

		if (breathingRoutine == null)
		{
			// The null checks keep a second call from starting duplicate animation loops.
			breathingRoutine = StartCoroutine(Breathe());
		}

		if (bobRoutine == null)
		{
			bobRoutine = StartCoroutine(Bob());
		}

	}

	/// <summary>
	/// Stores the color for renderers added later, such as the beard, and recolors the current
	/// ones. Assigning a full Color also replaces any alpha set by SetAlpha; the skin and cloth
	/// setters below behave the same way.
	/// </summary>
	void SetHairColor(Color color)
	{
		hairColor = color;

		foreach (SpriteRenderer renderer in hairColorables)
		{
			renderer.color = color;
		}
	}

	void SetSkinColor(Color color)
	{
		skinColor = color;

		foreach (SpriteRenderer renderer in skinColorables)
		{
			renderer.color = color;
		}
	}

	void SetClothColor(Color color)
	{
		clothColor = color;

		foreach (SpriteRenderer renderer in clothColorables)
		{
			renderer.color = color;
		}
	}

	/// <summary>
	/// Re-sorts every renderer in spriteTable, including accessories added since Awake, to
	/// startLevel plus its offset; for example, startLevel 20 puts the eyes (9) at 29 and the nose
	/// (14) at 34.
	/// </summary>
	public void SetZOrder(int startLevel)
	{
		currentLevel = startLevel;

		foreach (SpriteRenderPair pair in spriteTable.Values)
		{
			pair.spriteRenderer.sortingOrder = startLevel + pair.sortingOffset;
		}

	}

	/// <summary>
	/// Changes only alpha and keeps each renderer's tint; renderers added afterwards keep the alpha
	/// of their own color.
	/// </summary>
	public void SetAlpha(float alpha)
	{
		foreach (SpriteRenderPair pair in spriteTable.Values)
		{
			Color col = pair.spriteRenderer.color;
			col.a = alpha;
			pair.spriteRenderer.color = col;
		}
	}

	/// <summary>
	/// Negative levels are ignored, and level 1 shows the angry veins. Eyes use the level as their
	/// index, raised to at least 1 because 0 is the blink frame; mouth and nose use the level minus
	/// 1, raised to at least 0. For example, level 3 picks eye 3 and mouth 2, and level 0 picks eye
	/// 1 and mouth 0. Each part is skipped while its list is null or too short.
	/// </summary>
	public void SetSatisfactionLevel(int level)
	{
		if (level >= 0)
		{
			currentSatisfactionLevel = level;

			// Angry veins
			angryVeins.gameObject.SetActive((level - 1) == 0);
			
			// Eyes
			if (!isBlinking)
			{
				// While a blink is on, the eyes stay closed; Blink reapplies the level when it
				// opens them again.
				if (eyeSprites != null && level < eyeSprites.Count)
				{
					SetEyeSpriteLevel(level);
				}
			}
			
			if (mouthSprites != null && level <= mouthSprites.Count)
			{
				int index = Mathf.Max(level - 1, 0);
				mouthSpriter.sprite = mouthSprites[index];
			}
			
			if (noseSprites != null && level <= noseSprites.Count)
			{
				int index = Mathf.Max(level - 1, 0);
				noseSpriter.sprite = noseSprites[index];
			}
		}
	}

	/// <summary>
	/// Index 0 of both lists is the closed-eye frame.
	/// </summary>
	void SetBlinkSprite()
	{
		eyeSpriter.sprite = eyeSprites[0];
		eyebrowSpriter.sprite = eyebrowSprites[0];
	}

	/// <summary>
	/// Levels 0 and 1 both map to index 1, so the blink frame is never shown as a resting
	/// expression.
	/// </summary>
	void SetEyeSpriteLevel(int level)
	{
		int index = Mathf.Max(level, 1);

		eyeSpriter.sprite = eyeSprites[index];
		eyebrowSpriter.sprite = eyebrowSprites[index];
	}

	/// <summary>
	/// Fills the fixed front and back hair renderers and adds a renderer on its own layer for each
	/// optional accessory. The accessories do not join hairColorables, so hair color does not tint
	/// them.
	/// </summary>
	void DidLoadHair(string hairBundle)
	{
		Sprite frontHair = AssetLoader.Instance.ObjectForKey<Sprite>(data.hairAsset.HairFrontAsset, typeof(Sprite));
		SpritePairForKey("frontHair").spriteRenderer.sprite = frontHair;
		Debug.Log ("FRONT: " + frontHair + " KEY: " + data.hairAsset.HairFrontAsset);

		if (data.hairAsset.HasFrontAccessory)
		{
			string frontAccesory = data.hairAsset.HairFrontAccessory;
			Sprite accs = AssetLoader.Instance.ObjectForKey<Sprite>(frontAccesory, typeof(Sprite));
			AddSpritePair(accs, hairParent, (int)CustomerZOrder.HairFrontAccessory, "frontHairAccesory");
		}

		Sprite backHair = AssetLoader.Instance.ObjectForKey<Sprite>(data.hairAsset.HairBackAsset, typeof(Sprite));
		SpritePairForKey("backHair").spriteRenderer.sprite = backHair;
		
		if (data.hairAsset.HasBackAccessory)
		{
			string backAccessory = data.hairAsset.HairBackAccessory;
			Sprite accs = AssetLoader.Instance.ObjectForKey<Sprite>(backAccessory, typeof(Sprite));
			AddSpritePair(accs, hairParent, (int)CustomerZOrder.HairBackAccessory, "backHairAccessory");
		}

		loadCount -= 1;
		CheckDidLoad();

	}

	/// <summary>
	/// HeadgearType is used as bit flags, and each Remove flag hides the matching hair renderer's
	/// object. The hair renderers exist from Awake on, so this works whether hair or headgear
	/// arrives first.
	/// </summary>
	void DidLoadHeadgear(string headgearBundle)
	{

		Sprite frontHeadgear = AssetLoader.Instance.ObjectForKey<Sprite>(data.headgearAsset.HeadgearFrontAsset, typeof(Sprite));
		SpritePairForKey("frontHeadgear").spriteRenderer.sprite = frontHeadgear;

		Sprite backHeadgear = AssetLoader.Instance.ObjectForKey<Sprite>(data.headgearAsset.HeadgearBackAsset, typeof(Sprite));
		SpritePairForKey("backHeadgear").spriteRenderer.sprite = backHeadgear;

		HeadgearType type = data.headgearAsset.type;
		if ((type & HeadgearType.RemoveFrontHair) > 0)
		{
			SpritePairForKey("frontHair").spriteRenderer.gameObject.SetActive(false);
		}

		if ((type & HeadgearType.RemoveBackHair) > 0)
		{
			SpritePairForKey("backHair").spriteRenderer.gameObject.SetActive(false);
		}
		
		loadCount -= 1;
		CheckDidLoad();

	}

	/// <summary>
	/// Earrings get their own renderer on the EarsAccessory layer, just above the ears and below
	/// the head.
	/// </summary>
	void DidLoadEars(string earBundle)
	{
		Sprite ears = AssetLoader.Instance.ObjectForKey<Sprite>(data.earsAsset.EarAsset, typeof(Sprite));
		SpritePairForKey("ears").spriteRenderer.sprite = ears;

		if (data.earsAsset.HasEarrings)
		{
			string earringsString = data.earsAsset.EarringAsset;
			Sprite accs = AssetLoader.Instance.ObjectForKey<Sprite>(earringsString, typeof(Sprite));
			AddSpritePair(accs, headParent, (int)CustomerZOrder.EarsAccessory, "earAccessories");
		}
		
		loadCount -= 1;
		CheckDidLoad();

	}

	void DidLoadHead(string headBundle)
	{
		Sprite head = AssetLoader.Instance.ObjectForKey<Sprite>(data.headAsset.HeadAsset, typeof(Sprite));
		SpritePairForKey("head").spriteRenderer.sprite = head;

		loadCount -= 1;
		CheckDidLoad();
	}

	/// <summary>
	/// Builds parallel eye and eyebrow lists of AssetCount entries and reapplies the stored level
	/// now that the sprites exist. Blinking starts only after the lists are filled, because Blink
	/// reads them.
	/// </summary>
	void DidLoadEyes(string eyesBundle)
	{
		eyeSprites = new List<Sprite>();
		eyebrowSprites = new List<Sprite>();
		
		for (int ind = 0; ind < data.eyesAsset.AssetCount; ++ind)
		{
			string eyeAssetString = data.eyesAsset.EyeAssetForIndex(ind);
			Sprite eyeSprite = AssetLoader.Instance.ObjectForKey<Sprite>(eyeAssetString, typeof(Sprite));
			eyeSprites.Add(eyeSprite);
			
			string eyebrowAssetString = data.eyesAsset.EyebrowAssetForIndex(ind);
			Sprite eyebrowSprite = AssetLoader.Instance.ObjectForKey<Sprite>(eyebrowAssetString, typeof(Sprite));
			eyebrowSprites.Add(eyebrowSprite);
		}

		SetSatisfactionLevel(currentSatisfactionLevel);

		if (blinkRoutine == null)
		{
			blinkRoutine = StartCoroutine(Blink());
		}

		loadCount -= 1;
		CheckDidLoad();
	}

	/// <summary>
	/// noseSprites stays null when there are no nose assets, a case SetSatisfactionLevel checks
	/// for. A beard joins hairColorables, so later hair color changes reach it; the beard accessory
	/// is not tinted.
	/// </summary>
	void DidLoadMouth(string mouthBundle)
	{
		mouthSprites = new List<Sprite>();
		for (int ind = 0; ind < data.mouthAsset.MouthAssetCount; ++ind)
		{
			string mouthAssetString = data.mouthAsset.MouthAssetForIndex(ind);
			Sprite mouthSprite = AssetLoader.Instance.ObjectForKey<Sprite>(mouthAssetString, typeof(Sprite));
			mouthSprites.Add(mouthSprite);
		}

		if (data.mouthAsset.NoseAssetCount > 0)
		{
			noseSprites = new List<Sprite>();
			for (int ind = 0; ind < data.mouthAsset.NoseAssetCount; ++ind)
			{
				string noseAssetString = data.mouthAsset.NoseAssetForIndex(ind);
				Sprite noseSprite = AssetLoader.Instance.ObjectForKey<Sprite>(noseAssetString, typeof(Sprite));
				noseSprites.Add(noseSprite);
			}
		}

		if (data.mouthAsset.HasBeardAsset)
		{
			string beardAssetString = data.mouthAsset.BeardAsset;
			Sprite beardSprite = AssetLoader.Instance.ObjectForKey<Sprite>(beardAssetString, typeof(Sprite));
			SpriteRenderer renderer = AddSpritePair(beardSprite, headParent, (int)CustomerZOrder.Beard, "beard");
			renderer.color = hairColor;
			hairColorables.Add(renderer);
		}
		
		if (data.mouthAsset.HasBeardAccAsset)
		{
			string beardAccAssetString = data.mouthAsset.BeardAccAsset;
			Sprite beardSprite = AssetLoader.Instance.ObjectForKey<Sprite>(beardAccAssetString, typeof(Sprite));
			AddSpritePair(beardSprite, headParent, (int)CustomerZOrder.BeardAcc, "beardAcc");
		}
		
		SetSatisfactionLevel(currentSatisfactionLevel);

		loadCount -= 1;
		CheckDidLoad();
	}

	void DidLoadBody(string bodyBundle)
	{
		Sprite body = AssetLoader.Instance.ObjectForKey<Sprite>(data.bodyAsset.BodyAsset, typeof(Sprite));
		SpritePairForKey("body").spriteRenderer.sprite = body;
		
		loadCount -= 1;
		CheckDidLoad();
	}

	/// <summary>
	/// The colorable overlay uses the same Clothes offset as the base outfit, so both get the same
	/// sorting order; only the overlay is tinted by clothColor.
	/// </summary>
	void DidLoadClothes(string clothesBundle)
	{
		Sprite clothes = AssetLoader.Instance.ObjectForKey<Sprite>(data.outfitAsset.OutfitAsset, typeof(Sprite));
		SpritePairForKey("clothes").spriteRenderer.sprite = clothes;
		
		if (data.outfitAsset.HasColorable)
		{
			string clothesColorableString = data.outfitAsset.ColorableOutfitAsset;
			Sprite colorableClothes = AssetLoader.Instance.ObjectForKey<Sprite>(clothesColorableString, typeof(Sprite));
			SpriteRenderer colorableClothesRenderer = AddSpritePair(colorableClothes, bodyParent, (int)CustomerZOrder.Clothes, "coloredClothes");
			colorableClothesRenderer.color = clothColor;
			clothColorables.Add(colorableClothesRenderer);
		}
		
		loadCount -= 1;
		CheckDidLoad();
	}

	/// <summary>
	/// Fires once the last pending callback has brought loadCount down to zero.
	/// </summary>
	void CheckDidLoad()
	{
		if (loadCount == 0)
		{
			if (customerSpriteLoader != null)
			{
				customerSpriteLoader.DidFinishLoading(this);
			}
		}
	}

	/// <summary>
	/// Creates a child object named after the key at the parent's origin with unit scale, sorts it
	/// at currentLevel plus zOrder, and registers it. Hashtable.Add throws on a duplicate key, so
	/// each key can be added only once per instance.
	/// </summary>
	SpriteRenderer AddSpritePair(Sprite sprite, Transform parent, int zOrder, string spriteKey)
	{
		GameObject objectWithSprite = new GameObject(spriteKey, typeof(SpriteRenderer));
		objectWithSprite.transform.SetParent(parent);
		objectWithSprite.transform.localPosition = Vector3.zero;
		objectWithSprite.transform.localScale = Vector3.one;
		
		SpriteRenderer objectWithSpriteRenderer = objectWithSprite.GetComponent<SpriteRenderer>();
		objectWithSpriteRenderer.sortingOrder = currentLevel + zOrder;
		objectWithSpriteRenderer.sprite = sprite;
		spriteTable.Add(spriteKey, new SpriteRenderPair(objectWithSpriteRenderer, zOrder));

		return objectWithSpriteRenderer;
	}

	/// <summary>
	/// Moves the head from 0.005 above headPosition to 0.005 below it and back again. A scaleRate
	/// of 0.5 makes each half take about 2 seconds, so a full cycle takes about 4. It rewrites the
	/// head's local position every frame.
	/// </summary>
	IEnumerator Bob()
	{
		float dist = 0.005f;
		bool isRunning = true;
		Vector2 yBob = new Vector2(dist, -dist);
		float scaleRate = 0.5f;

		while (isRunning)
		{
			float progress = 0.0f;

			while (progress < 1.0f)
			{
				progress += Time.deltaTime * scaleRate;
				progress = Mathf.Min(progress, 1.0f);
				
				float offset = Mathf.Lerp(yBob.x, yBob.y, progress);
				
				headParent.localPosition = new Vector3(headPosition.x, headPosition.y + offset, headPosition.z);
				
				yield return null;
			}
			
			progress = 0.0f;
			
			
			
			while (progress < 1.0f)
			{
				progress += Time.deltaTime * scaleRate;
				progress = Mathf.Min(progress, 1.0f);
				
				
				float offset = Mathf.Lerp(yBob.y, yBob.x, progress);
				headParent.localPosition = new Vector3(headPosition.x, headPosition.y + offset, headPosition.z);;
				
				yield return null;
			}
			
			yield return null;
		}
	}

	/// <summary>
	/// Squashes and stretches the body in opposite directions: over about 2 seconds the x scale
	/// goes from 0.99 to 1.01 while the y scale goes from 1.01 to 0.99, and then both reverse.
	/// </summary>
	IEnumerator Breathe()
	{
		float offset = 0.01f;
		bool isRunning = true;
		Vector2 xScale = new Vector2(1.0f + offset, 1.0f - offset);
		Vector2 yScale = new Vector2(1.0f + offset, 1.0f - offset);
		Vector2 currentScale = new Vector2(xScale.y, yScale.x);
		float scaleRate = 0.5f;
		
		while (isRunning)
		{	
			float progress = 0.0f;
			
			while (progress < 1.0f)
			{
				progress += Time.deltaTime * scaleRate;
				progress = Mathf.Min(progress, 1.0f);
				
				currentScale = new Vector2(Mathf.Lerp(xScale.y, xScale.x, progress), Mathf.Lerp(yScale.x, yScale.y, progress));
				bodyParent.localScale = currentScale;
				
				yield return null;
			}
			
			progress = 0.0f;
			
			while (progress < 1.0f)
			{
				progress += Time.deltaTime * scaleRate;
				progress = Mathf.Min(progress, 1.0f);
				
				currentScale = new Vector2(Mathf.Lerp(xScale.x, xScale.y, progress), Mathf.Lerp(yScale.y, yScale.x, progress));
				bodyParent.localScale = currentScale;
				
				yield return null;
			}
			
			yield return null;
		}
	}

	/// <summary>
	/// Every 2 seconds, shows the closed frame for 0.1 seconds and then restores the open eyes for
	/// the current level, capped at the last index; a level of -1 or 0 lands on index 1.
	/// </summary>
	IEnumerator Blink()
	{
		float blinkDuration = 0.1f;
		float blinkWait = 2.0f;
		bool canBlink = true;

		while (canBlink)
		{
			yield return new WaitForSeconds(blinkWait);
			isBlinking = true;
			SetBlinkSprite();

			yield return new WaitForSeconds(blinkDuration);
			isBlinking = false;

			SetEyeSpriteLevel(Mathf.Min(currentSatisfactionLevel, eyeSprites.Count - 1));
		}
	}
}
