// Stand-in for the engine's Bounds: an axis-aligned box (centre and half size). See README.
namespace UnityEngine
{
	public struct Bounds
	{
		private Vector3 mCenter;
		private Vector3 mExtents;

		public Bounds(Vector3 center, Vector3 size)
		{
			mCenter = center;
			mExtents = size * 0.5f;
		}

		public Vector3 center { get => mCenter; set => mCenter = value; }
		public Vector3 extents { get => mExtents; set => mExtents = value; }
		public Vector3 size { get => mExtents * 2f; set => mExtents = value * 0.5f; }
		public Vector3 min => mCenter - mExtents;
		public Vector3 max => mCenter + mExtents;

		// Edges count as inside, as in the engine.
		public bool Contains(Vector3 point)
		{
			Vector3 lo = min, hi = max;
			return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y && point.z >= lo.z && point.z <= hi.z;
		}

		public bool Intersects(Bounds bounds)
		{
			Vector3 lo = min, hi = max, oLo = bounds.min, oHi = bounds.max;
			return lo.x <= oHi.x && hi.x >= oLo.x && lo.y <= oHi.y && hi.y >= oLo.y && lo.z <= oHi.z && hi.z >= oLo.z;
		}

		public override string ToString() => "Center: " + mCenter + ", Extents: " + mExtents;
	}
}
