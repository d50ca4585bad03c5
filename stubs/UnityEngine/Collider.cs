// Stand-in for Unity's Collider, BoxCollider, SphereCollider, CapsuleCollider and Bounds: shapes in world space
// (the transform's position, rotation and scale) that Physics.Raycast hits.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		// The world-space box around the collider.
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		// Distance along the ray (unit direction) to the first hit, or -1 (no hit, or the ray starts inside).
		internal virtual float Intersect(Ray ray) { return -1f; }

		internal static float SphereHit(Vector3 o, Vector3 d, Vector3 center, float r)
		{
			Vector3 oc = o - center;
			float b = Vector3.Dot(oc, d), c = Vector3.Dot(oc, oc) - r * r;
			if (c <= 0f)
				return -1f;
			float disc = b * b - c;
			if (b > 0f || disc < 0f)
				return -1f;
			return -b - (float)Math.Sqrt(disc);
		}

		internal static float MaxAbs(float a, float b) { return Math.Max(Math.Abs(a), Math.Abs(b)); }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;

		void World(out Vector3 c, out float r)
		{
			Vector3 s = transform.lossyScale;
			c = transform.TransformPoint(center);
			r = radius * MaxAbs(MaxAbs(s.x, s.y), s.z);
		}
		/// <summary>
		/// This, like the capsule and box bounds below, is computed even when the collider is
		/// disabled or its object inactive; Unity returns an empty box in that case.
		/// </summary>
		public override Bounds bounds
		{
			get
			{
				Vector3 c;
				float r;
				World(out c, out r);
				return new Bounds(c, Vector3.one * (2f * r));
			}
		}
		internal override float Intersect(Ray ray)
		{
			Vector3 c;
			float r;
			World(out c, out r);
			return SphereHit(ray.origin, ray.direction, c, r);
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		// The axis: 0 = x, 1 = y, 2 = z.
		public int direction { get; set; } = 1;

		// The segment between the centres of the two end spheres, and the radius, in world space.
		void World(out Vector3 a, out Vector3 b, out float r)
		{
			Vector3 s = transform.lossyScale;
			float[] scale = { Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z) };
			Vector3 axis = direction == 0 ? Vector3.right : direction == 2 ? Vector3.forward : Vector3.up;
			r = radius * Math.Max(scale[(direction + 1) % 3], scale[(direction + 2) % 3]);
			float half = Math.Max(height * scale[direction] / 2f - r, 0f);
			Vector3 c = transform.TransformPoint(center), w = transform.rotation * axis;
			a = c - w * half;
			b = c + w * half;
		}
		public override Bounds bounds
		{
			get
			{
				Vector3 a, b;
				float r;
				World(out a, out b, out r);
				Vector3 size = new Vector3(Math.Abs(a.x - b.x), Math.Abs(a.y - b.y), Math.Abs(a.z - b.z)) + Vector3.one * (2f * r);
				return new Bounds((a + b) * 0.5f, size);
			}
		}
		internal override float Intersect(Ray ray)
		{
			Vector3 a, b, o = ray.origin, d = ray.direction;
			float r;
			World(out a, out b, out r);
			Vector3 ba = b - a, oa = o - a;
			float baba = Vector3.Dot(ba, ba), bard = Vector3.Dot(ba, d), baoa = Vector3.Dot(ba, oa);
			float along = baba > 0f ? Mathf.Clamp01(baoa / baba) : 0f;
			if ((a + ba * along - o).sqrMagnitude <= r * r)
				return -1f;
			float best = -1f;
			float k2 = baba - bard * bard, k1 = baba * Vector3.Dot(oa, d) - baoa * bard, k0 = baba * Vector3.Dot(oa, oa) - baoa * baoa - r * r * baba;
			if (k2 > 1e-9f)
			{
				float h = k1 * k1 - k2 * k0;
				if (h >= 0f)
				{
					float t = (-k1 - (float)Math.Sqrt(h)) / k2, y = baoa + t * bard;
					if (t >= 0f && y > 0f && y < baba)
						best = t;
				}
			}
			foreach (Vector3 end in new[] { a, b })
			{
				float t = SphereHit(o, d, end, r);
				if (t >= 0f && (best < 0f || t < best))
					best = t;
			}
			return best;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				Vector3 min = Vector3.one * float.MaxValue, max = Vector3.one * float.MinValue;
				for (int i = 0; i < 8; i++)
				{
					Vector3 corner = transform.TransformPoint(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1)));
					min = new Vector3(Math.Min(min.x, corner.x), Math.Min(min.y, corner.y), Math.Min(min.z, corner.z));
					max = new Vector3(Math.Max(max.x, corner.x), Math.Max(max.y, corner.y), Math.Max(max.z, corner.z));
				}
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}

		// Slab test in the box's local space, where the ray keeps its parameter (the transform is affine).
		internal override float Intersect(Ray ray)
		{
			Vector3 o = transform.InverseTransformPoint(ray.origin) - center;
			Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - center - o;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, hs = { Math.Abs(size.x) / 2f, Math.Abs(size.y) / 2f, Math.Abs(size.z) / 2f };
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(ds[i]) < 1e-9f)
				{
					if (Math.Abs(os[i]) > hs[i])
						return -1f;
					continue;
				}
				float t1 = (-hs[i] - os[i]) / ds[i], t2 = (hs[i] - os[i]) / ds[i];
				tmin = Math.Max(tmin, Math.Min(t1, t2));
				tmax = Math.Min(tmax, Math.Max(t1, t2));
			}
			return tmin > tmax || tmin < 0f ? -1f : tmin;
		}
	}

	public struct Bounds
	{
		public Bounds(Vector3 center, Vector3 size)
		{
			this.center = center;
			this.size = size;
		}
		public Vector3 center { get; set; }
		public Vector3 size { get; set; }
		public Vector3 extents { get { return size * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
	}
}
