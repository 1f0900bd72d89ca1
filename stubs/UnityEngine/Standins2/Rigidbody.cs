// Stand-in for the engine's Rigidbody: keeps what the game sets, simulates nothing. See README.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public bool freezeRotation { get; set; }
		public float mass { get; set; } = 1f;

		// No physics step: the force changes the velocity at once.
		public void AddForce(Vector3 force)
		{
			velocity += force / mass;
		}
	}
}
