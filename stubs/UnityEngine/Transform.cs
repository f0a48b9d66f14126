// Stand-in for UnityEngine.Transform and RectTransform (Unity engine API): hierarchy and placement, written from the game's calls.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();
		internal Vector3 localEuler;
		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent { get => _parent; set => SetParent(value, true); }
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		public Vector3 position
		{
			// A child's position adds the parent's world position without its rotation or scale,
			// unlike Unity, which applies both; eulerAngles and TransformPoint are simplified the
			// same way.
			get => _parent == null ? localPosition : _parent.position + localPosition;
			set => localPosition = _parent == null ? value : value - _parent.position;
		}
		public Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);
		public Vector3 localEulerAngles { get => Norm(localEuler); set => localEuler = value; }
		public Vector3 eulerAngles
		{
			get => Norm(_parent == null ? localEuler : _parent.eulerAngles + localEuler);
			set => localEuler = _parent == null ? value : value - _parent.eulerAngles;
		}
		/// <summary>
		/// Unity's rotation can also be read; here it can only be set.
		/// </summary>
		public Quaternion rotation { set => eulerAngles = value.eulerAngles; }
		public void Rotate(Vector3 eulers) => localEuler += eulers;
		public Vector3 TransformPoint(Vector3 position) => this.position + position;

		static float N(float a) { a %= 360f; return a < 0f ? a + 360f : a; }
		static Vector3 Norm(Vector3 e) => new Vector3(N(e.x), N(e.y), N(e.z));

		public Transform Find(string n)
		{
			Transform t = this;
			foreach (var part in n.Split('/'))
			{
				Transform hit = null;
				foreach (var ch in t.children) if (ch.gameObject._name == part) { hit = ch; break; }
				if (hit == null) return null;
				t = hit;
			}
			return t;
		}

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			Vector3 pos = position, euler = eulerAngles, scale = lossyScale;
			bool was = gameObject.activeInHierarchy;
			Link(parent);
			if (worldPositionStays)
			{
				position = pos;
				eulerAngles = euler;
				Vector3 ps = parent == null ? Vector3.one : parent.lossyScale;
				localScale = new Vector3(D(scale.x, ps.x), D(scale.y, ps.y), D(scale.z, ps.z));
			}
			bool now = gameObject.activeInHierarchy;
			if (was != now) { if (now) GameObject.Activate(gameObject); else GameObject.Deactivate(gameObject); }
		}
		static float D(float a, float b) => b == 0f ? a : a / b;

		internal void Link(Transform p)
		{
			if (_parent != null) _parent.children.Remove(this); else Host.roots.Remove(gameObject);
			_parent = p;
			if (p != null) p.children.Add(this); else Host.roots.Add(gameObject);
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition
		{
			get => new Vector2(localPosition.x, localPosition.y);
			set => localPosition = new Vector3(value.x, value.y, localPosition.z);
		}
	}
}
