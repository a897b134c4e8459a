// Stand-in for UnityEngine.Time and UnityEngine.Random. Host advances the clock frame by frame;
// Random is seeded by Host.Reset so runs repeat.
namespace UnityEngine
{
	public static class Time
	{
		static float scale = 1f;

		/// <summary>Scaled seconds since the start; it stands still while timeScale is 0.</summary>
		public static float time { get; internal set; }
		/// <summary>Scaled seconds of this frame, or the fixed step inside FixedUpdate.</summary>
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get; internal set; }

		public static float timeScale
		{
			get { return scale; }
			set { scale = value < 0f ? 0f : value; }
		}
	}

	public static class Random
	{
		internal static System.Random generator = new System.Random(0);

		/// <summary>An int from min up to, but not including, max.</summary>
		public static int Range(int min, int max)
		{
			if (max <= min)
				return min;
			return generator.Next(min, max);
		}

		/// <summary>A float from min to max, both included.</summary>
		public static float Range(float min, float max)
		{
			return min + (float)generator.NextDouble() * (max - min);
		}

		public static float value { get { return (float)generator.NextDouble(); } }
	}
}
