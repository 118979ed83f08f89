// Stand-in for UnityEngine.ParticleSystem: no particles, only its playing state and time.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public float time;
		private bool playing;

		public bool isPlaying { get { return playing; } }

		public void Play()
		{
			playing = true;
		}

		public void Stop()
		{
			playing = false;
		}
	}
}
