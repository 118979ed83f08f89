/*
 * Stocks one add-on container. A press on it spawns an AddOn at the pointer, fills it from the
 * current detail and hands the rest of the press to that item's Draggable, with this maker as drop
 * delegate. Each successful drop uses one unit and refreshes the tiered fill sprite, and at zero
 * the refiller is told the container is empty. Either the button or the refiller can start a
 * coroutine that charges the restock cost and refills in four timed steps. SetAddOnDetail must run
 * before any fill or drag call, because both read detail and maxFill.
 */
using System.Collections;
using System.Collections.Generic;
using Lanretor;
using Lanretor.Touch;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Handles the addon making - drag to serving area. taps to refilling.
/// </summary>
public class AddOnMaker : MonoBehaviour, IDraggableDelegate, IGenericButtonDelegate, IRefillable
{
    public GameObject addOnPrefab;

    private string addOnKey;
    private AddOnDetail detail;
    [SerializeField] private SpriteRenderer addOnImage;
    [SerializeField] private SpriteRenderer containerImage;
    [SerializeField] private SpriteRenderer capImage;

    private Vector3 screenPoint;
    private GameObject addOn;
    public int posIndex;
    public string category;

    [SerializeField] private int currentAmount;
    private int maxFill;
    private float restockDuration;
    private float restockCost;

    public bool canMake = true;
    private FillLevel currentLevel;
    public Coroutine refillRoutine;

    [SerializeField] private SpriteRenderer fillRenderer;
    [SerializeField] private Refiller refiller;
    private AddOnBottle container;
    public GenericButton button;
    private ExpenseSpriter expenseSpriter;

    [SerializeField] private AudioSource audioSource;
    [SerializeField] private AudioClip useAudio;
    [SerializeField] private AudioClip emptyAudio;
    [SerializeField] private AudioClip restockStartAudio;
    [SerializeField] private AudioClip restockDuringAudio;
    [SerializeField] private AudioClip restockFinishAudio;


    private Draggable addOnDraggable;

    private bool canDrag = true;

    #region MonoBehaviours

    /// <summary>
    /// Wires this maker in as the delegate of its button and its refiller, and expects an object
    /// tagged ExpenseSpriter in the scene.
    /// </summary>
    public void Awake()
    {
        button.buttonDelegate = this;
        refiller.refillable = this;
        refiller.sortOrder = 302;

        expenseSpriter = GameObject.FindGameObjectWithTag("ExpenseSpriter").GetComponent<ExpenseSpriter>();
    }

    #endregion

    #region Initialization

    public void SetBottle(AddOnBottle bottle)
    {
        var sprite = Lanretor.AssetLoader.AssetLoader.Instance.ObjectForKey<Sprite>(bottle.backSprite, typeof(Sprite));
        // Each slot gets a band of 20 sorting orders: the container at 120 + 20 * posIndex, the
        // fill one above it and the cap two above it. For example, posIndex 2 gives 160, 161 and
        // 162, so posIndex must be set before this call.
        containerImage.sortingOrder = 120 + 20 * posIndex;
        containerImage.sprite = sprite;

        fillRenderer.sortingOrder = 120 + 20 * posIndex + 1;

        sprite = Lanretor.AssetLoader.AssetLoader.Instance.ObjectForKey<Sprite>(bottle.capSprite, typeof(Sprite));
        capImage.sortingOrder = 120 + 20 * posIndex + 2;
        capImage.sprite = sprite;
    }

    public void SetBox(AddOnBox box, int index)
    {
        var sprite = Lanretor.AssetLoader.AssetLoader.Instance.ObjectForKey<Sprite>(box.GetBoxForIndex(index), typeof(Sprite));
        containerImage.sortingOrder = 120 + 20 * posIndex;
        containerImage.sprite = sprite;

        fillRenderer.sortingOrder = 120 + 20 * posIndex + 1;
    }

