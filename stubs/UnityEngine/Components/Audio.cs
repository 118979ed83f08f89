// Stand-in for UnityEngine.AudioSource and AudioClip: silent; a source remembers what it was told.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		[SerializeField] private float m_Length = 0f;

		public float length { get { return m_Length; } }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool mute;
		public float time;
		[SerializeField] private float m_Volume = 1f;
		private bool playing;

		public float volume
		{
			get { return m_Volume; }
			set { m_Volume = Mathf.Clamp01(value); }
		}

		/// <summary>
		/// Stays true until Stop, even past a clip's end, unlike Unity.
		/// </summary>
		public bool isPlaying { get { return playing; } }

		public void Play()
		{
			time = 0f;
			playing = true;
		}

		public void Stop()
		{
			playing = false;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
		}
	}
}
