/// <summary>
/// How a level is limited. The editor saves Move or Timer, the HUD and level popup test Step
/// (anything else is timed) and the lose offers test ORDER for moves, so the three names of the
/// move-limited mode share one value. The number indexes LevelInfoUI.modeSprites.
/// </summary>
public enum GameMode {
	Step = 0,
	Move = Step,
	ORDER = Step,
	Timer = 1
}