    public void SetAddOnDetail(AddOnDetail detail)
    {
        this.detail = detail;
        addOnKey = detail.key;
        // Capacity is truncated to an int and becomes the amount that a refill restores.
        maxFill = (int)detail.parameters.capacity;
        restockDuration = detail.parameters.restockTime;
        restockCost = detail.parameters.restockCost;

        refiller.Initialize();
    }

    #endregion

    #region Drag Logic

    /// <summary>
    /// On a successful drop one unit is used. CheckIfEmpty(true) then plays the empty sound only
    /// when this drop is the one that reached zero.
    /// </summary>
    void IDraggableDelegate.DidDrop(Draggable draggable)
    {
        currentAmount--;
        audioSource.clip = useAudio;
        AudioManager.PlaySFX(audioSource);
        UpdateFillGraphic();
        CheckIfEmpty(true);
        addOnDraggable = null;
    }

    void IDraggableDelegate.DidFailDrop(Draggable draggable)
    {
        // A failed drop destroys the spawned item and leaves currentAmount unchanged.
        Destroy(addOn);
        addOnDraggable = null;
    }

    private void CheckIfEmpty(bool justEmptied)
    {
        if (currentAmount == 0)
        {
            if (justEmptied)
            {
                audioSource.clip = emptyAudio;
                AudioManager.PlaySFX(audioSource);
            }

            refiller.Empty();
        }
    }

