/*
 * Flies a coin along a randomly bent cubic Bézier curve from a start to an end point over a given
 * time. It then credits the stored earnings and tip to GameManager, swaps the sound, tells its
 * controller it is gone, and destroys itself two seconds later. SetValues must be called before
 * AnimateTo, because the credit uses the amounts it stores.
 */
using UnityEngine;
using System.Collections;

public class CoinParticle : MonoBehaviour
{
	public ICoinParticleDelegate controller;

	[SerializeField] private ParticleSystem burstParticle;
	[SerializeField] private ParticleSystem continousParticle;

	[SerializeField] private AudioSource audioSource;
	[SerializeField] private AudioClip collectTipClip;
	[SerializeField] private AudioClip coinIncreaseClip;

	private float earnings;
	private float tip;

	public void SetValues(float earnings, float tip)
	{
		Lanretor.AssetLoader.ParticleAssetPlacer placer = GetComponent<Lanretor.AssetLoader.ParticleAssetPlacer>();
		if(placer)
		{
			placer.ReplaceAssets(null);
		}
		this.earnings = earnings;
		this.tip = tip;
	}

	public void AnimateTo(Vector3 startPosition, Vector3 endPosition, float time)
	{
		StartCoroutine(Animate(startPosition, endPosition, time));
		continousParticle.Play();
	}

	private IEnumerator Animate(Vector3 startPosition, Vector3 endPosition, float time)
	{
		float currentTime = 0.0f;
		float progress = 0.0f;

		// diff points from end to start; normal is that direction turned a quarter turn in the XY
		// plane.
		Vector3 diff = startPosition - endPosition;
		diff.Normalize();
		Vector3 normal = new Vector3(-diff.y, diff.x);

		float randomSign = (Random.Range(0, 2) == 0) ? -1f : 1f;
		float distance = Vector3.Distance(startPosition, endPosition);

		// The control points sit at the thirds of the line, pushed to opposite sides: for a
		// distance of 3 the first is 0.8 off and the second 0.4 the other way, giving an S-curve
		// that randomSign mirrors.
		Vector3 cp1 = Vector3.Lerp(startPosition, endPosition, 0.3333f) + normal * randomSign * distance * 0.4f * 0.6666666f;
		Vector3 cp2 = Vector3.Lerp(startPosition, endPosition, 0.6666f) + -normal * randomSign * distance * 0.4f * 0.3333333f;

		audioSource.clip = collectTipClip;
		AudioManager.PlaySFX(audioSource);

		while(currentTime < time)
		{
			// progress is the elapsed fraction of time; it is updated after the yield, so each
			// frame places the coin at the previous frame's fraction.
			this.transform.position = Inutil.Math.Bezier.CubicBezier(startPosition, cp1, cp2, endPosition, progress);
			yield return null;
			currentTime += Time.deltaTime;
			progress = currentTime / time;
		}

		yield return null;
		// The credit happens once, one frame after the flight time has elapsed.
		Inutil.Singleton<GameManager>.Instance.Earn(earnings, tip);

		continousParticle.Stop();

		audioSource.clip = coinIncreaseClip;
		AudioManager.PlaySFX(audioSource);

		controller.ParticleGone();

		// The object lives on for 2 s after the credit before it is destroyed.
		yield return new WaitForSeconds(2.0f);
		Destroy(this.gameObject);
	}
}
