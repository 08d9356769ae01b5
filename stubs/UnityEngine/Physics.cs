// Stand-in for the game engine: a small physics. Colliders (box, sphere) have world-space bounds;
// Physics.SphereCastAll/RaycastAll/Raycast test a ray against them. Each fixed step moves the
// non-kinematic rigid bodies (gravity, velocity, forces) and sends OnTriggerEnter/OnTriggerExit
// when a trigger collider starts/stops overlapping another collider, one of them on a rigid body.
// There is no collision response.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode
	{
		Force = 0,
		Impulse = 1,
		VelocityChange = 2,
		Acceleration = 5
	}

	public struct RaycastHit
	{
		Collider m_Collider;
		Vector3 m_Point;
		Vector3 m_Normal;
		float m_Distance;

		internal RaycastHit(Collider collider, Vector3 point, Vector3 normal, float distance)
		{
			m_Collider = collider;
			m_Point = point;
			m_Normal = normal;
			m_Distance = distance;
		}

		public Collider collider { get { return m_Collider; } }
		/// <summary>
		/// Unity returns the rigid body's transform when the collider has a rigid body, while this
		/// stub always returns the collider's own transform.
		/// </summary>
		public Transform transform { get { return m_Collider == null ? null : m_Collider.transform; } }
		public Rigidbody rigidbody { get { return m_Collider == null ? null : m_Collider.attachedRigidbody; } }
		public Vector3 point { get { return m_Point; } set { m_Point = value; } }
		public Vector3 normal { get { return m_Normal; } set { m_Normal = value; } }
		public float distance { get { return m_Distance; } set { m_Distance = value; } }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; !ReferenceEquals(t, null); t = t.m_parent)
				{
					Component c = t.m_gameObject.FindComponent(typeof(Rigidbody));
					if (c != null) return (Rigidbody)c;
				}
				return null;
			}
		}

		/// <summary>The world-space box around the collider.</summary>
		public virtual Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.zero); }
		}

		// Entry distance of the segment [origin, origin + dir * maxDistance] into the collider grown by
		// radius, or -1 when it misses.
		internal virtual float Cast(Vector3 origin, Vector3 dir, float radius, float maxDistance)
		{
			Bounds b = bounds;
			// The test uses the world axis-aligned bounds grown by radius on each axis. A rotated
			// box, or a box corner swept by a sphere, can be hit where Unity's exact shape misses.
			// A ray starting inside gives distance 0, while Unity skips colliders that contain the
			// ray origin.
			Vector3 min = b.min, max = b.max;
			float tMin = 0f, tMax = maxDistance;
			for (int i = 0; i < 3; i++)
			{
				float o = origin[i], d = dir[i], lo = min[i] - radius, hi = max[i] + radius;
				if (Math.Abs(d) < 1e-9f)
				{
					if (o < lo || o > hi) return -1f;
					continue;
				}
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				tMin = Math.Max(tMin, t1);
				tMax = Math.Min(tMax, t2);
				if (tMin > tMax) return -1f;
			}
			return tMin;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public Vector3 size { get; set; } = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				Transform t = transform;
				Vector3 h = size * 0.5f;
				Vector3 min = Vector3.zero, max = Vector3.zero;
				for (int i = 0; i < 8; i++)
				{
					Vector3 corner = center + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z);
					Vector3 w = t.TransformPoint(corner);
					min = i == 0 ? w : Vector3.Min(min, w);
					max = i == 0 ? w : Vector3.Max(max, w);
				}
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public float radius { get; set; } = 0.5f;

		float WorldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			}
		}

		public override Bounds bounds
		{
			get { float r = WorldRadius; return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r) * 2f); }
		}

		internal override float Cast(Vector3 origin, Vector3 dir, float radius, float maxDistance)
		{
			Vector3 c = transform.TransformPoint(center);
			// The returned t is where the ray passes closest to the centre, not where it first
			// touches the sphere as in Unity.
			float t = Mathf.Clamp(Vector3.Dot(c - origin, dir), 0f, maxDistance);
			float r = WorldRadius + radius;
			return (origin + dir * t - c).sqrMagnitude <= r * r ? t : -1f;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; } = Vector3.zero;
		public Vector3 angularVelocity { get; set; } = Vector3.zero;
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }

		// A blank rigid body standing in for missing prefab content stays where it is put.
		internal override void OnPlaceholder()
		{
			isKinematic = true;
		}

		public void AddForce(Vector3 force, ForceMode mode)
		{
			// The change lands in velocity at once; in Unity forces act during the next physics
			// step, so velocity read right after AddForce is still unchanged there.
			velocity += Change(force, mode);
		}

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z), ForceMode.Force); }

		public void AddTorque(Vector3 torque, ForceMode mode)
		{
			angularVelocity += Change(torque, mode);
		}

		public void AddTorque(Vector3 torque) { AddTorque(torque, ForceMode.Force); }

		Vector3 Change(Vector3 v, ForceMode mode)
		{
			float m = mass > 0f ? mass : 1f;
			switch (mode)
			{
				case ForceMode.Force: return v * (Time.fixedDeltaTime / m);
				case ForceMode.Acceleration: return v * Time.fixedDeltaTime;
				case ForceMode.Impulse: return v / m;
				default: return v;
			}
		}

		internal void Integrate(float dt)
		{
			if (isKinematic) return;
			if (useGravity) velocity += Physics.gravity * dt;
			if (drag > 0f) velocity *= Math.Max(0f, 1f - drag * dt);
			transform.position = transform.position + velocity * dt;
			if (angularVelocity.sqrMagnitude > 0f)
				transform.rotation = Quaternion.Euler(angularVelocity * (Mathf.Rad2Deg * dt)) * transform.rotation;
		}
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public GameObject gameObject { get { return collider == null ? null : collider.gameObject; } }
		public Vector3 relativeVelocity { get; internal set; }
	}

	public sealed class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		public const int DefaultRaycastLayers = ~(1 << 2);

		static readonly HashSet<(Collider, Collider)> s_overlaps = new HashSet<(Collider, Collider)>();

		static List<Collider> ActiveColliders()
		{
			var list = new List<Collider>();
			foreach (Component c in EngineHost.s_physical)
			{
				Collider col = c as Collider;
				if (col != null && !col.m_destroyed && col.enabled && col.gameObject.activeInHierarchy) list.Add(col);
			}
			return list;
		}

		public static RaycastHit[] SphereCastAll(Ray ray, float radius, float distance, int layerMask)
		{
			Vector3 dir = ray.direction.normalized;
			var hits = new List<RaycastHit>();
			foreach (Collider c in ActiveColliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float t = c.Cast(ray.origin, dir, radius, distance);
				// The normal is always the reversed ray direction, not the surface normal Unity
				// reports.
				if (t >= 0f) hits.Add(new RaycastHit(c, ray.origin + dir * t, -dir, t));
			}
			// Hits come sorted nearest first, while Unity returns RaycastAll and SphereCastAll
			// results in no set order.
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}

		public static RaycastHit[] SphereCastAll(Ray ray, float radius, float distance)
		{
			return SphereCastAll(ray, radius, distance, DefaultRaycastLayers);
		}

		public static RaycastHit[] SphereCastAll(Ray ray, float radius)
		{
			return SphereCastAll(ray, radius, float.PositiveInfinity, DefaultRaycastLayers);
		}

		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
		{
			return SphereCastAll(ray, 0f, distance, layerMask);
		}

		public static RaycastHit[] RaycastAll(Ray ray, float distance)
		{
			return SphereCastAll(ray, 0f, distance, DefaultRaycastLayers);
		}

		public static RaycastHit[] RaycastAll(Ray ray)
		{
			return SphereCastAll(ray, 0f, float.PositiveInfinity, DefaultRaycastLayers);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			RaycastHit[] hits = SphereCastAll(ray, 0f, distance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : default(RaycastHit);
			return hits.Length > 0;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			return Raycast(ray, out hitInfo, distance, DefaultRaycastLayers);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
		}

		static bool Overlap(Bounds a, Bounds b)
		{
			Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
			return amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z;
		}

		// One fixed step: move rigid bodies, then send trigger enter/exit messages.
		internal static void Simulate(float dt)
		{
			foreach (Component c in EngineHost.s_physical.ToArray())
			{
				Rigidbody rb = c as Rigidbody;
				if (rb != null && !rb.m_destroyed && rb.gameObject.activeInHierarchy) rb.Integrate(dt);
			}
			List<Collider> all = ActiveColliders();
			var now = new HashSet<(Collider, Collider)>();
			foreach (Collider a in all)
			{
				if (a.attachedRigidbody == null) continue;
				Bounds ba = a.bounds;
				foreach (Collider b in all)
				{
					if (ReferenceEquals(a, b) || !(a.isTrigger || b.isTrigger)) continue;
					bool bHasBody = b.attachedRigidbody != null;
					if (bHasBody && a.GetInstanceID() > b.GetInstanceID()) continue;
					// Overlap is judged on world bounds only, not on the true shapes Unity tests,
					// and no OnTriggerStay is ever sent, while Unity sends it every step.
					if (Overlap(ba, b.bounds)) now.Add((a, b));
				}
			}
			foreach (var pair in now)
				if (!s_overlaps.Contains(pair)) Notify(pair, "OnTriggerEnter");
			foreach (var pair in s_overlaps)
				if (!now.Contains(pair)) Notify(pair, "OnTriggerExit");
			s_overlaps.Clear();
			s_overlaps.UnionWith(now);
		}

		static void Notify((Collider a, Collider b) pair, string message)
		{
			if (pair.a && pair.b) Messages.Send(pair.a.gameObject, message, pair.b, true);
			if (pair.a && pair.b) Messages.Send(pair.b.gameObject, message, pair.a, true);
		}
	}
}
