// Stand-in for UnityEngine.Input: touches, keys, axes and the accelerometer are what Host was
// told (Host.Touches, Host.PressKey/ReleaseKey, Host.Axes, Host.Acceleration); there is no device.
namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled,
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27,
		Space = 32,
		N = 110,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
	}

	public static class Input
	{
		public static Touch[] touches { get { return (Touch[])Host.Touches.Clone(); } }
		public static Vector3 acceleration { get { return Host.Acceleration; } }

		/// <summary>The axis value Host was given, else 0.</summary>
		public static float GetAxis(string axisName)
		{
			float value;
			return Host.Axes.TryGetValue(axisName, out value) ? value : 0f;
		}

		/// <summary>Held down.</summary>
		public static bool GetKey(KeyCode key)
		{
			return Host.keysHeld.Contains(key);
		}

		/// <summary>Pressed during this frame.</summary>
		public static bool GetKeyDown(KeyCode key)
		{
			return Host.keysDown.Contains(key);
		}

		/// <summary>Released during this frame.</summary>
		public static bool GetKeyUp(KeyCode key)
		{
			return Host.keysUp.Contains(key);
		}
	}
}
