// Stand-in for Unity's Camera (orthographic) and Physics raycasts against sphere, capsule and box colliders; no simulation.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public class Collision
	{
		public GameObject gameObject;
		public ContactPoint[] contacts;
	}

	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 384f;

		public static Camera main
		{
			get
			{
				foreach (GameObject g in UnityHost.objects)
				{
					Camera c = g.GetComponent<Camera>();
					if (c != null && c.enabled && g.tag == "MainCamera" && !g.prefab && g.activeInHierarchy) return c;
				}
				return null;
			}
		}

		float UnitsPerPixel { get { return orthographicSize * 2f / Screen.height; } }

		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 c = transform.position;
			// Always casts straight along world +Z from the camera's own depth, ignoring its
			// rotation, the orthographic flag and the near clip plane, whereas Unity turns the ray
			// with the camera and starts an orthographic ray on the near plane.
			return new Ray(new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z), Vector3.forward);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
		}
	}

	public static class Physics
	{
		static readonly HashSet<int> ignored = new HashSet<int>();

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
			// The pair is only stored, as min × 32 + max; no raycast here reads the set, whereas
			// Unity's IgnoreLayerCollision stops collisions between the two layers.
			int key = Mathf.Min(layer1, layer2) * 32 + Mathf.Max(layer1, layer2);
			if (ignore) ignored.Add(key); else ignored.Remove(key);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity); }

		/// <summary>
		/// No layer mask is checked, so a collider on the Ignore Raycast layer is hit here, unlike
		/// Unity's default mask.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit { distance = Mathf.Infinity };
			foreach (GameObject g in UnityHost.objects)
			{
				if (g.destroyed || g.prefab || !g.activeInHierarchy) continue;
				foreach (Component c in g.components)
				{
					Collider col = c as Collider;
					float t;
					if (col == null || !col.enabled || c.destroyed || !col.Hit(ray, out t) || t > maxDistance || t >= hitInfo.distance) continue;
					hitInfo = new RaycastHit { collider = col, distance = t, point = ray.origin + ray.direction * t };
				}
			}
			return hitInfo.collider != null;
		}
	}

	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 center;

		// The distance along the ray to where it enters the collider; false when it misses or starts inside.
		internal abstract bool Hit(Ray ray, out float distance);

		protected static bool HitSphere(Ray ray, Vector3 c, float r, out float distance)
		{
			Vector3 w = ray.origin - c;
			float b = Vector3.Dot(w, ray.direction), q = w.sqrMagnitude - r * r, disc = b * b - q;
			distance = -b - Mathf.Sqrt(Mathf.Max(disc, 0f));
			return q > 0f && disc >= 0f && distance >= 0f;
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		internal override bool Hit(Ray ray, out float distance)
		{
			Vector3 s = transform.lossyScale;
			float scale = Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			return HitSphere(ray, transform.TransformPoint(center), radius * scale, out distance);
		}
	}

	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;

		internal override bool Hit(Ray ray, out float distance)
		{
			Vector3 s = transform.lossyScale;
			float[] scale = { Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z) };
			float r = radius * Mathf.Max(scale[(direction + 1) % 3], scale[(direction + 2) % 3]);
			Vector3 axisLocal = direction == 0 ? Vector3.right : direction == 1 ? Vector3.up : Vector3.forward;
			Vector3 axis = (transform.rotation * axisLocal).normalized;
			float half = Mathf.Max(0f, height * scale[direction] / 2f - r);
			Vector3 c = transform.TransformPoint(center), a = c - axis * half;
			float along = Mathf.Clamp(Vector3.Dot(ray.origin - a, axis), 0f, 2f * half);
			distance = Mathf.Infinity;
			if ((ray.origin - (a + axis * along)).sqrMagnitude <= r * r) return false;
			float t;
			if (HitSphere(ray, a, r, out t)) distance = t;
			if (HitSphere(ray, a + axis * 2f * half, r, out t)) distance = Mathf.Min(distance, t);
			Vector3 w = ray.origin - a, wp = w - axis * Vector3.Dot(w, axis), dp = ray.direction - axis * Vector3.Dot(ray.direction, axis);
			float qa = dp.sqrMagnitude, qb = 2f * Vector3.Dot(wp, dp), qc = wp.sqrMagnitude - r * r, disc = qb * qb - 4f * qa * qc;
			if (qa > 1e-9f && disc >= 0f)
			{
				t = (-qb - Mathf.Sqrt(disc)) / (2f * qa);
				float h = Vector3.Dot(w + ray.direction * t, axis);
				if (t >= 0f && h >= 0f && h <= 2f * half) distance = Mathf.Min(distance, t);
			}
			return distance < Mathf.Infinity;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		internal override bool Hit(Ray ray, out float distance)
		{
			Vector3 o = transform.InverseTransformPoint(ray.origin) - center;
			Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - center - o;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			distance = 0f;
			for (int i = 0; i < 3; i++)
			{
				float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
				float half = (i == 0 ? size.x : i == 1 ? size.y : size.z) / 2f;
				if (Mathf.Abs(di) < 1e-9f)
				{
					if (oi < -half || oi > half) return false;
					continue;
				}
				float t1 = (-half - oi) / di, t2 = (half - oi) / di;
				near = Mathf.Max(near, Mathf.Min(t1, t2));
				far = Mathf.Min(far, Mathf.Max(t1, t2));
			}
			distance = near;
			return near <= far && near >= 0f;
		}
	}
}
