/*
 * Moves a customer between three set points with a hopping walk and footstep sounds, and reports
 * to a responder before and after each walk. SetData stores the start, target and end points.
 * WalkIn goes from start to target and ends in Wait, while WalkOut goes from target to end and
 * ends in Exit; both run WalkTo, which interpolates the position over time and snaps to the
 * destination at the end.
 */
using UnityEngine;
using System.Collections;

public interface ICustomerWalk
{
	void DidFinishWalking(CustomerWalkState state);

	void WillBeginWalking(CustomerWalkState state);
}

public class CustomerWalker : MonoBehaviour
{
	private CustomerWalkState state;
	public ICustomerWalk responder;

	private Vector3 _startPos;
	private Vector3 _targetPos;
	private Vector3 _endPos;
	public float walkSpeed = 5.0f;
	public float bounceWidth = 1.0f;

	/// <summary>
	/// Shared by WalkIn and WalkOut, which reset it before starting WalkTo.
	/// </summary>
	private float _elapsed;
	private float _durationMult;

	[SerializeField]
	private AudioSource footsteps;

	// Use this for initialization
	void Start()
	{
	
	}
	
	// Update is called once per frame
	void Update()
	{
	
	}

	public void SetData(Vector3 startPosition, Vector3 targetPosition, Vector3 endPosition)
	{
		_startPos = startPosition;
		_targetPos = targetPosition;
		_endPos = endPosition;
	}

	public void WalkIn()
	{
		_elapsed = 0;
		StartCoroutine(WalkTo(_startPos, _targetPos, CustomerWalkState.Wait));
	}
	
	public void WalkOut()
	{
		_elapsed = 0;
		StartCoroutine(WalkTo(_targetPos, _endPos, CustomerWalkState.Exit));
	}

	/// <summary>
	/// Duration is distance divided by walkSpeed, and the path is split into hops of about
	/// bounceWidth. For example, 10 units at speed 5 takes 2 seconds with 10 hops, each spanning a
	/// tenth of the progress. WillBeginWalking receives the state stored by the previous walk,
	/// because the new state is stored only on arrival.
	/// </summary>
	IEnumerator WalkTo(Vector3 from, Vector3 to, CustomerWalkState state)
	{
		if (responder != null)
		{
			responder.WillBeginWalking(this.state);
		}

		float walkDistance = Vector3.Distance(from, to);
		float duration = walkDistance / walkSpeed;
		_durationMult = 1.0f / duration;
		int bounceCount = Mathf.Max(Mathf.RoundToInt(walkDistance / bounceWidth), 1);
		float bounceMax = 1.0f / bounceCount;
		float bounceMult = 1.0f / bounceMax;
		float bounceProgress = 0.0f;

		float footSpacing = 0.3f;
		float footstepTimer = footSpacing;

		// If from equals to, the duration is 0, the loop is skipped, and the walker snaps straight
		// to the destination.
		while (_elapsed < duration)
		{
			float progress = _elapsed * _durationMult;
			Vector3 targetPosition = Vector3.Lerp(from, to, progress);
			
			_elapsed += Time.deltaTime;

			bounceProgress = progress;
			while (bounceProgress > bounceMax)
			{
				bounceProgress -= bounceMax;
			}

			// The sine of pi times the fraction within a hop runs from 0 up to 1 and back to 0,
			// giving one arch with a peak of 0.1 per hop.
			float offset = 0.1f * Mathf.Sin(Mathf.PI * bounceProgress * bounceMult);
			if (offset < 0.0f)
			{
				offset *= -1.0f;
			}
			targetPosition.y += offset;

			transform.position = targetPosition;

			// Plays a footstep every 0.3 seconds of walking; adding the spacing back rather than
			// resetting the timer keeps the steps evenly spaced across uneven frames.
			footstepTimer -= Time.deltaTime;

			if (footstepTimer < 0.0f)
			{
				AudioManager.PlaySFX(footsteps);
				footstepTimer += footSpacing;
			}

			yield return null;
		}
		
		yield return null;

		transform.position = to;
		this.state = state;

		if (responder != null)
		{
			responder.DidFinishWalking(this.state);
		}
		
	}
}
