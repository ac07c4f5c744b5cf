// Rules of the first commit that need no play, run through the engine stand-in.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public abstract class Rig
{
	/// <summary>
	/// Each test starts from a fresh engine and empty prefs, so singletons such as PlayerInfo are
	/// made anew and find nothing another test saved.
	/// </summary>
	protected Rig()
	{
		Debug.quiet = true;
		Engine.Reset();
		PlayerPrefs.FilePath = null;
		PlayerPrefs.DeleteAll();
	}

	// As Util.UnixTimestamp (internal to the game's assembly).
	protected static int Now() { return (int)(DateTime.Now - new DateTime(1970, 1, 1).ToLocalTime()).TotalSeconds; }

	protected static GameObject Child(GameObject parent, string name)
	{
		GameObject c = new GameObject(name);
		c.transform.parent = parent.transform;
		return c;
	}

	protected static GameObject Window<T>() where T : WindowBase
	{
		// The prefab is named after the window type and carries only that component; Manager hands
		// such prefabs to the WindowManager.
		return Engine.Prefab(() => { GameObject g = new GameObject(typeof(T).Name); g.AddComponent<T>(); return g; });
	}

	/// <summary>A manager whose Start has run (it loads PLACE and WIN), with EXTRA prefabs too.</summary>
	protected static WindowManager Manager(params GameObject[] extra)
	{
		WindowManager wm = new GameObject("WindowManager").AddComponent<WindowManager>();
		List<GameObject> prefabs = new List<GameObject> { Window<WindowPlace>(), Window<WindowWin>() };
		prefabs.AddRange(extra);
		// The prefabs are assigned before the frame step, so the Start that the step runs finds
		// PLACE and WIN among them.
		wm._windowPrefabs = prefabs.ToArray();
		Engine.Step(1 / 30f);
		return wm;
	}
}

public class LifeTests : Rig
{
	static UserData Lives(int life, int secondsAgo)
	{
		// The prefs are written before PlayerInfo is first reached, so its data loads with this
		// life count and a timestamp SECONDSAGO in the past.
		PlayerPrefs.SetInt("life", life);
		PlayerPrefs.SetInt("life_timestamp", Now() - secondsAgo);
		return MonoSingleton<PlayerInfo>.Instance.mData;
	}

	[Fact]
	public void Regeneration_CountsWholeIntervalsUpToThePool()
	{
		UserData d = Lives(3, 2500); // 2 whole intervals of 900 s, 700 s into the third
		Assert.Equal(5, d.GetLife());
		// The next life is 900 - 700 = 200 s away; the range allows for the clock ticking over
		// during the test.
		Assert.InRange(d.GetWatingTime(), 199, 200);

		// Reset so that the next Lives call reaches a new PlayerInfo, which reads the new prefs.
		Engine.Reset();
		// Six lives plus two intervals would make 8, but the count stops at the pool of 7 and,
		// being full, has no wait.
		d = Lives(6, 2500);
		Assert.Equal(7, d.GetLife());
		Assert.Equal(0, d.GetWatingTime());
	}

	[Fact]
	public void UseLife_CreditsRegenerationKeepsPartialIntervalAndSaves()
	{
		// Regeneration first raises 3 to 5, and spending one leaves 4; the return of 1 marks
		// success. The reload shows that the count and the 700 s already run of the current
		// interval were saved.
		Assert.Equal(1, Lives(3, 2500).UseLife(1));

		UserData reloaded = new UserData();
		reloaded.Load();
		Assert.Equal(4, reloaded.GetLife());
		Assert.InRange(reloaded.GetWatingTime(), 199, 200);
	}

	[Fact]
	public void UseLife_FromFullRestartsTheClock()
	{
		// The lives are full with an old timestamp, so spending one starts a fresh 900 s interval
		// instead of counting the 5000 s spent full.
		UserData d = Lives(7, 5000);
		d.UseLife(1);
		Assert.Equal(6, d.GetLife());
		Assert.InRange(d.GetWatingTime(), 899, 900);
	}

