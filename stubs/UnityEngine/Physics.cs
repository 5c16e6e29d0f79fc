// Stand-in for the Unity engine's physics (UnityEngine): colliders are boxes aligned to the axes,
// rigidbodies fall and move by their velocity, and a new overlap sends OnTriggerEnter or
// OnCollisionEnter to both sides. There is no collision response.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityStub;

namespace UnityEngine
{
	/// <summary>
	/// Step moves non-kinematic Rigidbodies by gravity and velocity, then sends Enter messages only
	/// for collider pairs that overlap now but were not in touching on the step before.
	/// </summary>
	public struct Bounds
	{
		public Vector3 center, extents;
		/// <summary>
		/// Takes extents, which are half the size, where Unity's constructor takes the full size.
		/// </summary>
		public Bounds(Vector3 center, Vector3 extents) { this.center = center; this.extents = extents; }
		public Vector3 min => center - extents;
		public Vector3 max => center + extents;
		/// <summary>
		/// Boxes that only touch do not intersect here, while Unity's Intersects compares with
		/// &lt;= and counts touching.
		/// </summary>
		public bool Intersects(Bounds b) => min.x < b.max.x && max.x > b.min.x && min.y < b.max.y && max.y > b.min.y && min.z < b.max.z && max.z > b.min.z;
	}

	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		protected abstract Vector3 Center { get; }
		protected abstract Vector3 HalfSize { get; }

		public Bounds bounds
		{
			get
			{
				Vector3 h = Vector3.Scale(HalfSize, transform.lossyScale), e = Vector3.zero;
				foreach (var axis in new[] { new Vector3(h.x, 0, 0), new Vector3(0, h.y, 0), new Vector3(0, 0, h.z) })
				{
					Vector3 r = transform.rotation * axis;
					e += new Vector3(Math.Abs(r.x), Math.Abs(r.y), Math.Abs(r.z));
				}
				return new Bounds(transform.TransformPoint(Center), e);
			}
		}

		internal bool Live => enabled && !destroyed && gameObject.activeInHierarchy;

