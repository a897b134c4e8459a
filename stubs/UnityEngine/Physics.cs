// Stand-in for the engine's physics, plainly: a Rigidbody moves by its velocity each fixed step
// (not when kinematic; frozen axes hold), Physics.Raycast tests enabled colliders' world boxes,
// and Host.StepPhysics raises triggers and collisions between overlapping boxes on both objects.
// There is no gravity, no mass and no response: the game's scripts steer every body themselves.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Only the position flags exist in this stub. Unity's enum also has flags that freeze
	/// rotation, and combined values such as FreezeAll.
	/// </summary>
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
	}

	public sealed class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public Vector3 centerOfMass { get; set; }
		public RigidbodyConstraints constraints { get; set; }
		public bool isKinematic { get; set; }
	}

	public struct Bounds
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; }

		public Bounds(Vector3 center, Vector3 size) : this()
		{
			this.center = center;
			this.size = size;
		}

		public Vector3 extents { get { return size * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }

		public bool Intersects(Bounds other)
		{
			Vector3 a = min, b = max, c = other.min, d = other.max;
			return a.x <= d.x && b.x >= c.x && a.y <= d.y && b.y >= c.y && a.z <= d.z && b.z >= c.z;
		}

		public Vector3 ClosestPoint(Vector3 point)
		{
			Vector3 a = min, b = max;
			return new Vector3(Mathf.Clamp(point.x, a.x, b.x), Mathf.Clamp(point.y, a.y, b.y), Mathf.Clamp(point.z, a.z, b.z));
		}

		/// <summary>Distance along the ray to the box, or -1 if the ray misses it.</summary>
		internal float Hit(Ray ray)
		{
			float near = 0f, far = float.MaxValue;
			Vector3 a = min, b = max;
			for (int i = 0; i < 3; i++)
			{
				float o = ray.origin[i], d = ray.direction[i];
				if (Mathf.Abs(d) < 1e-8f)
				{
					if (o < a[i] || o > b[i])
						return -1f;
					continue;
				}
				float t1 = (a[i] - o) / d, t2 = (b[i] - o) / d;
				near = Mathf.Max(near, Mathf.Min(t1, t2));
				far = Mathf.Min(far, Mathf.Max(t1, t2));
				if (near > far)
					return -1f;
			}
			return near;
		}
	}

	public struct Ray
	{
		public Vector3 origin { get; set; }
		public Vector3 direction { get; set; }

		public Ray(Vector3 origin, Vector3 direction) : this()
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}

		public Vector3 GetPoint(float distance)
		{
			return origin + direction * distance;
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }

		/// <summary>The hit rigidbody's transform, else the collider's; null when nothing was hit.</summary>
		public Transform transform
		{
			get
			{
				if (collider == null)
					return null;
				Rigidbody body = collider.attachedRigidbody;
				return body != null ? body.transform : collider.transform;
			}
		}
	}

	public struct LayerMask
	{
		public int value { get; set; }

		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int intVal) { return new LayerMask { value = intVal }; }
	}

	public struct ContactPoint
	{
		public Vector3 point { get; internal set; }
	}

	/// <summary>What a collision message tells an object about the other one.</summary>
	public class Collision
	{
		public Collider collider { get; internal set; }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return rigidbody != null ? rigidbody.transform : collider.transform; } }
		public ContactPoint[] contacts { get; internal set; }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		static readonly HashSet<int> ignoredLayerPairs = new HashSet<int>();

		public static void IgnoreLayerCollision(int layer1, int layer2)
		{
			IgnoreLayerCollision(layer1, layer2, true);
		}

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
			int key = Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2);
			if (ignore)
				ignoredLayerPairs.Add(key);
			else
				ignoredLayerPairs.Remove(key);
		}

		internal static bool Ignored(int layer1, int layer2)
		{
			return ignoredLayerPairs.Contains(Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2));
		}

		internal static void Reset()
		{
			ignoredLayerPairs.Clear();
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance)
		{
			RaycastHit hit;
			return Raycast(new Ray(origin, direction), out hit, distance, DefaultRaycastLayers);
		}

		/// <summary>The nearest enabled collider on a layer of the mask whose world box the ray meets within distance.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float best = float.MaxValue;
			foreach (Collider collider in Host.Colliders())
			{
				if ((layerMask & (1 << collider.gameObject.layer)) == 0)
					continue;
				// A ray that starts inside a box gets a hit at distance 0 here, because near
				// starts at 0. Unity's raycasts do not detect colliders that the ray starts
				// inside.
				float at = collider.bounds.Hit(ray);
				if (at < 0f || at > distance || at >= best)
					continue;
				best = at;
				hitInfo = new RaycastHit { collider = collider, point = ray.GetPoint(at), distance = at };
			}
			return hitInfo.collider != null;
		}
	}

	public sealed class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	public sealed class Mesh : Object
	{
		/// <summary>
		/// The getters return the stored arrays, so writing into one changes the mesh. Unity's
		/// getters return copies.
		/// </summary>
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector3[] normals { get; set; } = new Vector3[0];
		public Vector4[] tangents { get; set; } = new Vector4[0];
		public int[] triangles { get; set; } = new int[0];
		public Color[] colors { get; set; } = new Color[0];
		public Vector2[] uv { get; set; } = new Vector2[0];

		public void Clear()
		{
			vertices = new Vector3[0];
			normals = new Vector3[0];
			tangents = new Vector4[0];
			triangles = new int[0];
			colors = new Color[0];
			uv = new Vector2[0];
		}
	}

	public sealed class MeshFilter : Component
	{
		/// <summary>
		/// When nothing is set, this gives null. Unity's getter instead creates a mesh on first
		/// read, or duplicates the shared one for this object.
		/// </summary>
		public Mesh mesh { get; set; }
	}
}