	[Fact]
	public void UseLife_ShortOfLives_RefusesAndKeepsThem()
	{
		UserData d = Lives(2, 0);
		// Asking for 3 of 2 lives returns 0 and spends none.
		Assert.Equal(0, d.UseLife(3));
		Assert.Equal(2, d.GetLife());
	}

	[Fact]
	public void UseLife_DownToOne_LoadsNoLifeAndBuyGoldHidden()
	{
		// The two extra prefabs give the manager the windows that spending down to one life loads.
		WindowManager wm = Manager(Window<WindowNoLife>(), Window<WindowBuyGold>());
		Lives(2, 0).UseLife(1);
		Assert.True(wm.IsLoad(WindowType.NO_LIFE) && !wm.IsShow(WindowType.NO_LIFE));
		Assert.True(wm.IsLoad(WindowType.BUY_GOLD) && !wm.IsShow(WindowType.BUY_GOLD));
	}

	[Fact]
	public void AddLife_AddsUpToThePool()
	{
		UserData d = Lives(3, 0);
		d.AddLife(2);
		Assert.Equal(5, d.GetLife());
		// 5 + 5 = 10 is over the pool, so the count stops at 7.
		d.AddLife(5);
		Assert.Equal(7, d.GetLife());
	}

	[Fact]
	public void FillFullLife_FillsThePoolAndNeverLowersLivesAboveIt()
	{
		UserData d = Lives(3, 0);
		d.FillFullLife();
		Assert.Equal(7, d.GetLife());

		Engine.Reset();
		d = Lives(9, 0);
		d.FillFullLife();
		Assert.Equal(9, d.GetLife());
	}
}

public class ScoreTests : Rig
{
	[Fact]
	public void Scores_SavedAreLoadedBackOnTheNextStart()
	{
		UserData d = MonoSingleton<PlayerInfo>.Instance.mData;
		Assert.Empty(d.scores);
		// The id is checked after the restart too, so it must be saved along with the scores.
		d.facebook_id = 42;
		d.scores.Add(new UserScore("1", "0", "0"));
		// UserScore takes strings, and they come back as the ints: level 12, score 1500 and 3
		// stars.
		d.scores.Add(new UserScore("12", "1500", "3"));
		d.SaveScores();

		// Reset drops the singletons, so the next PlayerInfo reads the scores back from prefs.
		Engine.Reset();
		d = MonoSingleton<PlayerInfo>.Instance.mData;
		Assert.Equal(42, d.facebook_id);
		Assert.Equal(2, d.scores.Count);
		UserScore s = d.GetUserScore(12);
		Assert.Equal(new[] { 12, 1500, 3 }, new[] { s.level, s.score, s.starCount });
		Assert.Equal(0, d.GetUserScore(1).score);
	}
}

public class MapLoaderTests : Rig
{
	[Fact]
	public void Levels_Are110InTenGroupsWithOrderedStars_Levels1And110Load_Level0IsEmpty()
	{
		MapLoader loader = MonoSingleton<MapLoader>.Instance;
		List<XLevel> levels = loader.GetMapList();
		Assert.Equal(110, levels.Count);
		for (int i = 0; i < levels.Count; i++)
		{
			XLevel x = levels[i];
			Assert.Equal(i + 1, x.level);
			// Groups are the zero-based index divided by 10: levels 1 to 10 are group 0, level 11
			// is group 1.
			Assert.Equal(i / 10, x.group);
			Assert.True(x.starNo1 <= x.starNo2 && x.starNo2 <= x.starNo3, "stars of level " + x.level);
		}

		// Maps are 11 by 11, indexed [row, column], with 'W' in all four corners.
		char[,] map = loader.LoadMap(1);
		Assert.Equal(new[] { 11, 11 }, new[] { map.GetLength(0), map.GetLength(1) });
		Assert.Equal("WWWW", "" + map[0, 0] + map[0, 10] + map[10, 0] + map[10, 10]);
		Assert.Equal('W', loader.LoadMap(110)[10, 10]);
		// Level 0 has no map, and its grid comes back unfilled, with '\0' in the corner.
		Assert.Equal('\0', loader.LoadMap(0)[0, 0]);
	}
}

