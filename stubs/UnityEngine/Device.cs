// Stand-in for the engine's iOS device list (iPhoneGeneration) and for Resources; this player is
// the Android build, so no device generation is ever reported.
namespace UnityEngine
{
	public enum iPhoneGeneration
	{
		iPhone3GS,
		iPhone4,
		iPhone4S,
		iPhone5,
		iPhone5C,
		iPhone5S,
		iPhone6,
		iPhone6Plus,
		iPodTouch5Gen,
		iPodTouchUnknown,
	}

	public static class Resources
	{
		/// <summary>Nothing is loaded here, so nothing is unloaded; the operation is done at once.</summary>
		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation { isDone = true };
		}
	}
}
