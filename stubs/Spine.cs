// Stand-in for the Spine runtime's Unity components (SkeletonDataAsset, SkeletonRenderer, SkeletonAnimation): animation names and times, no drawing.
using System;
using System.Collections.Generic;
using UnityEngine;

public class SkeletonDataAsset : UnityEngine.Object
{
	internal readonly Dictionary<string, float> durations = new Dictionary<string, float>();

	// Fills the asset in code: an animation of this name lasting this many seconds.
	public SkeletonDataAsset AddAnimation(string animationName, float duration)
	{
		durations[animationName] = duration;
		return this;
	}
}

public class SkeletonRenderer : MonoBehaviour
{
	public SkeletonDataAsset skeletonDataAsset;
	public Spine.Skeleton skeleton;

	void Awake() { Reset(); }

	// Rebuilds the skeleton from the data asset.
	public virtual void Reset() { skeleton = new Spine.Skeleton(); }
}

public class SkeletonAnimation : SkeletonRenderer
{
	public float timeScale = 1f;
	public string AnimationName;
	public Spine.AnimationState state;

	// A new state for the data asset, with AnimationName looping on track 0.
	public override void Reset()
	{
		base.Reset();
		state = new Spine.AnimationState(skeletonDataAsset);
		if (!string.IsNullOrEmpty(AnimationName)) state.SetAnimation(0, AnimationName, true);
	}

	void Update()
	{
		if (state != null) state.Update(Time.deltaTime * timeScale);
	}
}

namespace Spine
{
	public class Skeleton
	{
		public float a = 1f;
	}

	public class AnimationData
	{
		public string name;
		public float duration;
	}

	public class TrackEntry
	{
		public AnimationData animation;
		public bool loop;
		public float time;
	}

	public class AnimationState
	{
		readonly SkeletonDataAsset data;
		readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();
		public float TimeScale = 1f;

		public AnimationState(SkeletonDataAsset data) { this.data = data; }

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			float duration;
			if (data == null || !data.durations.TryGetValue(animationName, out duration))
				throw new ArgumentException("Animation not found: " + animationName);
			return tracks[trackIndex] = new TrackEntry { animation = new AnimationData { name = animationName, duration = duration }, loop = loop };
		}

		public TrackEntry GetCurrent(int trackIndex)
		{
			TrackEntry entry;
			return tracks.TryGetValue(trackIndex, out entry) ? entry : null;
		}

		// Advances every track; a looping one wraps at its duration, another stays on its last pose.
		internal void Update(float delta)
		{
			foreach (TrackEntry t in tracks.Values)
			{
				t.time += delta * TimeScale;
				float d = t.animation.duration;
				t.time = t.loop && d > 0f ? t.time % d : Math.Min(t.time, d);
			}
		}
	}
}
