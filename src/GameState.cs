/// <summary>
/// Match states for start, player and enemy moves, win, loss, end and pause; NONE is 0 and the rest
/// count up in order.
/// </summary>
public enum GameState
{
	NONE = 0,
	START,
	ENEMY_MOVE_BEGIN,
	MY_TURN_CAN_MOVE,
    MY_TURN_MOVE,
	ENEMY_TURN_CAN_MOVE,
	ENEMY_TURN_MOVE,
	WIN,
	LOSED,
	END,
	PAUSE
}
