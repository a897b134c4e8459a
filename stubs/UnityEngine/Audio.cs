// Stand-in for the engine's audio (AudioSource, AudioClip, AudioListener): nothing is heard; a
// source keeps what is set and notes what it was asked to play.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float pitch { get; set; } = 1f;
		public float volume { get; set; } = 1f;
		public float time { get; set; }
		public float minDistance { get; set; } = 1f;
		public float maxDistance { get; set; } = 500f;
		public float dopplerLevel { get; set; } = 1f;
		public bool isPlaying { get; private set; }
		/// <summary>The clip last given to PlayOneShot (not part of the engine's API).</summary>
		public AudioClip LastOneShot { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		/// <summary>Playing is scheduled; the source counts as playing from now.</summary>
		public void PlayDelayed(float delay)
		{
			isPlaying = true;
		}

		public void PlayOneShot(AudioClip clip)
		{
			LastOneShot = clip;
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	public static class AudioListener
	{
		public static float volume { get; set; } = 1f;
	}
}
