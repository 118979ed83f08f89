/*
 * Builds a UI thumbnail of an ordered cup by stacking Image objects under this transform, placed
 * in sibling order by a numeric level. SetCupOrderData first creates the back, per-layer fill and
 * fill-top, and front images from the cup's thumbnail assets. It then colors the fills and adds
 * add-on and rune images for the order's contents. Fills must be created before they are shown,
 * because ShowFill indexes into the lists built by the thumbnail step.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Lanretor.AssetLoader;

public class DisplayCup : MonoBehaviour {

	/// <summary>
	/// Pairs a created image object with the level it was added at, so later images can be placed
	/// relative to it.
	/// </summary>
	[System.Serializable] public class DisplayCupSorter {
		public GameObject obj;
		public int order;

		public DisplayCupSorter(GameObject obj, int order) {
			this.obj = obj;
			this.order = order;
		}
	}
	private List<DisplayCupSorter> spriteOrder;

	private int currentFill;
	private List<Image> fills;
	private List<Image> fillTops;

	private int currentAddon;
	private List<Image> addOns;

	private List<Image> runes;

	private CupDetailAssetData thumbnailData;

	private DrinkOrderData orderData;

	public void SetCupOrderData(DrinkOrderData orderData) {
		this.orderData = orderData;

		SetCupDetailThumbnailData(orderData.CupDetail.thumbnailLocation);
		SetCupData(orderData.Data);
	}

	private void SetCupData(CupData data) {
		currentFill = 0;

		foreach(Fill fill in data.fills) {
			ShowFill(fill);
		}

		foreach(AddOnData addOn in data.addOns) {
			ShowAddOn(addOn);
		}

		foreach(RuneData rune in data.runes) {
			ShowRune(rune);
		}
	}

	private void SetCupDetailThumbnailData(CupDetailAssetData thumbnail) {

		thumbnailData = thumbnail;

		Sprite backTexture = AssetLoader.Instance.ObjectForKey<Sprite>(thumbnailData.backSprite,typeof(Sprite));
    	AddSprite(10, backTexture, "back");

		// Layer i gets its fill at level (i+1)*2 and its top at level (i+2)*2. Layer 0 uses levels
		// 2 and 4, and layer 1 uses 4 and 6. These levels sit relative to the back at 10 and the
		// front at 20.
		for(int i = 0; i < thumbnailData.FillCount; i++) {
			Sprite fillTexture = AssetLoader.Instance.ObjectForKey<Sprite>(thumbnailData.FillForIndex(i),typeof(Sprite));
			fills.Add(AddSprite((i+1)*2, fillTexture, "fill " + (i+1)));

			Sprite fillTopTexture = AssetLoader.Instance.ObjectForKey<Sprite>(thumbnailData.FillTopForIndex(i),typeof(Sprite));
			fillTops.Add(AddSprite((i+2)*2, fillTopTexture, "fillTops " + (i+1)));
		}

		Sprite frontTexture = AssetLoader.Instance.ObjectForKey<Sprite>(thumbnailData.frontSprite,typeof(Sprite));
    	AddSprite(20, frontTexture, "front");
	}

	/// <summary>
	/// Finds the last recorded entry, in insertion order, whose level is below the new level, and
	/// inserts the new object right after that entry's sibling index. If there is no such entry,
	/// the new object goes to sibling index 1. The new object is always recorded afterwards.
	/// </summary>
	private Image AddSprite(int level, Sprite sprite, string spriteName) {
		DisplayCupSorter bestFit = null;

		for(int i = 0; i < spriteOrder.Count; i++) {
			DisplayCupSorter cupSorter = spriteOrder[i];
			if(level > cupSorter.order) {
				bestFit = cupSorter;
			}
		}

		int parentDepth = 0;
		if(bestFit != null) {
			GameObject go = bestFit.obj;
			parentDepth = go.transform.GetSiblingIndex();
		}
		var spriteObject = new GameObject(spriteName, typeof(Image));
        spriteObject.transform.SetParent(transform);
        spriteObject.transform.SetSiblingIndex(parentDepth + 1);
        spriteObject.transform.localPosition = Vector3.zero;

		var image = spriteObject.GetComponent<Image>();
		image.sprite = sprite;
        image.SetNativeSize();

		spriteOrder.Add(new DisplayCupSorter(spriteObject, level));

		return image;
	}

	void Awake() {
		fills = new List<Image>();
		fillTops = new List<Image>();
		addOns = new List<Image>();
		runes = new List<Image>();
		spriteOrder = new List<DisplayCupSorter>();
	}

	/// <summary>
	/// Each call colors the next fill layer and shows its top while hiding the previous layer's
	/// top, so only the topmost top stays visible. The order must not have more fills than the
	/// thumbnail has layers, or the list index goes out of range.
	/// </summary>
	private void ShowFill(Fill fill) {
		Image fillImage = fills[currentFill];

		fillImage.gameObject.SetActive(true);
		fillImage.color = fill.Primary;
		if (currentFill > 0) {
			fillTops[currentFill-1].gameObject.SetActive(false);
		}

        Image fillTopImage = fillTops[currentFill];
        fillTopImage.gameObject.SetActive(true);
		fillTopImage.color = fill.Secondary;
		currentFill++;
	}

	private void ShowAddOn(AddOnData data) {
		string thumbKeyForIndex = thumbnailData.AddOnKeyForIndex(data.index);
		Sprite thumbnail = AssetLoader.Instance.ObjectForKey<Sprite>(thumbKeyForIndex, typeof(Sprite));

		// Add-ons and runes start at level 21, above the front at 20. Condiments add the cup
		// detail's order at index 0; other add-ons add the order at their index minus 2.
		int order = 21;
		if(data.type == AddOnType.Condiment) {
			order += orderData.CupDetail.OrderForIndex(0);
		} else {
			order += orderData.CupDetail.OrderForIndex(data.index-2);
		}

		AddSprite(order, thumbnail, "addon " + data.key);
	}

	private void ShowRune(RuneData data) {
		string thumbKeyForIndex = thumbnailData.RuneKeyForIndex(data.Index);
		Sprite thumbnail = AssetLoader.Instance.ObjectForKey<Sprite>(thumbKeyForIndex, typeof(Sprite));

		AddSprite(21, thumbnail, "rune " + data.Key);
	}
}
