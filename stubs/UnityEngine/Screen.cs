// Stand-in for UnityEngine.Screen (Unity engine API): a portrait phone screen of fixed size.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width => 720;
		public static int height => 1280;
	}
}