public class LuffyArmTests : Rig
{
	[Fact]
	public void Attack_AgainOnTheSameArm_TurnsItToTheNewTarget()
	{
		AnimLuffyAttack arm = new GameObject("arm").AddComponent<AnimLuffyAttack>();
		arm._hand = Child(arm.gameObject, "hand").transform;
		arm._arm = Child(arm.gameObject, "armSprite").transform;
		arm._armLuffy = arm._arm.gameObject.AddComponent<SpriteRenderer>();
		arm._armLuffy.sprite = new Sprite("arm");
		// The first call aims up, at 90°. The second comes before any frame runs, so it must take
		// over and point left, at 180°, checked to two places.
		arm.Attack(Vector3.zero, new Vector3(0, 3, 0), 0.3f, null);
		arm.Attack(Vector3.zero, new Vector3(-3, 0, 0), 0.3f, null);
		Assert.Equal(180f, arm._hand.localEulerAngles.z, 2);
		Assert.Equal(180f, arm._arm.localEulerAngles.z, 2);
	}
}

public class WindowManagerTests : Rig
{
	[Fact]
	public void Load_MakesEachWindowOnce_StartHasPlaceAndWinHidden()
	{
		WindowManager wm = Manager();
		Assert.True(wm.IsLoad(WindowType.PLACE) && !wm.IsShow(WindowType.PLACE));
		Assert.True(wm.IsLoad(WindowType.WIN) && !wm.IsShow(WindowType.WIN));
		// Loading a window that is already loaded returns the same controller and makes no new
		// one, so the manager still has two children.
		Assert.Same(wm._windowControllers[(int)WindowType.PLACE], wm.Load<WindowPlace>(WindowType.PLACE));
		Assert.Equal(2, wm.transform.childCount);
		// This manager has no CONFIRM prefab, so Load gives null.
		Assert.Null(wm.Load<WindowConfirm>(WindowType.CONFIRM));
	}

	[Fact]
	public void ShowMessage_ShowsText_RunsCallbackAfterClose_ReusesWindow()
	{
		GameObject audio = new GameObject("Audio");
		audio.AddComponent<AudioSource>();
		audio.AddComponent<AudioController>().audioClip = new AudioClip[Enum.GetValues(typeof(AudioType)).Length];
		GameObject prefab = Engine.Prefab(() =>
		{
			GameObject g = new GameObject("WindowMessage");
			WindowMessage w = g.AddComponent<WindowMessage>();
			w.background = Child(g, "background").AddComponent<SpriteRenderer>();
			w.mainWindow = Child(g, "main");
			GameObject label = Child(g, "label");
			label.AddComponent<TextMesh>();
			w.uiLabel = label.AddComponent<UITextMesh>();
			w.buttonOk = Child(g, "ok").AddComponent<UIImageButton>();
			return g;
		});
		WindowManager wm = Manager(prefab);
		int called = 0;

		wm.ShowMessage("Hello", "OK", () => called++);
		WindowMessage message = wm.Load<WindowMessage>(WindowType.MESSAGE);
		Assert.True(message.gameObject.activeSelf);
		Assert.Equal("Hello", message.uiLabel.GetComponent<TextMesh>().text);

		Engine.Step(1 / 30f);
		UICamera.Notify(message.buttonOk.gameObject, "OnClick", null);
		// The callback does not run on the click itself. It runs once the close has played out,
		// within the 30 frames, one second, stepped next.
		Assert.Equal(0, called);
		for (int i = 0; i < 30; i++) Engine.Step(1 / 30f);
		Assert.Equal(1, called);
		Assert.False(message.gameObject.activeSelf);

		wm.ShowMessage("Bye", "OK", null);
		// The second message reuses the hidden window. The children stay at three (PLACE, WIN and
		// MESSAGE), and the window is active again at y = 0 with the new text.
		Assert.Same(message, wm.Load<WindowMessage>(WindowType.MESSAGE));
		Assert.Equal(3, wm.transform.childCount);
		Assert.True(message.gameObject.activeSelf);
		Assert.Equal(0f, message.transform.position.y);
		Assert.Equal("Bye", message.uiLabel.GetComponent<TextMesh>().text);
	}
}

