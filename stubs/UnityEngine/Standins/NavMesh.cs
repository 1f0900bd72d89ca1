// Stand-in for the engine's NavMesh queries: the navmesh is the top of every collider on the walkable layers
// (Terrain, FreemiumTerrain), open everywhere; a point is sampled straight down onto it, and a path is the straight
// line between two sampled points. See README.
using System;

namespace UnityEngine
{
	public class NavMesh
	{
		public const int AllAreas = -1;

		// Area names by index: the engine's built-in three, then the game's own.
		private static readonly string[] mAreaNames = { "Default", "Not Walkable", "Jump", "Terrain", "FreemiumTerrain" };

		public static int GetNavMeshLayerFromName(string layerName)
		{
			return Array.IndexOf(mAreaNames, layerName);
		}

		const int kWalkableLayers = (1 << 11) | (1 << 12);

		// The walkable top under the point (or above it, within the distance).
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int allowedMask)
		{
			float reach = float.IsInfinity(maxDistance) ? 1000f : maxDistance;
			RaycastHit ground;
			bool found = Physics.Raycast(sourcePosition + Vector3.up * reach, Vector3.down, out ground, 2f * reach, kWalkableLayers);
			hit = new NavMeshHit { position = found ? ground.point : sourcePosition, normal = Vector3.up, distance = found ? Mathf.Abs(ground.point.y - sourcePosition.y) : 0f, hit = found };
			return found;
		}

		public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int passableMask, NavMeshPath path)
		{
			NavMeshHit from, to;
			bool found = SamplePosition(sourcePosition, out from, 2f, passableMask) & SamplePosition(targetPosition, out to, 2f, passableMask);
			path.corners = found ? new Vector3[] { from.position, to.position } : new Vector3[0];
			path.status = found ? NavMeshPathStatus.PathComplete : NavMeshPathStatus.PathInvalid;
			return found;
		}
	}

	public struct NavMeshHit
	{
		public Vector3 position { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public bool hit { get; set; }
	}

	public enum NavMeshPathStatus
	{
		PathComplete,
		PathPartial,
		PathInvalid,
	}

	public sealed class NavMeshPath
	{
		public Vector3[] corners { get; set; } = new Vector3[0];
		public NavMeshPathStatus status { get; set; } = NavMeshPathStatus.PathInvalid;
	}

	public class NavMeshObstacle : Behaviour
	{
	}
}
