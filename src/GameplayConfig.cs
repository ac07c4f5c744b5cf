/// <summary>
/// Holds shared game constants: a large sentinel, an unset marker, the eight grid step offsets, the
/// list of enemy ship types, and level gates, life, price, prize and skill tuning values; UserData
/// reads the life values to limit and regenerate lives.
/// </summary>
class Constant {

	/// <summary>
	/// 1 &lt;&lt; 30 is 1073741824, about half of int.MaxValue.
	/// </summary>
	public const int INFINITY = 1 << 30;
	public const int UNDEFINED = -1;

	/// <summary>
	/// Entries step around the eight neighbouring cells, each a 45-degree turn from the one before,
	/// so adding 2 to an index mod 8 turns a quarter turn.
	/// </summary>
	public static UnityEngine.Vector2[] GRID_MOVEMENT_BY_DIRECTIONS = new UnityEngine.Vector2[] {
		new UnityEngine.Vector2(1, 0),		
		new UnityEngine.Vector2(1, 1),		
		new UnityEngine.Vector2(0, 1),		
		new UnityEngine.Vector2(-1, 1),		
		new UnityEngine.Vector2(-1, 0),		
		new UnityEngine.Vector2(-1, -1),		
		new UnityEngine.Vector2(0, -1),		
		new UnityEngine.Vector2(1, -1),		
	}; 

	public static ShipType[] LIST_SHIP_ENEMY = new ShipType[] { ShipType.SHIP_MAHATTAN, ShipType.SHIP_MAXY2_ANTI_COLLISION, ShipType.SHIP_MAXY3_ANTI_CANON, ShipType.SHIP_MAXY4_ATTACK };

}

class GameplayConfig {
  public const int LEVEL_ENABLE_LUFFY = 11;
  public const int LEVEL_ENABLE_ZORO = 21;
  public const int LEVEL_ENABLE_NAMI = 36;
  public const int LEVEL_ENABLE_USOPP = 50;
  public const int LEVEL_ENABLE_SANJI = 95;
  public const int LEVEL_ENABLE_ROBIN = 30;

  /// <summary>
  /// Maximum life count; UserData stops regenerating lives once this is reached.
  /// </summary>
  public const int LIFE_POOL = 7;
  /// <summary>
  /// Seconds per regenerated life: 15 * 60 = 900, compared against differences of Unix timestamps
  /// in UserData.
  /// </summary>
  public const int LIFE_REGEN_SPEED = 15 * 60;
  public const float  LIFE_FULL_COIN = 1.98f;
  public const float  LIFE_FULL_GOLD = 20000;

  // Supporter
  public const int SKILL_ZORO_PACKAGE_SIZE = 1;
  public const float  SKILL_ZORO_GOLD = 2000;
  public const int MAX_SELECT_ZORO = 1;

  public const int SKILL_NAMI_PACKAGE_SIZE = 1;
  public const float  SKILL_NAMI_GOLD = 10000;
  public const int MAX_SELECT_NAMI = 1;

  public const int SKILL_SANJI_PACKAGE_SIZE = 1;
  public const float  SKILL_SANJI_GOLD = 15000;
  public const int MAX_SELECT_SANJI = 1;

  public const int PRIZE_SHIP_PIRATE = 20;
  public const int PRIZE_SHIP_ANTI_COLLIDE = 40;
  public const int PRIZE_SHIP_ANTI_CANON = 80;
  public const int PRIZE_SHIP_ATTACK = 150;

  // Rate
  public const int LEVEL_FIRST_RATE = 7;
  public const int NUMBER_RATE_LATER = 5;

  // Skill
  public const float SKILL_FRANKY_GOLD = 3000;
  public const int SKILL_FRANKY_COUNT_DOWN = 10;
  public const int NUMBER_MOVE_FRANKY = 20;

  public const int SKILL_NICOROBIN_PACKAGE_SIZE = 3;
  public const float SKILL_NICOROBIN_GOLD = 8000;
}
