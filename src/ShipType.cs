/// <summary>
/// Kinds of map objects, including obstacles and ships.
/// </summary>
public enum ShipType {
	NONE,
	WHIRL,
	ISLAND,
	SHIP_ME,
	SHIP_MAHATTAN,
	SHIP_MAXY2_ANTI_COLLISION,
	SHIP_MAXY3_ANTI_CANON,
	SHIP_MAXY4_ATTACK
}
