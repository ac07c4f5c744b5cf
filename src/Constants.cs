/// <summary>
/// Gold packages sold in the store: price in dollars and gold given, for store tiers 1, 2, 5 and 10.
/// </summary>
class Constants {
	public const float GOLD_PACKAGE1_PRICE = 0.99f;
	public const int GOLD_PACKAGE1_VOLUME = 10000;
	public const float GOLD_PACKAGE2_PRICE = 1.99f;
	public const int GOLD_PACKAGE2_VOLUME = 20000;
	public const float GOLD_PACKAGE3_PRICE = 4.99f;
	public const int GOLD_PACKAGE3_VOLUME = 50000;
	public const float GOLD_PACKAGE4_PRICE = 9.99f;
	public const int GOLD_PACKAGE4_VOLUME = 100000;
}
