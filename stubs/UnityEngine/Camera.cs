// Stand-in for UnityEngine.Camera: Camera.main is the first active camera tagged "MainCamera";
// its aspect follows the screen unless set. It draws nothing, but projects as a camera does
// (perspective by fieldOfView, or orthographic by orthographicSize) between the screen and the
// world.
namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		float? aspectSet;

		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public bool orthographic { get; set; }

		public float aspect
		{
			get { return aspectSet ?? (float)Screen.width / Screen.height; }
			set { aspectSet = value; }
		}

		// Half the view's height and width at distance 1 (perspective) or in all (orthographic).
		Vector2 HalfView()
		{
			float half = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector2(half * aspect, half);
		}

		/// <summary>The ray from the camera through a screen point (pixels, y up).</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector2 half = HalfView();
			float nx = position.x / Screen.width * 2f - 1f, ny = position.y / Screen.height * 2f - 1f;
			Quaternion r = transform.rotation;
			if (orthographic)
				return new Ray(transform.position + r * new Vector3(nx * half.x, ny * half.y, 0f), r * Vector3.forward);
			return new Ray(transform.position, r * new Vector3(nx * half.x, ny * half.y, 1f));
		}

		/// <summary>The world point under a screen point (pixels, y up) at distance z in front of the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector2 half = HalfView();
			float nx = position.x / Screen.width * 2f - 1f, ny = position.y / Screen.height * 2f - 1f;
			float depth = orthographic ? 1f : position.z;
			return transform.position + transform.rotation * new Vector3(nx * half.x * depth, ny * half.y * depth, position.z);
		}

		/// <summary>The point in the view: x and y from 0 to 1 across it, z the distance in front.</summary>
		internal Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			Vector2 half = HalfView();
			float depth = orthographic ? 1f : local.z;
			if (Mathf.Abs(depth) < 1e-6f)
				return new Vector3(0.5f, 0.5f, local.z);
			return new Vector3((local.x / (depth * half.x) + 1f) * 0.5f, (local.y / (depth * half.y) + 1f) * 0.5f, local.z);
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
