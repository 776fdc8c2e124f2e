// Stand-in for Unity's legacy Animation: plays its clip's time line and sends each AnimationEvent's function by SendMessage at its time.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AnimationEvent
	{
		public float time;
		public string functionName;
	}

	public class AnimationClip : Object
	{
		readonly List<AnimationEvent> added = new List<AnimationEvent>();
		public float length;
		public AnimationEvent[] events { get { return added.ToArray(); } }
		public void AddEvent(AnimationEvent e) { added.Add(e); }
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		AnimationEvent[] pending;
		int next;
		float time;

		public bool isPlaying { get { return pending != null; } }

		public bool Play()
		{
			if (clip == null) return false;
			pending = clip.events.OrderBy(e => e.time).ToArray();
			next = 0;
			time = 0f;
			return true;
		}

		public void Stop() { pending = null; }

		void Update()
		{
			if (pending == null) return;
			time += Time.deltaTime;
			AnimationEvent[] playing = pending;
			while (pending == playing && next < playing.Length && playing[next].time <= time + 1e-4f)
				gameObject.SendMessage(playing[next++].functionName);
			// The clip always stops after one pass here; Unity repeats a clip whose wrap mode is
			// set to loop.
			if (pending == playing && time >= clip.length - 1e-4f) pending = null;
		}
	}
}
