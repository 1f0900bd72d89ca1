// Stand-in for the engine's colliders and Collision: keep what the game sets; there is no physics scene. See README.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		// An axis-aligned box centred on the transform, as large as its scale.
		public Bounds bounds
		{
			get { return new Bounds(transform.position, transform.localScale); }
		}

		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			Bounds b = bounds;
			Vector3 min = b.min;
			Vector3 max = b.max;
			return new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
		}
	}

	public class BoxCollider : Collider
	{
	}

	public class CapsuleCollider : Collider
	{
		public float radius { get; set; } = 0.5f;
	}

	// Handed to OnCollision* messages; the engine never makes one, a test may.
	public class Collision
	{
		public Collider collider { get; set; }
		public Vector3 relativeVelocity { get; set; }
		public GameObject gameObject
		{
			get { return collider != null ? collider.gameObject : null; }
		}
	}
}
