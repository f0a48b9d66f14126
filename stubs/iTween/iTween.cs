// Stand-in for iTween (tweening script), written from the game's calls: tweens run on the frame clock and send oncomplete when done.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInOutSine, easeInOutCubic }
	public enum LoopType { none }

	enum Kind { Move, Rotate, Scale, Punch }

	Kind kind;
	Hashtable args;
	bool started, done;
	float duration, elapsed, length;
	EaseType ease;
	Vector3 from, to;
	Vector3[] points;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i].ToString().ToLowerInvariant()] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) => Launch(target, Kind.Move, args);
	public static void RotateBy(GameObject target, Hashtable args) => Launch(target, Kind.Rotate, args);
	public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, Kind.Scale, args);
	public static void PunchRotation(GameObject target, Hashtable args) => Launch(target, Kind.Punch, args);

	// Draws the path in the editor's scene view; there is no scene view or renderer here.
	public static void DrawPath(Transform[] path) { }

	static void Launch(GameObject target, Kind kind, Hashtable args)
	{
		if (target == null) return;
		// A new tween of the same kind takes over from one still running on the object.
		foreach (iTween running in target.GetComponents<iTween>())
			if (running.kind == kind && !running.done) { running.done = true; Destroy(running); }
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		object e = args["easetype"];
		// Only three ease types exist here; any other name falls back to linear instead of the
		// curve iTween would use.
		tween.ease = e is EaseType et ? et : e != null && Enum.TryParse(e.ToString(), true, out EaseType parsed) ? parsed : EaseType.linear;
	}

	void Update()
	{
		if (done || args == null) return;
		if (!started)
		{
			Begin();
			started = true;
		}
		elapsed += Time.deltaTime;
		float t = duration <= 0f ? 1f : Mathf.Clamp01(elapsed / duration);
		Apply(t);
		if (t < 1f) return;
		done = true;
		Destroy(this);
		Complete();
	}

	void Begin()
	{
		switch (kind)
		{
			case Kind.Move:
				List<Vector3> list = new List<Vector3> { transform.position };
				if (args["path"] is Transform[] path)
				{
					foreach (Transform p in path)
						if (p != null) list.Add(p.position);
				}
				else list.Add(args["position"] is Vector3 v ? v : transform.position);
				points = list.ToArray();
				for (int i = 1; i < points.Length; i++) length += Vector3.Distance(points[i - 1], points[i]);
				break;
			case Kind.Rotate:
			case Kind.Punch:
				from = transform.localEulerAngles;
				to = new Vector3(Float("x", 0f), Float("y", 0f), Float("z", 0f));
				length = to.magnitude;
				break;
			case Kind.Scale:
				from = transform.localScale;
				to = args["scale"] is Vector3 scale ? scale : from;
				length = Vector3.Distance(from, to);
				break;
		}
		// Keys other than path, position, x, y, z, scale, speed, time, easetype, oncomplete and
		// oncompletetarget are ignored, so a delay or a loop set here starts at once and runs
		// once, unlike iTween.
		float speed = Float("speed", 0f);
		duration = speed > 0f ? length / speed : Float("time", 1f);
	}

	void Apply(float t)
	{
		float e = Ease(t);
		switch (kind)
		{
			case Kind.Move:
				transform.position = PointOnPath(e);
				break;
			case Kind.Rotate:
				// RotateBy counts in full turns.
				transform.localEulerAngles = from + to * (360f * e);
				break;
			case Kind.Scale:
				transform.localScale = Vector3.LerpUnclamped(from, to, e);
				break;
			case Kind.Punch:
				// A decaying swing that ends back at the start rotation.
				transform.localEulerAngles = from + to * (Mathf.Sin(t * Mathf.PI * 4f) * (1f - t));
				break;
		}
	}

	// The point a fraction e of the way along the path.
	Vector3 PointOnPath(float e)
	{
		float left = Mathf.Clamp01(e) * length;
		// Points are joined by straight segments walked by distance, whereas iTween passes a path
		// through a curved spline.
		for (int i = 1; i < points.Length; i++)
		{
			float seg = Vector3.Distance(points[i - 1], points[i]);
			if (left <= seg) return seg <= 0f ? points[i] : Vector3.Lerp(points[i - 1], points[i], left / seg);
			left -= seg;
		}
		return points[points.Length - 1];
	}

	float Ease(float t)
	{
		switch (ease)
		{
			case EaseType.easeInOutSine: return -0.5f * (Mathf.Cos(Mathf.PI * t) - 1f);
			case EaseType.easeInOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - Mathf.Pow(-2f * t + 2f, 3f) / 2f;
			default: return t;
		}
	}

	void Complete()
	{
		if (!(args["oncomplete"] is string message)) return;
		GameObject target = args["oncompletetarget"] is GameObject go ? go : gameObject;
		if (target != null) target.SendMessage(message, SendMessageOptions.DontRequireReceiver);
	}

	float Float(string key, float fallback)
	{
		object v = args[key];
		return v == null ? fallback : Convert.ToSingle(v, System.Globalization.CultureInfo.InvariantCulture);
	}
}
