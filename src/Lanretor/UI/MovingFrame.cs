/*
 * Frame that slides movingTransform between hiddenPosition and shownPosition, eased by a cubic
 * Bézier curve. The slide uses unscaled time, so it still runs while Time.timeScale is 0.
 */
using Inutil.Math;
using System.Collections;
using UnityEngine;

namespace Lanretor.UI
{
    public class MovingFrame : Frame
    {
        [SerializeField]
        private RectTransform movingTransform;
        public float showDuration = 1.0f;
        public float hideDuration = 1.0f;

        [SerializeField]
        private Vector2 shownPosition = Vector2.zero;
        [SerializeField]
        private Vector2 hiddenPosition = Vector2.zero;
      
        private bool isShown = false;

        private IEnumerator Lerp(Vector2 start, Vector2 target, float duration)
        {
            float elapsed = 0;
            while (elapsed < duration)
            {
                // With a 1 s duration, 0.5 s in gives a progress of 0.5, which the Bezier call
                // turns into the eased fraction between start and target.
                float progress = Mathf.Clamp(elapsed / duration, 0, 1);
                float smoothing = Bezier.CubicBezier(0, 0.75f, 0.9f, 1f, progress);

                movingTransform.anchoredPosition = Vector2.Lerp(start, target, smoothing);
                elapsed += Time.unscaledDeltaTime;
                yield return null;
            }
            // The final position is set explicitly, because the last loop step stops short of the
            // target.
            movingTransform.anchoredPosition = target;
        }
       
        protected override IEnumerator ShowRoutine()
        {
            // A show always starts from hiddenPosition.
            yield return StartCoroutine(Lerp(hiddenPosition, shownPosition, showDuration));
        }

        protected override IEnumerator HideRoutine()
        {
            // A hide starts from the current position, so a hide that interrupts a slide-in moves
            // back from where the frame stopped, without jumping.
            yield return StartCoroutine(Lerp(movingTransform.anchoredPosition, hiddenPosition, hideDuration));
        }

        protected override void DidShow()
        {
            isShown = true;
            base.DidShow();
        }

        protected override void DidHide()
        {
            isShown = false;
            base.DidHide();
        }
    }
}
