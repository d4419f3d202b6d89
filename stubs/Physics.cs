// Stand-in for the Unity engine (UnityEngine): transforms, the camera, colliders, rays, contacts
// and rigidbodies. No gravity and no collision response: bodies move by their velocity alone.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Transform parent { get => parentTransform; set => SetParent(value, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			parentTransform?.children.Remove(this);
			parentTransform = p;
			p?.children.Add(this);
			if (worldPositionStays) { position = pos; rotation = rot; }
		}
		internal Transform root => parentTransform is null ? this : parentTransform.root;
		internal Vector3 lossyScale => parentTransform is null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

		public Vector3 position
		{
			// Read from a destroyed object, it throws, as in Unity.
			get => destroyed ? throw new MissingReferenceException() : parentTransform is null ? localPosition : parentTransform.TransformPoint(localPosition);
			// Only this getter checks for destruction: setting position, or reading or setting
			// rotation, on a destroyed object goes through without error here, while Unity throws
			// MissingReferenceException for each of them.
			set => localPosition = parentTransform is null ? value : parentTransform.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => parentTransform is null ? localRotation : parentTransform.rotation * localRotation;
			set => localRotation = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
		public Vector3 forward => rotation * Vector3.forward;

		public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
		public Vector3 TransformDirection(float x, float y, float z) => TransformDirection(new Vector3(x, y, z));
		internal Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
			return new Vector3(local.x / s.x, local.y / s.y, local.z / s.z);
		}
		public void Rotate(float x, float y, float z, Space relativeTo = Space.Self)
		{
			Quaternion q = Quaternion.Euler(x, y, z);
			if (relativeTo == Space.Self) localRotation *= q;
			else rotation = q * rotation;
		}
		public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);
		public bool IsChildOf(Transform p)
		{
			for (Transform t = this; !(t is null); t = t.parentTransform)
				if (t == p) return true;
			return false;
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public Color backgroundColor;
		public static Camera main => Engine.All<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");

		// A perspective view over Screen.width x Screen.height, the screen's origin at its bottom left.
		float Tan => MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2);
		float Aspect => (float)Screen.width / Screen.height;
		public Ray ScreenPointToRay(Vector3 p) => new Ray(transform.position, transform.rotation *
			new Vector3((2 * p.x / Screen.width - 1) * Tan * Aspect, (2 * p.y / Screen.height - 1) * Tan, 1));
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3((l.x / (l.z * Tan * Aspect) + 1) / 2 * Screen.width, (l.y / (l.z * Tan) + 1) / 2 * Screen.height, l.z);
		}
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask mask) => mask.value;
		public static implicit operator LayerMask(int value) => new LayerMask { value = value };
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Vector2 textureCoord;
		/// <summary>
		/// With no collider, as on a default or missed hit, both of these properties throw
		/// NullReferenceException here; Unity returns null for them.
		/// </summary>
		public Rigidbody rigidbody => collider.attachedRigidbody;
		public Transform transform => rigidbody ? rigidbody.transform : collider.transform;
	}

	/// <summary>
	/// Empty here; Unity's Collision carries the other collider, the contact points and the
	/// relative velocity.
	/// </summary>
	public class Collision { }

	/// <summary>
	/// Every collider is held as a box with rounded edges in the world: centre, axes, half extents
	/// along them and a radius. A box has no radius; a sphere has no extents; a capsule has a
	/// half-length along its up axis.
	/// </summary>
	public abstract class Collider : Behaviour
	{
		public bool isTrigger;
		public Vector3 center;
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t; t = t.parent)
					if (t.GetComponent<Rigidbody>() is Rigidbody r && r) return r;
				return null;
			}
		}

		internal abstract void Shape(Vector3 scale, out Vector3 half, out float radius);
		internal (Vector3 c, Vector3[] axes, Vector3 half, float radius) World()
		{
			Vector3 s = transform.lossyScale;
			Shape(new Vector3(MathF.Abs(s.x), MathF.Abs(s.y), MathF.Abs(s.z)), out Vector3 half, out float radius);
			Quaternion q = transform.rotation;
			return (transform.TransformPoint(center), new[] { q * Vector3.right, q * Vector3.up, q * Vector3.forward }, half, radius);
		}

		// Distance along a unit direction to the surface, or -1 for a miss or an origin inside.
		internal float Cast(Vector3 o, Vector3 d, out Vector3 normal, out Vector2 uv)
		{
			var (c, axes, h, r) = World();
			normal = default;
			uv = default;
			if (r == 0)
			{
				Vector3 lo = o - c;
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				int face = 0;
				for (int i = 0; i < 3; i++)
				{
					float p = Vector3.Dot(axes[i], lo), q = Vector3.Dot(axes[i], d);
					if (MathF.Abs(q) < 1e-9f) { if (MathF.Abs(p) > h[i]) return -1; continue; }
					float t1 = (-h[i] - p) / q, t2 = (h[i] - p) / q;
					if (t1 > t2) (t1, t2) = (t2, t1);
					if (t1 > near) { near = t1; face = i; }
					far = MathF.Min(far, t2);
				}
				if (near > far || near < 0) return -1;
				normal = axes[face] * -MathF.Sign(Vector3.Dot(axes[face], d));
				Vector3 hp = lo + d * near;
				int u = face == 0 ? 2 : 0, v = face == 1 ? 2 : 1;
				uv = new Vector2((Vector3.Dot(axes[u], hp) + h[u]) / (2 * h[u]), (Vector3.Dot(axes[v], hp) + h[v]) / (2 * h[v]));
				return near;
			}
			Vector3 a = c - axes[1] * h.y, b = c + axes[1] * h.y;
			Vector3 Closest(Vector3 p) => a + axes[1] * Mathf.Clamp(Vector3.Dot(p - a, axes[1]), 0, 2 * h.y);
			if ((o - Closest(o)).magnitude < r) return -1;
			float best = float.PositiveInfinity;
			foreach (Vector3 end in new[] { a, b })
			{
				Vector3 oc = o - end;
				float k = Vector3.Dot(oc, d), disc = k * k - oc.sqrMagnitude + r * r;
				if (disc >= 0 && -k - MathF.Sqrt(disc) >= 0) best = MathF.Min(best, -k - MathF.Sqrt(disc));
			}
			if (h.y > 0)
			{
				Vector3 oa = o - a, dp = d - axes[1] * Vector3.Dot(d, axes[1]), op = oa - axes[1] * Vector3.Dot(oa, axes[1]);
				float A = dp.sqrMagnitude, B = Vector3.Dot(dp, op), disc = B * B - A * (op.sqrMagnitude - r * r);
				if (A > 1e-9f && disc >= 0)
				{
					float t = (-B - MathF.Sqrt(disc)) / A, y = Vector3.Dot(oa + d * t, axes[1]);
					if (t >= 0 && y >= 0 && y <= 2 * h.y) best = MathF.Min(best, t);
				}
			}
			if (float.IsPositiveInfinity(best)) return -1;
			normal = (o + d * best - Closest(o + d * best)).normalized;
			return best;
		}

		// Separating axes between two rounded boxes: their own axes, their cross products and the
		// line between their centres.
		internal bool Touches(Collider other)
		{
			var A = World();
			var B = other.World();
			Vector3 between = B.c - A.c;
			IEnumerable<Vector3> candidates = A.axes.Concat(B.axes).Append(between)
				.Concat(A.axes.SelectMany(x => B.axes.Select(y => Vector3.Cross(x, y))));
			float Reach((Vector3 c, Vector3[] axes, Vector3 half, float radius) s, Vector3 n) =>
				s.radius + Enumerable.Range(0, 3).Sum(i => s.half[i] * MathF.Abs(Vector3.Dot(s.axes[i], n)));
			foreach (Vector3 axis in candidates)
			{
				if (axis.sqrMagnitude < 1e-8f) continue;
				Vector3 n = axis.normalized;
				if (MathF.Abs(Vector3.Dot(between, n)) > Reach(A, n) + Reach(B, n)) return false;
			}
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override void Shape(Vector3 s, out Vector3 half, out float radius) { half = Vector3.Scale(size, s) / 2; radius = 0; }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal override void Shape(Vector3 s, out Vector3 half, out float r) { half = Vector3.zero; r = radius * MathF.Max(s.x, MathF.Max(s.y, s.z)); }
	}

	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f, height = 2;
		internal override void Shape(Vector3 s, out Vector3 half, out float r)
		{
			r = radius * MathF.Max(s.x, s.z);
			half = new Vector3(0, MathF.Max(0, height * s.y / 2 - r), 0);
		}
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public float mass = 1;
		public Vector3 velocity, angularVelocity;
		// A force changes the velocity by force / mass over one fixed step.
		public void AddForce(Vector3 force) => velocity += force / mass * Time.fixedDeltaTime;
		/// <summary>
		/// Torque is divided by mass here; Unity divides it by the body's inertia tensor, so spin
		/// rates differ from Unity's for the same torque.
		/// </summary>
		public void AddTorque(Vector3 torque) => angularVelocity += torque / mass * Time.fixedDeltaTime;
		public void AddRelativeTorque(float x, float y, float z) => AddTorque(transform.rotation * new Vector3(x, y, z));
		public void AddForceAtPosition(Vector3 force, Vector3 position)
		{
			AddForce(force);
			AddTorque(Vector3.Cross(position - transform.position, force));
		}
	}

	public static class Physics
	{
		// Every layer but Ignore Raycast, as in Unity.
		const int DefaultRaycastLayers = ~4;
		internal static readonly List<(Collider, Collider)> contacts = new List<(Collider, Collider)>();

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
			Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
			Raycast(origin, direction, out _, maxDistance, layerMask);
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = default;
			Vector3 d = direction.normalized;
			if (d == Vector3.zero) return false;
			// On a miss the caller gets this distance of positive infinity and a null collider;
			// Unity leaves hitInfo at its default, with distance 0.
			hitInfo.distance = float.PositiveInfinity;
			foreach (Collider c in Engine.All<Collider>())
			{
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float t = c.Cast(origin, d, out Vector3 normal, out Vector2 uv);
				if (t >= 0 && t <= maxDistance && t < hitInfo.distance)
					hitInfo = new RaycastHit { point = origin + d * t, normal = normal, distance = t, collider = c, textureCoord = uv };
			}
			return hitInfo.collider;
		}
		public static bool Linecast(Vector3 start, Vector3 end, int layerMask) => Linecast(start, end, out _, layerMask);
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask) =>
			Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask);

		// One fixed step: bodies move, then colliders that start to touch get their messages.
		internal static void Step(float dt)
		{
			// Only the position follows velocity; angularVelocity is never applied, so bodies
			// never turn here, while Unity rotates them by it each step.
			foreach (Rigidbody body in Engine.All<Rigidbody>())
				if (!body.isKinematic) body.transform.position += body.velocity * dt;
			List<Collider> all = Engine.All<Collider>().Where(c => c.enabled).ToList();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if (a.gameObject == b.gameObject || (!a.attachedRigidbody && !b.attachedRigidbody)) continue;
					bool touching = a.Touches(b), was = contacts.Contains((a, b));
					// Pairs that stop touching are dropped without a message: no OnCollisionExit,
					// OnTriggerExit or Stay messages are sent here, unlike Unity, which sends all
					// of them.
					if (!touching) contacts.Remove((a, b));
					if (!touching || was) continue;
					contacts.Add((a, b));
					bool trigger = a.isTrigger || b.isTrigger;
					Engine.Message(a.gameObject, trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? b : new Collision());
					Engine.Message(b.gameObject, trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? a : new Collision());
				}
		}
	}
}