public class SceneManagerTests : Rig
{
	readonly SceneManager scenes;
	readonly WorldMapController worldMap;

	// Built without stepping frames, so no Start runs. Showing the world map sends it UpdateView,
	// which reads the level list: a MapLoader that never wakes is given a one-level list.
	public SceneManagerTests()
	{
		GameObject idle = new GameObject("MapLoader");
		idle.SetActive(false);
		typeof(MapLoader).GetField("listMap", BindingFlags.Instance | BindingFlags.NonPublic)
			.SetValue(idle.AddComponent<MapLoader>(), new List<XLevel> { new XLevel { level = 1 } });
		// The gold is set so that showing the world map can be seen to write 1234 into its label.
		MonoSingleton<PlayerInfo>.Instance.mData.gold = 1234;

		scenes = new GameObject("SceneManager").AddComponent<SceneManager>();
		worldMap = Child(scenes.gameObject, "Worldmap").AddComponent<WorldMapController>();
		worldMap.nodeContainers = Child(worldMap.gameObject, "Nodes").transform;
		GameObject gold = Child(worldMap.gameObject, "Gold");
		gold.AddComponent<TextMesh>();
		worldMap.lbGoldAmount = gold.AddComponent<UITextMesh>();
		for (int i = 0; i < worldMap.line.Length; i++) worldMap.line[i] = Child(worldMap.gameObject, "line" + i);
		scenes._gameWorldMap = worldMap;
		scenes._gamePlay = Child(scenes.gameObject, "Gameplay").AddComponent<GamePlayController>();
	}

	/// <summary>
	/// Screens are looked up by child name, so the children made above must carry GameScreen's
	/// screen names.
	/// </summary>
	bool Shown(string screen) { return scenes.transform.FindChild(screen).gameObject.activeSelf; }

	[Fact]
	public void Show_ActivatesOnlyThatScreenAndUpdatesIt()
	{
		scenes.Show(GameScreen.WorldMap);
		Assert.True(Shown(GameScreen.WorldMap) && !Shown(GameScreen.GamePlay));
		Assert.Equal("1234", worldMap.lbGoldAmount.GetComponent<TextMesh>().text);

		scenes.Show(GameScreen.GamePlay);
		Assert.True(Shown(GameScreen.GamePlay) && !Shown(GameScreen.WorldMap));
	}

	[Fact]
	public void Back_ReturnsToThePreviousScreen_IgnoresUnknownNames_StopsAtTheFirst()
	{
		scenes.Show(GameScreen.GamePlay);
		scenes.Show(GameScreen.WorldMap);
		// An unknown name changes nothing and is not recorded, so one Back still lands on
		// GamePlay.
		scenes.Show("Nowhere");
		Assert.True(Shown(GameScreen.WorldMap));

		scenes.Back();
		Assert.True(Shown(GameScreen.GamePlay) && !Shown(GameScreen.WorldMap));
		// GamePlay was the first screen shown, so a further Back leaves it showing.
		scenes.Back();
		Assert.True(Shown(GameScreen.GamePlay) && !Shown(GameScreen.WorldMap));
	}
}
