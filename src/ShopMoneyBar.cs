/*
 * Shows a coin count as text and can animate changes to it. DidChangeCoins either sets the shown
 * value at once or restarts a half-second coroutine. The coroutine eases lerpedValue toward
 * targetValue and rewrites the text each frame. Increases also play a sound, throttled by
 * lastPlayed and playInterval. lerpedValue and targetValue are shared between DidChangeCoins and
 * the running coroutine.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;
using System.Collections.Generic;

using TalnoRa.Constants;

[RequireComponent(typeof(AudioSource))]
public class ShopMoneyBar : MonoBehaviour
{
    [SerializeField]
    private Text priceText;
    /// <summary>
    /// Holds the running animation so a new change can stop it; the coroutine clears it when it
    /// ends.
    /// </summary>
    private Coroutine priceRoutine;

    public ParticleSystem particles;
    private AudioSource source;

    public int maxDigits;

    /// <summary>
    /// Time of the last coin sound; a new sound needs Time.time to pass this plus playInterval.
    /// </summary>
    private float lastPlayed;

    public float targetValue;

    private float lerpedValue;

    private float playInterval = 0.1f;

    void Awake()
    {
        source = GetComponent<AudioSource>();
    }

    public void DidChangeCoins(float coins, bool animated)
    {
        if (animated)
        {
            targetValue = coins;

            // When the shown value already equals the target, no animation is restarted and no
            // sound plays.
            if (lerpedValue != targetValue)
            {
                if (priceRoutine != null)
                {
                    StopCoroutine(priceRoutine);
                }

                priceRoutine = null;

                float duration = 0.5f;

                priceRoutine = StartCoroutine(PriceRoutineAnimation(duration));

                // play the audio
                if (targetValue > lerpedValue)
                {
                    // Sound plays only for increases, and at most once per 0.1 seconds however
                    // often coins change.
                    if (Time.time > lastPlayed + playInterval)
                    {
                        lastPlayed = Time.time;
                        AudioManager.PlaySFX(source);
                    }
                }
            }
        }
        else
        {
            lerpedValue = targetValue = coins;
            priceText.text = AbbreviateCoins((int)lerpedValue, maxDigits);
        }
    }

    /// <summary>
    /// Abbreviates only when maxDigits is positive and coins reach 10^maxDigits − 1. With maxDigits
    /// 4, 12500 gives "12k" and 2500000 gives "2m", using truncating integer division. Below that
    /// threshold it formats lerpedValue, not the coins argument.
    /// </summary>
    private string AbbreviateCoins(int coins, int maxDigits)
    {
        if (coins >= (Mathf.Pow(10f, maxDigits) - 1f) && maxDigits > 0)
        {
            if (coins >= 1000000)
            {
                return (coins / 1000000) + "m";
            }
            if (coins > 1000)
            {
                return (coins / 1000) + "k";
            }
            return coins + string.Empty;
        }
	return Constants.FormattedCoins(lerpedValue);
    }

    /// <summary>
    /// Maps a coin difference to a tier: for example, 60000 falls below 100000 and gives 500.
    /// </summary>
    private static float ParticlesCountForDifference(float difference)
    {
        if (difference < 1000)
        {
            return 100;
        }
        else if (difference < 50000)
        {
            return 200;
        }
        else if (difference < 100000)
        {
            return 500;
        }
        else if (difference < 1000000)
        {
            return 1000;
        }
        else
        {
            return 2000;
        }
    }

    /// <summary>
    /// Snaps straight to the target when duration is zero or less.
    /// </summary>
    private IEnumerator PriceRoutineAnimation(float duration)
    {
        if (duration > 0.0f)
        {
            float durationMult = 1.0f / duration;

            for (float i = 0; i < duration; i += Time.deltaTime)
            {
                // calculate progression to target value
                float progress = Mathf.Clamp(i * durationMult, 0.0f, 1.0f);

                // Each frame starts from the already-moved lerpedValue with a growing t. At t 0.5,
                // the value covers half of the remaining gap rather than half of the total, so the
                // motion eases out before the final snap.
                lerpedValue = Mathf.Lerp(lerpedValue, targetValue, progress);
                priceText.text = AbbreviateCoins((int)lerpedValue, maxDigits);

                yield return null;
            }
        }

        lerpedValue = targetValue;
        priceText.text = AbbreviateCoins((int)lerpedValue, maxDigits);

        priceRoutine = null;
    }
}
