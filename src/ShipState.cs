/// <summary>
/// Ship animation and life states.
/// </summary>
public enum ShipState
{
	NONE,
	IDLE,
	FIRE,
	SHIFT,
	MOVING,
	DAMAGE,
	DESTROY,
	DESTROY_AND_HIDE
}
