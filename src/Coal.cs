/*
 * Animates a cooking coal. StartCooking runs a coroutine that turns on the flying sparks, fades
 * the burning overlay in, pulses its alpha between 0.7 and 1 until the duration has passed, then
 * fades it out and hides the sparks. Start hides the overlay and sparks beforehand.
 */
using System.Collections;
using UnityEngine;

public class Coal : MonoBehaviour
{

    [SerializeField] private SpriteRenderer normalSprite;
    [SerializeField] private SpriteRenderer burningSprite;
    [SerializeField] private ParticleSystem flyingSparks;

    private float offAlpha = 0f;
    private float currentAlpha;

    private float minAlpha = 0.7f;
    private float maxAlpha = 1f;

    private float speed = 0.4f;

    private float coalOnTime = 0.3f;
    private float coalOffTime = 0.3f;

    private void Start()
    {
        var color = burningSprite.color;
        color.a = offAlpha;
        burningSprite.color = color;
        flyingSparks.gameObject.SetActive(false);
    }

    public void StartCooking(float duration)
    {
        StartCoroutine(CoalRoutine(duration));
    }

    public void EndCooking()
    {

    }

    public IEnumerator CoalRoutine(float duration)
    {
        var runningTime = 0f;
        var postCookTime = 0f;
        var color = burningSprite.color;

        flyingSparks.gameObject.SetActive(true);

        // The fade-in takes 0.3 seconds and counts toward duration. For example, a duration of 2
        // pulses from 0.3 to 2 seconds and ends near 2.3 after the fade-out.
        while (runningTime < coalOnTime)
        {
            color.a = maxAlpha * (runningTime / coalOnTime);
            burningSprite.color = color;
            runningTime += Time.deltaTime;
            yield return null;
        }

        color.a = maxAlpha;
        burningSprite.color = color;

        while (runningTime < duration)
        {

            // At 0.4 alpha per second, one swing between 0.7 and 1 takes about 0.75 seconds. Both
            // inner loops also check duration, so the pulse can stop mid-swing.
            while (burningSprite.color.a > minAlpha && runningTime < duration)
            {
                color.a -= Time.deltaTime * speed;
                burningSprite.color = color;
                runningTime += Time.deltaTime;
                yield return null;
            }

            while (burningSprite.color.a < maxAlpha && runningTime < duration)
            {
                color.a += Time.deltaTime * speed;
                burningSprite.color = color;
                runningTime += Time.deltaTime;
                yield return null;
            }
        }

        while (postCookTime < coalOffTime)
        {
            color.a = minAlpha * ((coalOffTime - postCookTime) / coalOffTime);
            burningSprite.color = color;
            postCookTime += Time.deltaTime;
            yield return null;
        }

        color.a = offAlpha;
        burningSprite.color = color;
        flyingSparks.gameObject.SetActive(false);
    }

}
