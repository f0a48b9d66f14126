// Stand-in for UnityEngine.Ray, RaycastHit2D, Collider2D, BoxCollider2D, CircleCollider2D and Physics2D (Unity engine API): point queries on 2D colliders.
namespace UnityEngine
{
	public struct Ray
	{
		public Vector3 origin { get; set; }
		public Vector3 direction { get; set; }
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Vector2 point { get; internal set; }
		public Transform transform => collider ? collider.transform : null;
		public static implicit operator bool(RaycastHit2D hit) => hit.collider;
	}

	public abstract class Collider2D : Behaviour
	{
		public Vector2 offset { get; set; }

		internal Vector2 Scale()
		{
			float x = 1f, y = 1f;
			for (Transform t = transform; t != null; t = t.parent)
			{
				Vector3 s = t.localScale;
				x *= s.x == 0f ? 1f : s.x;
				y *= s.y == 0f ? 1f : s.y;
			}
			return new Vector2(x, y);
		}

		// Point relative to the collider's centre, in unscaled collider units.
		internal Vector2 Local(Vector2 point, out Vector2 scale)
		{
			scale = Scale();
			Vector3 p = transform.position;
			return new Vector2((point.x - p.x) / scale.x - offset.x, (point.y - p.y) / scale.y - offset.y);
		}

		public abstract bool OverlapPoint(Vector2 point);
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = new Vector2(1f, 1f);
		public override bool OverlapPoint(Vector2 point)
		{
			Vector2 d = Local(point, out _);
			return System.Math.Abs(d.x) <= size.x / 2f && System.Math.Abs(d.y) <= size.y / 2f;
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;
		public override bool OverlapPoint(Vector2 point)
		{
			Vector2 d = Local(point, out Vector2 s);
			float r = radius * System.Math.Max(System.Math.Abs(s.x), System.Math.Abs(s.y));
			float x = d.x * s.x, y = d.y * s.y;
			return x * x + y * y <= r * r;
		}
	}

	public static class Physics2D
	{
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			Collider2D best = null;
			int bestSort = 0;
			// FindObjectsOfType lists active components in creation order, so a later one wins a tie.
			foreach (var c in Object.FindObjectsOfType<Collider2D>())
			{
				if (!c.enabled || !c.OverlapPoint(origin)) continue;
				var r = c.GetComponent<Renderer>();
				int sort = r != null ? r.sortingOrder : 0;
				if (best == null || sort >= bestSort) { best = c; bestSort = sort; }
			}
			return new RaycastHit2D { collider = best, point = best != null ? origin : Vector2.zero };
		}

		internal static Collider2D HitAt(Vector3 screenPos)
		{
			Camera cam = Camera.main;
			if (cam == null) return null;
			Vector3 w = cam.ScreenToWorldPoint(screenPos);
			return Raycast(new Vector2(w.x, w.y), Vector2.zero).collider;
		}
	}
}
