// Stand-in for Unity's sound (AudioClip, AudioSource, Resources.Load): nothing is heard; each clip started writes `sound: <clip name>`.
namespace UnityEngine
{
	public class AudioClip : Object { }

	public static class Resources
	{
		// The sound files are missing here: every path gives a blank clip named after its last part.
		public static Object Load(string path) { return new AudioClip { name = path.Substring(path.LastIndexOf('/') + 1) }; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		bool playing;
		float delayLeft = -1f;

		// Blank clips have no length: only a looping one plays on until Stop.
		public bool isPlaying { get { return playing && loop; } }

		public void Play()
		{
			delayLeft = -1f;
			playing = clip != null;
			if (playing) Debug.Log("sound: " + clip.name);
		}

		public void PlayDelayed(float delay) { delayLeft = delay; }

		public void PlayOneShot(AudioClip oneShot)
		{
			if (oneShot != null) Debug.Log("sound: " + oneShot.name);
		}

		public void Stop() { playing = false; delayLeft = -1f; }

		void Update()
		{
			if (delayLeft >= 0f && (delayLeft -= Time.deltaTime) <= 1e-4f) Play();
		}
	}
}
