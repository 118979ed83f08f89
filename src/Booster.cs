/*
 * Represents one booster item while it is being dragged. It holds the BoosterData set by its
 * spawner and makes itself its Draggable's drag delegate in Awake. It grows to 1.1 scale while
 * held and reports the start of a drag, a successful drop and a failed drop as tutorial condition
 * events.
 */
using UnityEngine;
using Lanretor.Touch;

public class Booster : MonoBehaviour, IDraggable
{
    private BoosterData boosterData;
    public BoosterData BoosterData { get { return boosterData; } }

    private Draggable draggable;

    [SerializeField] private SpriteRenderer spriteRenderer;

    private void Awake()
    {
        draggable = GetComponent<Draggable>();
        draggable.dragDelegate = this;
    }

    public void SetBoosterData(BoosterData data)
    {
        boosterData = data;
    }

    public void SetSprite(Sprite sprite)
    {
        spriteRenderer.sprite = sprite;
        // Order 360 keeps the held booster above the bag layers, which top out at 120 + 20 *
        // posIndex + 2.
        spriteRenderer.sortingOrder = 360;
    }

    #region IDraggable Methods

    public void DidBeginDrag(Draggable draggable)
    {
        transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
        Inutil.Singleton<EventManager>.Instance.TriggerEvent(new TutorialConditionEvent("BOOSTER_BEGIN_DRAG"));

        Debug.Log("BOOSTER ON BEGIN DRAG");
    }

    public void DidEndDrag(Draggable draggable, bool didDrop)
    {
        transform.localScale = Vector3.one;

        if (didDrop)
            Inutil.Singleton<EventManager>.Instance.TriggerEvent(new TutorialConditionEvent("BOOSTER_SUCCESS_DROP"));
        else
            Inutil.Singleton<EventManager>.Instance.TriggerEvent(new TutorialConditionEvent("BOOSTER_FAIL_DROP"));
    }

    #endregion
}
