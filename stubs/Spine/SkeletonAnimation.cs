// Stand-in for spine-unity: SkeletonAnimation holds an AnimationState that takes the game's animation calls; nothing is drawn.
using UnityEngine;

namespace Spine
{
	public class AnimationState
	{
		public void SetAnimation(int trackIndex, string animationName, bool loop)
		{
		}

		public void AddAnimation(int trackIndex, string animationName, bool loop, float delay)
		{
		}
	}
}

public class SkeletonAnimation : MonoBehaviour
{
	Spine.AnimationState animationState;

	public Spine.AnimationState state
	{
		get
		{
			if (animationState == null)
			{
				animationState = new Spine.AnimationState();
			}
			return animationState;
		}
	}
}
