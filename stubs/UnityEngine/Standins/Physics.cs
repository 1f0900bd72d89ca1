// Stand-in for the engine's Physics queries, contacts, RaycastHit and LayerMask: every enabled collider of an active
// object is its axis-aligned box (Collider.bounds). Rays hit those boxes (not from inside one), and each frame the
// boxes that start or stop overlapping get OnTriggerEnter/OnTriggerExit, or OnCollisionEnter/OnCollisionExit, as the
// engine sends them. No forces, gravity or rigid-body motion. See README.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Physics
	{
		public const int DefaultRaycastLayers = -5;

		// The pairs overlapping at the last contact step, as (first, second, trigger).
		static Dictionary<(Collider, Collider), bool> sContacts = new Dictionary<(Collider, Collider), bool>();

		internal static IEnumerable<Collider> Colliders()
		{
			return Engine.sColliders.Where(c => c.enabled && c.gameObject.activeInHierarchy).ToList();
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : default(RaycastHit);
			return hits.Length > 0;
		}

		// Every box the ray enters within the distance, nearest first.
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider collider in Colliders())
			{
				if ((layerMask & (1 << collider.gameObject.layer)) != 0 && Enter(ray, collider.bounds, out float distance, out Vector3 normal) && distance <= maxDistance)
				{
					hits.Add(new RaycastHit { collider = collider, distance = distance, normal = normal, point = ray.GetPoint(distance) });
				}
			}
			return hits.OrderBy(hit => hit.distance).ToArray();
		}

		// Where the ray enters the box (slab method); a ray starting inside it does not hit it, one starting on its
		// face does.
		static bool Enter(Ray ray, Bounds box, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = Vector3.zero;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			for (int axis = 0; axis < 3; axis++)
			{
				float o = ray.origin[axis], d = ray.direction[axis], lo = box.min[axis], hi = box.max[axis];
				if (Math.Abs(d) < 1e-9f)
				{
					if (o < lo || o > hi)
					{
						return false;
					}
					continue;
				}
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				if (Math.Min(t1, t2) > near)
				{
					near = Math.Min(t1, t2);
					normal = Vector3.zero;
					normal[axis] = d > 0f ? -1f : 1f;
				}
				far = Math.Min(far, Math.Max(t1, t2));
			}
			distance = Math.Max(near, 0f);
			return near >= -1e-4f && near <= far;
		}

		// The contact step, run once a frame after things have moved: pairs with a rigidbody on one side that
		// start or stop overlapping. A trigger on either side makes trigger messages; otherwise a pair with a
		// body that is not kinematic makes collision messages.
		internal static void Step()
		{
			var colliders = Colliders().OrderBy(c => c.GetHashCode()).Select(c => (collider: c, box: c.bounds, body: c.attachedRigidbody)).ToList();
			Dictionary<(Collider, Collider), bool> now = new Dictionary<(Collider, Collider), bool>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					var a = colliders[i];
					var b = colliders[j];
					if ((a.body == null && b.body == null) || a.body == b.body || !a.box.Intersects(b.box))
					{
						continue;
					}
					bool trigger = a.collider.isTrigger || b.collider.isTrigger;
					if (trigger || (a.body != null && !a.body.isKinematic) || (b.body != null && !b.body.isKinematic))
					{
						now[(a.collider, b.collider)] = trigger;
					}
				}
			}
			Dictionary<(Collider, Collider), bool> before = sContacts;
			sContacts = now;
			foreach (var pair in now.Where(p => !before.ContainsKey(p.Key)).ToList())
			{
				Contact(pair.Key.Item1, pair.Key.Item2, pair.Value, "Enter");
			}
			foreach (var pair in before.Where(p => !now.ContainsKey(p.Key)).ToList())
			{
				if (pair.Key.Item1 && pair.Key.Item2 && pair.Key.Item1.gameObject.activeInHierarchy && pair.Key.Item2.gameObject.activeInHierarchy && pair.Key.Item1.enabled && pair.Key.Item2.enabled)
				{
					Contact(pair.Key.Item1, pair.Key.Item2, pair.Value, "Exit");
				}
			}
		}

		static void Contact(Collider a, Collider b, bool trigger, string phase)
		{
			Send(a, b, trigger, phase);
			Send(b, a, trigger, phase);
		}

		// To the collider's object, and to its rigidbody's object where that is another.
		static void Send(Collider self, Collider other, bool trigger, string phase)
		{
			object argument = other;
			if (!trigger)
			{
				Vector3 va = self.attachedRigidbody != null ? self.attachedRigidbody.velocity : Vector3.zero;
				Vector3 vb = other.attachedRigidbody != null ? other.attachedRigidbody.velocity : Vector3.zero;
				argument = new Collision { collider = other, relativeVelocity = vb - va };
			}
			string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
			if (!self)
			{
				return;
			}
			GameObject body = self.attachedRigidbody != null ? self.attachedRigidbody.gameObject : null;
			Engine.SendMessage(self.gameObject, message, new[] { argument });
			if (body != null && body != self.gameObject)
			{
				Engine.SendMessage(body, message, new[] { argument });
			}
		}

		internal static void Reset()
		{
			sContacts.Clear();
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
