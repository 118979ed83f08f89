/*
 * Fades a sibling ColorParticle between two colours by running a coroutine that writes the blended
 * colour every frame. The particle reference is cached in Start, so LerpColor needs Start to have
 * run first.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(ColorParticle))]
public class ColorLerp : MonoBehaviour {
    public Color targetColor;
    public Color startColor;
    ColorParticle particle;

    void Start() {
        particle = GetComponent<ColorParticle>();
    }

    public void LerpColor(Color startColor, Color endColor, float duration) {
        StartCoroutine(LerpRoutine(startColor, endColor, duration));
    }

    IEnumerator LerpRoutine(Color startColor, Color endColor, float duration) {
        float startTime = 0;
        particle.SetColor(startColor);
        while (startTime < duration) {
            startTime += Time.deltaTime;

            // The fraction is elapsed time over duration: with duration 2 and 0.5 s elapsed, the
            // colour is 25% of the way to endColor. Color.Lerp clamps any overshoot past 1.
            particle.SetColor(Color.Lerp(startColor, endColor, startTime / duration));

            yield return null;
        }

        // Snaps to the exact end colour once elapsed time passes duration.
        particle.SetColor(endColor);
    }
}
