// Stand-in for the engine's Physics queries, RaycastHit and LayerMask: there is no physics scene, so rays hit nothing. See README.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Physics
	{
		public const int DefaultRaycastLayers = -5;

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = default(RaycastHit);
			return false;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = default(RaycastHit);
			return false;
		}

		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return new RaycastHit[0];
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; set; }
		public float distance { get; set; }
		public Vector3 normal { get; set; }
		public Vector3 point { get; set; }
	}

	public struct LayerMask
	{
		// The engine's built-in layers, then the game's own from 8 on (Terrain is 11, so the camera's fixed mask 2048 means Terrain).
		private static readonly Dictionary<string, int> mLayers = new Dictionary<string, int>
		{
			{ "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 },
			{ "GUI", 8 }, { "NurturingIcons", 9 }, { "ControlHint", 10 }, { "Terrain", 11 }, { "FreemiumTerrain", 12 },
			{ "RiverFlow", 13 }, { "BabyDinosaur", 14 }, { "EggShell", 15 },
		};

		public static int NameToLayer(string layerName)
		{
			int layer;
			return layerName != null && mLayers.TryGetValue(layerName, out layer) ? layer : -1;
		}
	}
}
