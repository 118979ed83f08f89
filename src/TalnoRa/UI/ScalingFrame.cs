/*
 * Frame that scales several RectTransforms between hidden and shown scales, each with its own
 * delay, duration and AnimationCurve, and ends its animation once every item is done. WillShow
 * snaps all items to their hidden scale before the show starts. A shared counter of running scale
 * routines tells ShowRoutine and HideRoutine when to stop waiting.
 */
using Lanretor.UI;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace TalnoRa.UI
{
    [Serializable]
    public class ScalingFrameItem
    {
        public RectTransform scalingTransform;

        public Vector3 shownScale = Vector3.one;
        public Vector3 hiddenScale = Vector3.zero;

        public float showDuration = 1.0f;
        public float showDelay =  0.0f;
        public float hideDelay = 0.0f;
        public float hideDuration = 1.0f;

        public AnimationCurve showCurve;
        public AnimationCurve hideCurve;

    }
    public class ScalingFrame : Frame
    {
        [SerializeField]
        private ScalingFrameItem[] scalingItems;

        private int runningRoutines = 0;

        private IEnumerator LerpScale(RectTransform scalingTransform, Vector3 start, Vector3 target, float duration, AnimationCurve curve, float delay = 0.0f)
        {
            // The count is raised before the first yield, which StartCoroutine reaches
            // immediately, so the caller's wait loop already sees it.
            runningRoutines++;
            // The start scale is applied before the delay, so a delayed item holds that scale
            // while it waits.
            scalingTransform.localScale = start;

            // The delay uses scaled time, while the scaling below advances on unscaled time.
            yield return new WaitForSeconds(delay);
            float i = 0;
            while (i < duration)
            {
                // The lower bound of 0.001 means the first step evaluates the curve just past 0.
                // Halfway through a 1 s duration, the curve is evaluated at 0.5.
                float progress = Mathf.Clamp(i / duration, 0.001f, 1);
                float curveProgress = curve.Evaluate(progress);
                
                Vector3 lerped = Vector3.Lerp(start, target, curveProgress);
                scalingTransform.localScale = lerped;
                i += Time.unscaledDeltaTime;

                
                
                yield return null;
            }
            scalingTransform.localScale = target;
            runningRoutines--;
        }
        protected override void WillShow()
        {
            base.WillShow();

            foreach(ScalingFrameItem item in scalingItems)
            {
                // Items are set to their hidden scale so they do not appear at full size before
                // their delayed show begins.
                item.scalingTransform.localScale = item.hiddenScale;
            }
        }
        protected override IEnumerator ShowRoutine()
        {
          
            foreach (ScalingFrameItem item in scalingItems)
            {
                StartCoroutine(LerpScale(item.scalingTransform, item.hiddenScale, item.shownScale, item.showDuration, item.showCurve, item.showDelay));
            }
            while (runningRoutines > 0) { yield return null; }
            

        }

        protected override IEnumerator HideRoutine()
        {
          
            foreach (ScalingFrameItem item in scalingItems)
            {
                StartCoroutine(LerpScale(item.scalingTransform, item.shownScale, item.hiddenScale, item.hideDuration, item.hideCurve, item.hideDelay));
            }

            while (runningRoutines > 0) { yield return null; }
            

        }


    }
}
