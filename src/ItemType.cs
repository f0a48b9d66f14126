/// <summary>
/// The six colours come first in chip id order, so (ItemType)chip.id gives a chip's colour. Hat
/// is the purple chip.
/// </summary>
public enum ItemType {
	Red = 0,
	Green = 1,
	Blue = 2,
	Yellow = 3,
	Hat = 4,
	Gray = 5,
	Fire = 6,
	Crystal = 7,
	Book = 8
}
