// The host's part: builds the game's two scenes in code, as the scene files held them, with blank
// art and only the objects and references that the game's code looks up.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Build is the scene builder Host.Start installs: scene 0 is a single EmptyScene object and any
/// other index builds the main scene.
/// </summary>
public static class Scenes
{
	/// <summary>The gift-code server the game's client asks; the host points it at this machine.</summary>
	public static string giftCodeHost = "http://127.0.0.1:8123";

	public static void Build(int level)
	{
		if (level == 0) new GameObject("EmptyScene").AddComponent<EmptyScene>();
		else BuildMain();
	}

	// ---- helpers -------------------------------------------------------------------------

	static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0)
	{
		GameObject go = new GameObject(name);
		// The parent is set before localPosition, so x and y are relative to the parent.
		if (parent != null) go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	static T Add<T>(string name, Transform parent, float x = 0, float y = 0) where T : Component
	{
		T c = Make(name, parent, x, y).AddComponent<T>();
		Wire(c);
		return c;
	}

	/// <summary>
	/// Returns the object so it can wrap Make in one expression.
	/// </summary>
	static GameObject Inactive(GameObject go) { go.SetActive(false); return go; }

	/// <summary>
	/// Fills each empty reference of the component with a child named after the field: labels,
	/// buttons, sprites, popups... Own singletons and windows are set by hand, never made here.
	/// </summary>
	static void Wire(Component c)
	{
		// Walks up the type and its base types while they belong to the game's assembly and the
		// global namespace, so engine base classes are never filled.
		for (Type t = c.GetType(); t != null && t.Assembly == typeof(GameBoard).Assembly && t.Namespace == null; t = t.BaseType)
		{
			// Only public instance fields declared on each type are read; DeclaredOnly stops a
			// field from being visited twice as the walk climbs.
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
			{
				if (f.FieldType.IsArray)
				{
					// An array field is filled only if it already exists: empty slots get parts
					// named field plus index, e.g. "nodes0" and "nodes1".
					Array a = (Array)f.GetValue(c);
					if (a == null) continue;
					for (int i = 0; i < a.Length; i++)
						if (a.GetValue(i) == null) a.SetValue(Part(f.FieldType.GetElementType(), f.Name + i, c.transform), i);
				}
				else if (f.GetValue(c) == null || f.GetValue(c) is UnityEngine.Object && (UnityEngine.Object)f.GetValue(c) == null)
				{
					// The engine's == on UnityEngine.Object also treats a destroyed reference as
					// empty. When Part returns null, the field is left as it was.
					object part = Part(f.FieldType, f.Name, c.transform);
					if (part != null) f.SetValue(c, part);
				}
			}
		}
	}

	static object Part(Type type, string name, Transform parent)
	{
		if (type == typeof(Sprite)) return new Sprite(name);
		if (type == typeof(AudioClip)) return new AudioClip(name);
		if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(4, 100);
		if (type == typeof(GameObject)) return Make(name, parent);
		if (type == typeof(Transform)) return Make(name, parent).transform;
		if (type == typeof(Mesh)) return new Mesh();
		// Anything other than a concrete Component, apart from the asset types above, gets no
		// part.
		if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract) return null;
		// Singletons, windows and cameras get no part, so a field of these kinds stays empty
		// unless the scene code sets it.
		if (IsSingleton(type) || typeof(WindowBase).IsAssignableFrom(type) || type == typeof(Camera) || type == typeof(UICamera)) return null;
		// A field typed as plain Renderer gets a SpriteRenderer.
		if (type == typeof(Renderer)) type = typeof(SpriteRenderer);
		GameObject go = Make(name, parent);
		Component part = go.AddComponent(type);
		// Labels and buttons also get a TextMesh, which Host's Walk reads to print their text.
		if (part is UITextMesh || part is UIButtonColor) go.AddComponent<TextMesh>();
		if (part is SpriteRenderer) ((SpriteRenderer)part).sprite = new Sprite(name);
		// Wiring the new part builds its own children in turn, so nested references are filled to
		// any depth.
		Wire(part);
		return part;
	}

	static bool IsSingleton(Type type)
	{
		for (Type t = type; t != null; t = t.BaseType)
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(MonoSingleton<>)) return true;
		return false;
	}

	static Sprite[] Sprites(string prefix, int count)
	{
		return Enumerable.Range(0, count).Select(i => new Sprite(prefix + i)).ToArray();
	}

	static Sprite[] SkillSprites(string prefix)
	{
		// One sprite per Skill name in enum order, so (int)skill indexes the matching sprite.
		return Enum.GetNames(typeof(Skill)).Select(n => new Sprite(prefix + n)).ToArray();
	}

	// ---- scene 1 --------------------------------------------------------------------------

	static void BuildMain()
	{
		// The "MainCamera" tag makes this the Camera.main that Host uses to turn objects into
		// screen positions.
		GameObject cameraObject = Make("Main Camera");
		cameraObject.tag = "MainCamera";
		cameraObject.AddComponent<Camera>();
		UICamera uiCamera = cameraObject.AddComponent<UICamera>();
		UICamera windowCamera = Make("Window Camera").AddComponent<UICamera>();

		// PlayerInfo and MapLoader come first: BuildWorldMap asks MapLoader's config for the
		// number of levels.
		Add<PlayerInfo>("PlayerInfo", null);
		Add<MapLoader>("MapLoader", null);
		// AudioController and its source must exist before BuildWorldMap, which hands that source
		// to the settings panel.
		AudioController audio = Make("AudioController").AddComponent<AudioController>();
		audio.gameObject.AddComponent<AudioSource>();
		// One clip per AudioType name, in enum order.
		audio.audioClip = Enum.GetNames(typeof(AudioType)).Select(n => new AudioClip(n)).ToArray();

		KoPClient client = Make("KoPClient").AddComponent<KoPClient>();
		client.host = giftCodeHost;

		MGApplication app = Make("MGApplication").AddComponent<MGApplication>();
		app.gaWP = Make("gaWP", app.transform);
		app.gaV3 = Make("gaV3", app.transform);
		app.gaV3.AddComponent<GoogleAnalyticsV3>();

		DrawAverageEnergy energy = Make("EnergyBar").AddComponent<DrawAverageEnergy>();
		// The mesh renderer is set before Wire, which fills only empty fields, so it is kept.
		energy.meshRenderer = energy.gameObject.AddComponent<MeshRenderer>();
		energy.meshRenderer.material.mainTexture = new Texture2D(4, 100);
		Wire(energy);

		BuildTutorial();
		BuildWindowManager(uiCamera, windowCamera);

		SceneManager scenes = Make("SceneManager").AddComponent<SceneManager>();
		// SceneManager gets its world map and gameplay screens from the builders below, which
		// start inactive.
		scenes._gameWorldMap = BuildWorldMap(scenes.transform);
		scenes._gamePlay = BuildGameplay(scenes.transform);
		BuildTableau(scenes.transform);

		// Development tools, as the scene held them.
		MapEditorGUI editor = Make("MapEditorGUI").AddComponent<MapEditorGUI>();
		// The map editor's load button calls MapEditorGUI.LoadMap when clicked.
		Add<UIButton>("btnLoadMap", editor.transform).SetOnClick(editor.LoadMap);
		Make("GUILifeTest").AddComponent<GUILifeTest>();
		Make("DrawCall").AddComponent<DrawCall>();
	}

	static void BuildTutorial()
	{
		TutorialController tutorial = Make("TutorialController").AddComponent<TutorialController>();
		tutorial.NPCs = SkillSprites("npc");
		tutorial.talkGO = Make("talkTutorial", tutorial.transform).transform;
		// Built under the talk box rather than the controller, so hiding talkGO hides them too.
		tutorial.labelNpcTalk = (UITextMesh)Part(typeof(UITextMesh), "labelNpcTalk", tutorial.talkGO);
		tutorial.spriteNPCImg = (SpriteRenderer)Part(typeof(SpriteRenderer), "spriteNPCImg", tutorial.talkGO);
		// Hidden so Host's "show" prints no tutorial section until the game opens the talk box.
		tutorial.talkGO.gameObject.SetActive(false);
		tutorial.autoWiper = Add<AutoSwiper>("handSwipe", tutorial.transform);
		tutorial.autoPress = Add<AutoPresser>("handPress", tutorial.transform);
		tutorial.autoFocus = Add<AutoFocus>("handFocus", tutorial.transform);
		// The three hands start inactive and are shown by the tutorial when a step needs them.
		foreach (HandController hand in new HandController[] { tutorial.autoWiper, tutorial.autoPress, tutorial.autoFocus })
			hand.gameObject.SetActive(false);
	}

	static void BuildWindowManager(UICamera uiCamera, UICamera windowCamera)
	{
		WindowManager manager = Make("WindowManager").AddComponent<WindowManager>();
		// The main UI camera is passed as OtherCameras alongside the separate window camera.
		manager.OtherCameras = new UICamera[] { uiCamera };
		manager.UICameraWindow = windowCamera;
		List<GameObject> prefabs = new List<GameObject>();
		prefabs.Add(Window<WindowMessage>());
		prefabs.Add(Window<WindowConfirm>());
		prefabs.Add(Window<WindowPlace>(w =>
		{
			// WindowPlace offers three skill items: Zoro, Nami and Sanji.
			w.skillItems = new[] { Skill.ZORO, Skill.NAMI, Skill.SANJI }.Select(skill =>
			{
				SkillItem item = Make("skillItem" + skill, w.transform).AddComponent<SkillItem>();
				item.container = w;
				item.skill = skill;
				item.gameObject.AddComponent<UIImageButton>();
				// Container and skill are set before Wire, so wiring fills only the item's
				// remaining fields.
				Wire(item);
				return item;
			}).ToArray();
			w.popupBuyItem = Popup<PopupBuyItem>("popupBuyItem", w.transform);
			w.popupBuyItem.CHARACTERS = SkillSprites("character");
			w.popupBuyItem.ICONS = SkillSprites("icon");
		}));
		prefabs.Add(Window<WindowWin>());
		prefabs.Add(Window<WindowNoLife>(w =>
		{
			w.mainWindow = Make("mainWindow", w.transform);
			// The buy-life popup sits under mainWindow, not directly under the window.
			w.buyLife = Popup<PopuBuyLife>("popupBuyLife", w.mainWindow.transform);
		}));
		prefabs.Add(Window<WindowQuit>());
		prefabs.Add(Window<WindowRate>(w => w.giftGold = 1000));
		prefabs.Add(Window<WindowGiftCode>(w =>
		{
			w.popupGift = Add<PopupGift>("popupGift", w.transform);
			w.popupGift.timeShow = 0.3f;
			// Starts hidden; the window shows it when needed.
			w.popupGift.gameObject.SetActive(false);
		}));
		prefabs.Add(Window<WindowEnergy>(w => w.TIME_DOWN = 10));
		prefabs.Add(Window<WindowBuyGold>(w =>
		{
			w.timeScaleWindow = 0.5f;
			w.popupBuyGold = Add<PopupBuyGold>("popupBuyGold", w.transform);
			w.popupBuyGold.timeShow = 0.3f;
			w.popupBuyGold.gameObject.SetActive(false);
		}));
		prefabs.Add(Window<WindowBuyItemRobin>());
		manager._windowPrefabs = prefabs.ToArray();
	}

	/// <summary>A popup whose container is its own object, hidden until shown.</summary>
	static T Popup<T>(string name, Transform parent) where T : Component
	{
		T popup = Make(name, parent).AddComponent<T>();
		// Each popup is its own container. This needs a public field named _container on T, or
		// GetValue's target lookup fails.
		typeof(T).GetField("_container").SetValue(popup, popup.transform);
		Wire(popup);
		popup.gameObject.SetActive(false);
		return popup;
	}

	static GameObject Window<T>(Action<T> setUp = null) where T : WindowBase
	{
		// The builder is a function that Engine.Prefab keeps, so each window is built only when
		// its prefab is made.
		return Engine.Prefab(() =>
		{
			// The root is named after the type, e.g. "WindowPlace", which is the name Host's Find
			// matches in "WindowPlace/bntPlay".
			GameObject root = Make(typeof(T).Name);
			T window = root.AddComponent<T>();
			// setUp runs before Wire, so references set by hand are kept and only the empty ones
			// get generic parts.
			if (setUp != null) setUp(window);
			Wire(window);
			return root;
		});
	}

	static WorldMapController BuildWorldMap(Transform parent)
	{
		GameObject screen = Inactive(Make(GameScreen.WorldMap, parent));
		WorldMapController map = screen.AddComponent<WorldMapController>();
		map.mapScroller = Make("Map", screen.transform).AddComponent<MapScroller>();
		map.nodeContainers = Make("Nodes", map.mapScroller.transform).transform;
		map.myShipIcon = Make("myShipIcon", map.mapScroller.transform).AddComponent<MeWorldMapController>();
		// One node per level in MapLoader's config.
		int levels = MonoSingleton<MapLoader>.Instance.getListMapFromConfig().Count;
		for (int level = 1; level <= levels; level++)
		{
			// Names are zero-padded, e.g. "Node_007". x grows by 0.3 per level from 3.84 and y
			// alternates: level 1 sits at (3.84, 0.4) and level 2 at (4.14, -0.4).
			GameObject node = Make("Node_" + level.ToString("D3"), map.nodeContainers, 3.84f + (level - 1) * 0.3f, (level % 2) * 0.8f - 0.4f);
			PlaceButton place = node.AddComponent<PlaceButton>();
			place.placeLevel = level;
			place.btnPlace = node.AddComponent<UIButtonColor>();
			place.levelNumber = Make("levelNumber", node.transform).AddComponent<TextMesh>();
			place.levelNumber.text = level.ToString();
			place.blueFlash = Make("blueFlash", Make("flash", node.transform).transform);
			place.blueFlash.AddComponent<SpriteRenderer>();
			// Wired after the hand-set fields, so only the node's other references get generic
			// parts.
			Wire(place);
		}
		Wire(map);
		SettingPanel settings = Make("btnSetting", screen.transform).AddComponent<SettingPanel>();
		// The game's sounds play through AudioController's source; the music has its own, with a clip.
		settings.musicGame = MonoSingleton<AudioController>.Instance.GetComponent<AudioSource>();
		// Wire creates the remaining panel parts: the gameplay music source, the two buttons and
		// the two banned markers that the lines below go on to use.
		Wire(settings);
		settings.musicGameplay.clip = new AudioClip("music");
		settings.items = new[] { settings.btnSound.gameObject, settings.btnMusic.gameObject };
		settings.soundBanned.AddComponent<SpriteRenderer>().sprite = new Sprite("banned");
		settings.musicBanned.AddComponent<SpriteRenderer>().sprite = new Sprite("banned");
		// These two positions pair with the two items.
		settings.colapssePosYs = new[] { new Vector3(0, 1, -2), new Vector3(0, 2, -2) };
		// The sound and music buttons start hidden.
		foreach (GameObject item in settings.items) item.SetActive(false);
		EggEasterController egg = Make("eggEaster", screen.transform).AddComponent<EggEasterController>();
		egg.TIME_OUT = 2f;
		egg.CLICK_MAX = 5;
		return map;
	}

	static GamePlayController BuildGameplay(Transform parent)
	{
		GameObject screen = Inactive(Make(GameScreen.GamePlay, parent));
		GamePlayController play = screen.AddComponent<GamePlayController>();
		// Named "1_board" so Host's Walk skips it; ShowBoard prints the board as a grid instead.
		GameBoard board = Make("1_board", screen.transform).AddComponent<GameBoard>();
		board.gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite("board");
		play.gameBoard = board;
		board.effectContainer = Make("effects", board.transform);
		// Each tile carries a SpriteRenderer, a TileRenderer and a ShipAIController; GameBoard
		// fetches all three with GetComponent.
		board.tilePrefab = Engine.Prefab(() =>
		{
			GameObject tile = Make("tile");
			tile.AddComponent<SpriteRenderer>();
			tile.AddComponent<TileRenderer>();
			tile.AddComponent<ShipAIController>();
			return tile;
		});
		// One sprite per ShipType in enum order, so GameBoard can index by (int)type; the NONE
		// sprite is named "WRECK".
		board.tileSprites = Enum.GetNames(typeof(ShipType)).Select(n => new Sprite(n == "NONE" ? "WRECK" : n)).ToArray();
		board.luffyAttackPrefab = Effect<LuffyAttack>(e =>
		{
			foreach (string side in new[] { "left", "right" })
			{
				AnimLuffyAttack arm = Make(side, e.transform).AddComponent<AnimLuffyAttack>();
				arm.delay = 0.1f;
				Wire(arm);
				// The effect's left and right arms each get a 0.1 s delay.
				if (side == "left") e.left = arm; else e.right = arm;
			}
		});
		board.zoroAttackPrefab = Effect<EffectAttackBack>(e => e.effect_SkillZoro = SelfDestroying("effect_SkillZoro"));
		board.sanjiAttackPrefab = Effect<SanjiAttack>(e => e.effect_SkillSanji = SelfDestroying("effect_SkillSanji"));
		board.attackLeftRightPrefab = Effect<EffectAttackLeftRight>();

		board.skillLuffy = Make("SkillLuffy", screen.transform).AddComponent<SkillLuffy>();
		board.skillLuffy.gameBoard = board;
		board.skillLuffy.timeAppear = 3f;
		board.skillLuffy.Max_Local_Pos = 4f;
		board.skillLuffy.Min_Local_Pos = -4f;
		board.skillLuffy.skill_luffy = Make("skill_luffy", board.skillLuffy.transform).transform;
		board.skillLuffy.bgSkill = Background("bgSkillLuffy", board.skillLuffy.skill_luffy);
		// btnLuffy is a UIButton on Luffy's banner background; GameBoard.Start hooks its click.
		board.btnLuffy = board.skillLuffy.bgSkill.AddComponent<UIButton>();
		Wire(board.skillLuffy);

		board.skillZoro = Make("SkillZoro", screen.transform).AddComponent<SkillZoro>();
		board.skillZoro.gameBoard = board;
		board.skillZoro.Max_Local_Pos = 4f;
		board.skillZoro.Min_Local_Pos = -4f;
		board.skillZoro.posX_From = -5f;
		board.skillZoro.skill_zoro = Make("skill_zoro", board.skillZoro.transform).transform;
		board.skillZoro.bgSkill = Background("bgSkillZoro", board.skillZoro.skill_zoro);
		Wire(board.skillZoro);
		board.skillNami = Banner(board, screen.transform, Skill.NAMI);
		board.skillSanji = Banner(board, screen.transform, Skill.SANJI);
		board.skillRobin = Banner(board, screen.transform, Skill.ROBIN);

		// The helper buttons sit in a row at y -4.5, one unit apart.
		board.btnZoro = Add<UIImageButton>("2_zoro_attack_back", screen.transform, -2f, -4.5f);
		board.btnNami = Add<UIImageButton>("3_nami_shilft", screen.transform, -1f, -4.5f);
		board.btnSanji = Add<UIImageButton>("5_sanji_move_nitro", screen.transform, 0f, -4.5f);
		board.btnRobin = Add<UIImageButton>("6_Robin_back", screen.transform, 1f, -4.5f);
		// Robin's button also gets a SkillItem_Robin, wired like the other parts.
		Wire(board.btnRobin.gameObject.AddComponent<SkillItem_Robin>());
		return play;
	}

	static AnimationSkill Banner(GameBoard board, Transform parent, Skill skill)
	{
		AnimationSkill banner = Make("Skill" + skill, parent).AddComponent<AnimationSkill>();
		banner.skill = skill;
		banner.gameBoard = board;
		banner.Max_Local_Pos = 4f;
		banner.Min_Local_Pos = -4f;
		banner.posX_From = -5f;
		banner.bgSkill = Background("bgSkill" + skill, banner.transform);
		Wire(banner);
		// magicStar is one of the parts Wire just made; it starts hidden.
		banner.magicStar.SetActive(false);
		return banner;
	}

	static GameObject Effect<T>(Action<T> setUp = null) where T : EffectAttack
	{
		return Engine.Prefab(() =>
		{
			T effect = Make(typeof(T).Name).AddComponent<T>();
			// As with windows, setUp runs before Wire so hand-set references are kept.
			if (setUp != null) setUp(effect);
			Wire(effect);
			return effect.gameObject;
		});
	}

	/// <summary>A prefab of its own (made while the effect's prefab is built) that goes after a while.</summary>
	static GameObject SelfDestroying(string name)
	{
		GameObject go = Make(name);
		go.AddComponent<SpriteRenderer>().sprite = new Sprite(name);
		// Removed 0.5 s after it is created.
		go.AddComponent<DestroyByTime>().lifetime = 0.5f;
		return go;
	}

	static GameObject Background(string name, Transform parent)
	{
		GameObject go = Make(name, parent);
		go.AddComponent<SpriteRenderer>().sprite = new Sprite(name);
		return go;
	}

	static void BuildTableau(Transform parent)
	{
		GameObject screen = Inactive(Make(GameScreen.Tableau, parent));
		TableauController tableau = screen.AddComponent<TableauController>();
		tableau.NPCs = SkillSprites("npc");
		// The tableau also gets the npc sprites, one per skill, and a speed of 20.
		tableau.speed = 20f;
		Wire(tableau);
	}
}
