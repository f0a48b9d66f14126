// Stand-in for Messenger (community C# messenger script), written from the game's calls.
using System;
using System.Collections.Generic;

public static class Messenger
{
	public static Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();

	public static void Cleanup()
	{
		eventTable.Clear();
	}
}
