/// <summary>
/// Eight directions numbered 0 to 7 in turn from RIGHT round through UP, LEFT and DOWN, with NONE
/// as -1.
/// </summary>
public enum Direction
{
	NONE=-1,
	RIGHT,
	RIGHT_UP,
	UP,
	LEFT_UP,
	LEFT,
	LEFT_DOWN,
	DOWN,
	RIGHT_DOWN,
}
