// Stand-in for the Unity engine (UnityEngine): plain physics. Bodies move on the fixed step; colliders are
// axis-aligned boxes or spheres in world space; a falling body rests on what is below it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32,
		FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public class PhysicMaterial : Object
	{
		public float dynamicFriction = 0.6f;
		public float staticFriction = 0.6f;
		public PhysicMaterial() { }
		public PhysicMaterial(string name) { this.name = name; }
	}

	public class Rigidbody : Component
	{
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public bool useGravity = true;
		public bool isKinematic;
		public RigidbodyConstraints constraints;
		public Vector3 velocity;
		public Vector3 angularVelocity;
		[NonSerialized] internal Vector3 pendingForce, pendingChange, pendingTorque, pendingSpin;

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Force: pendingForce += force / mass; break;
				case ForceMode.Acceleration: pendingForce += force; break;
				case ForceMode.Impulse: pendingChange += force / mass; break;
				default: pendingChange += force; break;
			}
		}

		public void AddForceAtPosition(Vector3 force, Vector3 position) { AddForceAtPosition(force, position, ForceMode.Force); }
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
		{
			AddForce(force, mode);
			// Inertia is taken as that of the body's size: mass times the square of its largest half-extent.
			float r = Math.Max(0.5f, Physics.Extent(this));
			Vector3 torque = Vector3.Cross(position - transform.position, force) / (r * r);
			if (mode == ForceMode.Force || mode == ForceMode.Impulse) torque /= mass;
			if (mode == ForceMode.Force || mode == ForceMode.Acceleration) pendingTorque += torque;
			else pendingSpin += torque;
		}

		internal bool Frozen(RigidbodyConstraints c) { return (constraints & c) != 0; }
	}

	public class Collider : Component
	{
		[NonSerialized] bool isOn = true;
		public bool isTrigger;
		public PhysicMaterial sharedMaterial;
		[NonSerialized] PhysicMaterial instance;

		public bool enabled { get { return isOn; } set { isOn = value; } }

		/// <summary>Like Unity, reading it gives this collider its own copy of the shared material.</summary>
		public PhysicMaterial material
		{
			get
			{
				if (instance == null)
				{
					instance = new PhysicMaterial(sharedMaterial == null ? "Default" : sharedMaterial.name + " (Instance)");
					if (sharedMaterial != null) { instance.dynamicFriction = sharedMaterial.dynamicFriction; instance.staticFriction = sharedMaterial.staticFriction; }
					sharedMaterial = instance;
				}
				return instance;
			}
			set { sharedMaterial = instance = value; }
		}

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody r = t.gameObject.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}

		internal virtual bool IsSphere { get { return false; } }
		internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
		internal virtual Vector3 LocalSize { get { return Vector3.one; } }
		internal virtual float WorldRadius { get { return 0; } }

		public Bounds bounds
		{
			// The box is always computed from the transform here, while Unity returns an empty box
			// for a collider that is disabled or on an inactive game object.
			get
			{
				if (IsSphere)
				{
					float r = WorldRadius;
					return new Bounds(transform.TransformPoint(LocalCenter), new Vector3(r, r, r) * 2);
				}
				Vector3 c = LocalCenter, h = LocalSize * 0.5f;
				Bounds b = new Bounds(transform.TransformPoint(c), Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(c + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z)));
				return b;
			}
		}

		internal bool Live { get { return !destroyed && isOn && gameObject.activeInHierarchy; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return size; } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		internal override bool IsSphere { get { return true; } }
		internal override Vector3 LocalCenter { get { return center; } }
		internal override float WorldRadius
		{
			get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
		}
	}

	/// <summary>Treated as the box of its mesh's bounds (a unit box when it has no mesh).</summary>
	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
		internal override Vector3 LocalCenter { get { return sharedMesh == null ? Vector3.zero : sharedMesh.bounds.center; } }
		internal override Vector3 LocalSize { get { return sharedMesh == null ? Vector3.one : sharedMesh.bounds.size; } }
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		const int IgnoreRaycastLayer = 2;
		static readonly Dictionary<(Collider, Collider), bool> contacts = new Dictionary<(Collider, Collider), bool>();

		internal static void Reset() { contacts.Clear(); gravity = new Vector3(0, -9.81f, 0); }

		static IEnumerable<T> Live<T>() where T : Component
		{
			foreach (GameObject go in World.objects.ToArray())
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						if (c is T && !c.destroyed) yield return (T)c;
		}

		/// <summary>How far the body's colliders reach from its position, at most.</summary>
		internal static float Extent(Rigidbody body)
		{
			float r = 0;
			Vector3 p = body.transform.position;
			foreach (Collider c in body.GetComponentsInChildren<Collider>())
				if (c.attachedRigidbody == body)
				{
					Vector3 lo = c.bounds.min - p, hi = c.bounds.max - p;
					r = Math.Max(r, Math.Max(Math.Max(Math.Abs(lo.x), Math.Abs(hi.x)), Math.Max(Math.Max(Math.Abs(lo.y), Math.Abs(hi.y)), Math.Max(Math.Abs(lo.z), Math.Abs(hi.z)))));
				}
			return r;
		}

		internal static void Step(float dt)
		{
			List<Rigidbody> bodies = Live<Rigidbody>().ToList();
			foreach (Rigidbody b in bodies)
			{
				if (b.isKinematic) { b.pendingForce = b.pendingChange = b.pendingTorque = b.pendingSpin = Vector3.zero; continue; }
				Vector3 v = b.velocity + b.pendingChange + b.pendingForce * dt;
				if (b.useGravity) v += gravity * dt;
				v *= Mathf.Clamp01(1f - b.drag * dt);
				if (b.Frozen(RigidbodyConstraints.FreezePositionX)) v.x = 0;
				if (b.Frozen(RigidbodyConstraints.FreezePositionY)) v.y = 0;
				if (b.Frozen(RigidbodyConstraints.FreezePositionZ)) v.z = 0;
				b.velocity = v;
				Vector3 w = b.angularVelocity + b.pendingSpin + b.pendingTorque * dt;
				w *= Mathf.Clamp01(1f - b.angularDrag * dt);
				if (b.Frozen(RigidbodyConstraints.FreezeRotationX)) w.x = 0;
				if (b.Frozen(RigidbodyConstraints.FreezeRotationY)) w.y = 0;
				if (b.Frozen(RigidbodyConstraints.FreezeRotationZ)) w.z = 0;
				b.angularVelocity = w;
				b.pendingForce = b.pendingChange = b.pendingTorque = b.pendingSpin = Vector3.zero;
				b.transform.position += v * dt;
				if (w.sqrMagnitude > 1e-12f)
					b.transform.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w) * b.transform.rotation;
			}
			Contacts(bodies, dt);
		}

		static float Friction(Collider c) { return c.sharedMaterial == null ? 0.6f : c.sharedMaterial.dynamicFriction; }

		static void Contacts(List<Rigidbody> bodies, float dt)
		{
			List<Collider> colliders = Live<Collider>().Where(c => c.enabled).ToList();
			Dictionary<Collider, Rigidbody> owner = colliders.ToDictionary(c => c, c => c.attachedRigidbody);
			HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					Rigidbody ra = owner[a], rb = owner[b];
					if (ra == null && rb == null) continue;
					if (ra != null && ra == rb) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					if (!trigger && (ra == null || ra.isKinematic) && (rb == null || rb.isKinematic)) continue;
					if (!Overlap(a, b)) continue;
					touching.Add((a, b));
					if (!trigger)
					{
						Rest(a, ra, b, rb, dt);
						Rest(b, rb, a, ra, dt);
					}
				}
			foreach ((Collider, Collider) pair in touching.ToList())
			{
				bool trigger = pair.Item1.isTrigger || pair.Item2.isTrigger;
				string message = contacts.ContainsKey(pair) ? (trigger ? "OnTriggerStay" : "OnCollisionStay") : (trigger ? "OnTriggerEnter" : "OnCollisionEnter");
				contacts[pair] = trigger;
				Tell(pair.Item1, pair.Item2, message, trigger);
				Tell(pair.Item2, pair.Item1, message, trigger);
			}
			foreach (KeyValuePair<(Collider, Collider), bool> old in contacts.ToList())
			{
				if (touching.Contains(old.Key)) continue;
				contacts.Remove(old.Key);
				if (!old.Key.Item1.Live || !old.Key.Item2.Live) continue;
				string message = old.Value ? "OnTriggerExit" : "OnCollisionExit";
				Tell(old.Key.Item1, old.Key.Item2, message, old.Value);
				Tell(old.Key.Item2, old.Key.Item1, message, old.Value);
			}
		}

		// A trigger or collision message goes to the collider's object and to its body's object.
		static void Tell(Collider self, Collider other, string message, bool trigger)
		{
			if (!self.Live) return;
			object arg = trigger ? (object)other : new Collision { collider = other };
			World.Deliver(self.gameObject, message, arg, true);
			Rigidbody body = self.attachedRigidbody;
			if (body != null && body.gameObject != self.gameObject) World.Deliver(body.gameObject, message, arg, true);
		}

		/// <summary>
		/// A falling body whose middle was above the other collider's top stands on that top (so it also
		/// steps onto a neighbouring box a little higher) and slides with friction.
		/// </summary>
		static void Rest(Collider mine, Rigidbody body, Collider other, Rigidbody otherBody, float dt)
		{
			if (body == null || body.isKinematic) return;
			Bounds m = mine.bounds;
			float top = Top(other, m.center);
			float fall = Math.Max(0f, -(body.velocity.y - (otherBody == null ? 0 : otherBody.velocity.y))) * dt;
			float middleBefore = m.center.y - body.velocity.y * dt;
			float topBefore = top - (otherBody == null || otherBody.isKinematic ? 0 : otherBody.velocity.y * dt);
			if (middleBefore < topBefore - fall) return;
			float lift = top - m.min.y;
			if (lift <= 0) return;
			body.transform.position += new Vector3(0, lift, 0);
			Vector3 v = body.velocity;
			float floor = otherBody == null || otherBody.isKinematic ? 0 : otherBody.velocity.y;
			if (v.y < floor) v.y = floor;
			Vector3 flat = new Vector3(v.x, 0, v.z);
			float slow = (Friction(mine) + Friction(other)) * 0.5f * -gravity.y * dt;
			flat = flat.magnitude <= slow ? Vector3.zero : flat - flat.normalized * slow;
			body.velocity = new Vector3(flat.x, v.y, flat.z);
		}

		/// <summary>The height of a collider's upper face above a point: a turned box's top is a slope.</summary>
		static float Top(Collider c, Vector3 at)
		{
			Bounds b = c.bounds;
			if (c.IsSphere) return b.max.y;
			Vector3 n = c.transform.rotation * Vector3.up;
			float half = c.LocalSize.y * 0.5f;
			if (n.y < 0) { n = -n; half = -half; }
			if (n.y < 0.1f) return b.max.y;
			Vector3 face = c.transform.TransformPoint(c.LocalCenter + new Vector3(0, half, 0));
			float y = face.y - (n.x * (at.x - face.x) + n.z * (at.z - face.z)) / n.y;
			return Math.Min(y, b.max.y);
		}

		static bool Overlap(Collider a, Collider b)
		{
			if (a.IsSphere && b.IsSphere)
			{
				float r = a.WorldRadius + b.WorldRadius;
				return (a.transform.TransformPoint(a.LocalCenter) - b.transform.TransformPoint(b.LocalCenter)).sqrMagnitude <= r * r;
			}
			if (a.IsSphere || b.IsSphere)
			{
				Collider s = a.IsSphere ? a : b, box = a.IsSphere ? b : a;
				Vector3 c = s.transform.TransformPoint(s.LocalCenter);
				Bounds bb = box.bounds;
				Vector3 nearest = Vector3.Max(bb.min, Vector3.Min(bb.max, c));
				return (nearest - c).sqrMagnitude <= s.WorldRadius * s.WorldRadius;
			}
			return a.bounds.Intersects(b.bounds);
		}

		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.PositiveInfinity); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit();
			float best = maxDistance;
			foreach (Collider c in Live<Collider>())
			{
				if (!c.enabled || c.gameObject.layer == IgnoreRaycastLayer) continue;
				float d;
				if (!Hit(ray, c, out d) || d > best) continue;
				best = d;
				hit = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
			}
			return hit.collider != null;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction) { RaycastHit h; return Raycast(new Ray(origin, direction), out h); }

		static bool Hit(Ray ray, Collider c, out float distance)
		{
			distance = 0;
			if (c.IsSphere)
			{
				Vector3 oc = ray.origin - c.transform.TransformPoint(c.LocalCenter);
				float bq = Vector3.Dot(oc, ray.direction), cq = oc.sqrMagnitude - c.WorldRadius * c.WorldRadius, disc = bq * bq - cq;
				if (disc < 0) return false;
				float s = (float)Math.Sqrt(disc);
				// With the origin inside the sphere the near root is negative, so the far surface
				// point is returned and the sphere counts as hit, while Unity's raycast does not
				// detect a collider that contains the origin.
				distance = -bq - s >= 0 ? -bq - s : -bq + s;
				return distance >= 0;
			}
			Bounds b = c.bounds;
			// Starting tmin at zero makes an origin inside the box a hit at distance 0, while
			// Unity's raycast ignores colliders that contain the origin.
			float tmin = 0, tmax = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float o = i == 0 ? ray.origin.x : i == 1 ? ray.origin.y : ray.origin.z;
				float d = i == 0 ? ray.direction.x : i == 1 ? ray.direction.y : ray.direction.z;
				float lo = i == 0 ? b.min.x : i == 1 ? b.min.y : b.min.z, hi = i == 0 ? b.max.x : i == 1 ? b.max.y : b.max.z;
				if (Math.Abs(d) < 1e-8f) { if (o < lo || o > hi) return false; continue; }
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				tmin = Math.Max(tmin, Math.Min(t1, t2));
				tmax = Math.Min(tmax, Math.Max(t1, t2));
				if (tmin > tmax) return false;
			}
			distance = tmin;
			return true;
		}
	}
}
