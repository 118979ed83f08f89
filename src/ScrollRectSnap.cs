using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using System.Collections.Generic;

/// <summary>
/// Horizontal paged scroller. Call Enable once the content's children exist, because it lays out
/// the pages and caches their snap positions.
/// </summary>
[RequireComponent(typeof(ScrollRect))]
public class ScrollRectSnap : MonoBehaviour, IBeginDragHandler, IEventSystemHandler, IDragHandler, IEndDragHandler
{
    private ScrollRect _scroll_rect;

    private int _screens = 1;
    private int _startingScreen = 1;

    Transform _screensContainer;

    public bool UseFastSwipe = true;
    public int FastSwipeThreshold = 100;
    private bool _fastSwipeTimer = false;
    private int _fastSwipeCounter = 0;
    private int _fastSwipeTarget = 30;
    private bool _startDrag = true;
    private Vector3 _startPosition = new Vector3();

    // The positions of all the screens.
    List<Vector3> _positions;

    // The position the screen needs to scroll to.
    private Vector3 _lerp_target;

    private bool _lerp;

    private int _containerSize;

    [Tooltip("The gameobject that contains toggles which suggest pagination. (optional)")]
    public GameObject Pagination;
    [Tooltip("Button to go to the next page. (optional)")]
    public GameObject NextButton;
    [Tooltip("Button to go to the previous page. (optional)")]
    public GameObject PrevButton;
    private int _currentScreen = 0;

    public IScrollSnap source;

    void Start()
    {
        
    }

    public void Enable()
    {
        _scroll_rect = gameObject.GetComponent<ScrollRect>();
        _screensContainer = _scroll_rect.content;

        // Pages must be laid out before the counting and position caching below.
        DistributePages();

        AdjustScreens();

        _lerp = false;

        _positions = new List<Vector3>();

        // Snap positions are spaced by the screen width, as DistributePages spaced the pages, so
        // snapping lands on a page.
        float pageWidth = Screen.width;

        if (_screens > 0)
        {
            for (int i = 0; i < _screensContainer.childCount; i++)
            {
                // First position is where child recttransform position is.
                Vector3 p = new Vector3(_screensContainer.localPosition.x - (pageWidth * i), _screensContainer.localPosition.y, _screensContainer.localPosition.z);
                _positions.Add(p);
            }
        }
        // Initializing the position.
        _scroll_rect.horizontalNormalizedPosition = _screens > 1 ? (float)(_startingScreen - 1) / (_screens - 1) : 0f;

        // We are setting the container size to specific variable
        // just to make it more understandable what is going on
        _containerSize = (int) _screensContainer.gameObject.GetComponent<RectTransform>().offsetMax.x;

        ChangeBulletsInfo(CurrentScreen());
        ChangeScreen(CurrentScreen());


        if (NextButton)
        {
            // Listeners are added on every call, so calling Enable twice makes each button press
            // move twice.
            NextButton.GetComponent<Button>().onClick.AddListener(() =>
            {
                NextScreen();
            });
        }

        if (PrevButton)
        {
            PrevButton.GetComponent<Button>().onClick.AddListener(() =>
            {
                PreviousScreen();
            });
        }
    }

    // counts the active pages in the content container
    public void AdjustScreens()
    {
        _screens = 0;

        foreach(Transform child in _screensContainer)
        {
            if (child.gameObject.activeSelf)
            {
                _screens++;
            }
        }
    }

    void Update()
    {
        // Check if the _lerp variable is true. If so, we change the current position using linear interpolation.
        if (_lerp == true)
        {
            // translate the container to the current position
            _screensContainer.localPosition = Vector3.Lerp(_screensContainer.localPosition, _lerp_target, 10f * Time.deltaTime);

            // Check for the end of the linear interpolation.
            if (Vector3.Distance(_screensContainer.localPosition, _lerp_target) < 0.005f)
            {
                _lerp = false;
            }


            // Check if we are close enough to a new screen.
            if (Vector3.Distance(_screensContainer.localPosition, _lerp_target) < 10f)
            {
                ChangeBulletsInfo(CurrentScreen());
                ChangeScreen(CurrentScreen());
            }
        }

        // Number of frames since the user has started swiping.
        if (_fastSwipeTimer)
            _fastSwipeCounter++;
    }

    /// <summary>
    /// There is no lower bound check, so index must be 0 or greater.
    /// </summary>
    public void GoToScreen(int index)
    {
        if (index < _screens)
        {
            _lerp = true;
            _lerp_target = _positions[index];
        }
    }

