/*
 * Moves its content on its own. The Scroll coroutine shifts the content by scrollDirection times
 * scrollSpeed per second. With autoCycle on, it waits at the far end and then jumps back to the
 * start. A drag stops the coroutine, and the end of the drag restarts it after autoScrollWait
 * seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class AutoScrollRect : ScrollRect
{
    public bool shouldAutoScroll;
    public bool autoCycle;
    public Coroutine scrollRoutine;
    public float autoScrollWait = 1f;
    public Vector2 scrollDirection = Vector2.up;
    public float scrollSpeed = 1;
    /// <summary>
    /// Countdown shared by both axes; it starts at 2 s, and after each jump it is reset to
    /// autoCycleWaitDuration.
    /// </summary>
    private float autocycleWaitTime = 2;
    public float autoCycleWaitDuration = 1;

    protected override void Start()
    {
        base.Start();
        // Auto scrolling starts only if shouldAutoScroll is set at Start.
        if (shouldAutoScroll)
        {
            scrollRoutine = StartCoroutine(Scroll());
        }
    }

    public IEnumerator Scroll( float waitTime = 0)
    {
        yield return new WaitForSeconds(waitTime);

        while (true)
        {
            // anchoredPosition is moved directly, so the speed is in content units per second.
            content.anchoredPosition += scrollDirection * Time.deltaTime * scrollSpeed;

            if(autoCycle){
                // The countdown runs only while the content sits near the far end in the current
                // scroll direction; the 0.002 and 0.998 bounds are where that end is detected.
                if(verticalNormalizedPosition < 0.002f && scrollDirection.y > 0f ||
                    verticalNormalizedPosition > 0.998f && scrollDirection.y < 0f || 
                    horizontalNormalizedPosition < 0.002f && scrollDirection.x > 0f ||
                    horizontalNormalizedPosition > 0.998f && scrollDirection.x < 0f){
                    autocycleWaitTime -= Time.deltaTime;
                }
            }
            if(vertical && autoCycle){
                // Scrolling the content upward drives the vertical position toward 0; once it is
                // there and the countdown has run out, it jumps to 1 and the countdown restarts.
                if(verticalNormalizedPosition < 0.002f && scrollDirection.y > 0f && autocycleWaitTime <= 0f){
                    verticalNormalizedPosition = 1;
                    autocycleWaitTime = autoCycleWaitDuration;
                }
                if(verticalNormalizedPosition > 0.998f && scrollDirection.y < 0f && autocycleWaitTime <= 0f){
                    verticalNormalizedPosition = 0;
                    autocycleWaitTime = autoCycleWaitDuration;
                }
            }
            // The horizontal checks mirror the vertical ones, e.g. content moving left ends near 1
            // and returns to 0.
            if(horizontal && autoCycle){
                if(horizontalNormalizedPosition < 0.002f && scrollDirection.x > 0f && autocycleWaitTime <= 0f){
                    horizontalNormalizedPosition = 1;
                    autocycleWaitTime = autoCycleWaitDuration;
                }
                if(horizontalNormalizedPosition > 0.998f && scrollDirection.x < 0f && autocycleWaitTime <= 0f){
                    horizontalNormalizedPosition = 0;
                    autocycleWaitTime = autoCycleWaitDuration;
                }
            }
            yield return null;
        }
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        Debug.Log("BEGIN DRAG");
        base.OnBeginDrag(eventData);

        // Stopping the routine when a drag starts keeps it from fighting the user's drag.
        if (scrollRoutine != null)
        {
            StopCoroutine(scrollRoutine);
            scrollRoutine = null;
        }
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        Debug.Log("DID DRAG");
        base.OnEndDrag(eventData);

        if (scrollRoutine != null)
        {
            StopCoroutine(scrollRoutine);
            scrollRoutine = null;
        }

        // Restarted with the autoScrollWait delay so the content rests before drifting again.
        if (shouldAutoScroll)
        {
            scrollRoutine = StartCoroutine(Scroll(autoScrollWait));
        }
    }
}
