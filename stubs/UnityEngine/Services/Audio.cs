// Stand-in for UnityEngine.Audio: only the namespace is used by the game.
namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
	}
}
