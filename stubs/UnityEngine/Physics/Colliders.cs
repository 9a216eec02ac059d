// Stand-in for UnityEngine's Collider, BoxCollider, SphereCollider, CapsuleCollider and Bounds (Unity is not available
// here): each collider gives its world shape from the transform's position, rotation and lossyScale; a box becomes the
// axis-aligned bounds of its rotated corners, a sphere or capsule the points within a radius of a segment.
namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 center, extents;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
	}

	public abstract class Collider : Component
	{
		[field: SerializeField] public bool enabled { get; set; } = true;
		[field: SerializeField] public bool isTrigger { get; set; }
		public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
		public Bounds bounds { get { var s = WorldShape(); return new Bounds((s.min + s.max) * 0.5f, s.max - s.min); } }
		internal abstract Shape WorldShape();
	}

	public class BoxCollider : Collider
	{
		[field: SerializeField] public Vector3 center { get; set; }
		[field: SerializeField] public Vector3 size { get; set; } = Vector3.one;

		internal override Shape WorldShape()
		{
			Vector3 min = Vector3.one * float.MaxValue, max = -min;
			for (int i = 0; i < 8; i++)
			{
				var p = transform.TransformPoint(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) * 2 - 1, (i & 2) - 1, (i & 4) / 2 - 1)));
				min = Vector3.Min(min, p); max = Vector3.Max(max, p);
			}
			return Shape.Box(min, max);
		}
	}

	public class SphereCollider : Collider
	{
		[field: SerializeField] public Vector3 center { get; set; }
		[field: SerializeField] public float radius { get; set; } = 0.5f;

		internal override Shape WorldShape()
		{
			var s = transform.lossyScale;
			var c = transform.TransformPoint(center);
			return Shape.Round(c, c, radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
		}
	}

	public class CapsuleCollider : Collider
	{
		[field: SerializeField] public Vector3 center { get; set; }
		[field: SerializeField] public float radius { get; set; } = 0.5f;
		[field: SerializeField] public float height { get; set; } = 2f;
		/// <summary>The axis of the capsule: 0 x, 1 y, 2 z.</summary>
		[field: SerializeField] public int direction { get; set; } = 1;

		internal override Shape WorldShape()
		{
			var s = transform.lossyScale;
			float along = Mathf.Abs(s[direction]), across = Mathf.Max(Mathf.Abs(s[(direction + 1) % 3]), Mathf.Abs(s[(direction + 2) % 3]));
			float r = radius * across, half = Mathf.Max(0f, height * along * 0.5f - r);
			var axis = Vector3.zero;
			axis[direction] = 1f;
			var d = transform.rotation * axis * half;
			var c = transform.TransformPoint(center);
			return Shape.Round(c - d, c + d, r);
		}
	}

	/// <summary>A world shape: an axis-aligned box, or the points within r of the segment a-b; min/max bound both.</summary>
	internal struct Shape
	{
		public bool round;
		public Vector3 min, max, a, b;
		public float r;

		public static Shape Box(Vector3 min, Vector3 max) => new Shape { min = min, max = max };
		public static Shape Round(Vector3 a, Vector3 b, float r) =>
			new Shape { round = true, a = a, b = b, r = r, min = Vector3.Min(a, b) - Vector3.one * r, max = Vector3.Max(a, b) + Vector3.one * r };
		public Shape Moved(Vector3 d) => new Shape { round = round, min = min + d, max = max + d, a = a + d, b = b + d, r = r };

		static Vector3 onSegment(Vector3 a, Vector3 b, Vector3 p)
		{
			var ab = b - a;
			float len2 = ab.sqrMagnitude;
			return len2 < 1e-12f ? a : a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / len2);
		}

		/// <summary>Sample points along the segment, no farther apart than step.</summary>
		int steps(float step) => Mathf.Min(64, Mathf.CeilToInt((b - a).magnitude / Mathf.Max(step, 1e-4f)));

		/// <summary>True when the shapes overlap or are within skin of each other.</summary>
		public static bool Touch(Shape s, Shape t, float skin)
		{
			if (s.min.x > t.max.x + skin || t.min.x > s.max.x + skin || s.min.y > t.max.y + skin || t.min.y > s.max.y + skin
				|| s.min.z > t.max.z + skin || t.min.z > s.max.z + skin) return false;
			if (!s.round && !t.round) return true;
			if (!s.round) { var k = s; s = t; t = k; }
			float reach = s.r + (t.round ? t.r : 0f) + skin;
			int n = s.steps(reach * 0.25f);
			for (int i = 0; i <= n; i++)
			{
				var p = n == 0 ? s.a : Vector3.Lerp(s.a, s.b, (float)i / n);
				var q = t.round ? onSegment(t.a, t.b, p) : Vector3.Max(t.min, Vector3.Min(t.max, p));
				if ((p - q).sqrMagnitude <= reach * reach) return true;
			}
			return false;
		}

		/// <summary>Distance along the ray to where it enters the shape; a ray starting inside does not hit.</summary>
		public bool Raycast(Ray ray, out float dist)
		{
			Vector3 o = ray.origin, d = ray.direction;
			dist = float.PositiveInfinity;
			if (!round)
			{
				float t0 = float.NegativeInfinity, t1 = float.PositiveInfinity;
				for (int i = 0; i < 3; i++)
				{
					if (Mathf.Abs(d[i]) < 1e-8f) { if (o[i] < min[i] || o[i] > max[i]) return false; continue; }
					float ta = (min[i] - o[i]) / d[i], tb = (max[i] - o[i]) / d[i];
					t0 = Mathf.Max(t0, Mathf.Min(ta, tb)); t1 = Mathf.Min(t1, Mathf.Max(ta, tb));
				}
				if (t0 > t1 || t0 < 0f) return false;
				dist = t0;
				return true;
			}
			int n = steps(r * 0.5f);
			for (int i = 0; i <= n; i++)
			{
				var c = n == 0 ? a : Vector3.Lerp(a, b, (float)i / n);
				var oc = o - c;
				float bq = Vector3.Dot(oc, d), disc = bq * bq - (oc.sqrMagnitude - r * r);
				if (disc < 0f) continue;
				float t = -bq - Mathf.Sqrt(disc);
				if (t >= 0f && t < dist) dist = t;
			}
			return dist < float.PositiveInfinity;
		}
	}
}
