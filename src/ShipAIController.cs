using UnityEngine;

/// <summary>
/// A ship's own moves in the enemies' turn, and its end when it is hit.
/// </summary>
public class ShipAIController : MonoBehaviour {
	public float timeHide = 0.5f;

	/// <summary>
	/// A pirate steps straight toward the player whatever lies there; a red ship, and the attack
	/// ship, take a shortest free path; a ghost also keeps out of the player's side lines.
	/// </summary>
	public Vector2 NextStep(GameBoard board) {
		TileRenderer tile = GetComponent<TileRenderer>();
		switch (tile.shipType) {
		case ShipType.SHIP_MAHATTAN:
			return new Vector2(tile.x + Sign(board.myShip.x - tile.x), tile.y + Sign(board.myShip.y - tile.y));
		case ShipType.SHIP_MAXY3_ANTI_CANON:
			return board.StepTowardMe(tile, true);
		default:
			return board.StepTowardMe(tile, false);
		}
	}

	/// <summary>
	/// The attack ship fires, instead of moving, at a player within three cells on its left or right.
	/// </summary>
	public bool CanFireAtMe(GameBoard board) {
		TileRenderer tile = GetComponent<TileRenderer>();
		return tile.shipType == ShipType.SHIP_MAXY4_ATTACK && board.IsOnSideLine(tile, new Vector2(board.myShip.x, board.myShip.y));
	}

	static int Sign(int value) {
		return value > 0 ? 1 : (value < 0 ? -1 : 0);
	}

	public void BeginDamage() {
		GetComponent<TileRenderer>().state = ShipState.DESTROY;
		MonoSingleton<AudioController>.Instance.PlaySound(AudioType.CANNON_EXPLODE);
		Invoke("Hide", timeHide);
	}

	void Hide() {
		GetComponent<TileRenderer>().state = ShipState.DESTROY_AND_HIDE;
		gameObject.SetActive(false);
	}
}
