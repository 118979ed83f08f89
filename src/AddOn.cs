/*
 * Represents one add-on item while it is being dragged. It holds the AddOnData set by its spawner
 * and makes itself its Draggable's drag delegate in Awake. It grows to 1.1 scale while held and
 * reports the start of a drag, a successful drop and a failed drop as tutorial condition events.
 */
using UnityEngine;
using Lanretor.Touch;

public class AddOn : MonoBehaviour, IDraggable
{
    private AddOnData addOnData;
    public AddOnData AddOnData { get { return addOnData; } }

    private Draggable draggable;

    [SerializeField] private SpriteRenderer spriteRenderer;

    private void Awake()
    {
        draggable = GetComponent<Draggable>();
        draggable.dragDelegate = this;
    }

    public void SetRect(Vector2 offset, Vector2 size)
    {
        // Expects a BoxCollider2D on the same object and reshapes it to the detail's rect, so the
        // drop area matches the item.
        var collider = GetComponent<BoxCollider2D>();
        collider.offset = offset;
        collider.size = size;
    }

    public void SetAddOnData(AddOnData data)
    {
        addOnData = data;
    }

    public void SetSprite(Sprite sprite)
    {
        spriteRenderer.sprite = sprite;
        // Order 360 draws the held item above the maker layers for every posIndex up to 11, where
        // the highest maker layer is 342.
        spriteRenderer.sortingOrder = 360;
    }

    #region IDraggable Methods

    public void DidBeginDrag(Draggable draggable)
    {
        transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);

        Inutil.Singleton<EventManager>.Instance.TriggerEvent(new TutorialConditionEvent("ADDON_BEGIN_DRAG"));
        Debug.Log("ADD ON BEGIN DRAG");
    }

    public void DidEndDrag(Draggable draggable, bool didDrop)
    {
        transform.localScale = Vector3.one;
        if (didDrop)
            Inutil.Singleton<EventManager>.Instance.TriggerEvent(new TutorialConditionEvent("ADDON_SUCCESS_DROP"));
        else
            Inutil.Singleton<EventManager>.Instance.TriggerEvent(new TutorialConditionEvent("ADDON_FAIL_DROP"));
    }

    #endregion
}
