/*
 * A grill station that places snacks in free slots when its button is pressed and frees a slot
 * when a snack is dragged away. SetSnackDetail must run first. It stores the detail and derives
 * price, restock cost, cook time and how many slots may be used, from the player's upgrade levels.
 * Each press fills at most one free slot. It charges restockCost, shows the expense and starts
 * both the snack and that slot's coal.
 */
using System.Collections.Generic;
using Lanretor.AssetLoader;
using Lanretor.Touch;
using UnityEngine;

public class SnackMaker : MonoBehaviour, IDropDelegate, IGenericButtonDelegate {
	public int cookCount = 1;
	public bool canMake = true;

	public  List<Transform> dropPoints;
	public List<Coal> coals;
	private List<Snack> snacks;
	private List<bool> occupied;

    public GameObject snackPrefab;

	public DropArea dropArea;

    private string snackKey;
    private SnackDetail detail;

    public SpriteRenderer snackIcon;
    
    public float grillBonusSpeed;
	public float cookDuration;
	public float price;
    public float restockCost;

    [SerializeField] private GenericButton button;

    void IDropDelegate.OnDropAreaSelect() { }

    void IDropDelegate.OnDropAreaDeselect() { }

    /// <summary>
    /// occupied gets one entry per drop point, so index i names the same slot in dropPoints, coals
    /// and occupied.
    /// </summary>
    void Awake() {
		dropArea.dropDelegate = this;
        button.buttonDelegate = this;
        snacks = new List<Snack>();
        occupied = new List<bool>();

		for (int i = 0 ;i < dropPoints.Count;i++) {
			occupied.Add(false);
		}

        expenseSpriter = GameObject.FindGameObjectWithTag("ExpenseSpriter").GetComponent<ExpenseSpriter>();
	}

    public void SetSnackDetail(SnackDetail detail) {
        this.detail = detail;
        snackKey = detail.key;

        Sprite snackIconSprite = AssetLoader.Instance.ObjectForKey<Sprite>(detail.bundle.iconSprite, typeof(Sprite));
        snackIcon.sprite = snackIconSprite;

        int priceLevel = PlayerData.Instance.LevelForKey (detail.priceUpgradeKey);
        this.price = detail.GetPriceForLevel (priceLevel);
        this.restockCost = detail.GetRestockPriceForLevel(priceLevel);
        
        int speedLevel = PlayerData.Instance.LevelForKey (detail.cookingTimeKey);
        cookDuration = detail.GetCookingTimeForLevel (speedLevel);

        int countLevel = PlayerData.Instance.LevelForKey (detail.countUpgradeKey);
        cookCount = detail.GetCookingCountForLevel (countLevel);

        snackIcon.sortingOrder = 61;
    }

	/// <summary>
	/// Uses cook time minus grillBonusSpeed. Only the first cookCount slots are searched, and the
	/// break stops after one. With cookCount 2 and slot 0 taken, slot 1 is filled. With both slots
	/// taken, nothing is spawned or charged. cookCount must not exceed the dropPoints and coals
	/// counts.
	/// </summary>
	private void GenerateSnacks() {
        float cookDuration = this.cookDuration - grillBonusSpeed;
		for (int i = 0; i < cookCount; i++) {
			if (occupied [i] == false) {

                Inutil.Singleton<GameManager>.Instance.Spend(restockCost);
                expenseSpriter.MakeExpense(
                    "-"+restockCost,
                    button.transform.position + new Vector3(0, -.3f, 0)
                );

                GameObject snackObject = (GameObject) GameObject.Instantiate (snackPrefab, dropPoints [i].position, Quaternion.identity);
				snackObject.transform.SetParent (dropPoints [i]);
                snackObject.transform.localScale = Vector3.one;

				occupied [i] = true;

                Draggable draggable = snackObject.GetComponent<Draggable>();
                draggable.isDraggable = false;
                // The snack is registered with the drop area but stays undraggable until its
                // cooking routine finishes.
                dropArea.AddDraggable(draggable);

				Snack snack = snackObject.GetComponent<Snack> ();
				snack.basePosition = i;
                snack.snackKey = this.snackKey;
				snacks.Add(snack);

                Sprite uncookedSprite = AssetLoader.Instance.ObjectForKey<Sprite>(detail.bundle.uncookedSprite, typeof(Sprite));
                Sprite cookedSprite = AssetLoader.Instance.ObjectForKey<Sprite>(detail.bundle.cookedSprite, typeof(Sprite));
                snack.SetSprites(uncookedSprite, cookedSprite);
				snack.Cook (cookDuration);
                // 65 places the snack above the icon at 61.
                snack.SetZOrder (63 + 2);

				coals [i].StartCooking (cookDuration);
				break;
			}
		}
	}

	public bool AllowsDrops() {
		return false;
	}

	/// <summary>
	/// Any draggable is accepted while canMake is set. DidDrop does nothing.
	/// </summary>
	public bool ShouldAllowDrop(Draggable draggable) {
		if (canMake) {
			return true;
		}
        return false;
	}

	public void DidDrop(Draggable draggable) {}

	/// <summary>
	/// basePosition, set at spawn, identifies which slot to free for the next press.
	/// </summary>
	public void DidRemove(Draggable draggable) {
		Snack snack = draggable.GetComponent<Snack>();
		occupied [snack.basePosition] = false;
		snacks.Remove(snack);
	}

    /// <summary>
    /// Presses are ignored while canMake is off. A tutorial event fires after the attempt even when
    /// no slot was free.
    /// </summary>
    public void DidPressButton(GenericButton button) {
		if (!canMake) {
			return;
		}

		GenerateSnacks ();
        Inutil.Singleton<EventManager>.Instance.TriggerEvent(new TutorialConditionEvent("DID_ADD_" + snackKey));
    }

    private ExpenseSpriter expenseSpriter;

    /// <summary>
    /// Highlighting enlarges only the icon. Unhighlighting restores it.
    /// </summary>
    public void OnHighlightButton(GenericButton button) {
        this.snackIcon.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
    }

    public void OnUnhighlightButton(GenericButton button) {
        this.snackIcon.transform.localScale = Vector3.one;
    }
}
