/// <summary>
/// Outcome of a game from the player's side: none yet, a win or a loss.
/// </summary>
public enum GameResult
{
	NONE,
	I_WIN,
	I_LOSED
}
