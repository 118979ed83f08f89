/*
 * Plays a frost rune effect in the same way: both particle systems start, the rune sprite fades in
 * over one second, and the object destroys itself a frame plus two seconds later. The inherited
 * sprite must be assigned before PlayEffect runs.
 */
using System.Collections;
using UnityEngine;

public class FrostEffect : RuneEffect {

    [SerializeField]
    ParticleSystem startEffect;

    [SerializeField]
    ParticleSystem burst;

    Coroutine routine;

    public override void PlayEffect() {
        base.PlayEffect();

        routine = StartCoroutine(ShowSprite());
        startEffect.Play();
        burst.Play();
    }

    private IEnumerator ShowSprite() {
        float progress = 0;
        float targetTime = 1;
        while (progress < targetTime) {
            progress += Time.deltaTime;

            // Alpha equals elapsed seconds, clamped to 1.
            var currentProgress = Mathf.Clamp(progress / targetTime, 0, 1);

            sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, currentProgress);

            yield return null;
        }

        sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 1);

        yield return null;

        yield return new WaitForSeconds(2);

        Destroy(gameObject);
    }
}
