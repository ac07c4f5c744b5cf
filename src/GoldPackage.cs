/// <summary>
/// Four gold purchase packages, numbered 0 to 3 in declaration order.
/// </summary>
public enum GoldPackage
{
	GOLD_PACKAGE1,
	GOLD_PACKAGE2,
	GOLD_PACKAGE3,
	GOLD_PACKAGE4
}
