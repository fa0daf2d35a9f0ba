/// <summary>
/// Tile pieces. Names matter: TileManager and NextTileManager read them ("Start", "End", "Horizontal", ...).
/// </summary>
public enum TileType
{
	Empty,
	Horizontal,
	Vertical,
	UpLeft,
	UpRight,
	DownLeft,
	DownRight,
	StartLeft,
	StartRight,
	StartUp,
	StartDown,
	EndLeft,
	EndRight,
	EndUp,
	EndDown
}

/// <summary>
/// Swipe directions on the board; Up is +z.
/// </summary>
public enum MoveDir
{
	Left,
	Right,
	Up,
	Down
}

public enum PlayerType
{
	Nino,
	Nina
}

public enum PlayerStateToAnimation
{
	Idle,
	Idle2,
	Run,
	Die,
	Win
}

public enum IAPType
{
	Hint,
	Medal
}
