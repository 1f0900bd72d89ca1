// Stand-in for the engine's NavMesh queries: the world is one flat walkable navmesh, so every query succeeds. See README.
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

		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int allowedMask)
		{
			hit = new NavMeshHit { position = sourcePosition, normal = Vector3.up, hit = true };
			return true;
		}

		public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int passableMask, NavMeshPath path)
		{
			path.corners = new Vector3[] { sourcePosition, targetPosition };
			path.status = NavMeshPathStatus.PathComplete;
			return true;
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
