// Stand-in for LevelReachedEventArgs (the levels-map asset's event data), written from the game's calls.
using System;

public class LevelReachedEventArgs : EventArgs
{
	public int Number { get; private set; }

	public LevelReachedEventArgs(int number)
	{
		Number = number;
	}
}
