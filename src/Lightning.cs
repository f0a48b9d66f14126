using UnityEngine;

/// <summary>
/// A short bolt between two objects: a jagged line of bend + 1 segments that follows both ends
/// and is redrawn each frame until it is destroyed.
/// </summary>
public class Lightning : MonoBehaviour
{
	public Transform start;
	public Transform end;
	public Color color;
	public int bend;
	public float lifeTime = 0.4f;
	public Vector3[] points;

	public static Lightning CreateLightning(int bend, Transform start, Transform end, Color color)
	{
		GameObject go = new GameObject("Lightning");
		Lightning lightning = go.AddComponent<Lightning>();
		lightning.bend = bend < 0 ? 0 : bend;
		lightning.start = start;
		lightning.end = end;
		lightning.color = color;
		lightning.Build();
		Destroy(go, lightning.lifeTime);
		return lightning;
	}

	void Update()
	{
		Build();
	}

	/// <summary>
	/// Inner points lie on the straight line, pushed sideways by up to a quarter of a unit.
	/// </summary>
	void Build()
	{
		if (!start || !end)
		{
			return;
		}
		Vector3 a = start.position;
		Vector3 b = end.position;
		Vector3 d = b - a;
		Vector3 side = new Vector3(-d.y, d.x, 0).normalized;
		points = new Vector3[bend + 2];
		for (int i = 0; i < points.Length; i++)
		{
			float t = (float)i / (points.Length - 1);
			float offset = (i == 0 || i == points.Length - 1) ? 0 : Random.Range(-0.25f, 0.25f);
			points[i] = a + d * t + side * offset;
		}
		transform.position = a;
	}
}
