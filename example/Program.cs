// The host's part: loads scene 0, steps the frames, reads typed lines and prints the screen.
// Settings (command line or environment): --prefs FILE (GAME_PREFS), the saved PlayerPrefs;
// --data DIR (GAME_DATA), Application.dataPath (the map editor saves in DIR/../Maps); --gift URL (GIFT_HOST), the gift-code server.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public class Host
{
	/// <summary>
	/// Length of one simulated frame. "wait" and Settle count game time in these steps, so "wait 1"
	/// runs about 30 frames.
	/// </summary>
	const float Frame = 1f / 30f;
	/// <summary>
	/// Set by the Engine.quitHandler that Start installs. Main's read loop and Settle both stop
	/// once it is true.
	/// </summary>
	public bool quit;
	readonly TextWriter output;

	public Host(TextWriter output) { this.output = output; }

	public static int Main(string[] args)
	{
		Dictionary<string, string> settings = new Dictionary<string, string>();
		// Arguments are read in pairs, so "--prefs a.prefs" stores settings["prefs"] = "a.prefs".
		// Every leading dash is trimmed, and an odd last word is ignored.
		for (int i = 0; i + 1 < args.Length; i += 2) settings[args[i].TrimStart('-')] = args[i + 1];
		// Lookup order is the command-line key, then the environment variable, then the fallback.
		// The ?? binds tighter than ?:, so the fallback applies only when the environment variable
		// is unset.
		Func<string, string, string, string> setting = (key, env, fallback) =>
			settings.ContainsKey(key) ? settings[key] : Environment.GetEnvironmentVariable(env) ?? fallback;
		Host host = new Host(Console.Out);
		host.Start(setting("prefs", "GAME_PREFS", "game.prefs"), setting("data", "GAME_DATA", Path.Combine(Directory.GetCurrentDirectory(), "Assets")),
			setting("gift", "GIFT_HOST", Scenes.giftCodeHost));
		Console.WriteLine("ready; commands: click NAME [X Y] | drag NAME DX DY | key K | type NAME TEXT | gui LABEL | wait SECONDS | show | quit");
		string line;
		while (!host.quit && (line = Console.ReadLine()) != null)
		{
			// Blank lines and lines starting with # are skipped before the echo, so they never
			// reach Run, which reads words[0].
			if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			host.Run(line);
		}
		// When input ends without a quit, Application.Quit still runs, so the game gets its quit
		// handling either way.
		if (!host.quit) Application.Quit();
		return 0;
	}

	public void Start(string prefsFile, string dataPath, string giftHost)
	{
		// Order matters here. Engine state is reset first, and prefs, data path, gift host, scene
		// builder and quit handler are all in place before LoadScene(0) builds anything that reads
		// them.
		Engine.Reset();
		PlayerPrefs.FilePath = prefsFile;
		Application.dataPath = dataPath;
		Scenes.giftCodeHost = giftHost;
		Engine.sceneBuilder = Scenes.Build;
		Engine.quitHandler = () => quit = true;
		Engine.LoadScene(0);
		// Runs startup frames until the first scene is idle, so the first "show" sees a settled
		// screen.
		Settle();
	}

	public void Run(string line)
	{
		// Runs of spaces count as one separator. Main never passes a blank line, so words[0]
		// exists.
		string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		string command = words[0];
		try
		{
			switch (command)
			{
				case "click":
					// With "click NAME X Y" the touch lands at (X, Y); without coordinates it
					// lands on the object's own screen position.
					Touch(words[1], words.Length >= 4 ? new Vector2(Number(words[2]), Number(words[3])) : (Vector2?)null, "OnClick", null);
					break;
				case "drag":
					Drag(words[1], new Vector2(Number(words[2]), Number(words[3])));
					break;
				case "key":
					// Key names are parsed without regard to case, so "key escape" and "key
					// Escape" both give KeyCode.Escape.
					Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
					break;
				case "type":
					// Everything after the field name is rejoined with single spaces, so "type
					// field a  b" sets the text to "a b".
					Find(words[1]).GetComponent<UITextEdit>().text = string.Join(" ", words.Skip(2));
					break;
				case "gui":
					// Takes the trimmed line after "gui " (four characters) as it stands, so a
					// label with spaces such as "gui Load map" keeps them.
					GUILayout.Press(line.Trim().Substring(4));
					break;
				case "wait":
					// Steps frames with no idle checks. The limit is parsed again on each pass,
					// and Settle still runs after the loop.
					for (float t = 0; t < Number(words[1]); t += Frame) Engine.Step(Frame);
					break;
				case "show":
					Show();
					// show and quit return before Settle, so they run no frames.
					return;
				case "quit":
					Application.Quit();
					return;
				default:
					output.WriteLine("unknown command: " + command);
					return;
			}
		}
		catch (HostError e)
		{
			// Only HostError is caught here: its message is printed and the command ends without
			// Settle.
			output.WriteLine(e.Message);
			return;
		}
		// Each command that changes the game is followed by frames until the game is idle again.
		Settle();
	}

	/// <summary>
	/// Carries a message for the person typing commands; Run prints it instead of failing.
	/// </summary>
	class HostError : Exception { public HostError(string message) : base(message) { } }

	/// <summary>
	/// Uses the invariant culture, so "0.5" parses the same under any system locale.
	/// </summary>
	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>Runs frames until the tweens and timers of the game (not the tutorial's hands) settle.</summary>
	public void Settle(float most = 10f)
	{
		// Three frames run before any idle check, so work a command has just started gets a chance
		// to start its tweens or timers.
		for (int i = 0; i < 3; i++) Engine.Step(Frame);
		System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
		// The budget is `most` seconds of game time; the default of 10 allows 300 frames.
		for (float t = 0; t < most && !quit; t += Frame)
		{
			// Tweens on inactive objects, and tweens on an object with a HandController, are not
			// counted.
			bool tweening = Engine.FindAll<iTween>().Any(i => i.gameObject.activeInHierarchy && i.GetComponent<HandController>() == null);
			// Counts timers due within two seconds (except a HandController's) and any board still
			// in its own or the enemies' move.
			bool waiting = Engine.InvokesDueWithin(2f).Any(b => !(b is HandController))
				|| Engine.FindAll<GameBoard>().Any(b => b.gameState == GameState.MY_TURN_MOVE || b.gameState == GameState.ENEMY_TURN_MOVE);
			// Leaves as soon as nothing is animating, waiting, loading or fetching.
			if (!tweening && !waiting && !Engine.WaitingForNetwork && !Engine.Starting) break;
			// A request takes real time (up to ten seconds): frames wait for it.
			if (Engine.WaitingForNetwork && clock.ElapsedMilliseconds < 10000)
			{
				// Sleeps in real time so a pending request can finish.
				System.Threading.Thread.Sleep(10);
				// While a request is pending, frames do not use up the budget. The 10 s real-time
				// clock, started when Settle began, caps this wait.
				t -= Frame;
			}
			Engine.Step(Frame);
		}
	}

	/// <summary>An active object by name, or by the end of its path ("WindowPlace/bntPlay").</summary>
	public static GameObject Find(string path)
	{
		// Parts are matched from the leaf upward: "WindowPlace/bntPlay" finds an object named
		// bntPlay whose parent is named WindowPlace, and the path need not reach the root.
		string[] parts = path.Split('/');
		foreach (Transform t in Engine.FindAll<Transform>())
		{
			if (!t.gameObject.activeInHierarchy) continue;
			Transform p = t;
			bool match = true;
			for (int i = parts.Length - 1; i >= 0 && match; i--, p = p == null ? null : p.parent)
				match = p != null && p.name.Replace("(Clone)", "") == parts[i];
			// The first active match in FindAll's order wins; later objects with the same name are
			// not looked at.
			if (match) return t.gameObject;
		}
		throw new HostError("no active object named " + path);
	}

	static Vector2 ScreenPos(GameObject go)
	{
		// Converts the world position through the main camera; the implicit conversion to Vector2
		// drops z.
		return Camera.main.WorldToScreenPoint(go.transform.position);
	}

	void Touch(string name, Vector2? at, string message, object value)
	{
		GameObject go = Find(name);
		// The touch position is set before Notify so handlers can read it; GameBoard.EditCell
		// reads UICamera.currentTouch.pos to find the tapped cell.
		UICamera.currentTouch.pos = at ?? ScreenPos(go);
		// A false return from Notify is reported as the object not responding.
		if (!UICamera.Notify(go, message, value)) output.WriteLine(name + " does not respond (disabled)");
	}

	/// <summary>
	/// Plays the three messages GameBoard's drag handlers expect. OnDragStart clears its total,
	/// OnDrag adds the whole delta at once, and OnDragEnd reads the total after three more frames.
	/// </summary>
	void Drag(string name, Vector2 delta)
	{
		GameObject go = Find(name);
		Vector2 from = ScreenPos(go);
		UICamera.currentTouch.pos = from;
		UICamera.Notify(go, "OnDragStart", null);
		Engine.Step(Frame);
		UICamera.currentTouch.pos = from + delta;
		UICamera.Notify(go, "OnDrag", delta);
		for (int i = 0; i < 3; i++) Engine.Step(Frame);
		UICamera.Notify(go, "OnDragEnd", null);
	}

	// ---- show -----------------------------------------------------------------------------

	public void Show()
	{
		// Scene 0 has no SceneManager, so while it is loaded only "(loading)" is printed.
		SceneManager scenes = Engine.FindAll<SceneManager>().FirstOrDefault();
		if (scenes == null) { output.WriteLine("(loading)"); return; }
		// Screens are the direct children of the SceneManager, and only the ones switched on
		// themselves are listed.
		foreach (Transform screen in scenes.transform)
		{
			if (!screen.gameObject.activeSelf) continue;
			output.WriteLine("== screen " + screen.name);
			// The map nodes and the board are printed by their own helpers, because Walk skips the
			// "Nodes" and "1_board" subtrees.
			if (screen.name == GameScreen.WorldMap) ShowNodes(screen);
			if (screen.name == GameScreen.GamePlay) ShowBoard();
			output.WriteLine(Describe(screen));
		}
		TutorialController tutorial = Engine.FindAll<TutorialController>().First();
		// The tutorial section appears while its talk box is active or while it holds any hand.
		if (tutorial.talkGO.gameObject.activeInHierarchy || tutorial.GetComponentsInChildren<HandController>().Length > 0)
		{
			output.WriteLine("== tutorial");
			output.WriteLine(Describe(tutorial.transform));
			foreach (HandController hand in tutorial.GetComponentsInChildren<HandController>())
			{
				if (hand is AutoSwiper) output.WriteLine("  hint: swipe " + ((AutoSwiper)hand).direction);
				// Hands point at a world position, so NameAt turns that position back into the
				// name of what lies there.
				if (hand is AutoPresser) output.WriteLine("  hint: press " + NameAt(((AutoPresser)hand).targetPress));
				if (hand is AutoFocus) output.WriteLine("  hint: look at " + NameAt(((AutoFocus)hand).targetFocus));
			}
		}
		WindowManager windows = Engine.FindAll<WindowManager>().First();
		// Open windows are the active children of the WindowManager; "(Clone)" is removed from
		// their names, as Find does.
		foreach (Transform window in windows.transform)
		{
			if (!window.gameObject.activeSelf) continue;
			output.WriteLine("== window " + window.name.Replace("(Clone)", ""));
			output.WriteLine(Describe(window));
		}
		// Lists the GUILayout labels drawn in the last frame; these can be pressed with "gui
		// LABEL".
		if (GUILayout.lastFrame.Count > 0) output.WriteLine("== gui " + string.Join(" ", GUILayout.lastFrame));
	}

	/// <summary>The button, board or board cell at a hand's place.</summary>
	static string NameAt(Vector3 position)
	{
		// Takes the first active object within 0.01 world units of the position that has a button,
		// board or tile component.
		Transform t = Engine.FindAll<Transform>().FirstOrDefault(c => c.gameObject.activeInHierarchy && (c.position - position).magnitude < 0.01f
			&& (c.GetComponent<UIButtonColor>() != null || c.GetComponent<GameBoard>() != null || c.GetComponent<TileRenderer>() != null));
		// Prints the raw position when nothing matches.
		return t == null ? position.ToString() : t.name;
	}

	void ShowNodes(Transform screen)
	{
		WorldMapController map = screen.GetComponent<WorldMapController>();
		List<string> nodes = new List<string>();
		foreach (Transform node in map.nodeContainers)
		{
			if (!node.gameObject.activeSelf) continue;
			PlaceButton place = node.GetComponent<PlaceButton>();
			// A conquered node gets one '+' per enabled star sprite, so two stars print
			// "Node_003++"; the current node prints "Node_004*".
			string mark = place.State == NodeState.CURRENT ? "*" : place.State == NodeState.CONQUERED
				? new string('+', place.starRender.Count(s => s.enabled)) : "";
			nodes.Add(node.name + mark);
		}
		output.WriteLine("nodes (* current, + stars): " + string.Join(" ", nodes));
	}

	void ShowBoard()
	{
		GameBoard board = Engine.FindAll<GameBoard>().First();
		// Before any level starts, the board has no ship and nothing is printed.
		if (board.myShip == null) return;
		// EncodeBoard returns a copy, so writing '@' into it leaves the board itself unchanged.
		char[,] map = board.EncodeBoard();
		// A sunk player's ship is not drawn, so the cell shows what lies under it.
		if (!GameBoard.IsEndState(board.myShip.state)) map[board.myShip.y, board.myShip.x] = '@';
		output.WriteLine("board (@ your ship, X wreck; top row is y 10) moves left " + board.MovesLeft + ", " + board.gameState
			+ (board.editorMode ? ", editor: cell (x,y) is at screen (360+(x-5)*76.8, 640+(y-5)*76.8)" : ""));
		// Rows print from y 10 down to 0, so the top line of output is the board's top row; the
		// array is indexed [y, x].
		for (int y = 10; y >= 0; y--)
		{
			string row = "";
			for (int x = 0; x < 11; x++) row += map[y, x];
			output.WriteLine(y.ToString().PadLeft(3) + " " + row);
		}
		// The column ruler prints x mod 10, giving "01234567890" for the eleven columns.
		output.WriteLine("    " + string.Concat(Enumerable.Range(0, 11).Select(x => (x % 10).ToString())));
	}

	/// <summary>Texts, buttons, typed fields and the sprites the code set, of the active objects below.</summary>
	static string Describe(Transform root)
	{
		List<string> items = new List<string>();
		Walk(root, items);
		return "  " + string.Join(" | ", items);
	}

	static void Walk(Transform t, List<string> items)
	{
		GameObject go = t.gameObject;
		// An inactive object ends the walk for its whole subtree. The board and the map nodes are
		// left out because ShowBoard and ShowNodes print them.
		if (!go.activeSelf || go.name == "1_board" || go.name == "Nodes") return;
		string name = go.name.Replace("(Clone)", "");
		UIButtonColor button = go.GetComponent<UIButtonColor>();
		TextMesh text = go.GetComponent<TextMesh>();
		UITextEdit edit = go.GetComponent<UITextEdit>();
		SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
		// Buttons print in brackets, with " (off)" when disabled.
		if (button != null) items.Add("[" + name + (button.isEnabled ? "" : " (off)") + "]");
		if (text != null && text.text.Length > 0) items.Add(name + ": " + text.text.Replace("\n", " / "));
		if (edit != null) items.Add(name + ": |" + edit.text + "|");
		// Scenes.Part names each default sprite after its object, so only sprites the game has
		// changed since then are printed.
		if (sprite != null && sprite.enabled && sprite.sprite != null && sprite.sprite.name != name) items.Add(name + "=" + sprite.sprite.name);
		foreach (Transform child in t) Walk(child, items);
	}
}
