// Stand-in for the engine's rendering parts (Material, Renderer, SpriteRenderer, Sprite, Light):
// they keep what is set and draw nothing.
namespace UnityEngine
{
	public class Material : Object
	{
		public Color color { get; set; } = Color.white;
		readonly System.Collections.Generic.Dictionary<string, Vector4> vectors = new System.Collections.Generic.Dictionary<string, Vector4>();

		public Material()
		{
		}

		/// <summary>A copy of source, as the engine makes for a renderer's own material.</summary>
		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			foreach (var pair in source.vectors)
				vectors[pair.Key] = pair.Value;
		}

		public void SetVector(string propertyName, Vector4 vector)
		{
			vectors[propertyName] = vector;
		}

	}

	/// <summary>Its enabled flag is its own, not a Behaviour's: it starts and stops no script.</summary>
	public class Renderer : Component
	{
		Material shared;
		bool ownCopy;

		public bool enabled { get; set; } = true;

		/// <summary>Enabled, on an active object, and inside the main camera's view.</summary>
		public bool isVisible
		{
			get
			{
				Camera main = Camera.main;
				if (!enabled || !gameObject.activeInHierarchy || main == null)
					return false;
				Vector3 view = main.WorldToViewportPoint(transform.position);
				return view.z > 0f && view.x >= 0f && view.x <= 1f && view.y >= 0f && view.y <= 1f;
			}
		}

		public Material sharedMaterial
		{
			get { return shared; }
			set { shared = value; ownCopy = false; }
		}

		/// <summary>The renderer's own material: read, it is first copied from the shared one.</summary>
		public Material material
		{
			get
			{
				if (!ownCopy && shared != null)
				{
					shared = new Material(shared);
					ownCopy = true;
				}
				return shared;
			}
			set { shared = value; ownCopy = true; }
		}
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public sealed class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, rect = rect, pivot = pivot };
		}
	}

	public sealed class Light : Behaviour
	{
	}
}
