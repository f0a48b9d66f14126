// Stand-in for UnityEngine.AudioSource (Unity engine API): playback state only, no sound.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = clip != null; }
		public void PlayOneShot(AudioClip clip) { }
	}
}
