/*
 * Holds a particle's colour and, while it keeps touching another colour particle, averages the two
 * colours into both, so groups that stay in contact drift toward one shared colour. SetColor keeps
 * the stored colour and the SpriteRenderer tint in step.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class ColorParticle : MonoBehaviour {

    public Color currentColor = Color.white;
    public float bleedOffRate = 0.5f;

    public bool shouldMix = true;

    void OnCollisionStay2D(Collision2D coll) {
        if (shouldMix) {
            ColorParticle particle = coll.gameObject.GetComponent<ColorParticle>();
            if (particle != null) {
                MergeColors(this, particle, bleedOffRate);
            }
        }
    }

    public void SetColor(Color color) {
        currentColor = color;
        GetComponent<SpriteRenderer>().color = currentColor;
    }

    public static void MergeColors(ColorParticle particle1, ColorParticle particle2, float bleedOff = 0.1f) {
        // Equal colours are skipped, so touching particles of one colour cause no writes.
        if (particle1.currentColor != particle2.currentColor) {
            // No alpha is passed, so the result is opaque: red (1,0,0) and blue (0,0,1) both
            // become (0.5,0,0.5).
            Color averageColor = new Color((particle1.currentColor.r + particle2.currentColor.r) * 0.5f, (particle1.currentColor.g + particle2.currentColor.g) * 0.5f, (particle1.currentColor.b + particle2.currentColor.b) * 0.5f);
            particle1.SetColor(averageColor);
            particle2.SetColor(averageColor);
        }
    }
}
