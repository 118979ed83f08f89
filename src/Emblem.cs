/*
 * Plays one emblem's award animation. ShowEmblem cross-fades from the inactive to the active
 * image, starts AnimateEmblem and plays a sound. AnimateEmblem scales the active image down from
 * startScale to normal size, then starts RayRoutine and the particles. It then swings the image
 * back and forth with shrinking angle and duration, settles it upright and plays the sparkle
 * particles. ResetEmblem restores the inactive look instantly and hides the burst image.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

public class Emblem : MonoBehaviour {
    public Image imageActive;
    public Image imageInactive;
    public ParticleSystem particles;
    public ParticleSystem sparkticle;
    public AudioSource audioSource;
    public Image burstImage;

    public float scaleUpDuration = .2f;
    public Vector3 scaleUp = new Vector3(1.1f,1.1f,1.1f);
    public float scaleDownDuration = .2f;
    public Vector3 scaleDown = new Vector3(1,1,1);
    public Vector3 startScale = new Vector3(5,5,5);

    public float scaleDownTime = .5f;
    public float rotStartTime = .5f;
    public float rotDecay = .5f;
    public float rotAngle = 40;

    public Vector3 startRaySize = new Vector3(0,0,0);
    public Vector3 endRaySize = new Vector3(2,2,2);

    public Color startColor = new Color(1,1,1,0.75f);
    public Color targetcolor = new Color(1,1,1,0);


    public float burstTime;
    public float waitTime;
    public float fadeTime;

    public void ShowEmblem(AudioClip sfx) {
        imageInactive.CrossFadeAlpha(.0f,.4f, false);
        imageActive.CrossFadeAlpha(1,.4f, false);

        // Play
        StartCoroutine(AnimateEmblem());

        audioSource.clip = sfx;
        AudioManager.PlaySFX(audioSource);
	}

    public void ResetEmblem() {
        burstImage.enabled = false;
        imageInactive.CrossFadeAlpha(1, .0f, false);
        imageActive.CrossFadeAlpha(.0f,.0f, false);
    }

    IEnumerator AnimateEmblem() {
        RectTransform emblemTransform = imageActive.transform as RectTransform;
        emblemTransform.localRotation = Quaternion.identity;

        Vector3 endScale = new Vector3(1,1,1);

        float currentTime = 0;
        while(currentTime < scaleUpDuration) {
            currentTime += Time.deltaTime;
            emblemTransform.localScale = Vector3.Lerp(startScale, endScale, Mathf.Min(currentTime / scaleUpDuration, 1));
            yield return null;
        }

        // Carries the last frame's overshoot into the next phase so the timing does not drift.
        currentTime -= scaleUpDuration;

        StartCoroutine(RayRoutine());
        particles.Play();

        Vector3 rotationVector = new Vector3(0,0, rotAngle);
        Quaternion currentQuaternion = emblemTransform.localRotation;
        Quaternion target = Quaternion.Euler(rotationVector);

        // The first swing goes from upright to rotAngle in half of rotStartTime.
        float swingDuration = rotStartTime;

        while(currentTime < swingDuration * .5f) {
            currentTime += Time.deltaTime;
            emblemTransform.localRotation = Quaternion.Lerp(Quaternion.identity, target, Mathf.Min(currentTime / (swingDuration*.5f), 1));
            yield return null;
        }

        currentTime -= swingDuration * .5f;

        // Each swing reverses direction and scales both angle and duration by rotDecay. With the
        // defaults, the four loop swings target -20, 10, -5 and 2.5 degrees over 0.25, 0.125,
        // 0.0625 and 0.03125 s.
        rotationVector *= - rotDecay;
        swingDuration *= rotDecay;

        for(int i = 0; i < 4; i++) {
            currentQuaternion = emblemTransform.localRotation;
            target = Quaternion.Euler(rotationVector);

            while(currentTime < swingDuration) {
                currentTime += Time.deltaTime;
                emblemTransform.localRotation = Quaternion.Lerp(currentQuaternion, target, Mathf.Min(currentTime / swingDuration, 1));
                yield return null;
            }

            currentTime -= swingDuration;

            rotationVector *= -rotDecay;
            swingDuration *= rotDecay;
            // If carried-over time already covers this swing, its loop is skipped; the snap still
            // leaves the rotation exactly at the target.
            emblemTransform.localRotation = target;
            yield return null;
        }

        currentQuaternion = emblemTransform.localRotation;
        // The return to upright takes half of the already-decayed duration; with the defaults,
        // that is about 0.008 s.
        while(currentTime < swingDuration*.5f)
        {
            currentTime += Time.deltaTime;
            emblemTransform.localRotation = Quaternion.Lerp(currentQuaternion, Quaternion.identity, Mathf.Min(currentTime / (swingDuration*.5f), 1));
            yield return null;
        }

        currentTime -= swingDuration*.5f;
        emblemTransform.localRotation = Quaternion.identity;
        sparkticle.Play();
    }

	/// <summary>
	/// Grows the burst image while fading it from targetcolor to startColor over burstTime. It then
	/// holds for waitTime and fades back over fadeTime. Each phase subtracts its length so
	/// overshoot carries into the next.
	/// </summary>
	IEnumerator RayRoutine() {
        burstImage.enabled = true;

		float currentTime = 0;
		while(currentTime < burstTime)
		{
			currentTime += Time.deltaTime;

            float progress = Mathf.Min(currentTime / burstTime, 1);
			burstImage.rectTransform.localScale = Vector3.Lerp(startRaySize, endRaySize, progress);
            burstImage.color = Color.Lerp(targetcolor, startColor, progress);
			yield return null;
		}

		currentTime -= burstTime;

		while(currentTime < waitTime)
		{
			currentTime += Time.deltaTime;
			yield return null;
		}

		currentTime -= waitTime;

		while(currentTime < fadeTime)
		{
			currentTime += Time.deltaTime;
			burstImage.color = Color.Lerp(startColor, targetcolor, Mathf.Min(currentTime / fadeTime, 1));
			yield return null;
		}

		currentTime -= fadeTime;
        // Ends exactly at targetcolor even when fadeTime is zero and the fade loop never runs.
        burstImage.color = targetcolor;
	}
}
