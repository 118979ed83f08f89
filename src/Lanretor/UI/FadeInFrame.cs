using System.Collections;
using UnityEngine;

namespace Lanretor.UI
{
    public class FadeInFrame : Frame
    {
        private float fadeInTime = 1.0f;
        private float fadeOutTime = 1.0f;

        protected override IEnumerator ShowRoutine()
        {
            float i = 0;
            float maxTime = fadeInTime;
            // Alpha follows elapsed scaled time, so a paused timescale of zero stalls the fade;
            // the final assignment snaps to exactly 1 after the last frame.
            while(i < maxTime)
            {
                float progress = Mathf.Clamp(i / maxTime, 0.0f, 1.0f);
                menuGroup.alpha = progress;
                i += Time.deltaTime;
                yield return null;
            }
            menuGroup.alpha = 1.0f;
        }
        protected override IEnumerator HideRoutine()
        {
            float i = 0;
            float maxTime = fadeOutTime;
            while (i < maxTime)
            {
                // Inverse of the show ramp; alpha ends at exactly 0 even if the last step
                // overshoots.
                float progress = 1.0f - Mathf.Clamp(i / maxTime, 0.0f, 1.0f);
                menuGroup.alpha = progress;
                i += Time.deltaTime;
                yield return null;
            }
            menuGroup.alpha = 0f;
        }
    }
}
