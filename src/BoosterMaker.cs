/*
 * Stocks one booster bag. A press spawns a Booster at the pointer, gives it the detail's data and
 * thumbnail, and relays the rest of the press to its Draggable with this maker as delegate.
 * Quantity is set from outside through SetQuantity or SetMinimumFill and drops by one on each
 * successful drop. The gem sprite tracks the quantity in absolute tiers. There is no refill path
 * here, and reaching zero on a drop only plays a sound.
 */
using Lanretor;
using Lanretor.Touch;
using UnityEngine;

public class BoosterMaker : MonoBehaviour, IDraggableDelegate
{
    public GameObject boosterPrefab;

    private string boosterKey;
    private BoosterDetail detail;
    [SerializeField] private SpriteRenderer boosterImage;
    [SerializeField] private SpriteRenderer containerImage;
    [SerializeField] private SpriteRenderer topImage;

    [SerializeField] private SpriteRenderer gemRenderer;

    public bool canMake = true;

    private Vector3 screenPoint;
    /// <summary>
    /// Static, so this field is shared by every BoosterMaker, and each maker's checks see a booster
    /// spawned by any of them.
    /// </summary>
    private static GameObject booster;
    public int posIndex;

    [SerializeField] private int currentQuantity;
    private FillLevel currentLevel;
    private BoosterBag container;

    [SerializeField] private AudioSource audioSource;
    [SerializeField] private AudioClip emptyAudio;

    public string category;
    private Draggable boosterDraggable;

    #region Initialization
    public void SetBag(BoosterBag bag)
    {
        var sprite = Lanretor.AssetLoader.AssetLoader.Instance.ObjectForKey<Sprite>(bag.backSprite, typeof(Sprite));
        // The back sprite, gem and front sprite take three orders in the slot's band of 20; for
        // example, posIndex 1 gives 140, 141 and 142.
        containerImage.sortingOrder = 120 + 20 * posIndex;
        containerImage.sprite = sprite;

        gemRenderer.sortingOrder = 120 + 20 * posIndex + 1;


        sprite = Lanretor.AssetLoader.AssetLoader.Instance.ObjectForKey<Sprite>(bag.frontSprite, typeof(Sprite));
        topImage.sortingOrder = 120 + 20 * posIndex + 2;
        topImage.sprite = sprite;
    }

    public void SetBoosterDetail(BoosterDetail detail)
    {
        this.detail = detail;
        boosterKey = detail.key;
    }

    #endregion

    #region Drag Logic

    private void OnMouseDown()
    {
        if (booster == null && currentQuantity > 0 && canMake && TouchManager.AllowTouches && TouchManager.AllowCategoryTouch(category))
        {
            screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);
            var spawnPoint = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
            booster = Instantiate(boosterPrefab, spawnPoint, Quaternion.identity) as GameObject;
            var boosterComp = booster.GetComponent<Booster>();
            boosterComp.SetBoosterData(detail.BoosterData());
            boosterComp.SetSprite(Lanretor.AssetLoader.AssetLoader.Instance.ObjectForKey<Sprite>(detail.thumbnail.assetName, typeof(Sprite)));

            boosterDraggable = booster.GetComponent<Draggable>();
            boosterDraggable.isDraggable = true;
            boosterDraggable.draggableDelegate = this;

            boosterDraggable.OnMouseDown();
        }
        else
            booster = null;
    }

    private void OnMouseDrag()
    {
        if (booster != null && canMake && TouchManager.AllowTouches && TouchManager.AllowCategoryTouch(category))
        {
            // Unlike the add-on maker, this also moves the booster to the pointer at the maker's
            // screen depth before relaying the drag.
            var screenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
            var currentWorldPoint = Camera.main.ScreenToWorldPoint(screenSpace);
            booster.transform.position = currentWorldPoint;

            boosterDraggable.OnMouseDrag();
        }
    }

    private void OnMouseUp()
    {
        if (booster != null && canMake && TouchManager.AllowTouches && TouchManager.AllowCategoryTouch(category))
        {
            boosterDraggable.OnMouseUp();
        }
    }

    #endregion

    #region FillHandling
    /// <summary>
    /// Only raises the quantity; for example, a minimum of 5 over a current 8 leaves 8.
    /// </summary>
    public void SetMinimumFill(int minimumFill)
    {
        if (minimumFill > currentQuantity)
        {
            currentQuantity = minimumFill;
            SetQuantity(minimumFill);
        }
    }

    public int GetQuantity()
    {
        return currentQuantity;
    }

    public void SetQuantity(int quantity)
    {
        currentQuantity = quantity;
        UpdateFillGraphic();
        CheckIfEmpty(false);
    }

    private void UpdateFillGraphic()
    {
        FillLevel levelType;
        // Uses absolute counts rather than a ratio: above 100 is Full, 11 to 100 is Half, 1 to 10
        // is NearEmpty, and 0 or less is Empty.
        if (currentQuantity > Balance.boosterAmountHalf)
            levelType = FillLevel.Full;
        else if (currentQuantity > Balance.boosterAmountNearEmpty)
            levelType = FillLevel.Half;
        else if (currentQuantity > 0)
            levelType = FillLevel.NearEmpty;
        else
            levelType = FillLevel.Empty;

        // The null-sprite test forces the first load even though currentLevel starts at Full.
        if (levelType != currentLevel || gemRenderer.sprite == null)
        {
            currentLevel = levelType;
            var key = detail.AssetForLevel(levelType);
            var sprite = Lanretor.AssetLoader.AssetLoader.Instance.ObjectForKey<Sprite>(key, typeof(Sprite));
            gemRenderer.sprite = sprite;
        }
    }

    private void CheckIfEmpty(bool justEmptied)
    {
        if (currentQuantity == 0)
        {
            if (justEmptied)
            {
                audioSource.clip = emptyAudio;
                AudioManager.PlaySFX(audioSource);
            }
        }
    }

    #endregion

    #region IDraggableDelegate Methods

    public void DidDrop(Draggable draggable)
    {
        currentQuantity--;
        UpdateFillGraphic();
        CheckIfEmpty(true);
    }

    public void DidFailDrop(Draggable draggable)
    {
        boosterDraggable = null;
        // Clears the failed draggable's delegate before destroying the shared booster object.
        draggable.draggableDelegate = null;
        Destroy(booster);
    }

    #endregion
}
