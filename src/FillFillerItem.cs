/*
 * Draws one fill layer at a percentage and edits the keyframes that shape its top sprite.
 * DrawPercent maps the input into this layer's min to max range, stores it as lastPercent, sets
 * the top sprite's position and scale from the keyframes, and passes the percent to the fill
 * material's _Progress. AddScaleKey then saves the top sprite's current transform at lastPercent,
 * so a key is authored by drawing a percent and then moving the top sprite.
 */
using System.Collections.Generic;
using UnityEngine;

public class FillFillerItem : MonoBehaviour {

    [Range(0, 1)]
    public float drawValue;
    public float lastPercent;
    public SpriteRenderer fillRenderer;
    public SpriteRenderer topRenderer;
    public float minPercent;
    public float maxPercent = 1f;
    public int fillIndex;
    public FillFiller parentFiller;
    public List<ScaleFillerData> scales = new List<ScaleFillerData>();

    public void DrawPercent(float percent) {
        // Example: min 0.2, max 0.6 and input 0.5 give 0.4.
        percent = Mathf.Lerp(minPercent, maxPercent, percent);
        lastPercent = percent;
        var scaleData = Lerped(percent);

        // With no keyframes the top sprite keeps its current transform.
        if (scaleData != null) {
            topRenderer.transform.localPosition = scaleData.position;
            topRenderer.transform.localScale = scaleData.scale;
        }
        fillRenderer.sharedMaterial.SetFloat("_Progress", percent);
    }

    /// <summary>
    /// Expects scales sorted by ascending ratio. It walks to the last key at or below percent and
    /// the key after it, then blends the two: keys at 0 and 0.5 with percent 0.25 give the halfway
    /// position and scale.
    /// </summary>
    public ScaleFillerData Lerped(float percent) {
        ScaleFillerData leftValue = null;
        ScaleFillerData rightValue = null;

        for(var i = 0; i < scales.Count; i++){
            ScaleFillerData current = null;
            ScaleFillerData next = null;
            current = scales[i];
            if(i + 1 < scales.Count) {
                next = scales[i + 1];
            }
            if(current.ratio > percent) {
                // A percent below the first key selects the first key alone.
                if(i == 0) {
                    leftValue = scales[i];
                    rightValue = null;
                } else {
                    break; // we should have set our lerp before, or not set it at all
                }
            } else {
                leftValue = current;
                rightValue = next;
            }
        }

        // At either end the stored key object itself is returned, not a copy.
        if(rightValue == null) {
            return leftValue;
        }
        if(leftValue == null) {
            return rightValue;
        }

        var delta = (percent - leftValue.ratio) / (rightValue.ratio - leftValue.ratio);
        var lerpScale = Vector3.Lerp(leftValue.scale, rightValue.scale, delta);
        var lerpPos = Vector3.Lerp(leftValue.position, rightValue.position, delta);

        return new ScaleFillerData(percent, lerpPos, lerpScale);
    }

    /// <summary>
    /// Assume order is the same, but we need to get the percentage positions inbetween.
    /// </summary>
    public void AddScaleKey() {
        // insert ends as the index of the last key below lastPercent, or -1 when there is none, so
        // inserting after it keeps the list sorted.
        var insert = -1;
        ScaleFillerData fillScale = null;
        foreach (var scale in scales) {
            // An exact ratio match updates that key in place instead of adding a duplicate.
            if(lastPercent == scale.ratio) {
                fillScale = scale;
                break;
            }
            if(lastPercent > scale.ratio) {
                insert = scales.IndexOf(scale);
            } else {
                break;
            }
        }

        if(fillScale != null) {
            fillScale.ratio = lastPercent;
            fillScale.scale = topRenderer.transform.localScale;
            fillScale.position = topRenderer.transform.localPosition;
        } else {
            scales.Insert(insert + 1, new ScaleFillerData(lastPercent, topRenderer.transform.localPosition, topRenderer.transform.localScale));
        }
    }

    /// <summary>
    /// Redraws whenever drawValue is changed in the inspector.
    /// </summary>
    void OnValidate() {
        DrawPercent(drawValue);
    }

}
