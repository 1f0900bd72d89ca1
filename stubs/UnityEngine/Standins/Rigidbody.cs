// Stand-in for the engine's Rigidbody: keeps what the game sets; a body that is not kinematic moves at its velocity
// (no gravity, drag or collision response). See README.
namespace UnityEngine
{
	public class Rigidbody : Component, IFrameTick
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public bool freezeRotation { get; set; }
		public float mass { get; set; } = 1f;

		// The force acts for one frame (the fixed time step).
		public void AddForce(Vector3 force)
		{
			velocity += force * Engine.FrameTime / mass;
		}

		void IFrameTick.FrameTick(float deltaTime)
		{
			if (!isKinematic)
			{
				transform.position += velocity * deltaTime;
			}
		}
	}
}
