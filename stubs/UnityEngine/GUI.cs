// Stand-in for the engine's immediate-mode GUI: nothing is drawn. GUI.Button is true for the
// button under a point Host clicked (Host.ClickGUI) during this frame; GUI.HorizontalSlider
// returns the value Host slid the slider under a point to (Host.SlideGUI), else the one passed in.
namespace UnityEngine
{
	public static class GUI
	{
		static GUISkin defaultSkin = new GUISkin();
		static GUISkin current;

		public static GUISkin skin
		{
			get { return current ?? defaultSkin; }
			set { current = value; }
		}

		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
		public static int depth { get; set; }

		public static bool Button(Rect position, string text)
		{
			return Host.TakeGUIClick(position);
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			float slid;
			if (!Host.GUISlide(position, out slid))
				return value;
			return Mathf.Clamp(slid, Mathf.Min(leftValue, rightValue), Mathf.Max(leftValue, rightValue));
		}
	}

	public sealed class GUISkin : Object
	{
		public GUIStyle button { get; set; } = new GUIStyle();
	}

	public sealed class GUIStyle
	{
		public GUIStyleState hover { get; set; } = new GUIStyleState();
	}

	public sealed class GUIStyleState
	{
		public Texture2D background { get; set; }
	}
}
