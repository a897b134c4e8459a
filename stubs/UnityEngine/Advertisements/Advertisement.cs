// Stand-in for Unity Ads (UnityEngine.Advertisements): supported, ready once initialized, and a
// shown ad is reported Finished at once without showing anything.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished,
	}

	public class ShowOptions
	{
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		static bool initialized;

		public static bool isSupported { get { return true; } }
		public static bool allowPrecache { get; set; }

		public static void Initialize(string appId, bool testMode)
		{
			initialized = true;
		}

		public static bool isReady()
		{
			return initialized;
		}

		/// <summary>Finished at once; Failed before Initialize.</summary>
		public static void Show(string zoneId, ShowOptions options)
		{
			if (options != null && options.resultCallback != null)
				options.resultCallback(initialized ? ShowResult.Finished : ShowResult.Failed);
		}

		/// <summary>Not initialized, no precaching.</summary>
		public static void Reset()
		{
			initialized = false;
			allowPrecache = false;
		}
	}
}
