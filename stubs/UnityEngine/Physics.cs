// Stand-in for Unity's physics: plain world-space boxes, overlap messages and a nearest-box raycast.
// No rigid bodies and no blocking.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		internal virtual Bounds WorldBounds()
		{
			return new Bounds();
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override Bounds WorldBounds()
		{
			var bounds = new Bounds { min = Vector3.one * float.MaxValue, max = Vector3.one * float.MinValue };
			for (int i = 0; i < 8; i++)
			{
				var corner = center + Vector3.Scale(new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f), size);
				var p = transform.TransformPoint(corner);
				bounds.min = new Vector3(Mathf.Min(bounds.min.x, p.x), Mathf.Min(bounds.min.y, p.y), Mathf.Min(bounds.min.z, p.z));
				bounds.max = new Vector3(Mathf.Max(bounds.max.x, p.x), Mathf.Max(bounds.max.y, p.y), Mathf.Max(bounds.max.z, p.z));
			}
			return bounds;
		}
	}

	internal struct Bounds
	{
		public Vector3 min;
		public Vector3 max;

		public bool Intersects(Bounds other)
		{
			return min.x <= other.max.x && max.x >= other.min.x && min.y <= other.max.y && max.y >= other.min.y && min.z <= other.max.z && max.z >= other.min.z;
		}

		public bool Contains(Vector3 p)
		{
			return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
		}
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider.transform; } }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
	}

	public static class Physics
	{
		internal static readonly HashSet<(Collider, Collider)> Contacts = new HashSet<(Collider, Collider)>();

		private static List<Collider> Live()
		{
			return Host.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Collider>().Where(c => c.enabled && !c.destroyed).ToList();
		}

		/// <summary>Sends Enter/Stay/Exit for the pairs of live boxes that overlap; a pair whose collider went away is dropped silently.</summary>
		internal static void Step()
		{
			var live = Live();
			var bounds = live.ToDictionary(c => c, c => c.WorldBounds());
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < live.Count; i++)
			{
				for (int j = i + 1; j < live.Count; j++)
				{
					// Any two overlapping colliders on different objects form a pair; Unity sends
					// contact messages only when at least one side has a Rigidbody.
					if (live[i].gameObject != live[j].gameObject && bounds[live[i]].Intersects(bounds[live[j]]))
					{
						now.Add((live[i], live[j]));
					}
				}
			}
			foreach (var pair in Contacts.ToList())
			{
				if (!now.Contains(pair) && bounds.ContainsKey(pair.Item1) && bounds.ContainsKey(pair.Item2))
				{
					Notify(pair, "Exit");
				}
			}
			foreach (var pair in now)
			{
				Notify(pair, Contacts.Contains(pair) ? "Stay" : "Enter");
			}
			Contacts.Clear();
			Contacts.UnionWith(now);
		}

		private static void Notify((Collider a, Collider b) pair, string phase)
		{
			if (pair.a.isTrigger || pair.b.isTrigger)
			{
				// Triggers get no Stay message in this stub; Unity calls OnTriggerStay each
				// physics step while the overlap lasts.
				if (phase != "Stay")
				{
					Host.SendAll(pair.a.gameObject, "OnTrigger" + phase, pair.b);
					Host.SendAll(pair.b.gameObject, "OnTrigger" + phase, pair.a);
				}
				return;
			}
			Host.SendAll(pair.a.gameObject, "OnCollision" + phase, new Collision { collider = pair.b });
			Host.SendAll(pair.b.gameObject, "OnCollision" + phase, new Collision { collider = pair.a });
		}

		/// <summary>Hits the nearest non-trigger box in front of the origin; a box that holds the origin is passed over.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			float best = maxDistance;
			direction = direction.normalized;
			// Trigger colliders are never hit here; Unity's Raycast hits them too unless
			// Physics.queriesHitTriggers is turned off.
			foreach (var collider in Live().Where(c => !c.isTrigger))
			{
				var box = collider.WorldBounds();
				if (box.Contains(origin) || !Enter(box, origin, direction, out float distance) || distance > best)
				{
					continue;
				}
				best = distance;
				hitInfo = new RaycastHit { collider = collider, distance = distance, point = origin + direction * distance };
			}
			return hitInfo.collider != null;
		}

		private static bool Enter(Bounds box, Vector3 o, Vector3 d, out float distance)
		{
			float near = 0, far = float.MaxValue;
			float[] origin = { o.x, o.y, o.z }, dir = { d.x, d.y, d.z }, min = { box.min.x, box.min.y, box.min.z }, max = { box.max.x, box.max.y, box.max.z };
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(dir[i]) < 1e-6f)
				{
					if (origin[i] < min[i] || origin[i] > max[i])
					{
						distance = 0;
						return false;
					}
					continue;
				}
				float t1 = (min[i] - origin[i]) / dir[i], t2 = (max[i] - origin[i]) / dir[i];
				near = Mathf.Max(near, Mathf.Min(t1, t2));
				far = Mathf.Min(far, Mathf.Max(t1, t2));
			}
			distance = near;
			return near <= far;
		}
	}
}
