// Stands in for UnityEngine.AudioSource and AudioClip: no sound, the source keeps its state.
namespace UnityEngine
{
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float pitch { get; set; } = 1f;
		public float volume { get; set; } = 1f;
		public float time { get; set; }
		public bool isPlaying { get; private set; }

		// a disabled source does not play
		public void Play() => isPlaying = isActiveAndEnabled;
		public void PlayScheduled(double time) => isPlaying = isActiveAndEnabled;
		public void Pause() => isPlaying = false;
		public void Stop() => isPlaying = false;
	}
}
