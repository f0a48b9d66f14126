/// <summary>
/// Level goal. The number indexes LevelInfoUI.targetSprites and the name is the name of the goal
/// object in the game HUD.
/// </summary>
public enum FieldTarget {
	Score = 0,
	Enemy = 1,
	Ice = 2,
	Web = 3,
	Mission = 4,
	Collection = 5,
	EAT_5_SNAILS = 6
}
