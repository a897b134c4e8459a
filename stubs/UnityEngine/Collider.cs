// Stand-in for the engine's colliders: an enabled flag of their own (not a Behaviour's) and a box
// in the object's space (a plain Collider is a unit box). Host.StepPhysics tests their world boxes
// for contacts and Physics.Raycast for hits.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
		internal virtual Vector3 LocalSize { get { return Vector3.one; } }

		/// <summary>The world box around the collider, turned and scaled with its object.</summary>
		public Bounds bounds
		{
			get
			{
				Transform t = transform;
				Vector3 center = t.TransformPoint(LocalCenter);
				Vector3 half = Vector3.Scale(LocalSize, t.lossyScale) * 0.5f;
				Quaternion r = t.rotation;
				Vector3 ax = r * new Vector3(half.x, 0f, 0f), ay = r * new Vector3(0f, half.y, 0f), az = r * new Vector3(0f, 0f, half.z);
				Vector3 extents = new Vector3(
					Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x),
					Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y),
					Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
				return new Bounds(center, extents * 2f);
			}
		}

		/// <summary>The rigidbody the collider moves with: on its object or a parent.</summary>
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = t.GetComponent<Rigidbody>();
					if (body != null)
						return body;
				}
				return null;
			}
		}

		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			return bounds.ClosestPoint(position);
		}
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return size; } }
	}
}
