using UnityEngine;

/// <summary>
/// One thing on the board at grid cell (x, y): a ship, an island, a whirlpool or a wreck (NONE).
/// </summary>
public class TileRenderer : MonoBehaviour {
	public ShipType shipType;
	public int x;
	public int y;
	public ShipState state = ShipState.IDLE;
	/// <summary>
	/// The heading: the direction of the ship's last move.
	/// </summary>
	public Direction nextMoveDirection = Direction.UP;
}
