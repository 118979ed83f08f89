// Stand-in for spine-unity: SkeletonAnimation holds an AnimationState that records each track's animation names; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
	public class Animation
	{
		public string Name { get; internal set; }
	}

	public class TrackEntry
	{
		public Animation Animation { get; internal set; }
		public bool Loop { get; internal set; }
		public float Delay { get; internal set; }
		public TrackEntry Next { get; internal set; }
	}

	public class AnimationState
	{
		Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			TrackEntry entry = new TrackEntry { Animation = new Animation { Name = animationName }, Loop = loop };
			tracks[trackIndex] = entry;
			return entry;
		}

		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
		{
			TrackEntry last = GetCurrent(trackIndex);
			if (last == null)
			{
				return SetAnimation(trackIndex, animationName, loop);
			}
			while (last.Next != null)
			{
				last = last.Next;
			}
			last.Next = new TrackEntry { Animation = new Animation { Name = animationName }, Loop = loop, Delay = delay };
			return last.Next;
		}

		public TrackEntry GetCurrent(int trackIndex)
		{
			TrackEntry entry;
			tracks.TryGetValue(trackIndex, out entry);
			return entry;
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
