/*
 * Plays squash-and-stretch scale animations on its transform: either a decaying bounce with
 * several swings or a single short squash. Each animation runs as an outer coroutine that waits on
 * nested AnimateTo coroutines. Both handles are stored, so StopBounce can cancel them before a new
 * animation starts.
 */
using UnityEngine;
using System.Collections;

public class JellyBouncer : MonoBehaviour
{
	Coroutine bounceRoutine;
	Coroutine innerBounce;

	[SerializeField] float maxScaleOffset = 0.2f;
	[SerializeField] float startBounceScale = 50.0f;
	[SerializeField] float scaleGrowth = 0.7f;
	[SerializeField] float bounceGrowth = 0.7f;

	/// <summary>
	/// Current swing size and speed, both shrunk after each swing of the big bounce.
	/// </summary>
	private float scaleOffset;
	private float bounceScale;
	/// <summary>
	/// Seconds of overshoot left from the previous AnimateTo, carried into the next one so swing
	/// timing does not drift with frame length.
	/// </summary>
	private float remainder;

	//stop the bounce routine
	public void StopBounce()
	{
		if (bounceRoutine!=null)
		{
			StopCoroutine(bounceRoutine);
			bounceRoutine = null;
		}

		if(innerBounce!=null)
		{
			StopCoroutine(innerBounce);
			innerBounce = null;
		}
	}

	//start a big bounce routine
	public void Bounce()
	{
		StopBounce();

		bounceRoutine = StartCoroutine(BounceFrom());
	}

	IEnumerator BounceFrom()
	{
		scaleOffset = maxScaleOffset;
		bounceScale = startBounceScale;
		remainder = 0;

		innerBounce = StartCoroutine(AnimateTo(1-scaleOffset, 1+scaleOffset, bounceScale));
		yield return innerBounce;
		innerBounce=null;

		bool up=true;
		// With the default values, the offset goes 0.2, 0.14, 0.098, 0.0686 and then about 0.048,
		// so four alternating swings run before the final settle.
		while (scaleOffset>0.05f)
		{
			if (up)
			{
				// Swings after the first use half the current rate, so each one takes twice as
				// long as a swing at bounceScale would.
				innerBounce = StartCoroutine(AnimateTo(1+scaleOffset, 1-scaleOffset, bounceScale*0.5f));
				yield return innerBounce;
				innerBounce = null;
			}
			else
			{
				innerBounce = StartCoroutine(AnimateTo(1-scaleOffset, 1+scaleOffset, bounceScale*0.5f));
				yield return innerBounce;
				innerBounce = null;
			}
			up = !up;

			scaleOffset *= scaleGrowth;

			bounceScale *= bounceGrowth;

			yield return null;
		}

		innerBounce = StartCoroutine(AnimateTo(1, 1, bounceScale));
		yield return innerBounce;
		innerBounce=null;
		transform.localScale = Vector3.one;
		yield return null;

		bounceRoutine = null;
	}

	/// <summary>
	/// Progress advances by progressScale per second, so a scale of 50 takes 0.02 seconds.
	/// Overshooting to 1.3 at scale 50 leaves a remainder of 0.006 seconds, which the next call
	/// turns into starting progress.
	/// </summary>
	IEnumerator AnimateTo(float xScale, float yScale, float progressScale)
	{
		float startX = transform.localScale.x;
		float startY = transform.localScale.y;
		float progress = remainder*progressScale;
		while (progress < 1)
		{
			progress += progressScale * Time.deltaTime;

			if (progress > 1) { 
				remainder = (progress - 1.0f)/progressScale; 
				progress = 1;
			}

			transform.localScale = new Vector3(Mathf.Lerp(startX, xScale, progress), Mathf.Lerp(startY, yScale, progress), 1);
			yield return null;
		}
		transform.localScale = new Vector3(xScale, yScale, 1);
	}

	//start a small bounce routine
	public Coroutine MiniBounce(float offset, float bounceRate)
	{
		StopBounce();
		bounceRoutine=StartCoroutine(MiniBounceRoutine(offset, bounceRate));

		return bounceRoutine;
	}

	IEnumerator MiniBounceRoutine(float offset, float bounceRate)
	{
		remainder = 0.0f;
		innerBounce = StartCoroutine( AnimateTo(1+offset, 1-offset, bounceRate));
		yield return innerBounce;
		innerBounce=null;

		innerBounce = StartCoroutine( AnimateTo(1, 1, bounceRate));
		yield return innerBounce;
		innerBounce=null;

		transform.localScale = Vector3.one;

		bounceRoutine = null;
	}

}
