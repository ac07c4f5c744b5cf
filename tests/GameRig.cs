// Runs the game as the program joins it: the example's host builds the scenes and takes typed input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public abstract class GameRig : IDisposable
{
	protected readonly StringWriter screen = new StringWriter();
	protected readonly Host host;
	protected readonly string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	static readonly Dictionary<string, string> SWIPES = new Dictionary<string, string>
	{
		{ "UP", "0 100" }, { "DOWN", "0 -100" }, { "LEFT", "-100 0" }, { "RIGHT", "100 0" },
		{ "LEFT_UP", "-100 100" }, { "RIGHT_UP", "100 100" }, { "LEFT_DOWN", "-100 -100" }, { "RIGHT_DOWN", "100 -100" },
	};

	/// <summary>Starts the game with these saved prefs ("key value" each).</summary>
	protected GameRig(params string[] prefs) : this(prefs, "http://127.0.0.1:9") { }

	protected GameRig(string[] prefs, string giftHost)
	{
		Debug.quiet = true;
		Directory.CreateDirectory(dir);
		string file = Path.Combine(dir, "game.prefs");
		File.WriteAllLines(file, prefs.Select(p => p.Replace(' ', '\t')));
		host = new Host(screen);
		host.Start(file, Path.Combine(dir, "Assets"), giftHost);
	}

	public void Dispose()
	{
		Directory.Delete(dir, true);
		Assert.Empty(Engine.errors);
	}

	protected void Run(params string[] lines)
	{
		foreach (string line in lines) host.Run(line);
	}

	protected void Swipe(params string[] directions)
	{
		foreach (string d in directions) host.Run("drag 1_board " + SWIPES[d]);
	}

	protected string Show()
	{
		screen.GetStringBuilder().Clear();
		host.Show();
		return screen.ToString();
	}

	protected static GameBoard Board { get { return MonoSingleton<GameBoard>.Instance; } }
	protected static UserData Data { get { return MonoSingleton<PlayerInfo>.Instance.mData; } }
	protected static TutorialController Tutorial { get { return MonoSingleton<TutorialController>.Instance; } }
	protected static XLevel Level(int level) { return MonoSingleton<MapLoader>.Instance.GetMapList()[level - 1]; }

	/// <summary>Opens LEVEL from the world map and plays it.</summary>
	protected void Open(int level)
	{
		Run("click Node_" + level.ToString("D3"), "click bntPlay");
	}

	/// <summary>Puts a board of these cells ("P 5 8": kind, x, y) in play, as the map editor does.</summary>
	protected static void Lay(params string[] cells)
	{
		char[,] map = new char[11, 11];
		for (int y = 0; y < 11; y++)
			for (int x = 0; x < 11; x++)
				map[y, x] = (x == 0 || x == 10) && (y == 0 || y == 10) ? 'W' : '.';
		foreach (string cell in cells)
		{
			string[] p = cell.Split(' ');
			map[int.Parse(p[2]), int.Parse(p[1])] = p[0][0];
		}
		Board.ResetMapFromArray(map);
		Board.ResetGameState();
	}

	/// <summary>The board's map character at (x, y), '@' for the player's ship.</summary>
	protected static char At(int x, int y)
	{
		if (Board.myShip.x == x && Board.myShip.y == y && !GameBoard.IsEndState(Board.myShip.state)) return '@';
		return Board.EncodeBoard()[y, x];
	}

	protected static Vector2 Me { get { return new Vector2(Board.myShip.x, Board.myShip.y); } }

	protected static string Text(string name)
	{
		return Host.Find(name).GetComponent<TextMesh>().text;
	}

	protected static bool Active(string name)
	{
		return GameObject.Find(name) != null || Engine.FindAll<Transform>().Any(t => t.gameObject.activeInHierarchy && t.name.Replace("(Clone)", "") == name);
	}
}
