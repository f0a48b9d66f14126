/// <summary>
/// Bomb kinds, numbered as the level files' powerup codes (0 means no bomb).
/// </summary>
public enum Powerup {
	None = 0,
	Fire = 1,
	Crystal = 2,
	Book = 3
}
