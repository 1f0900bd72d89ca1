// Stand-in for the engine's Plane: a normal and its distance from the origin. See README.
namespace UnityEngine
{
	public struct Plane
	{
		private Vector3 mNormal;
		private float mDistance;

		public Plane(Vector3 inNormal, Vector3 inPoint)
		{
			mNormal = inNormal.normalized;
			mDistance = -Vector3.Dot(mNormal, inPoint);
		}

		// The distance along the ray to the plane; false (and 0) when the ray runs parallel to it, or
		// true only when the hit lies ahead of the origin.
		public bool Raycast(Ray ray, out float enter)
		{
			float along = Vector3.Dot(ray.direction, mNormal);
			if (Mathf.Approximately(along, 0f))
			{
				enter = 0f;
				return false;
			}
			enter = -(Vector3.Dot(ray.origin, mNormal) + mDistance) / along;
			return enter > 0f;
		}
	}
}
