// Stand-in for UnityEngine.Camera (Unity engine API): an orthographic camera mapping screen pixels to world units.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		float? aspectSet;
		public float orthographicSize { get; set; } = 6.4f;
		public float fieldOfView { get; set; } = 60f;
		public float aspect { get => aspectSet ?? (float)Screen.width / Screen.height; set => aspectSet = value; }

		/// <summary>
		/// Chosen by the name "Main Camera", else the first enabled camera; Unity chooses by the
		/// MainCamera tag and gives null if none has it.
		/// </summary>
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (var c in FindObjectsOfType<Camera>())
				{
					if (!c.enabled) continue;
					if (c.gameObject.name == "Main Camera") return c;
					if (first == null) first = c;
				}
				return first;
			}
		}

		float UnitsPerPixel => 2f * orthographicSize / Screen.height;

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			float k = UnitsPerPixel;
			return new Vector3(c.x + (position.x - Screen.width / 2f) * k, c.y + (position.y - Screen.height / 2f) * k, c.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			float k = UnitsPerPixel;
			return new Vector3((position.x - c.x) / k + Screen.width / 2f, (position.y - c.y) / k + Screen.height / 2f, position.z - c.z);
		}

		public Ray ScreenPointToRay(Vector3 pos) => new Ray(ScreenToWorldPoint(new Vector3(pos.x, pos.y, 0f)), new Vector3(0f, 0f, 1f));
	}
}