    public void NextScreen()
    {
        if (CurrentScreen() < _screens - 1)
        {
            _lerp = true;
            _lerp_target = _positions[CurrentScreen() + 1];

            ChangeBulletsInfo(CurrentScreen() + 1);
            ChangeScreen(CurrentScreen() + 1);
        }
    }

    public void PreviousScreen()
    {
        if (CurrentScreen() > 0)
        {
            _lerp = true;
            _lerp_target = _positions[CurrentScreen() - 1];

            ChangeBulletsInfo(CurrentScreen() - 1);
            ChangeScreen(CurrentScreen() - 1);
        }
    }

    /// <summary>
    /// Uses the screen captured at drag start, not the live position, so a swipe moves exactly one
    /// page from where it began.
    /// </summary>
    void NextScreenCommand()
    {
        if (_currentScreen < _screens - 1)
        {
            _lerp = true;
            _lerp_target = _positions[_currentScreen + 1];
            
            ChangeBulletsInfo(_currentScreen + 1);
            ChangeScreen(_currentScreen + 1);
        }
    }

    void PrevScreenCommand()
    {
        if (_currentScreen > 0)
        {
            _lerp = true;
            _lerp_target = _positions[_currentScreen - 1];
            
            ChangeBulletsInfo(_currentScreen - 1);
            ChangeScreen(_currentScreen - 1);
        }
    }

    /// <summary>
    /// The positions parameter is ignored and _positions is read instead. If the list is empty,
    /// this returns Vector3.zero.
    /// </summary>
    Vector3 FindClosestFrom(Vector3 start, List<Vector3> positions)
    {
        Vector3 closest = Vector3.zero;

        float distance = Mathf.Infinity;

        foreach (Vector3 position in _positions)
        {
            if (Vector3.Distance(start, position) < distance)
            {
                distance = Vector3.Distance(start, position);
                closest = position;
            }
        }
        return closest;
    }

    /// <summary>
    /// Returns the index of the cached position whose x is nearest the container. Returns 0 if none
    /// are cached.
    /// </summary>
    public int CurrentScreen()
    {
        // Screen currently displayed/selected.
        float absPoz = _screensContainer.gameObject.GetComponent<RectTransform>().localPosition.x;

        float closestScreen = float.PositiveInfinity;
        int closestIndex = 0;

        for (int i = 0; i < _positions.Count; i++)
        {
            float distance = Mathf.Abs(absPoz - _positions[i].x);

            if (distance < closestScreen)
            {
                closestScreen = distance;
                closestIndex = i;
            }
        }

        return closestIndex;
    }

    void ChangeBulletsInfo(int currentScreen)
    {
        if (Pagination)
        {
            for (int i = 0; i < Pagination.transform.childCount; i++)
            {
                // Assumes the pagination children are in page order and each one has a Toggle.
                Pagination.transform.GetChild(i).GetComponent<Toggle>().isOn = (currentScreen == i) ? true : false;
            }
        }
    }

    void DistributePages()
    {
        int offset = 0;
        // Pages are spaced by the screen width in pixels, so page i sits at i·Screen.width. For
        // example, 3 pages at 1080 px end at x=2160.
        int pageWidth = Screen.width;

        int width = 0;
        int position = 0;

        for (int i = 0; i < _screensContainer.transform.childCount; i++)
        {
            RectTransform child = _screensContainer.transform.GetChild(i).gameObject.GetComponent<RectTransform>();

            position = offset + i * pageWidth;

            // Move to new position
            child.anchoredPosition = new Vector2(position, 0);
            // Resize childrens

            child.sizeDelta = new Vector2(gameObject.GetComponent<RectTransform>().sizeDelta.x, gameObject.GetComponent<RectTransform>().sizeDelta.y);
        }

        // With offset 0 this is the last page's x, used as the content's right extent.
        width = position + offset * -1;

        // Take care of size for the scroll
        _screensContainer.GetComponent<RectTransform>().offsetMax = new Vector2(width, 0);
    }

    void ChangeScreen(int position)
    {
        // source must be assigned before Enable, because this is called there directly.
        source.ChangeScreen(position);
    }

    public int GetScreenCount()
    {
        return _screens;
    }

    #region Interfaces

