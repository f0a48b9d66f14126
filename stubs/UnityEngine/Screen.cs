// Stand-in for UnityEngine.Screen (Unity engine API): a portrait phone screen of fixed size.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; internal set; } = 720;
		public static int height { get; internal set; } = 1280;
	}
}
