// Stand-in for the engine's Ray: an origin and a normalised direction. See README.
namespace UnityEngine
{
	public struct Ray
	{
		private Vector3 mOrigin;
		private Vector3 mDirection;

		public Ray(Vector3 origin, Vector3 direction)
		{
			mOrigin = origin;
			mDirection = direction.normalized;
		}

		public Vector3 origin { get => mOrigin; set => mOrigin = value; }
		public Vector3 direction { get => mDirection; set => mDirection = value.normalized; }

		public Vector3 GetPoint(float distance) => mOrigin + mDirection * distance;

		public override string ToString() => "Origin: " + mOrigin + ", Dir: " + mDirection;
	}
}