    private void OnMouseDown()
    {
        // Spawns only when no item is held, stock remains, no refill is running (canDrag is false
        // during Refill), making is enabled and touch rules allow this category.
        if (addOn == null && currentAmount > 0 && canDrag && canMake && TouchManager.AllowTouches && TouchManager.AllowCategoryTouch(category))
        {
            screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);
            // Uses the maker's own screen depth, so the pointer converts to a world point in the
            // maker's plane.
            var spawnPoint = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
            addOn = Instantiate(addOnPrefab, spawnPoint, Quaternion.identity) as GameObject;
            var addOnComp = addOn.GetComponent<AddOn>();
            addOnComp.SetAddOnData(detail.Data());
            addOnComp.SetRect(detail.rectOffset, detail.rectSize);
            addOnComp.SetSprite(Lanretor.AssetLoader.AssetLoader.Instance.ObjectForKey<Sprite>(detail.thumbnail.assetName, typeof(Sprite)));

            addOnDraggable = addOn.GetComponent<Draggable>();
            addOnDraggable.isDraggable = true;
            addOnDraggable.draggableDelegate = this;

            // Unity sends OnMouseDrag and OnMouseUp to the collider that got OnMouseDown, which is
            // this maker. The press is therefore forwarded here, and the handlers below relay drag
            // and release to the spawned item.
            addOnDraggable.OnMouseDown();
        }
        else
            addOn = null;
    }

    private void OnMouseDrag()
    {
        if (addOn != null && canMake && TouchManager.AllowTouches && TouchManager.AllowCategoryTouch(category))
        {
            addOnDraggable.OnMouseDrag();
        }
    }

    private void OnMouseUp()
    {
        if (addOn != null && canMake && TouchManager.AllowTouches && TouchManager.AllowCategoryTouch(category))
        {
            addOnDraggable.OnMouseUp();
        }
    }

    #endregion

    #region FillHandling

    /// <summary>
    /// Returns 0 while a refill is running and otherwise the units consumed; maxFill 10 with 3 left
    /// gives 7.
    /// </summary>
    public int UsedAddons()
    {
        if (refillRoutine != null)
            return 0;
        else
            return maxFill - currentAmount;
    }

    /// <summary>
    /// Restores a saved count without the empty sound. If used equals maxFill, the count becomes 0
    /// and the refiller is still told the container is empty.
    /// </summary>
    public void SetUsed(int used)
    {
        currentAmount = maxFill - used;
        UpdateFillGraphic();
        CheckIfEmpty(false);
    }

    /// <summary>
    /// The refill starts only when the container is empty and no refill coroutine is running, so
    /// repeated presses cannot start or charge a second one.
    /// </summary>
    public void DidPressButton(GenericButton button)
    {
        if (currentAmount == 0 && refillRoutine == null)
        {
            refillRoutine = StartCoroutine(Refill());
        }
    }

    public void OnHighlightButton(GenericButton button) { }

    public void OnUnhighlightButton(GenericButton button) { }

    private IEnumerator Refill()
    {
        refiller.OnRefill();
        addOnImage.gameObject.SetActive(false);

        // Blocks new spawns for the whole refill and is set back to true at the end.
        canDrag = false;
        expenseSpriter.MakeExpense("-" + restockCost, transform.position + new Vector3(0f, 0.2f, 0f));
        Inutil.Singleton<GameManager>.Instance.Spend(restockCost);

        audioSource.clip = restockStartAudio;
        AudioManager.PlaySFX(audioSource);

        // Refills in four timed steps. With maxFill 10 the loop shows 0, 2, 5 and 7 (2.5 * i
        // truncated), and the line after the loop sets the full 10.
        var refillSteps = 4f;
        var waitTime = restockDuration / refillSteps;
        for (var i = 0; i < refillSteps; i++)
        {
            yield return new WaitForSeconds(waitTime);
            currentAmount = (int)((maxFill / refillSteps) * i);
            UpdateFillGraphic();

            audioSource.clip = restockDuringAudio;
            AudioManager.PlaySFX(audioSource);
        }
        currentAmount = maxFill;

        // Cleared before refiller.Full, so UsedAddons and the refill guards already see the refill
        // as finished.
        refillRoutine = null;
        addOnImage.gameObject.SetActive(true);
        UpdateFillGraphic();
        refiller.Full();

        audioSource.clip = restockFinishAudio;
        AudioManager.PlaySFX(audioSource);

        canDrag = true;
        yield return null;
    }

    private void UpdateFillGraphic()
    {
        // Maps the ratio to tiers: 0.75 and above is Full, 0.5 and above is Half, any positive
        // amount is NearEmpty, and anything else is Empty. For example, maxFill 10 with 7 left
        // gives 0.7, which is Half.
        var level = (float)currentAmount / maxFill;
        FillLevel levelType;
        if (level >= 0.75f)
            levelType = FillLevel.Full;
        else if (level >= 0.5f)
            levelType = FillLevel.Half;
        else if (level > 0f)
            levelType = FillLevel.NearEmpty;
        else
            levelType = FillLevel.Empty;

        // currentLevel starts at Full, the first FillLevel value. The null-sprite test makes the
        // first call load a sprite even at Full, and after that the asset is fetched only when the
        // tier changes.
        if (levelType != currentLevel || fillRenderer.sprite == null)
        {
            currentLevel = levelType;
            var key = detail.AssetForLevel(levelType);
            var sprite = Lanretor.AssetLoader.AssetLoader.Instance.ObjectForKey<Sprite>(key, typeof(Sprite));
            fillRenderer.sprite = sprite;
        }
    }

    #endregion

    #region IRefillable Delegate

    public void DidPressRefill()
    {
        if (currentAmount == 0 && refillRoutine == null)
        {
            refillRoutine = StartCoroutine(Refill());
        }
    }

    public void DidEmpty()
    {
        // Subtracting (0.5, 0.5, 0.5, 0) from white gives mid grey with alpha kept at 1, which
        // dims every layer while the container is empty.
        var colorize = new Color(0.5f, 0.5f, 0.5f, 0f);
        addOnImage.color = Color.white - colorize;
        containerImage.color = Color.white - colorize;
        capImage.color = Color.white - colorize;
        fillRenderer.color = Color.white - colorize;
    }

    public void DidFull()
    {
        addOnImage.color = Color.white;
        containerImage.color = Color.white;
        capImage.color = Color.white;
        fillRenderer.color = Color.white;
    }

    #endregion
}

public enum FillLevel
{
    Full,
    Half,
    NearEmpty,
    Empty
}
