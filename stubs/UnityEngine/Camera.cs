// Stand-in for UnityEngine.Camera: Camera.main is the first active camera tagged "MainCamera";
// its aspect follows the screen unless set. It draws nothing.
namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		float? aspectSet;

		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;

		public float aspect
		{
			get { return aspectSet ?? (float)Screen.width / Screen.height; }
			set { aspectSet = value; }
		}

		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera camera = go.GetComponent<Camera>();
					if (camera != null && camera.enabled)
						return camera;
				}
				return null;
			}
		}
	}
}
