/*
 * Keeps a static count of enabled instances across all objects and calls UIServer.main.SetPause
 * with whether that count is zero.
 */
using UnityEngine;

public class GamePauseObject: MonoBehaviour
{
	private static int activeObjectsCount = 0;
	private void OnEnable()
	{
		activeObjectsCount ++;
		PauseUpdate();
	}

	private void OnDisable()
	{
		activeObjectsCount --;
		PauseUpdate();
	}

	private void PauseUpdate()
	{
		if (UIServer.main != null)
		{
			UIServer.main.SetPause (activeObjectsCount == 0);
		}
	}
}
