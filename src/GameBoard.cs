/*
 * Runs one level on an 11x11 grid. The terrain array holds islands, whirlpools and wrecks as map
 * characters, ships holds the enemy tiles with the player's ship first, and cells holds the
 * terrain tiles. StartGame either shows a tableau first or loads a map, either the level's or a
 * tutorial's; BuildBoard turns that map into tiles and ResetGameState clears the counters. A
 * swipe, Luffy's attack or a helper skill starts a turn, and the steps chain through Invoke delays
 * and effect callbacks until EndTurn or EndSkill checks the result and hands control back through
 * gameState, which the input handlers check before acting. Win and Lose save to PlayerInfo's data
 * and show the result window, which is held back while a tutorial runs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The 11x11 board of a level: its islands, whirlpools and wrecks, the player's ship and the
/// enemies. A turn is the player's move (or Luffy's attack), then every enemy moves, then the
/// results. Grid (x, y) is (column, row) of the map text.
/// </summary>
public class GameBoard : MonoSingleton<GameBoard> {
	/// <summary>
	/// Must carry a SpriteRenderer, a TileRenderer and a ShipAIController, which CreateTile and the
	/// turn code fetch.
	/// </summary>
	public GameObject tilePrefab;
	/// <summary>
	/// One sprite per ShipType; NONE is the wreck.
	/// </summary>
	public Sprite[] tileSprites = new Sprite[8];
	public GameObject effectContainer;
	public GameObject luffyAttackPrefab;
	public GameObject zoroAttackPrefab;
	public GameObject sanjiAttackPrefab;
	public GameObject attackLeftRightPrefab;

	public SkillLuffy skillLuffy;
	public SkillZoro skillZoro;
	public AnimationSkill skillNami;
	public AnimationSkill skillSanji;
	public AnimationSkill skillRobin;
	public UIButtonColor btnLuffy;
	public UIImageButton btnZoro;
	public UIImageButton btnNami;
	public UIImageButton btnSanji;
	public UIImageButton btnRobin;

	/// <summary>
	/// World units per cell. Cell (5, 5) sits at the board's local origin, so (7, 2) is at (1.2,
	/// -1.8).
	/// </summary>
	public float cellSize = 0.6f;
	/// <summary>
	/// Used both as the tween time and as the Invoke delay before AfterMyMove and AfterEnemyMove,
	/// so the logic runs once the slide has finished.
	/// </summary>
	public float moveTime = 0.3f;
	/// <summary>
	/// Drags whose total delta is shorter than this are ignored.
	/// </summary>
	public float minSwipe = 20f;

	[HideInInspector]
	public TileRenderer myShip;
	[HideInInspector]
	public bool editorMode;
	/// <summary>
	/// The level's map as loaded. The editor edits it in place, and Win counts prizes from it.
	/// </summary>
	public char[,] cachedMapData;
	public GameState gameState;

	/// <summary>
	/// Also read in reverse by EncodeBoard. 'X' maps to NONE, the wreck; the player's ship has no
	/// character, so it never appears in a map.
	/// </summary>
	static readonly Dictionary<char, ShipType> SHIP_BY_CHAR = new Dictionary<char, ShipType>() {
		{ 'W', ShipType.WHIRL }, { 'I', ShipType.ISLAND }, { 'X', ShipType.NONE },
		{ 'P', ShipType.SHIP_MAHATTAN }, { 'R', ShipType.SHIP_MAXY2_ANTI_COLLISION },
		{ 'G', ShipType.SHIP_MAXY3_ANTI_CANON }, { 'A', ShipType.SHIP_MAXY4_ATTACK },
	};
	/// <summary>
	/// Used for tile object names such as "pirate_03.07", which is x 3, y 7.
	/// </summary>
	static readonly Dictionary<ShipType, string> NAME_BY_SHIP = new Dictionary<ShipType, string>() {
		{ ShipType.WHIRL, "whirl" }, { ShipType.ISLAND, "island" }, { ShipType.NONE, "wreck" },
		{ ShipType.SHIP_ME, "myShip" }, { ShipType.SHIP_MAHATTAN, "pirate" }, { ShipType.SHIP_MAXY2_ANTI_COLLISION, "red" },
		{ ShipType.SHIP_MAXY3_ANTI_CANON, "ghost" }, { ShipType.SHIP_MAXY4_ATTACK, "attackShip" },
	};
	static readonly Dictionary<ShipType, int> PRIZE_BY_SHIP = new Dictionary<ShipType, int>() {
		{ ShipType.SHIP_MAHATTAN, GameplayConfig.PRIZE_SHIP_PIRATE }, { ShipType.SHIP_MAXY2_ANTI_COLLISION, GameplayConfig.PRIZE_SHIP_ANTI_COLLIDE },
		{ ShipType.SHIP_MAXY3_ANTI_CANON, GameplayConfig.PRIZE_SHIP_ANTI_CANON }, { ShipType.SHIP_MAXY4_ATTACK, GameplayConfig.PRIZE_SHIP_ATTACK },
	};
	static readonly Dictionary<DPAD_DIRECTION, Direction> DIRECTION_BY_DPAD = new Dictionary<DPAD_DIRECTION, Direction>() {
		{ DPAD_DIRECTION.TOP, Direction.UP }, { DPAD_DIRECTION.TOP_LEFT, Direction.LEFT_UP }, { DPAD_DIRECTION.TOP_RIGHT, Direction.RIGHT_UP },
		{ DPAD_DIRECTION.LEFT, Direction.LEFT }, { DPAD_DIRECTION.RIGHT, Direction.RIGHT }, { DPAD_DIRECTION.BOTOM, Direction.DOWN },
		{ DPAD_DIRECTION.BOTTOM_LEFT, Direction.LEFT_DOWN }, { DPAD_DIRECTION.BOTTOM_RIGHT, Direction.RIGHT_DOWN },
	};
	/// <summary>
	/// What a tap in editor mode turns a cell into, in turn.
	/// </summary>
	const string EDIT_CYCLE = ".IPRGAW";

	int currentLevel;
	XLevel xLevel;
	/// <summary>
	/// Turns used so far; helper skills do not add to it.
	/// </summary>
	int moves;
	int extraMoves;
	/// <summary>
	/// Indexed [y, x]. Each cell holds one of 'I', 'W', 'X' or '.', and every ship character
	/// becomes '.'.
	/// </summary>
	char[,] terrain = new char[11, 11];
	/// <summary>
	/// Enemy tiles with the player's ship at index 0. Sunk ships stay listed until the next
	/// BuildBoard; Afloat filters them out.
	/// </summary>
	List<TileRenderer> ships = new List<TileRenderer>();
	List<TileRenderer> cells = new List<TileRenderer>();
	/// <summary>
	/// The board before the last turn, for Robin.
	/// </summary>
	BoardSnapshot lastTurn;
	Action heldResult;
	Action whileTutorialCallback;
	/// <summary>
	/// Together with enemiesMoved, counts what the enemy turn still waits on: the move delay and
	/// each attack effect's callback.
	/// </summary>
	int pendingAttacks;
	bool enemiesMoved;
	Vector2 dragDelta;

	class BoardSnapshot {
		public char[,] map;
		public Vector2 me;
		public Direction direction;
		public int moves;
	}

	/// <summary>
	/// Progress and the helper-unit counts live in PlayerInfo's data.
	/// </summary>
	UserData Data { get { return MonoSingleton<PlayerInfo>.Instance.mData; } }
	TutorialController Tutorial { get { return MonoSingleton<TutorialController>.Instance; } }
	Vector2 MyPos { get { return new Vector2(myShip.x, myShip.y); } }
	/// <summary>
	/// The move limit is the three-star count plus bought moves. With starNo3 = 12 and 3 bought,
	/// Limit is 15, and after 15 moves MovesLeft reaches 0.
	/// </summary>
	int Limit { get { return xLevel.starNo3 + extraMoves; } }
	public int MovesLeft { get { return Limit - moves; } }

	void Start() {
		btnLuffy.SetOnClick(() => {
			// The tutorial can refuse a press that is not the step it expects.
			if (Tutorial.UserDoAction(StepType.PRESS, btnLuffy.name)) {
				CancelSkillLuffy(true);
			}
		});
		btnZoro.SetOnClick(() => {
			if (CanUseHelper(btnZoro, Data.supporterZoro)) {
				skillZoro.Show(myShip.transform.localPosition);
			}
		});
		btnNami.SetOnClick(() => {
			if (CanUseHelper(btnNami, Data.supporterNami)) {
				skillNami.Show(myShip.transform.localPosition);
			}
		});
		btnSanji.SetOnClick(() => {
			if (CanUseHelper(btnSanji, Data.supporterSanji)) {
				skillSanji.Show(myShip.transform.localPosition);
			}
		});
		btnRobin.SetOnClick(() => {
			if (Data.supporterRobin <= 0) {
				// None left: the offer window pauses the game, and its close lets it go on.
				if (gameState == GameState.MY_TURN_CAN_MOVE && Tutorial.UserDoAction(StepType.PRESS, btnRobin.name)) {
					gameState = GameState.PAUSE;
					MonoSingleton<WindowManager>.Instance.Load<WindowBuyItemRobin>(WindowType.BUYITEMROBIN).Show();
				}
			} else if (CanUseHelper(btnRobin, Data.supporterRobin)) {
				skillRobin.Show(myShip.transform.localPosition);
			}
		});
	}

	#region level
	public void StartGame(int level) {
		MapLoader loader = MonoSingleton<MapLoader>.Instance;
		TableauController tableau = MonoSingleton<TableauController>.Instance;
		// A level with a tableau not yet shown for it shows the tableau first and returns without
		// loading the map.
		if (tableau.HasTableau(level) && tableau.currentLevelTableau != level) {
			MonoSingleton<SceneManager>.Instance.Show(GameScreen.Tableau, true);
			tableau.StartTableau(level);
			return;
		}
		currentLevel = level;
		xLevel = null;
		// (-1, -1) means no position from the tutorial; StartGameWhileTutorial checks for it.
		Tutorial.posMeConfig = new Vector2(-1, -1);
		// The Robin button appears only from LEVEL_ENABLE_ROBIN on.
		btnRobin.gameObject.SetActive(level >= GameplayConfig.LEVEL_ENABLE_ROBIN);
		if (Tutorial.HasTutorial(level)) {
			ResetMapFromArray(loader.LoadMap(loader.GetTutorialMapName(level)));
			// The state is reset before the tutorial preconfigures the map and starts.
			ResetGameState();
			Tutorial.PreConfigMapForTutorial(level);
			Tutorial.StartTutorial(level);
		} else {
			ResetMapFromArray(loader.LoadMap(level));
			ResetGameState();
		}
	}

	public void RestartGame() {
		StartGame(currentLevel);
	}

	public void ResetMapFromArray(char[,] map) {
		cachedMapData = map;
		// The player always starts at the centre cell (5, 5); the map text has no character for
		// it.
		BuildBoard(map, new Vector2(5, 5));
	}

	public void ResetGameState() {
		// Level 0 becomes 1, so the index below is at least 0: level 1 reads GetMapList()[0].
		currentLevel = Mathf.Max(currentLevel, 1);
		// StartGame clears xLevel, so the config is reloaded there; ResetGameState called alone
		// keeps the current one.
		if (xLevel == null) {
			xLevel = MonoSingleton<MapLoader>.Instance.GetMapList()[currentLevel - 1];
		}
		moves = 0;
		extraMoves = 0;
		lastTurn = null;
		heldResult = null;
		whileTutorialCallback = null;
		skillLuffy.Hide();
		gameState = GameState.MY_TURN_CAN_MOVE;
		UpdateEnergy();
	}

	public void ActiveSkill(bool zoroOn, bool namiOn, bool sanjiOn) {
		btnZoro.gameObject.SetActive(zoroOn);
		btnNami.gameObject.SetActive(namiOn);
		btnSanji.gameObject.SetActive(sanjiOn);
	}

	public void AddMoves(int number) {
		extraMoves += number;
		UpdateEnergy();
	}

	/// <summary>
	/// The out-of-moves offer closed: play goes on if moves were bought, else the game is lost.
	/// </summary>
	public void ContinueGameAfterLoseMoves() {
		if (gameState != GameState.PAUSE) {
			return;
		}
		// MovesLeft rises only through AddMoves, so the game goes on only if moves were bought
		// while it was paused.
		if (MovesLeft > 0) {
			gameState = GameState.MY_TURN_CAN_MOVE;
		} else {
			Lose(2);
		}
	}

	int StarsFor(int movesUsed) {
		// With starNo1 = 8 and starNo2 = 10: 8 moves earn 3 stars, 9 or 10 earn 2, and 11 earns 1.
		if (movesUsed <= xLevel.starNo1) {
			return 3;
		}
		return movesUsed <= xLevel.starNo2 ? 2 : 1;
	}

	void UpdateEnergy() {
		// Passes the fraction of moves left; with Limit 12 and 3 moves used, that is 0.75.
		MonoSingleton<DrawAverageEnergy>.Instance.DrawAverage((float)MovesLeft / Limit, StarsFor(moves));
	}
	#endregion

	#region board
	void BuildBoard(char[,] map, Vector2 me) {
		// Every tile is destroyed, including the player's ship, so a rebuild replaces myShip.
		foreach (TileRenderer tile in ships.Concat(cells)) {
			Destroy(tile.gameObject);
		}
		ships.Clear();
		cells.Clear();
		for (int y = 0; y < 11; y++) {
			for (int x = 0; x < 11; x++) {
				char c = map[y, x];
				terrain[y, x] = c == 'I' || c == 'W' || c == 'X' ? c : '.';
				// Ship characters go to ships; 'I', 'W' and 'X' tiles go to cells.
				if (SHIP_BY_CHAR.ContainsKey(c)) {
					TileRenderer tile = CreateTile(SHIP_BY_CHAR[c], x, y);
					(terrain[y, x] == '.' ? ships : cells).Add(tile);
				}
			}
		}
		myShip = CreateTile(ShipType.SHIP_ME, (int)me.x, (int)me.y);
		// Inserted at 0 so the player's ship comes first in ships.
		ships.Insert(0, myShip);
	}

	TileRenderer CreateTile(ShipType type, int x, int y) {
		GameObject go = (GameObject)Instantiate(tilePrefab);
		go.transform.parent = transform;
		// The coordinates are zero-padded to two digits, x then y.
		go.name = NAME_BY_SHIP[type] + "_" + x.ToString("D2") + "." + y.ToString("D2");
		go.GetComponent<SpriteRenderer>().sprite = tileSprites[(int)type];
		TileRenderer tile = go.GetComponent<TileRenderer>();
		tile.shipType = type;
		tile.x = x;
		tile.y = y;
		go.transform.localPosition = GridPosToLocalWorldPos(new Vector2(x, y));
		return tile;
	}

	/// <summary>
	/// The board as map characters, [row, column]: terrain, wrecks as 'X' and the enemies afloat.
	/// </summary>
	public char[,] EncodeBoard() {
		// A clone, so callers such as the Robin snapshot and Host's display can change it freely.
		char[,] map = (char[,])terrain.Clone();
		foreach (TileRenderer ship in Enemies()) {
			// Only enemies still afloat are written, and the reverse lookup gives each one its map
			// character. Wrecks come from terrain.
			map[ship.y, ship.x] = SHIP_BY_CHAR.First(p => p.Value == ship.shipType).Key;
		}
		return map;
	}

	public static bool IsEndState(ShipState state) {
		return state == ShipState.DESTROY || state == ShipState.DESTROY_AND_HIDE;
	}

	public bool IsValidGrid(Vector2 grid) {
		return grid.x >= 0 && grid.x <= 10 && grid.y >= 0 && grid.y <= 10;
	}

	public Vector3 GridPosToLocalWorldPos(Vector2 grid) {
		return new Vector3((grid.x - 5) * cellSize, (grid.y - 5) * cellSize, 0);
	}

	public Vector3 GridPosToWorldPos(Vector2 grid) {
		return transform.TransformPoint(GridPosToLocalWorldPos(grid));
	}

	List<TileRenderer> Afloat() {
		return ships.Where(s => !IsEndState(s.state)).ToList();
	}

	List<TileRenderer> Enemies() {
		return Afloat().Where(s => s != myShip).ToList();
	}

	public TileInfo GetTile(Vector2 grid) {
		TileInfo info = new TileInfo();
		info.Reset();
		if (!IsValidGrid(grid)) {
			// Off-board cells return a reset info with no ships, so neighbour scans can step past
			// the edge safely.
			return info;
		}
		int x = Mathf.RoundToInt(grid.x), y = Mathf.RoundToInt(grid.y);
		info.isWhirl = terrain[y, x] == 'W';
		info.isIsland = terrain[y, x] == 'I';
		info.isWreck = terrain[y, x] == 'X';
		foreach (TileRenderer ship in Afloat().Where(s => s.x == x && s.y == y)) {
			info.lstRenderers.Add(ship);
			info.isMine |= ship == myShip;
			info.isEnemy |= ship != myShip;
		}
		// Two or more afloat ships on one cell mark it as a collision.
		info.isCollider = info.lstRenderers.Count > 1;
		return info;
	}

	/// <summary>
	/// Reads the tile at (row, column).
	/// </summary>
	public TileInfo GetTile1(Vector2 rowCol) {
		// Swaps (row, column) into (x, y) for GetTile.
		return GetTile(new Vector2(rowCol.y, rowCol.x));
	}

	/// <summary>
	/// The cells around (row, column) that hold a ship, as (row, column).
	/// </summary>
	public List<Vector2> getShipAround(int row, int col) {
		List<Vector2> ret = new List<Vector2>();
		foreach (Vector2 step in Constant.GRID_MOVEMENT_BY_DIRECTIONS) {
			// Off-board neighbours read as empty through GetTile, so they are never returned.
			Vector2 cell = new Vector2(col, row) + step;
			if (GetTile(cell).lstRenderers.Count > 0) {
				ret.Add(new Vector2(cell.y, cell.x));
			}
		}
		return ret;
	}

	/// <summary>
	/// The first ship within range from the tile in that direction, else (-1,-1).
	/// </summary>
	public Vector2 CalcTarget(TileRenderer tile, int direction, int range) {
		for (int i = 1; i <= range; i++) {
			// Checks cells 1 to range along the direction's step; with step (1, 0) from (2, 5) and
			// range 3, that is (3, 5), (4, 5) and (5, 5).
			Vector2 cell = new Vector2(tile.x, tile.y) + Constant.GRID_MOVEMENT_BY_DIRECTIONS[direction] * i;
			if (!IsValidGrid(cell)) {
				break;
			}
			// Only ships stop the search; islands and whirlpools in between do not.
			if (GetTile(cell).lstRenderers.Count > 0) {
				return cell;
			}
		}
		return new Vector2(-1, -1);
	}

	/// <summary>
	/// Whether the cell is within three cells of the tile on its left or right, by its heading.
	/// </summary>
	public bool IsOnSideLine(TileRenderer tile, Vector2 cell) {
		foreach (int turn in new int[] { 2, 6 }) {
			// Uses the entries two and six places further round the eight-entry direction table
			// from the tile's heading: heading 0 checks entries 2 and 6.
			Vector2 step = Constant.GRID_MOVEMENT_BY_DIRECTIONS[((int)tile.nextMoveDirection + turn) % 8];
			for (int i = 1; i <= 3; i++) {
				if (new Vector2(tile.x, tile.y) + step * i == cell) {
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// A step of a shortest path from the ship to the player over free cells: no island, wreck,
	/// whirlpool or other ship, nor the player's side lines when asked. Stays if it has none.
	/// </summary>
	public Vector2 StepTowardMe(TileRenderer ship, bool avoidSideLines) {
		int[,] dist = new int[11, 11];
		for (int y = 0; y < 11; y++) {
			for (int x = 0; x < 11; x++) {
				dist[y, x] = Constant.INFINITY;
			}
		}
		// A cell counts as free if it is on the board and open water, has no other afloat ship,
		// and, when asked, is not on the player's side lines.
		Func<Vector2, bool> free = cell => IsValidGrid(cell) && terrain[(int)cell.y, (int)cell.x] == '.'
			&& !Afloat().Any(s => s != ship && s.x == cell.x && s.y == cell.y)
			&& !(avoidSideLines && IsOnSideLine(myShip, cell));
		Queue<Vector2> queue = new Queue<Vector2>();
		// The search runs outward from the player, so dist is each cell's step count to the
		// player. The player's own cell is seeded at 0 without the free test.
		dist[myShip.y, myShip.x] = 0;
		queue.Enqueue(MyPos);
		while (queue.Count > 0) {
			Vector2 cell = queue.Dequeue();
			foreach (Vector2 step in Constant.GRID_MOVEMENT_BY_DIRECTIONS) {
				Vector2 next = cell + step;
				if (free(next) && dist[(int)next.y, (int)next.x] == Constant.INFINITY) {
					dist[(int)next.y, (int)next.x] = dist[(int)cell.y, (int)cell.x] + 1;
					queue.Enqueue(next);
				}
			}
		}
		Vector2 from = new Vector2(ship.x, ship.y);
		Vector2 best = from;
		int bestDist = dist[ship.y, ship.x];
		foreach (Vector2 step in Constant.GRID_MOVEMENT_BY_DIRECTIONS) {
			Vector2 next = from + step;
			// Only strictly nearer neighbours are taken, so ties go to the first in table order.
			// An enemy next to the player gets dist 0 and moves onto the player, which
			// TryEndEnemyTurn counts as a hit.
			if (IsValidGrid(next) && dist[(int)next.y, (int)next.x] < bestDist) {
				best = next;
				bestDist = dist[(int)next.y, (int)next.x];
			}
		}
		// Returns the ship's own cell when no neighbour is nearer.
		return best;
	}

	/// <summary>
	/// An empty cell next to no enemy, or where the tutorial says.
	/// </summary>
	Vector2 SafeCell() {
		if (Tutorial.IsRunningTutorial()) {
			// A running tutorial fixes the destination.
			return Tutorial.forceWhilf;
		}
		List<Vector2> safe = new List<Vector2>();
		for (int y = 0; y < 11; y++) {
			for (int x = 0; x < 11; x++) {
				Vector2 cell = new Vector2(x, y);
				if (terrain[y, x] == '.' && GetTile(cell).lstRenderers.Count == 0
					&& !Constant.GRID_MOVEMENT_BY_DIRECTIONS.Any(step => GetTile(cell + step).isEnemy)) {
					safe.Add(cell);
				}
			}
		}
		// With no safe cell, the player stays put.
		return safe.Count == 0 ? MyPos : safe[UnityEngine.Random.Range(0, safe.Count)];
	}

	void MoveTile(TileRenderer tile, Vector2 to, bool tween) {
		Vector2 step = to - new Vector2(tile.x, tile.y);
		int direction = Array.IndexOf(Constant.GRID_MOVEMENT_BY_DIRECTIONS, step);
		// The heading changes only for a one-cell step; jumps such as a whirlpool or Nami keep the
		// old one.
		if (direction >= 0) {
			tile.nextMoveDirection = (Direction)direction;
		}
		// Grid coordinates change at once, before the tween ends, so GetTile already sees the new
		// cell.
		tile.x = (int)to.x;
		tile.y = (int)to.y;
		if (tween) {
			iTween.MoveTo(tile.gameObject, iTween.Hash("position", GridPosToLocalWorldPos(to), "islocal", true, "time", moveTime, "easetype", iTween.EaseType.linear));
		} else {
			tile.transform.localPosition = GridPosToLocalWorldPos(to);
		}
	}

	void AddWreck(Vector2 cell) {
		// Only open water becomes a wreck; a crash on other terrain adds no tile.
		if (terrain[(int)cell.y, (int)cell.x] == '.') {
			terrain[(int)cell.y, (int)cell.x] = 'X';
			cells.Add(CreateTile(ShipType.NONE, (int)cell.x, (int)cell.y));
		}
	}

	void PlaySound(AudioType audioType) {
		MonoSingleton<AudioController>.Instance.PlaySound(audioType);
	}
	#endregion

	#region turn
	void OnDragStart() {
		dragDelta = Vector2.zero;
	}

	void OnDrag(Vector2 delta) {
		dragDelta += delta;
	}

	void OnDragEnd() {
		if (dragDelta.magnitude < minSwipe) {
			return;
		}
		// DPAD angles: 0 is up, left is positive; snapped to the nearest 45 degrees.
		int angle = Mathf.RoundToInt(Mathf.Atan2(-dragDelta.x, dragDelta.y) * Mathf.Rad2Deg / 45f) * 45;
		// -180 is folded into 180 so both ends of the straight-down case map to the same entry.
		MoveMyShip(DIRECTION_BY_DPAD[(DPAD_DIRECTION)(angle == -180 ? 180 : angle)]);
	}

	void MoveMyShip(Direction direction) {
		if (gameState != GameState.MY_TURN_CAN_MOVE || editorMode) {
			return;
		}
		Vector2 to = MyPos + Constant.GRID_MOVEMENT_BY_DIRECTIONS[(int)direction];
		TileInfo tile = GetTile(to);
		// Refused moves use no turn. Moves onto whirlpools or enemies are allowed and handled in
		// AfterMyMove.
		if (!IsValidGrid(to) || tile.isIsland || tile.isWreck) {
			Debug.Log("Move refused: " + direction);
			return;
		}
		if (!Tutorial.UserDoAction(StepType.SWIPE, direction)) {
			return;
		}
		// The snapshot is taken before the move so Robin can undo it.
		BeginMyTurn();
		MoveTile(myShip, to, true);
		PlaySound(AudioType.MOVE_GOOD);
		Invoke("AfterMyMove", moveTime);
	}

	void BeginMyTurn() {
		// Records the state before moves++, so an undo restores the count from before the turn.
		lastTurn = new BoardSnapshot { map = EncodeBoard(), me = MyPos, direction = myShip.nextMoveDirection, moves = moves };
		moves++;
		gameState = GameState.MY_TURN_MOVE;
	}

	void AfterMyMove() {
		TileInfo tile = GetTile(MyPos);
		// Sailing onto an enemy damages the player, and the enemies get no move this turn.
		if (tile.isEnemy) {
			PlaySound(AudioType.CRASH_EXPLODE);
			myShip.GetComponent<ShipAIController>().BeginDamage();
			EndTurn();
			return;
		}
		if (tile.isWhirl) {
			PlaySound(AudioType.WHIRL_IN);
			// The whirlpool jump is instant, with no tween, to a cell next to no enemy.
			MoveTile(myShip, SafeCell(), false);
			PlaySound(AudioType.WHIRL_OUT);
		}
		EnemyTurn();
	}

	void EnemyTurn() {
		gameState = GameState.ENEMY_TURN_MOVE;
		pendingAttacks = 0;
		enemiesMoved = false;
		// Pirates go first: they sail straight, and the others keep clear of where they went.
		foreach (TileRenderer enemy in Enemies().OrderBy(s => s.shipType == ShipType.SHIP_MAHATTAN ? 0 : 1)) {
			ShipAIController ai = enemy.GetComponent<ShipAIController>();
			// An enemy that can fire attacks instead of moving; each attack adds a pending
			// callback.
			if (ai.CanFireAtMe(this)) {
				pendingAttacks++;
				FireEffect(attackLeftRightPrefab, enemy, () => {
					pendingAttacks--;
					TryEndEnemyTurn();
				});
			} else {
				MoveTile(enemy, ai.NextStep(this), true);
			}
		}
		// The turn ends when the later of this delay and the last attack callback arrives. An
		// attack that calls back early finds enemiesMoved false and waits.
		Invoke("AfterEnemyMove", moveTime);
	}

	void AfterEnemyMove() {
		enemiesMoved = true;
		TryEndEnemyTurn();
	}

	void TryEndEnemyTurn() {
		// The state check stops a second end once the turn has ended or the match is over.
		if (!enemiesMoved || pendingAttacks > 0 || gameState != GameState.ENEMY_TURN_MOVE) {
			return;
		}
		List<TileRenderer> enemies = Enemies();
		if (enemies.Any(s => s.x == myShip.x && s.y == myShip.y)) {
			PlaySound(AudioType.CRASH_EXPLODE);
			myShip.GetComponent<ShipAIController>().BeginDamage();
		}
		// Every enemy sharing a cell is damaged and a wreck is left there, e.g. two pirates
		// meeting at (4, 6).
		foreach (var crash in enemies.GroupBy(s => new Vector2(s.x, s.y)).Where(g => g.Count() > 1)) {
			PlaySound(AudioType.CRASH_EXPLODE);
			foreach (TileRenderer ship in crash) {
				ship.GetComponent<ShipAIController>().BeginDamage();
			}
			AddWreck(crash.Key);
		}
		// Enemies on an island, whirlpool or wreck are damaged.
		foreach (TileRenderer ship in Enemies().Where(s => terrain[s.y, s.x] != '.')) {
			ship.GetComponent<ShipAIController>().BeginDamage();
		}
		EndTurn();
	}

	void EndTurn() {
		UpdateEnergy();
		// May set WIN or LOSED; the state change below then does not happen.
		CheckMatchResult();
		if (gameState == GameState.MY_TURN_MOVE || gameState == GameState.ENEMY_TURN_MOVE) {
			if (MovesLeft <= 0) {
				gameState = GameState.PAUSE;
				// Out of moves, play pauses for the energy window; ContinueGameAfterLoseMoves
				// decides afterwards.
				MonoSingleton<WindowManager>.Instance.Load<WindowEnergy>(WindowType.NO_ENERGY).Show();
			} else {
				gameState = GameState.MY_TURN_CAN_MOVE;
			}
		}
		if (whileTutorialCallback != null) {
			// The callback is cleared before the call, so it may set a new one.
			Action callback = whileTutorialCallback;
			whileTutorialCallback = null;
			callback();
		}
	}

	void FireEffect(GameObject prefab, TileRenderer from, Action callback) {
		GameObject go = (GameObject)Instantiate(prefab);
		go.transform.parent = effectContainer.transform;
		EffectAttack effect = go.GetComponent<EffectAttack>();
		// The effect aims from the source tile and calls back when it is done.
		effect.CalcTarget(from);
		effect.Fire(callback);
	}

	/// <summary>
	/// Settles the match now: lost if the player's ship is gone, won if no enemy is left.
	/// </summary>
	public void CheckMatchResult() {
		if (gameState == GameState.WIN || gameState == GameState.LOSED || gameState == GameState.NONE) {
			return;
		}
		// The loss is checked first, so if the player's ship and the last enemy sink together, the
		// match is lost.
		if (IsEndState(myShip.state)) {
			Lose(1);
		} else if (Enemies().Count == 0) {
			Win();
		}
	}

	void Win() {
		gameState = GameState.WIN;
		int stars = StarsFor(moves);
		UserScore score = Data.GetUserScore(currentLevel);
		bool firstPass = score == null;
		// The stored score changes only when the level is passed in fewer moves than before.
		bool newRecord = !firstPass && moves < score.score;
		if (firstPass) {
			Data.scores.Add(new UserScore { level = currentLevel, score = moves, starCount = stars });
		} else if (newRecord) {
			score.score = moves;
			score.starCount = stars;
		}
		Data.SaveScores();
		// Every enemy of the level's map is sunk by now; Robin's undo may have dropped earlier wrecks from ships.
		int gold = cachedMapData.Cast<char>().Where(c => SHIP_BY_CHAR.ContainsKey(c) && PRIZE_BY_SHIP.ContainsKey(SHIP_BY_CHAR[c]))
			.Sum(c => PRIZE_BY_SHIP[SHIP_BY_CHAR[c]]);
		// The prize counts each enemy character in the loaded map; two 'P' cells give twice
		// PRIZE_SHIP_PIRATE.
		Data.gold += gold;
		// The next level unlocks only on winning the furthest level reached, and never beyond the
		// last map.
		if (currentLevel == Data.level && currentLevel < MonoSingleton<MapLoader>.Instance.GetMapList().Count) {
			Data.level++;
			MonoSingleton<SceneManager>.Instance._gameWorldMap.level_JustWin = currentLevel;
		}
		Data.Save();
		// Captured now, because a held result may be shown after moves has changed.
		int movesUsed = moves;
		ShowResult(() => {
			WindowWin window = MonoSingleton<WindowManager>.Instance.Load<WindowWin>(WindowType.WIN);
			window.SetData(currentLevel, true, 0, stars, movesUsed, firstPass, newRecord);
			window.SetReward("0", gold, 1, 0, 0);
			window.Show();
		});
	}

	/// <summary>
	/// Reason 1: the ship was destroyed; 2: out of moves. One life is used.
	/// </summary>
	void Lose(int reason) {
		gameState = GameState.LOSED;
		// The life is used at once, even if the result window is held back.
		Data.UseLife(1);
		int movesUsed = moves;
		ShowResult(() => {
			WindowWin window = MonoSingleton<WindowManager>.Instance.Load<WindowWin>(WindowType.WIN);
			window.SetData(currentLevel, false, reason, 0, movesUsed, false, false);
			window.SetReward("-1", 0, 1, 0, 0);
			window.Show();
		});
	}

	/// <summary>
	/// A result is held back while a tutorial runs, and shown when it ends.
	/// </summary>
	void ShowResult(Action show) {
		if (Tutorial.IsRunningTutorial()) {
			// A later result replaces an earlier one still held.
			heldResult = show;
		} else {
			show();
		}
	}
	#endregion

	#region tutorial
	/// <summary>
	/// The player plays freely; the callback comes after the next turn, unless this free play is
	/// the tutorial's last step, which ends it.
	/// </summary>
	public void StartGameWhileTutorial(Action callback) {
		if (Tutorial.posMeConfig != new Vector2(-1, -1)) {
			MoveTile(myShip, Tutorial.posMeConfig, false);
		}
		object[][] steps = Tutorial.TUTORIALS[Tutorial.currentLevelTutorial];
		// Each step's first element is its StepType. If the last step is RUNNINGGAME, this free
		// play ends the tutorial at once and the callback is not kept.
		if ((StepType)steps[steps.Length - 1][0] == StepType.RUNNINGGAME) {
			Tutorial.StartGameAfterTutorial();
		} else {
			// EndTurn calls it after the next turn.
			whileTutorialCallback = callback;
		}
	}

	public void StartGameAfterTutorial() {
		if (heldResult != null) {
			Action show = heldResult;
			heldResult = null;
			show();
		}
	}
	#endregion

	#region helpers
	/// <summary>
	/// A tap on the board: Luffy's banner from his level on, or an edit in editor mode.
	/// </summary>
	void OnClick() {
		if (editorMode) {
			EditCell();
			return;
		}
		// Luffy's banner opens only on the player's free turn and only from LEVEL_ENABLE_LUFFY on.
		if (gameState != GameState.MY_TURN_CAN_MOVE || currentLevel < GameplayConfig.LEVEL_ENABLE_LUFFY) {
			return;
		}
		if (Tutorial.UserDoAction(StepType.PRESS, gameObject.name)) {
			skillLuffy.Show(myShip.transform.localPosition);
		}
	}

	/// <summary>
	/// Hides Luffy's banner; with fire, Luffy attacks from the ship as the player's turn.
	/// </summary>
	public void CancelSkillLuffy(bool fire) {
		skillLuffy.Hide();
		if (!fire || gameState != GameState.MY_TURN_CAN_MOVE) {
			return;
		}
		// Luffy's attack counts as the player's turn: it is snapshotted and counted, and the
		// enemies move in the effect's callback.
		BeginMyTurn();
		FireEffect(luffyAttackPrefab, myShip, EnemyTurn);
	}

	bool CanUseHelper(UIImageButton button, int units) {
		if (gameState != GameState.MY_TURN_CAN_MOVE || units <= 0 || !Tutorial.UserDoAction(StepType.PRESS, button.name)) {
			return false;
		}
		// MY_TURN_MOVE blocks other input while the skill banner shows; EndSkill gives the turn
		// back.
		gameState = GameState.MY_TURN_MOVE;
		return true;
	}

	public void CastSkillZoro() {
		Data.supporterZoro--;
		// A helper's effect ends in EndSkill, so it uses no move and gives the enemies no turn.
		FireEffect(zoroAttackPrefab, myShip, EndSkill);
	}

	public void CastSkillNami() {
		Data.supporterNami--;
		MoveTile(myShip, SafeCell(), false);
		PlaySound(AudioType.WHIRL_OUT);
		EndSkill();
	}

	public void CastSkillSanji() {
		Data.supporterSanji--;
		FireEffect(sanjiAttackPrefab, myShip, EndSkill);
	}

	/// <summary>
	/// Puts the board back as it was before the last turn.
	/// </summary>
	public void CastSkillRobin() {
		Data.supporterRobin--;
		// Without a snapshot (no turn yet, or just undone), the unit is still spent and nothing
		// changes.
		if (lastTurn != null) {
			BuildBoard(lastTurn.map, lastTurn.me);
			myShip.nextMoveDirection = lastTurn.direction;
			moves = lastTurn.moves;
			// The snapshot is cleared, so only one turn can be undone.
			lastTurn = null;
		}
		EndSkill();
	}

	void EndSkill() {
		Data.Save();
		UpdateEnergy();
		CheckMatchResult();
		// Only MY_TURN_MOVE is put back, so a WIN or LOSED state set by CheckMatchResult stays.
		if (gameState == GameState.MY_TURN_MOVE) {
			gameState = GameState.MY_TURN_CAN_MOVE;
		}
	}

	/// <summary>
	/// Editor mode: the tapped cell takes the next map character.
	/// </summary>
	void EditCell() {
		Vector3 local = transform.InverseTransformPoint(UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos));
		// Inverts GridPosToLocalWorldPos: local (1.2, -1.8) with cellSize 0.6 gives cell (7, 2).
		Vector2 cell = new Vector2(Mathf.RoundToInt(local.x / cellSize + 5), Mathf.RoundToInt(local.y / cellSize + 5));
		if (!IsValidGrid(cell)) {
			return;
		}
		char c = cachedMapData[(int)cell.y, (int)cell.x];
		// Moves to the next character in EDIT_CYCLE: '.' becomes 'I' and 'W' wraps to '.'; a
		// character not in the cycle has IndexOf -1 and becomes '.'.
		cachedMapData[(int)cell.y, (int)cell.x] = EDIT_CYCLE[(EDIT_CYCLE.IndexOf(c) + 1) % EDIT_CYCLE.Length];
		// The rebuild keeps the player's ship where it is.
		BuildBoard(cachedMapData, MyPos);
	}
	#endregion
}
