/*
 * Frame whose show and hide animations fade the menu group's alpha linearly, over one second each.
 */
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
            float elapsed = 0;
            while(elapsed < fadeInTime)
            {
                // After 0.25 s of a 1 s fade the alpha is 0.25. The fade uses scaled time, so it
                // stalls while Time.timeScale is 0.
                float progress = Mathf.Clamp(elapsed / fadeInTime, 0.0f, 1.0f);
                menuGroup.alpha = progress;
                elapsed += Time.deltaTime;
                yield return null;
            }
            // The last loop step stops short of 1, so the final alpha is set explicitly.
            menuGroup.alpha = 1.0f;
        }
        protected override IEnumerator HideRoutine()
        {
            float elapsed = 0;
            while (elapsed < fadeOutTime)
            {
                float progress = 1.0f - Mathf.Clamp(elapsed / fadeOutTime, 0.0f, 1.0f);
                menuGroup.alpha = progress;
                elapsed += Time.deltaTime;
                yield return null;
            }
            menuGroup.alpha = 0f;
        }
    }
}
