/// <summary>
/// Eight pad directions, each tied to a signed number; opposite sides take opposite signs, as LEFT
/// 90 and RIGHT -90.
/// </summary>
public enum DPAD_DIRECTION
{
	TOP = 0,
	TOP_LEFT = 45,
	TOP_RIGHT = -45,
	BOTOM = 180,
	BOTTOM_LEFT = 135,
	BOTTOM_RIGHT = -135,
	LEFT = 90,
	RIGHT = -90
}
