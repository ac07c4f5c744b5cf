/// <summary>
/// Sound-effect identifiers passed to the audio controller's PlaySound; the click handlers shown
/// use BUTTON_CLICK.
/// </summary>
public enum AudioType
{
	CANNON_EXPLODE,	
	CRASH_EXPLODE,	
	MOVE_GOOD,		
	WHIRL_OUT,		
	WHIRL_IN,		
	COIN_FLY,		
	STAR1_APPEAR,	
	STAR2_APPEAR,	
	STAR3_APPEAR,	
	FIRST_PASS,
	BUTTON_CLICK
}
