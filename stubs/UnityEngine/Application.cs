// Stand-in for UnityEngine.Application: level loads go through Host (done at the end of the
// frame); the device's facts (language, network, editor or player) are Host settings.
namespace UnityEngine
{
	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch,
		English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic,
		Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese,
		Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
		Ukrainian, Vietnamese, Unknown,
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork,
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
	}

	public static class Application
	{
		public static void LoadLevel(int index)
		{
			Host.RequestLoad(index);
		}

		public static AsyncOperation LoadLevelAsync(int index)
		{
			return Host.RequestLoad(index);
		}

		public static int loadedLevel { get { return Host.LoadedLevel; } }
		public static bool isEditor { get { return Host.IsEditor; } }
		public static SystemLanguage systemLanguage { get { return Host.SystemLanguage; } }
		public static NetworkReachability internetReachability { get { return Host.InternetReachability; } }
		public static RuntimePlatform platform { get { return Host.IsEditor ? RuntimePlatform.WindowsEditor : RuntimePlatform.Android; } }
		public static int targetFrameRate { get; set; } = -1;

		/// <summary>Nothing is opened here; the address is kept in Host.OpenedUrls.</summary>
		public static void OpenURL(string url)
		{
			Host.OpenedUrls.Add(url);
		}
	}
}
