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

    /// <summary>
    /// particle is set in Start, so calling this before Start has run on this object leaves it
    /// unset.
    /// </summary>
    public void LerpColor(Color startColor, Color endColor, float duration) {
        StartCoroutine(LerpRoutine(startColor, endColor, duration));
    }

    IEnumerator LerpRoutine(Color startColor, Color endColor, float duration) {
        float startTime = 0;
        particle.SetColor(startColor);
        while (startTime < duration) {
            startTime += Time.deltaTime;

            // Blends toward the targetColor field, not the endColor argument.
            particle.SetColor(Color.Lerp(startColor, targetColor, startTime / duration));

            yield return null;
        }

        // Snaps to the exact target once elapsed time passes duration.
        particle.SetColor(targetColor);
    }
}
