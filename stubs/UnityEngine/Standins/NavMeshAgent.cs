// Stand-in for the engine's NavMeshAgent: walks its transform on the navmesh in a straight line to the destination
// at its speed each frame, arriving at rest; told to stop on the way, it brakes at its acceleration. See
// README.
namespace UnityEngine
{
	public class NavMeshAgent : Behaviour, IFrameTick
	{
		private Vector3 mDestination;
		// Set by a path computed since the last frame: the game sees that path on its next Update, however short.
		private bool mNewPath;

		public float speed { get; set; } = 3.5f;
		public float acceleration { get; set; } = 8f;
		public float stoppingDistance { get; set; }
		public Vector3 velocity { get; set; }
		public bool hasPath { get; private set; }
		public bool updateRotation { get; set; } = true;
		public int avoidancePriority { get; set; } = 50;
		public int walkableMask { get; set; } = NavMesh.AllAreas;
		public NavMeshPathStatus pathStatus
		{
			get { return NavMeshPathStatus.PathComplete; }
		}

		public Vector3 destination
		{
			get { return mDestination; }
			set { SetDestination(value); }
		}

		public float remainingDistance
		{
			get { return hasPath ? Vector3.Distance(transform.position, mDestination) : 0f; }
		}

		public bool SetDestination(Vector3 target)
		{
			NavMeshHit onMesh;
			mDestination = NavMesh.SamplePosition(target, out onMesh, 2f, walkableMask) ? onMesh.position : target;
			hasPath = true;
			mNewPath = true;
			return true;
		}

		public void ResetPath()
		{
			hasPath = false;
		}

		// Halts the agent: the path is dropped (the next SetDestination moves it again) and it brakes to rest.
		public void Stop()
		{
			hasPath = false;
		}

		public bool Warp(Vector3 newPosition)
		{
			transform.position = newPosition;
			hasPath = false;
			velocity = Vector3.zero;
			return true;
		}

		// Kept on the navmesh, as the engine keeps an agent it moves.
		public void Move(Vector3 offset)
		{
			NavMeshHit onMesh;
			Vector3 moved = transform.position + offset;
			transform.position = NavMesh.SamplePosition(moved, out onMesh, 2f, walkableMask) ? onMesh.position : moved;
		}

		// Nothing blocks the flat navmesh: the ray reaches the target.
		public bool Raycast(Vector3 targetPosition, out NavMeshHit hit)
		{
			hit = new NavMeshHit { position = targetPosition, normal = Vector3.up, distance = Vector3.Distance(transform.position, targetPosition) };
			return false;
		}

		void IFrameTick.FrameTick(float deltaTime)
		{
			if (!hasPath)
			{
				float slower = Mathf.Max(velocity.magnitude - acceleration * deltaTime, 0f);
				velocity = slower > 0f ? velocity.normalized * slower : Vector3.zero;
				if (slower > 0f)
				{
					// Braking keeps it on the navmesh too.
					Move(velocity * deltaTime);
				}
				return;
			}
			Vector3 offset = mDestination - transform.position;
			float distance = offset.magnitude;
			float step = Mathf.Min(speed * deltaTime, distance);
			if (step > 0f)
			{
				Vector3 move = offset / distance * step;
				Move(move);
				velocity = deltaTime > 0f ? move / deltaTime : Vector3.zero;
				if (updateRotation && (move.x != 0f || move.z != 0f))
				{
					transform.rotation = Quaternion.LookRotation(new Vector3(move.x, 0f, move.z));
				}
			}
			if (distance - step <= stoppingDistance)
			{
				hasPath = mNewPath;
				velocity = Vector3.zero;
			}
			mNewPath = false;
		}
	}
}
