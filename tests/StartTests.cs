// The start, the gift codes through the server stand-in, the story scene, the gold shop and the
// map editor's save.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts from a rig seeded with these save strings: level 3, 120 gold, sound and music
/// 0, and showedStoryboard 1.
/// </summary>
public class StartTests : GameRig
{
	public StartTests() : base("level 3", "gold 120", "sound 0", "music 0", "showedStoryboard 1") { }

	[Fact]
	public void Start_LoadsTheWorldMapWithTheCurrentLevelLivesGoldAndSoundSettings()
	{
		Assert.Equal(new[] { 0, 0 }, new[] { Data.sound, Data.music });
		SettingPanel settings = Engine.FindAll<SettingPanel>().Single();
		Assert.False(settings.musicGame.enabled || settings.musicGameplay.enabled);
		Assert.Empty(Engine.FindAll<EmptyScene>());
		// The rendered text lists the world map nodes, with the current level's node marked by an
		// asterisk, so 3 shows as Node_003* while Node_011 is not shown at all.
		string shown = Show();
		Assert.Contains("== screen Worldmap", shown);
		Assert.Contains("Node_002 Node_003* Node_004", shown);
		Assert.DoesNotContain("Node_011", shown);
		Assert.Contains("lbLifeAmount: 7 | [btnLifeBuy] | lbGoldAmount: 120", shown);
	}

	[Fact]
	public void GoldShop_CreditsAPackageOnlyWhenTheStoreReportsPayment()
	{
		// With the store's payment flag off, choosing a package must leave gold at its seeded 120.
		Run("click bntBuyGold", "click bntGold1");
		Assert.Equal(120, Data.gold);
		OnePF.OpenIAB.SetPaidForTests(true);
		try
		{
			// Two packages are bought while payment is reported, so their credits add up: 120 +
			// 110000 gives 110120 gold, alongside 5 zoro.
			Run("click bntGold1", "click buttonOk", "click bntGold4");
		}
		finally
		{
			// The payment flag is static, so it is cleared even if a click throws; otherwise it
			// would leak into later tests.
			OnePF.OpenIAB.SetPaidForTests(false);
		}
		Assert.Equal(110120, Data.gold);
		Assert.Equal(5, Data.zoro);
		Assert.Contains("amountGold:  : 100000 | amountZoro:  : 5", Show());
	}

	[Fact]
	public void MapEditor_SavesTheBoardsElevenRows()
	{
		Open(2);
		Run("key S");
		// The save key must write exactly one file under Maps/Ver2, or Single throws.
		string[] saved = File.ReadAllLines(Directory.GetFiles(Path.Combine(dir, "Maps", "Ver2")).Single());
		char[,] map = MonoSingleton<MapLoader>.Instance.LoadMap(2);
		// Row y of the file must equal map[y, 0..10] read in that order, so the file holds the
		// board row by row.
		Assert.Equal(Enumerable.Range(0, 11).Select(y => new string(Enumerable.Range(0, 11).Select(x => map[y, x]).ToArray())), saved);
	}
}

public class TableauTests : GameRig
{
	public TableauTests() : base("level 100") { Open(100); }

	[Fact]
	public void Story_PlaysItsStepsThenStartsTheLevel()
	{
		Assert.Contains("labelNpcTalk: Pirates are stupid!", Show());
		Assert.True(new Vector3(2, 2, 0) == MonoSingleton<TableauController>.Instance.talkGO.transform.localPosition);
		Run("click _next");
		Assert.Contains("labelNpcTalk: They will move", Show());
		Run("click _next");
		Assert.False(Active(GameScreen.Tableau));
		Assert.True(Active(GameScreen.GamePlay));
		Assert.Equal(GameState.MY_TURN_CAN_MOVE, Board.gameState);
	}

	[Fact]
	public void Story_SkipStartsTheLevel()
	{
		Run("click _skip");
		Assert.False(Active(GameScreen.Tableau));
		Assert.Equal(GameState.MY_TURN_CAN_MOVE, Board.gameState);
	}
}

public class GiftCodeTests : GameRig
{
	/// <summary>
	/// Static because it is set from StartServer, which runs inside the base constructor call, and
	/// Kill needs it later.
	/// </summary>
	static Process server;

	public GiftCodeTests() : base(new string[0], StartServer()) { }

	static string StartServer()
	{
		// Binding to port 0 lets the system pick a free port, which is then released for the
		// server process to bind.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "GiftCodeServer.dll") + " " + port)
		{ RedirectStandardOutput = true, RedirectStandardError = true };
		server = Process.Start(start);
		// Blocks until the server writes its first line, so the rig is not built before the server
		// is listening.
		server.StandardOutput.ReadLine();
		return "http://127.0.0.1:" + port;
	}

	void Submit(string code)
	{
		Run("click ruong", "type giftCode2 " + code, "click bntSubmit");
	}

	[Fact]
	public void GoodCodesCreditTheirGifts_OneAfterAnother_ReusedOrUnknownShowTheServersMessage()
	{
		try
		{
			// From an empty seed, WELCOME gives 5000 gold and 1 zoro, and GOLD100 then adds 100
			// for 5100.
			Submit("WELCOME");
			Assert.Equal(5000, Data.gold);
			Assert.Equal(1, Data.zoro);
			Run("click bntOk");
			Submit("GOLD100");
			Assert.Equal(5100, Data.gold);
			Run("click bntOk");
			Submit("WELCOME");
			Assert.Contains("uiLabel: Gift code already used", Show());
			Run("click buttonOk");
			Submit("NOPE");
			Assert.Contains("uiLabel: Gift code is not valid", Show());
			Assert.Equal(5100, Data.gold);
		}
		finally
		{
			// Kill runs in finally so the server process does not outlive a failed assertion.
			server.Kill();
		}
	}
}
