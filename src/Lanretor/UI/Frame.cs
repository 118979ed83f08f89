/*
 * Base screen for the UI stack. Show and Hide run their steps as coroutines, updating state as
 * they go, and input on menuGroup stays disabled in between. Subclasses override ShowRoutine and
 * HideRoutine to animate, and WillX or DidX to add work. DidFocus and DidUnfocus, called by the
 * managing stack, turn focus changes into Show or Hide as shouldShow and shouldHide allow.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Lanretor.UI
{
    /// <summary>
    /// Base screen: Show and Hide run WillX, an optional animation coroutine, one more frame, then
    /// DidX, reporting each step to frameDelegate, which must be set before Show or Hide. A Hide
    /// that takes over a running hide skips WillHide, already reported.
    /// </summary>
    public class Frame : MonoBehaviour
    {
        /// <summary>
        /// Set by FrameManager when the frame is pushed.
        /// </summary>
        public FrameManager parent;
        public IFrameDelegate frameDelegate;
        /// <summary>
        /// The running Show or Hide sequence, kept so the next call can stop it.
        /// </summary>
        Coroutine routine;

        public CanvasGroup menuGroup;
        public Canvas canvas;

        private bool isVisible = false;
        /// <summary>
        /// Read by FrameManager when DidHide is reported; when true, the GameObject is destroyed.
        /// </summary>
        public bool needsDestroy = false;
        public enum FrameState
        {
            Showing,
            Shown,
            Hiding,
            Hidden
        }
        /// <summary>
        /// The ShowRoutine or HideRoutine in progress. The next sequence stops it before starting
        /// its own animation.
        /// </summary>
        protected Coroutine animationRoutine;
        [SerializeField]
        private string id;
        public string Identifier
        {
            get { return id; }
        }

        public string subId;

        public FrameState state = FrameState.Hidden;
        public bool isFocused;
        /// <summary>
        /// Cleared to keep a frame visible when another frame takes focus; see DidUnfocus.
        /// </summary>
        public bool shouldHide = true;
        public bool shouldShow = true;

        protected virtual void Awake()
        {
            canvas = GetComponent<Canvas>();
            // The canvas and camera are fetched again in Show and Hide, so a frame reused after
            // the main camera changes still renders with the current camera.
            canvas.worldCamera = Camera.main;
        }

        public void Show(bool animate = true)
        {
            canvas = GetComponent<Canvas>();
            canvas.worldCamera = Camera.main;

            // Input stays off for the whole transition and is enabled again only in DidShow. A
            // show or hide still running is stopped, so its DidHide or DidShow never follows.
            Interactable = false;
            if (routine != null)
                StopCoroutine(routine);
            routine = StartCoroutine(AnimateShow(animate));
        }

        protected virtual IEnumerator AnimateShow(bool shouldAnimate)
        {
            WillShow();
            if (shouldAnimate)
            {
                if (animationRoutine != null)
                    StopCoroutine(animationRoutine);

                animationRoutine = StartCoroutine(ShowRoutine());
                // Waiting on the Coroutine handle suspends AnimateShow until ShowRoutine finishes.
                // The handle is then cleared so a later sequence does not stop a finished routine.
                yield return animationRoutine;
                animationRoutine = null;
            }
            // One more frame passes before DidShow, whether or not the frame animated.
            yield return null;
            
            DidShow();
        }

        protected virtual IEnumerator ShowRoutine()
        {


            // The default animation is a single frame wait.
            yield return null;
        }

        protected virtual void WillShow()
        {
            state = FrameState.Showing;
            frameDelegate.FrameWillShow(this);

        }
        protected virtual void DidShow()
        {
            state = FrameState.Shown;
            frameDelegate.FrameDidShow(this);
            Interactable = true;

        
            // Raises a "DID_SHOW_FRAME" tutorial condition every time any frame finishes showing.
            Inutil.Singleton<EventManager>.Instance.TriggerEvent(new TutorialConditionEvent("DID_SHOW_FRAME"));
            
        }

        public void Hide(bool animate = true)
        {
            canvas = GetComponent<Canvas>();
            canvas.worldCamera = Camera.main;

            Interactable = false;
            if (routine != null)
                StopCoroutine(routine);
            routine = StartCoroutine(AnimateHide(animate));
        }

        protected virtual IEnumerator AnimateHide(bool shouldAnimate)
        {
            if (state != FrameState.Hiding)
                WillHide();
            if (shouldAnimate)
            {
                if (animationRoutine != null)
                    StopCoroutine(animationRoutine);

                animationRoutine = StartCoroutine(HideRoutine());
                yield return animationRoutine;
                animationRoutine = null;
            }
            yield return null;
            DidHide();
        }

        protected virtual IEnumerator HideRoutine()
        {
            yield return null;
        }

        protected virtual void WillHide()
        {
            state = FrameState.Hiding;
            frameDelegate.FrameWillHide(this);
        }
        protected virtual void DidHide()
        {
            state = FrameState.Hidden;
            frameDelegate.FrameDidHide(this);
        }

        public virtual void DidFocus()
        {
            frameDelegate.FrameDidFocus(this);
            isFocused = true;
            // Focus on a frame that is hidden or still hiding starts a new Show. That Show stops
            // the hide, so its DidHide never runs.
            if( state == FrameState.Hidden || state == FrameState.Hiding)
            {
                if (shouldShow)
                {
                    Show();
                }   
            }
        }

        public virtual void DidUnfocus()
        {
            frameDelegate.FrameDidUnfocus(this);
            isFocused = false;
            // Losing focus hides only a frame that is shown or showing; a frame with shouldHide
            // false is left as it is.
            if (state == FrameState.Shown || state == FrameState.Showing)
            {
                if (shouldHide)
                {
                    Hide();
                }  
            }
        }
        /// <summary>
        /// Write-only; with no menuGroup assigned, setting it does nothing.
        /// </summary>
        public bool Interactable
        {
            set
            {
                if (menuGroup != null)
                {
                    menuGroup.interactable = value;
                }
            }
        }
    }
}
