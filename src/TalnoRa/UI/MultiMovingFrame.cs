/*
 * Frame that slides several RectTransforms at once, each with its own positions and durations, and
 * ends its show or hide animation when the last slide finishes. ShowRoutine and HideRoutine know
 * when to stop waiting from a shared counter of running slides.
 */
using Inutil.Math;
using Lanretor.UI;
using System;
using System.Collections;
using UnityEngine;

namespace TalnoRa.UI
{
    [Serializable]
    public class MovingFrameItem
    {
        public RectTransform movingTransform;

        public Vector2 shownPosition = Vector2.zero;
        public Vector2 hiddenPosition = Vector2.zero;

        public float showDuration = 1.0f;
        public float hideDuration = 1.0f;
    }
    public class MultiMovingFrame : Frame
    {
        [SerializeField]
        private MovingFrameItem[] movingItems;

        private int runningRoutines = 0;

        private IEnumerator Lerp(RectTransform movingTransform, Vector2 start, Vector2 target, float duration)
        {
            // StartCoroutine runs this code up to its first yield immediately, so the count is
            // raised before the caller's wait loop checks it.
            runningRoutines++;
            float i = 0;
            while (i < duration)
            {
                float progress = Mathf.Clamp(i / duration, 0, 1);
                float smoothing = Bezier.CubicBezier(0, 0.75f, 0.9f, 1f, progress);

                movingTransform.anchoredPosition = Vector2.Lerp(start, target, smoothing);
                // Uses scaled time, unlike MovingFrame, so these slides stall while Time.timeScale
                // is 0.
                i += Time.deltaTime;
                yield return null;
            }
            movingTransform.anchoredPosition = target;
            runningRoutines--;
        }
        protected override IEnumerator ShowRoutine()
        {

            foreach (MovingFrameItem item in movingItems)
            {
                StartCoroutine(Lerp(item.movingTransform, item.hiddenPosition, item.shownPosition, item.showDuration));
            }
            // Waits for the longest item; with no items, it ends at once.
            while (runningRoutines > 0) { yield return null; }

        }

        protected override IEnumerator HideRoutine()
        {

            foreach (MovingFrameItem item in movingItems)
            {
                // A hide starts from shownPosition, so an item placed elsewhere jumps there first.
                StartCoroutine(Lerp(item.movingTransform, item.shownPosition, item.hiddenPosition, item.hideDuration));
            }
            while (runningRoutines > 0) { yield return null; }

        }


    }
}
