// Stand-in for LevelsMap (the levels-map asset's map script), written from the game's calls: a small working map.
using System;
using UnityEngine;

public class LevelsMap : MonoBehaviour
{
	public static LevelsMap _instance;
	public static event EventHandler<LevelReachedEventArgs> LevelSelected;
	public static event EventHandler<LevelReachedEventArgs> LevelReached;
	static IMapProgressManager progressManager;

	public bool IsConfirmationEnabled = true;
	public bool StarsEnabled = true;
	public int currentLevel;      // the level the map stands at
	public int completedLevel;    // the last level marked complete
	public int world;             // the world on screen
	public int[] levels = new int[0]; // the levels it holds, one button each, in order

	void Awake()
	{
		_instance = this;
	}

	static IMapProgressManager Progress => progressManager is UnityEngine.Object o && o == null ? null : progressManager;

	public static void OverrideMapProgressManager(IMapProgressManager mapProgressManager)
	{
		progressManager = mapProgressManager;
	}

	public static bool GetIsConfirmationEnabled() => _instance != null && _instance.IsConfirmationEnabled;

	public static bool IsStarsEnabled() => _instance != null && _instance.StarsEnabled;

	public static void CompleteLevel(int number) => CompleteLevel(number, 1);

	public static void CompleteLevel(int number, int starsCount)
	{
		Progress?.SaveLevelStarsCount(number, starsCount);
		if (_instance != null && number > _instance.completedLevel) _instance.completedLevel = number;
	}

	// A level the map does not hold (past the last one) is not gone to.
	public static void GoToLevel(int number)
	{
		if (_instance != null && !_instance.Holds(number)) return;
		GoToLevelWithoutPopup(number);
		Raise(LevelReached, _instance, number);
	}

	public static void GoToLevelWithoutPopup(int number)
	{
		if (_instance != null) _instance.currentLevel = number;
	}

	public int StarsOf(int number) => Progress?.LoadLevelStarsCount(number) ?? 0;

	public bool Holds(int number) => Array.IndexOf(levels, number) >= 0;

	// The world's first level is always open; any other opens once the one before it has stars.
	public bool IsOpen(int number) => Holds(number) && (number == levels[0] || StarsOf(number - 1) > 0);

	// A tap on level 'number' on the map: an open level raises LevelSelected; a locked or missing one does nothing.
	public bool SelectLevel(int number)
	{
		if (!IsOpen(number)) return false;
		Raise(LevelSelected, this, number);
		return true;
	}

	// Handlers of destroyed objects (left by a scene torn down without OnDisable) are skipped.
	static void Raise(EventHandler<LevelReachedEventArgs> handlers, object sender, int number)
	{
		if (handlers == null) return;
		foreach (EventHandler<LevelReachedEventArgs> h in handlers.GetInvocationList())
			if (!(h.Target is UnityEngine.Object o && o == null)) h(sender, new LevelReachedEventArgs(number));
	}

	// A tap on the map's current level, if it stands at one.
	public void On_Click()
	{
		SelectLevel(currentLevel);
	}

	// Plays the effect at the level's button: nothing is drawn here.
	public void OnEmitEffectLevel(int number, GameObject effect) { }

	public void SetCompleteLevel(int number, GameObject effect)
	{
		completedLevel = number;
	}

	public void Reset()
	{
		currentLevel = 0;
	}
}
