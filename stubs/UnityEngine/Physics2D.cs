// Stand-in for UnityEngine.Ray, RaycastHit2D, Collider2D, BoxCollider2D and Physics2D (Unity engine API): point queries on 2D colliders.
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
		public Transform transform => collider ? collider.transform : null;
		public static implicit operator bool(RaycastHit2D hit) => hit.collider;
	}

	public abstract class Collider2D : Behaviour
	{
		internal abstract bool OverlapPoint(Vector2 point);
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = new Vector2(1f, 1f);
		internal override bool OverlapPoint(Vector2 point)
		{
			Vector3 p = transform.position, s = transform.lossyScale;
			return System.Math.Abs(point.x - p.x) <= System.Math.Abs(size.x * s.x) / 2f && System.Math.Abs(point.y - p.y) <= System.Math.Abs(size.y * s.y) / 2f;
		}
	}

	public static class Physics2D
	{
		/// <summary>
		/// The direction is ignored: only colliders containing the origin count, and the one whose
		/// Renderer has the highest sortingOrder wins, unlike Unity, which casts along the
		/// direction and picks by distance.
		/// </summary>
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
			return new RaycastHit2D { collider = best };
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