    public void OnBeginDrag(PointerEventData eventData)
    {
        Debug.Log("begin drag " + Time.time);

        _startPosition = _screensContainer.localPosition;
        _fastSwipeCounter = 0;
        _fastSwipeTimer = true;
        _currentScreen = CurrentScreen();
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        Debug.Log("end drag " + Time.time);

        // Re-arms OnDrag, so the next drag records a fresh start position.
        _startDrag = true;

        Debug.Log("drag x start: " + _startPosition.x + ", drag x end: " + _screensContainer.localPosition.x);

        // Only if we allow horizontal scroll.
        if (_scroll_rect.horizontal == true)
        {

            // Fast swipe tast.
            //
            // If the drag time is smaller than the specified value in _fastSwipeTarget,
            // and the drag distance is longer than _fastSwipeThreshold then fast swipe is detected.
            if (UseFastSwipe == true)
            {
                fastSwipe = false;
                _fastSwipeTimer = false;
                // A fast swipe lasts at most _fastSwipeTarget frames, counted in Update, and moves
                // more than FastSwipeThreshold units.
                if (_fastSwipeCounter <= _fastSwipeTarget)
                {
                    if (Mathf.Abs(_startPosition.x - _screensContainer.localPosition.x) > FastSwipeThreshold)
                    {
                        fastSwipe = true;
                    }
                }

                // If the drag was fast, we'll get the closest screen in the target drag direction.
                // We use the current screen if it's leftover or if the user tried swiping beyond the first and last screens.
                if (fastSwipe == true)
                {
                    Debug.Log("swipe 1");
                    // The content moving left, so x decreases, means the user swiped toward the
                    // next page.
                    if (_startPosition.x - _screensContainer.localPosition.x > 0.0f)
                    {
                        Debug.Log("next screen");
                        NextScreenCommand();
                    }
                    else
                    {
                        Debug.Log("prev screen");
                        PrevScreenCommand();
                    }
                }
                else
                {
                    Debug.Log("swipe 3");
                    _lerp = true;
                    _lerp_target = FindClosestFrom(_screensContainer.localPosition, _positions);
                }
            }
            // If we use no fast swipe
            else
            {
                _lerp = true;
                _lerp_target = FindClosestFrom(_screensContainer.localPosition, _positions);
            }
        }
    }


    public void OnDrag(PointerEventData eventData)
    {
        _lerp = false;  // stop the scrolling immediatelly if we start dragging.

        // save the initialization values if they have not been saved yet this drag instance.
        if (_startDrag == true)
        {
            OnBeginDrag(eventData);
            _startDrag = false;
        }
    }
    #endregion

    #region TouchListener

    private float fingerStartTime = 0.0f;
    private bool isSwipe = false;
    private int touchDetect = 0;

    private Vector2 fingerStartPos = Vector2.zero;
    private bool fastSwipe = false;

    private float minSwipeDist = 20f;
    /// <summary>
    /// maxSwipeTime is in seconds, so at 100 almost any touch passes the time check.
    /// </summary>
    private float maxSwipeTime = 100.0f;

    public void CheckTouch()
    {
        // If touch input, get the closest screen once touch ended
        if (Input.touchCount > 0)
        {
            foreach (Touch touch in Input.touches)
            {
                switch (touch.phase)
                {
                    case TouchPhase.Began: // when the finger first touch the screen
                        isSwipe = true;
                        fingerStartTime = Time.time;
                        fingerStartPos = touch.position;
                        break;

                    case TouchPhase.Canceled: // cancels the swipe
                        isSwipe = false;
                        break;

                    case TouchPhase.Ended: // when release the finger from screen

                        float gestureTime = Time.time - fingerStartTime;
                        float gestureDist = (touch.position - fingerStartPos).magnitude;

                        // Short or cancelled touches snap back to the nearest page instead of
                        // changing page.
                        if (isSwipe && gestureTime < maxSwipeTime && gestureDist > minSwipeDist)
                        {
                            Vector2 direction = touch.position - fingerStartPos;
                            Vector2 swipeType = Vector2.zero;

                            if (Mathf.Abs(direction.x) > Mathf.Abs(direction.y))
                            {
                                // the swipe is horizontal:
                                swipeType = Vector2.right * Mathf.Sign(direction.x);
                            }
                            else
                            {
                                // the swipe is vertical:
                                swipeType = Vector2.up * Mathf.Sign(direction.y);
                            }

                            if (swipeType.x != 0.0f)
                            {
                                // A rightward finger movement reveals the previous page.
                                if (swipeType.x > 0.0f)
                                {
                                    // MOVE RIGHT
                                    PrevScreenCommand();
                                    touchDetect = -1;
                                }
                                else
                                {
                                    // MOVE LEFT
                                    NextScreenCommand();
                                    touchDetect = 1;
                                }
                            }

                            if (swipeType.x == 0.0f)
                            {
                                _lerp = true;
                                _lerp_target = FindClosestFrom(_screensContainer.localPosition, _positions);
                            }
                        }
                        else
                        {
                            _lerp = true;
                            _lerp_target = FindClosestFrom(_screensContainer.localPosition, _positions);
                        }

                        break;
                }
            }
        }
    }
    #endregion
}
