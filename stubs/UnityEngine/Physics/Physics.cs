// Stand-in for UnityEngine's Physics, Ray, RaycastHit, Collision, LayerMask and QueryTriggerInteraction (Unity is not
// available here): queries against the enabled colliders of active objects by layer mask, and a small world stepped
// each frame: bodies fall with gravity, move by their velocity, come to rest on the top of what is below them (with
// friction while resting), and OnCollisionEnter goes to both sides when two solid colliders start to touch.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector3 GetPoint(float distance) => origin + direction * distance;
	}

	public struct RaycastHit
	{
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
		public Collider collider { get; internal set; }
	}

	public class Collision
	{
		internal Collision(Collider other) { collider = other; }
		public Collider collider { get; }
		public Rigidbody rigidbody => collider.attachedRigidbody;
		/// <summary>The other body's object, or the other collider's when it has no body, as in Unity.</summary>
		public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : collider.gameObject;
	}

	public struct LayerMask
	{
		static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
		public static int NameToLayer(string layerName) => System.Array.IndexOf(builtIn, layerName);
	}

	public static class Physics
	{
		const int DefaultRaycastLayers = ~(1 << 2);
		static readonly Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		const float Skin = 0.01f, StepUp = 0.25f, Friction = 0.6f;
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		static IEnumerable<Collider> colliders(int layerMask, QueryTriggerInteraction q) =>
			Object.FindObjectsOfType<Collider>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0
				&& !(c.isTrigger && q == QueryTriggerInteraction.Ignore));

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity,
			int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			hitInfo = default;
			float best = maxDistance;
			foreach (var c in colliders(layerMask, queryTriggerInteraction))
				if (c.WorldShape().Raycast(ray, out var d) && d <= best)
				{
					best = d;
					hitInfo = new RaycastHit { point = ray.GetPoint(d), distance = d, collider = c };
				}
			return hitInfo.collider != null;
		}

		static IEnumerable<Collider> overlap(Shape s, int layerMask, QueryTriggerInteraction q) =>
			colliders(layerMask, q).Where(c => Shape.Touch(s, c.WorldShape(), 0f));

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1,
			QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal) =>
			overlap(Shape.Round(position, position, radius), layerMask, queryTriggerInteraction).ToArray();

		public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers,
			QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal) =>
			overlap(Shape.Round(position, position, radius), layerMask, queryTriggerInteraction).Any();

		public static bool CheckCapsule(Vector3 start, Vector3 end, float radius, int layerMask = DefaultRaycastLayers,
			QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal) =>
			overlap(Shape.Round(start, end, radius), layerMask, queryTriggerInteraction).Any();

		/// <summary>A rotated box is tested as the axis-aligned bounds of its corners.</summary>
		public static bool CheckBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask = DefaultRaycastLayers,
			QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			Vector3 min = center, max = center;
			for (int i = 0; i < 8; i++)
			{
				var p = center + orientation * Vector3.Scale(halfExtents, new Vector3((i & 1) * 2 - 1, (i & 2) - 1, (i & 4) / 2 - 1));
				min = Vector3.Min(min, p); max = Vector3.Max(max, p);
			}
			return overlap(Shape.Box(min, max), layerMask, queryTriggerInteraction).Any();
		}

		/// <summary>One frame of the world; hooked to Engine.BeforeUpdate by Rigidbody.</summary>
		internal static void Step()
		{
			float dt = Time.deltaTime;
			var solid = Object.FindObjectsOfType<Collider>().Where(c => c.enabled && !c.isTrigger)
				.Select(c => (col: c, body: c.attachedRigidbody)).ToList();
			var shapes = solid.Select(s => s.col.WorldShape()).ToArray();
			foreach (var body in Object.FindObjectsOfType<Rigidbody>())
			{
				if (body.isKinematic) continue;
				if (body.useGravity) body.velocity += gravity * dt;
				var v = body.velocity;
				var d = v * dt;
				var mine = Enumerable.Range(0, solid.Count).Where(i => solid[i].body == body).ToList();
				if (v.y < 0f && mine.Count > 0)
				{
					// Rest on the highest top below the body that it reaches this frame and stands over.
					float bottom = mine.Min(i => shapes[i].min.y), rest = float.NegativeInfinity;
					for (int j = 0; j < solid.Count; j++)
					{
						if (solid[j].body == body) continue;
						var t = shapes[j];
						float need = t.max.y - bottom;
						if (need > StepUp || need < d.y - Skin || need <= rest) continue;
						var shift = new Vector3(d.x, need - Skin * 0.5f, d.z);
						if (mine.Any(i => Shape.Touch(shapes[i].Moved(shift), t, Skin))) rest = need;
					}
					if (rest > float.NegativeInfinity)
					{
						d.y = rest;
						// Friction slows the sliding of a resting body.
						var h = new Vector3(v.x, 0f, v.z);
						float slow = Friction * -gravity.y * dt;
						body.velocity = h.magnitude > slow ? h - h.normalized * slow : Vector3.zero;
					}
				}
				if (d == Vector3.zero) continue;
				body.position += d;
				foreach (var i in mine) shapes[i] = shapes[i].Moved(d);
			}
			contacts(solid, shapes);
		}

		/// <summary>Finds the solid pairs touching now, with at least one moving body; new ones get OnCollisionEnter.</summary>
		static void contacts(List<(Collider col, Rigidbody body)> solid, Shape[] shapes)
		{
			var now = new HashSet<(Collider, Collider)>();
			var entered = new List<(Collider, Collider)>();
			for (int i = 0; i < solid.Count; i++)
				for (int j = i + 1; j < solid.Count; j++)
				{
					Rigidbody a = solid[i].body, b = solid[j].body;
					if (a == b || !(moving(a) || moving(b)) || !Shape.Touch(shapes[i], shapes[j], Skin)) continue;
					Collider ci = solid[i].col, cj = solid[j].col;
					var pair = ci.GetInstanceID() < cj.GetInstanceID() ? (ci, cj) : (cj, ci);
					now.Add(pair);
					if (!touching.Contains(pair)) entered.Add(pair);
				}
			touching = now;
			foreach (var (a, b) in entered)
			{
				if (a == null || b == null || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) continue;
				send(a, b);
				send(b, a);
			}
		}

		static bool moving(Rigidbody b) => b != null && !b.isKinematic;

		static void send(Collider self, Collider other)
		{
			var collision = new Collision(other);
			var body = self.attachedRigidbody;
			var targets = body != null && body.gameObject != self.gameObject ? new[] { self.gameObject, body.gameObject } : new[] { self.gameObject };
			foreach (var go in targets)
				foreach (var mb in go.GetComponents<MonoBehaviour>())
					Engine.SendMessageToComponent(mb, "OnCollisionEnter", collision);
		}
	}
}
