/// <summary>
/// Plain enums; WorldType's int value is the world number that ColorPlatte looks up in the palette.
/// </summary>
public enum WorldType {
	World0,
	World1,
	World2,
	World3,
	World4,
	World5,
	World6,
	World7,
	World8,
	World9,
	World10,
	WorldType11,
	WorldMax
}

public enum LastScreenFlow {
	Other,
	InGame,
	WorldMenu
}

public enum TileContentType {
	Empty,
	/// <summary>
	/// Normal shares value 0 with Empty.
	/// </summary>
	Normal = Empty,
	Anchor,
	Arrow,
	Key,
	TileLock,
	TileCross,
	TileBox
}

public enum TileEdgeType {
	None,
	Wall,
	Portal
}

public enum MenuLevelBtnState {
	LevelDisable,
	LevelActive,
	LevelCompleted
}

public enum WORLD_MODE {
	ADD,
	REMOVE
}