		// The body a collider belongs to: a Rigidbody on it or above it, or its CharacterController.
		internal Component Body
		{
			get
			{
				if (this is CharacterController) return this;
				for (var t = transform; t != null; t = t.parent)
					if (t.GetComponent<Rigidbody>() is Rigidbody r) return r;
				return null;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		protected override Vector3 Center => center;
		protected override Vector3 HalfSize => size * 0.5f;
	}

	public class CharacterController : Collider
	{
		public Vector3 center;
		public float radius = 0.5f, height = 2f;
		protected override Vector3 Center => center;
		protected override Vector3 HalfSize => new Vector3(radius, height * 0.5f, radius);

		// Stands on a solid collider's top.
		public bool isGrounded => Floors().Any(b => Math.Abs(b.max.y - bounds.min.y) < 0.01f);

		IEnumerable<Bounds> Floors()
		{
			Bounds me = bounds;
			return Physics.Colliders().Where(c => c != this && !c.isTrigger).Select(c => c.bounds)
				.Where(b => me.min.x < b.max.x && me.max.x > b.min.x && me.min.z < b.max.z && me.max.z > b.min.z);
		}

		// Moves, stopping on the top of a solid collider it comes down on.
		public void Move(Vector3 motion)
		{
			float bottom = bounds.min.y;
			transform.position += motion;
			if (motion.y >= 0) return;
			foreach (var b in Floors())
				if (bottom >= b.max.y - 0.01f && bounds.min.y < b.max.y)
					transform.position += new Vector3(0, b.max.y - bounds.min.y, 0);
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic, useGravity = true;
		public float mass = 1f;

		public void AddForce(Vector3 force)
		{
			if (!isKinematic) velocity += force / mass * Time.fixedDeltaTime;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform => collider.transform;
	}

	public struct ContactPoint
	{
		public Vector3 point, normal;
	}

	public class Collision
	{
		public Collider collider;
		public Transform transform;
		public Vector3 relativeVelocity;
		public ContactPoint[] contacts;
		public GameObject gameObject => collider.gameObject;
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static List<Collider> Colliders() => Host.Live().SelectMany(g => g.components).OfType<Collider>().Where(c => c.enabled).ToList();

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit { distance = maxDistance };
			Vector3 d = direction.normalized;
			bool hit = false;
			foreach (var c in Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
			{
				Bounds b = c.bounds;
				float near = 0f, far = maxDistance;
				Vector3 normal = Vector3.zero;
				bool missed = false;
				for (int i = 0; i < 3 && !missed; i++)
				{
					float o = i == 0 ? origin.x : i == 1 ? origin.y : origin.z, v = i == 0 ? d.x : i == 1 ? d.y : d.z;
					float lo = i == 0 ? b.min.x : i == 1 ? b.min.y : b.min.z, hi = i == 0 ? b.max.x : i == 1 ? b.max.y : b.max.z;
					if (Math.Abs(v) < 1e-7f) { missed = o < lo || o > hi; continue; }
					float t1 = (lo - o) / v, t2 = (hi - o) / v;
					if (t1 > t2) (t1, t2) = (t2, t1);
					if (t1 > near)
					{
						near = t1;
						normal = Vector3.zero;
						if (i == 0) normal.x = -Math.Sign(v); else if (i == 1) normal.y = -Math.Sign(v); else normal.z = -Math.Sign(v);
					}
					far = Math.Min(far, t2);
					missed = near > far;
				}
				// A ray that starts inside a collider does not hit it, as in Unity.
				if (missed || normal == Vector3.zero || near >= hitInfo.distance) continue;
				hitInfo = new RaycastHit { point = origin + d * near, normal = normal, distance = near, collider = c };
				hit = true;
			}
			return hit;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius) => Colliders().Where(c =>
		{
			Bounds b = c.bounds;
			Vector3 p = new Vector3(Mathf.Clamp(position.x, b.min.x, b.max.x), Mathf.Clamp(position.y, b.min.y, b.max.y), Mathf.Clamp(position.z, b.min.z, b.max.z));
			return (p - position).magnitude <= radius;
		}).ToArray();

		internal static void Step(float dt)
		{
			foreach (var body in Host.Live().SelectMany(g => g.components).OfType<Rigidbody>().Where(r => !r.isKinematic))
			{
				if (body.useGravity) body.velocity += gravity * dt;
				body.transform.position += body.velocity * dt;
			}
			var colliders = Colliders().Select(c => (collider: c, body: c.Body, bounds: c.bounds)).ToList();
			var now = new HashSet<(Collider, Collider)>();
			var entered = new List<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i].collider, b = colliders[j].collider;
					Component ba = colliders[i].body, bb = colliders[j].body;
					if ((ba is null && bb is null) || (!(ba is null) && ReferenceEquals(ba, bb)) || !colliders[i].bounds.Intersects(colliders[j].bounds)) continue;
					now.Add((a, b));
					if (!touching.Contains((a, b))) entered.Add((a, b));
				}
			touching = now;
			// A kinematic body or a CharacterController meeting a plain collider still gets
			// OnCollisionEnter here, while Unity sends no collision message for either, and Step
			// never sends Stay or Exit messages.
			foreach (var (a, b) in entered)
			{
				if (!a.Live || !b.Live) continue;
				if (a.isTrigger || b.isTrigger)
				{
					a.gameObject.SendMessage("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
					if (a.Live && b.Live) b.gameObject.SendMessage("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
					continue;
				}
				Collision ab = Hit(a, b), ba2 = Hit(b, a);
				a.gameObject.SendMessage("OnCollisionEnter", ab, SendMessageOptions.DontRequireReceiver);
				if (b.Live) b.gameObject.SendMessage("OnCollisionEnter", ba2, SendMessageOptions.DontRequireReceiver);
			}
		}

		// What self sees of other: the contact at the middle of the overlap, its normal pointing out
		// of other along the axis of least overlap.
		static Collision Hit(Collider self, Collider other)
		{
			Bounds s = self.bounds, o = other.bounds;
			Vector3 lo = new Vector3(Math.Max(s.min.x, o.min.x), Math.Max(s.min.y, o.min.y), Math.Max(s.min.z, o.min.z));
			Vector3 hi = new Vector3(Math.Min(s.max.x, o.max.x), Math.Min(s.max.y, o.max.y), Math.Min(s.max.z, o.max.z));
			Vector3 depth = hi - lo, dir = s.center - o.center, normal;
			if (depth.x <= depth.y && depth.x <= depth.z) normal = new Vector3(dir.x < 0 ? -1 : 1, 0, 0);
			else if (depth.y <= depth.z) normal = new Vector3(0, dir.y < 0 ? -1 : 1, 0);
			else normal = new Vector3(0, 0, dir.z < 0 ? -1 : 1);
			Vector3 Velocity(Collider c) => c.Body is Rigidbody r ? r.velocity : Vector3.zero;
			return new Collision
			{
				collider = other,
				transform = (other.Body as Rigidbody)?.transform ?? other.transform,
				relativeVelocity = Velocity(self) - Velocity(other),
				contacts = new[] { new ContactPoint { point = (lo + hi) * 0.5f, normal = normal } }
			};
		}
	}
}
