/// <summary>
/// Neighbour of a slot. The four straight sides are 1..4 and the diagonals 5..8, so enemies pick
/// a side by number and step to the next one with NextIndex.
/// </summary>
public enum Side {
	Null = 0,
	Top = 1,
	Bottom = 2,
	Right = 3,
	Left = 4,
	TopLeft = 5,
	TopRight = 6,
	BottomRight = 7,
	BottomLeft = 8
}
