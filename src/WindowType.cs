/// <summary>
/// MAX follows the real windows and can be used as a count.
/// </summary>
public enum WindowType
{
	MESSAGE,
	CONFIRM,
	PLACE,
	WIN,
	NO_LIFE,
	BUYITEM,
	QUIT,
	RATE,
	GIFT_CODE,
	NO_ENERGY,
	BUY_GOLD,
	BUYITEMROBIN
	,MAX
}
