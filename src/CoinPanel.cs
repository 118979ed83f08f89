using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using TalnoRa;

public class CoinPanel : MonoBehaviour
{
    // Inspector Assigned

    [SerializeField]
    private Text priceText;

    // Private Variables

    private Coroutine priceRoutine;
    private float targetCoins;
    private float lerpedCoins;
    [SerializeField]
    private JellyBouncer bouncer;

    // Unity Methods

    void OnEnable()
    {
        // Listen to event

        EventManager.Instance.AddListener<CoinChangeEvent>(DidEarnCoins);
    }

    void OnDisable()
    {
        // Remove listener

        if (EventManager.Instance != null)
        {
            EventManager.Instance.RemoveListener<CoinChangeEvent>(DidEarnCoins);
        }
    }

    // Methods

    private void DidEarnCoins(CoinChangeEvent coinEvent)
    {
        // Get target coins

        targetCoins = coinEvent.coins;

        // Check whether we are coming down from a higher price, or going up to a new price

        if (targetCoins < lerpedCoins)
        {
            // We are decreasing in price, probably because we did a purchase

            // Stop price lerping if in progress

            if (priceRoutine != null)
            {
                StopCoroutine(priceRoutine);
            }

            // Jump down

            priceRoutine = null;
            lerpedCoins = targetCoins;
            priceText.text = TalnoRa.Constants.Constants.FormattedCoins((int)lerpedCoins);
        }
        else if (targetCoins > lerpedCoins)
        {
            // We are increasing in price, probably because we got some cash money

            // Stop price lerping if in progress

            if (priceRoutine != null)
            {
                StopCoroutine(priceRoutine);
            }

            // Lerp up

            priceRoutine = null;
            float duration = 0.5f;
            // Each new increase restarts the half-second ease from the currently shown value, so
            // quick successive earnings never jump backwards.
            priceRoutine = StartCoroutine(PriceRoutineAnimation(duration));

            // Animate Bounce!
            bouncer.Bounce();
        }
    }

    private IEnumerator PriceRoutineAnimation(float duration)
    {
        if (duration > 0f)
        {
            float durationMult = 1f / duration;
            for (float i = 0f; i < duration; i += Time.deltaTime)
            {
                float progress = Mathf.Clamp(i * durationMult, 0, 1f);
                // Lerping from the already-moved lerpedCoins with a growing factor makes the count
                // rush early and slow down; for example at progress 0.5 it closes half of what
                // remains.
                lerpedCoins = Mathf.Lerp(lerpedCoins, targetCoins, progress);
                priceText.text = TalnoRa.Constants.Constants.FormattedCoins((int)lerpedCoins);

                yield return null;
            }
        }

        // Ends exactly on the target, since the loop can exit with a fractional gap still left.
        lerpedCoins = targetCoins;
        priceText.text = TalnoRa.Constants.Constants.FormattedCoins((int)lerpedCoins);
        priceRoutine = null;
    }
}
