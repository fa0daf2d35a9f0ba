/*
 * Builds each scene's objects in code and registers each builder with Engine by name; scene
 * indices follow the registration order in Setup. Setup must run first: it resets the engine, the
 * pools and the game state, sets the persistent data path and reads the levels JSON into a list
 * that the Intro builder turns into TileEditor objects. Each builder creates a GUI animation
 * system and a canvas, adds the game's components and calls Wire.Fill on them, sometimes with a
 * parent map and extra field names. It also sets some fields by hand or, through Set, by
 * reflection. All seven level scenes share one builder, which also fills named object pools with
 * prefabs from Engine.NewPrefab.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using Picker;
using TouchScript.Gestures;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// The game's scenes and prefabs as the editor would load them from scene files, registered in build
	/// order: 0 Intro, 1 World, 2 LevelSelect, 3..9 Level1..Level7. Art is blank placeholders.
	/// </summary>
	public static class Scenes
	{
		/// <summary>
		/// World stage objects are put on this layer, and WorldCameraManager.stages gets the
		/// matching mask 1 &lt;&lt; 8 = 256.
		/// </summary>
		public const int StageLayer = 8;
		/// <summary>
		/// Filled by Setup and read by the Intro builder each time it runs, so Setup has to come
		/// before any Intro load.
		/// </summary>
		static List<LevelFile> levels;

		/// <summary>Resets the engine, points saved data at dataPath and registers every scene.</summary>
		public static void Setup(string dataPath, string levelsFile)
		{
			// Resetting the engine, clearing the pools and replacing the game state keeps nothing
			// from an earlier run in the same process.
			Engine.Reset();
			PoolManager.Pools.Clear();
			GameManager.State = new GameAA();
			Application.persistentDataPath = dataPath;
			// JSON names match fields ignoring case, public fields such as those of LevelFile are
			// included, and enums are read from their names.
			var options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true, IncludeFields = true };
			options.Converters.Add(new JsonStringEnumConverter());
			levels = JsonSerializer.Deserialize<List<LevelFile>>(File.ReadAllText(levelsFile), options);

			Engine.RegisterScene("Intro", Intro);
			Engine.RegisterScene("World", World);
			Engine.RegisterScene("LevelSelect", LevelSelect);
			// Seven names map to the same Level builder, so those scenes are built with identical
			// objects.
			for (int i = 1; i <= 7; i++) Engine.RegisterScene("Level" + i, Level);
		}

		/// <summary>The levels file's entries, as TileEditor's fields.</summary>
		public class LevelFile
		{
			/// <summary>
			/// Becomes the name of the TileEditor object that Intro creates for this entry.
			/// </summary>
			public string name;
			public int minMoves;
			public float solveTime;
			public bool isStarMode;
			/// <summary>
			/// An entry that leaves out tiles or hints keeps these empty lists from the
			/// initialisers.
			/// </summary>
			public List<TileData> tiles = new List<TileData>();
			public List<TileHint> hints = new List<TileHint>();
		}

		static void GuiSystem()
		{
			new GameObject("GUIAnimSystem").AddComponent<DefaultGuiAnimSystem>();
		}

		static Transform Canvas()
		{
			return new GameObject("Canvas", typeof(RectTransform)).transform;
		}

		static GameObject Camera(string name, Vector3 position, Vector3 euler)
		{
			// Tagged MainCamera so Camera.main finds it. Program's Press and Swipe project through
			// that camera.
			var g = new GameObject(name) { tag = "MainCamera" };
			g.AddComponent<Camera>();
			g.transform.position = position;
			g.transform.eulerAngles = euler;
			return g;
		}

		// ---- 0 Intro: splash, first-run setup, the kept managers and the level objects ----
		static void Intro()
		{
			GuiSystem();
			Transform canvas = Canvas();
			var intro = new GameObject("Intro");
			Intro splash = intro.AddComponent<Intro>();
			splash.nextScene = "World";
			splash.backgrounds = new[] { Sprite.Create("backgrounds[0]"), Sprite.Create("backgrounds[1]"), Sprite.Create("backgrounds[2]") };
			Wire.Fill(splash, canvas);
			intro.AddComponent<GameSetup>().initHints = 3;

			var audio = new GameObject("AudioManager");
			AudioManager audioManager = audio.AddComponent<AudioManager>();
			Wire.Fill(audioManager, audio.transform, null, "oneShotPrefab");

			new GameObject("CBIManager").AddComponent<CBIManager>();
			new GameObject("Cursor").AddComponent<HideCursor>().cursorTexture = new Texture2D(1, 1) { name = "cursor" };

			// Creates one TileEditor per levels-file entry, named after it. The lists are assigned
			// by reference, so each editor holds the deserialised lists themselves.
			foreach (LevelFile level in levels)
			{
				TileEditor editor = new GameObject(level.name).AddComponent<TileEditor>();
				editor.minMoves = level.minMoves;
				editor.solveTime = level.solveTime;
				editor.isStarMode = level.isStarMode;
				editor.tiles = level.tiles;
				editor.hints = level.hints;
			}
		}

		// ---- 1 World: island picker, stage buttons, menus and their panels ----
		static readonly Dictionary<string, string> worldParents = new Dictionary<string, string>
		{
			{ "uibuttons.config", "panels.top" }, { "uibuttons.shop", "panels.top" }, { "uibuttons.reward", "panels.top" },
			{ "labels.stars", "panels.top" }, { "labels.medals", "panels.top" },
			{ "uibuttons.preview", "panels.preview" }, { "uibuttons.unlock", "panels.preview" }, { "uibuttons.previewClose", "panels.preview" },
			{ "labels.stageName", "panels.preview" }, { "labels.stageDesc", "panels.preview" },
			{ "panels.props", "panels.config" }, { "panels.credits", "panels.config" }, { "panels.progressConfirmation", "panels.config" },
			{ "uibuttons.configClose", "panels.config" }, { "uibuttons.music", "panels.props" }, { "uibuttons.shadow", "panels.props" },
			{ "uibuttons.language", "panels.props" }, { "uibuttons.credits", "panels.props" }, { "uibuttons.resetProgress", "panels.props" },
			{ "labels.shadowSupport", "panels.props" }, { "uibuttons.backCredits", "panels.credits" },
			{ "uibuttons.confirmProgress", "panels.progressConfirmation" }, { "uibuttons.closeProgress", "panels.progressConfirmation" },
			{ "uibuttons.closeShop", "panels.shop" }, { "uibuttons.rate", "panels.rate" }, { "uibuttons.closeRate", "panels.rate" },
			{ "uibuttons.closeReward", "panels.reward" }, { "uibuttons.unlockIsland", "panels.locked" },
			{ "labels.requiredStars", "panels.locked" }, { "labels.requiredMedals", "panels.locked" },
		};

		/// <summary>
		/// Twenty-four names, four per island across six islands: island i, stage s uses
		/// stageNames[i * 4 + s], so the second island's third stage (i=1, s=2) is Stage-G.
		/// </summary>
		static readonly string[] stageNames = { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X" };

		static void World()
		{
			GuiSystem();
			Transform canvas = Canvas();
			GameObject cam = Camera("Main Camera", new Vector3(0f, 10f, -10f), new Vector3(45f, 0f, 0f));
			WorldCameraManager world = cam.AddComponent<WorldCameraManager>();
			cam.AddComponent<GameReset>();
			// A layer mask with only the stage layer's bit set.
			world.stages = 1 << StageLayer;
			world.flags = Flags();
			world.buttonFX = Engine.NewPrefab("ButtonFX");
			// Seven shop blocks are created here and moved under the shop panel after Wire.Fill,
			// the first point where this method reads world.panels.
			world.blocks = Enumerable.Range(0, 7).Select(i => new GameObject("shopBlocks[" + i + "]").transform).ToArray();
			world.buttons = new List<Transform>();
			Wire.Fill(world, canvas, worldParents, "islandPicker");
			world.labels.stageDesc.text = "Finish stage XXX to open this one.";
			foreach (Transform block in world.blocks) block.SetParent(world.panels.shop.transform, false);

			// Island picker: six islands side by side, their stage buttons on them.
			var pickerObject = new GameObject("IslandPicker", typeof(RectTransform));
			pickerObject.transform.SetParent(canvas, false);
			((RectTransform)pickerObject.transform).sizeDelta = new Vector2(1280f, 600f);
			AnimatedPicker picker = pickerObject.AddComponent<AnimatedPicker>();
			PickerScrollRect scroll = pickerObject.AddComponent<PickerScrollRect>();
			var content = new GameObject("Islands", typeof(RectTransform));
			content.transform.SetParent(pickerObject.transform, false);
			content.AddComponent<PickerLayoutGroup>();
			scroll.content = (RectTransform)content.transform;
			world.islandPicker = picker;
			// These picker fields are set through Set, by reflection, which also reaches
			// non-public fields.
			Set(picker, "pickerScroll", scroll);
			Set(picker, "minDistance", 300f);
			Set(picker, "minAlpha", 0.5f);
			Set(picker, "minSize", 80f);
			Set(picker, "maxSize", 120f);
			picker.sky = new GameObject("Sky", typeof(RectTransform)).AddComponent<Image>();
			picker.sky.transform.SetParent(canvas, false);
			// Six sky colours, the same count as the six islands built below.
			picker.colors = new List<Color> { new Color(0.5f, 0.8f, 1f), new Color(1f, 0.8f, 0.5f), new Color(0.4f, 0.7f, 0.4f), new Color(0.8f, 0.3f, 0.2f), new Color(0.7f, 0.5f, 0.9f), new Color(0.9f, 0.95f, 1f) };
			picker.itemIslands = new List<Transform>();
			// Every change to the scroll position is passed to picker.OnScroll.
			scroll.onValueChanged.AddListener(picker.OnScroll);
			for (int i = 0; i < 6; i++)
			{
				var island = new GameObject("Island-" + (i + 1), typeof(RectTransform));
				island.AddComponent<PickerItem>();
				island.transform.SetParent(content.transform, false);
				// Islands are scaled by 80 and stages by 0.01 under them, giving each stage a
				// scale of 0.8 relative to the content. The stage offsets (s - 1.5) * 0.02 place
				// the four stages at x = -0.03, -0.01, 0.01 and 0.03 in island space.
				island.transform.localScale = Vector3.one * 80f;
				picker.itemIslands.Add(island.transform);
				for (int s = 0; s < 4; s++)
				{
					var stage = new GameObject("Stage-" + stageNames[i * 4 + s]) { layer = StageLayer };
					stage.transform.SetParent(island.transform, false);
					stage.transform.localPosition = new Vector3((s - 1.5f) * 0.02f, 0f, 0f);
					stage.transform.localScale = Vector3.one * 0.01f;
					// Each stage has a BoxCollider and sits on StageLayer, the layer selected by
					// world.stages.
					stage.AddComponent<BoxCollider>();
					stage.AddComponent<Animator>();
					var button = new GameObject("Button");
					button.AddComponent<MeshRenderer>();
					button.transform.SetParent(stage.transform, false);
					// world.buttons holds the stage transforms in island order, then stage order,
					// the same order as stageNames.
					world.buttons.Add(stage.transform);
				}
			}

			// Daily reward on the reward panel, which is off until WorldCameraManager opens it.
			RewardManager reward = world.panels.reward.AddComponent<RewardManager>();
			reward.close = world.uibuttons.closeReward;
			// Four days: RewardManager.Check restarts the streak after the fourth claim.
			reward.rewards = new List<int> { 1, 2, 3, 4 };
			// One "on" and one "off" background per day, four of each, matching the four rewards.
			reward.backgroundOn = Enumerable.Range(0, 4).Select(i => Sprite.Create("backgroundOn[" + i + "]")).ToList();
			reward.backgroundOff = Enumerable.Range(0, 4).Select(i => Sprite.Create("backgroundOff[" + i + "]")).ToList();
			for (int i = 0; i < 4; i++)
			{
				// The four blocks are built and added to reward.blocks before Wire.Fill runs on
				// the reward panel.
				GameObject block = Wire.Panel("blocks[" + i + "]", world.panels.reward.transform);
				block.AddComponent<Image>();
				reward.blocks.Add(new RewardManager.RewardBlock
				{
					panel = block,
					day = Wire.Label("blocks[" + i + "].day", "", block.transform),
					reward = Wire.Label("blocks[" + i + "].reward", "", block.transform),
					button = Wire.Button("blocks[" + i + "].button", block.transform),
				});
			}
			Wire.Fill(reward, world.panels.reward.transform);
			world.panels.reward.SetActive(false);

			// Shop: six store items, the share button and the hint count.
			IAPManager shop = world.panels.shop.AddComponent<IAPManager>();
			// The three arrays line up by index: item i uses skus[i], amounts[i] and prices[i].
			// Since type is chosen by i < 3, the first three are hint items and the last three
			// medal items.
			string[] skus = { "item.hints.5", "item.hints.15", "item.hints.40", "item.medals.10", "item.medals.30", "item.medals.80" };
			int[] amounts = { 5, 15, 40, 10, 30, 80 };
			string[] prices = { "$0.99", "$1.99", "$3.99", "$1.49", "$2.99", "$5.99" };
			for (int i = 0; i < skus.Length; i++)
			{
				// Each price is stored in UnityPurchasing.Prices under its sku before the item's
				// button is created.
				UnityEngine.Purchasing.UnityPurchasing.Prices[skus[i]] = prices[i];
				Button b = Wire.Button("iaps[" + i + "].button", world.panels.shop.transform);
				shop.iaps.Add(new IapItem { sku = skus[i], button = b, label = Wire.Label("iaps[" + i + "].label", "", b.transform), type = i < 3 ? IAPType.Hint : IAPType.Medal, amount = amounts[i] });
			}
			shop.facebook = Wire.Button("facebook", world.panels.shop.transform).gameObject;
			shop.panelIAP = world.panels.shop;
			shop.loading = world.panels.loading;
			Wire.Fill(shop, world.panels.shop.transform);

			// Play Games, and the rewarded video button on an always active object: its Update keeps AdsManager.isAdAvailable for the levels.
			GPSManager gps = new GameObject("GPSManager").AddComponent<GPSManager>();
			Wire.Fill(gps, world.panels.bottom.transform);
			AdsManager ads = new GameObject("AdsManager").AddComponent<AdsManager>();
			Wire.Fill(ads, ads.transform, null, "panel", "closeButton");

			// These panels start hidden. The reward panel was already switched off above, and
			// loading still gets its LoadingIcon after being switched off.
			foreach (GameObject panel in new[] { world.panels.preview, world.panels.config, world.panels.shop, world.panels.rate,
				world.panels.loading, world.panels.startHere, world.panels.locked, world.panels.comingsoon, world.panels.credits, world.panels.progressConfirmation })
				panel.SetActive(false);
			world.panels.loading.AddComponent<LoadingIcon>();

			var bird = new GameObject("Bird");
			AnimatedBird b1 = bird.AddComponent<AnimatedBird>();
			b1.yRotation = true; b1.move = true; b1.speedRange = new Vector2(20f, 40f);
			var wings = new GameObject("Wings");
			wings.transform.SetParent(bird.transform, false);
			// The wings' Animation gets one empty clip, added under its own name "Take 001".
			wings.AddComponent<Animation>().AddClip(new AnimationClip { name = "Take 001" }, "Take 001");
			var water = new GameObject("Water");
			water.AddComponent<MeshRenderer>();
			water.AddComponent<AnimatedTexture>();
		}

		/// <summary>
		/// Twelve flag sprites named "flag-" plus the language, in a fixed order. Each call builds
		/// a new list, and both the World and Level builders use it.
		/// </summary>
		static List<Sprite> Flags()
		{
			string[] languages = { "English", "Spanish", "Portuguese", "Russian", "French", "German", "Italian", "Chinese", "Korean", "Japanese", "Arabic", "Armenian" };
			return languages.Select(l => Sprite.Create("flag-" + l)).ToList();
		}

		/// <summary>
		/// Looks the field up by name among public and non-public instance fields. A name that does
		/// not exist makes GetField return null, so the SetValue call throws.
		/// </summary>
		static void Set(object target, string field, object value)
		{
			target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).SetValue(target, value);
		}

		// ---- 2 LevelSelect: the stage's sixteen level buttons ----
		static void LevelSelect()
		{
			GuiSystem();
			Transform canvas = Canvas();
			Camera("Main Camera", new Vector3(0f, 0f, -10f), Vector3.zero);
			LevelSelectManager manager = new GameObject("LevelSelectManager").AddComponent<LevelSelectManager>();
			manager.levels = new List<Transform>();
			// Seven colours whose red rises and blue falls with i: i=0 gives (0, 0.5, 1) and i=6
			// gives (0.6, 0.5, 0.4).
			manager.colors = Enumerable.Range(0, 7).Select(i => new Color(0.1f * i, 0.5f, 1f - 0.1f * i)).ToList();
			manager.icons.color = new Color(1f, 0.9f, 0.2f);
			// Sixteen slots, each a RectTransform holding a button named Level-1 to Level-16 and a
			// Stars image. The slot, not the button, goes into manager.levels.
			for (int i = 0; i < 16; i++)
			{
				Transform item = new GameObject("levels[" + i + "]", typeof(RectTransform)).transform;
				item.SetParent(canvas, false);
				Wire.Button("Level-" + (i + 1), item);
				new GameObject("Stars", typeof(RectTransform)).AddComponent<Image>().transform.SetParent(item, false);
				manager.levels.Add(item);
			}
			Wire.Fill(manager, canvas);
			manager.loading.AddComponent<LoadingIcon>();
		}

		// ---- 3..9 Level1..Level7: board, characters, HUD and its panels ----
		static readonly Dictionary<string, string> levelParents = new Dictionary<string, string>
		{
			{ "buttons.pause", "panels.top" }, { "buttons.hint", "panels.top" }, { "labels.availableHints", "panels.top" },
			{ "bars.target", "panels.top" }, { "bars.stars", "panels.top" }, { "bars.moves", "panels.top" }, { "bars.time", "panels.top" },
			{ "labels.targetMoves", "bars.target" }, { "labels.stars", "bars.stars" }, { "labels.currentMoves2", "bars.moves" }, { "labels.targetTime", "bars.time" },
			{ "buttons.undo", "panels.bottom" }, { "buttons.restart2", "panels.bottom" },
			{ "buttons.next", "panels.win" }, { "buttons.winRestart", "panels.win" }, { "buttons.levelSelect", "panels.win" },
			{ "labels.winTargetMoves", "panels.win" }, { "labels.winTotalMoves", "panels.win" }, { "labels.winBestMoves", "panels.win" }, { "panels.medal", "panels.win" },
			{ "buttons.resume", "panels.pause" }, { "buttons.restart", "panels.pause" }, { "buttons.home", "panels.pause" }, { "buttons.levels", "panels.pause" },
			{ "buttons.music", "panels.pause" }, { "buttons.shadow", "panels.pause" }, { "buttons.language", "panels.pause" }, { "labels.shadowSupport", "panels.pause" },
			{ "buttons.hint2", "panels.hint" }, { "buttons.hintClose", "panels.hint" }, { "labels.hintAvailableHints", "panels.hint" },
			{ "buttons.goRestart", "panels.gameOver" }, { "buttons.goLevels", "panels.gameOver" }, { "buttons.goHint", "panels.gameOver" }, { "labels.goAvailableHints", "panels.gameOver" },
			{ "buttons.adClose", "panels.ad" }, { "buttons.helpClose", "panels.help" },
			{ "buttons.okWarning", "panels.warning" }, { "buttons.closeWarning", "panels.warning" },
			{ "buttons.goShop", "panels.goShop" }, { "buttons.goShopClose", "panels.goShop" }, { "labels.levelName", "panels.stageLevel" },
		};

		/// <summary>
		/// Nine help terms; HelpManager gets each as the text "Help/" plus the term.
		/// </summary>
		static readonly string[] helpTerms = { "Level-0-1", "Level-0-2", "Level-0-3", "Level-0-4", "Level-0-5", "Level-0-6", "Level-0-13", "Level-1-4", "Level-1-11" };

		static void Level()
		{
			GuiSystem();
			Transform canvas = Canvas();
			var light = new GameObject("Directional Light") { tag = "Light" };
			light.AddComponent<Light>().shadows = LightShadows.Hard;

			var pivot = new GameObject("CameraPivot");
			pivot.AddComponent<TransformGesture>();
			pivot.AddComponent<BoardManager>().camPivot = pivot.transform;
			GameObject cam = Camera("Main Camera", new Vector3(7.6f, 12.5f, -6.8f), new Vector3(48f, -45f, 0f));
			// The camera is parented to the pivot while keeping its world pose, so turning the
			// pivot, which BoardManager holds as camPivot and which carries the TransformGesture
			// that Program.Rotate raises, carries the camera with it.
			cam.transform.SetParent(pivot.transform, true);
			cam.GetComponent<Camera>().fieldOfView = 11f;
			cam.AddComponent<Animator>();
			CameraManager cameraManager = cam.AddComponent<CameraManager>();
			cameraManager.board3x3 = new GameObject("Board3x3");
			cameraManager.board4x4 = new GameObject("Board4x4");
			cam.AddComponent<Pupul>();

			var board = new GameObject("Board");
			// The same ScreenTransformGesture is added to the board and assigned to BoardManager1.
			// Program.Drag raises this gesture.
			board.AddComponent<BoardManager1>().ManipulationGesture = board.AddComponent<ScreenTransformGesture>();
			// Tagged TileManager so Program.Board finds it with FindWithTag and reads tiles from
			// its direct children.
			var tiles = new GameObject("TileManager") { tag = "TileManager" };
			tiles.transform.SetParent(board.transform, false);
			tiles.AddComponent<TileManager>();

			LevelsManager levelsManager = new GameObject("LevelManager").AddComponent<LevelsManager>();
			levelsManager.flags = Flags();
			// "stars" is passed to Wire.Fill, and the next line sets it to three panels under the
			// win panel.
			Wire.Fill(levelsManager, canvas, levelParents, "stars");
			levelsManager.stars = Enumerable.Range(0, 3).Select(i => Wire.Panel("stars[" + i + "]", levelsManager.panels.win.transform)).ToList();
			levelsManager.labels.targetTime.fontSize = 30;

			HelpManager help = levelsManager.panels.help.AddComponent<HelpManager>();
			help.helps = helpTerms.Select(t => new HelpManager.HelpEntry { text = "Help/" + t }).ToList();
			help.text = Wire.Label("help.text", "", levelsManager.panels.help.transform);

			// As in the World, on an always active object; the ad panel is saved off and shown later.
			AdsManager ads = new GameObject("AdsManager").AddComponent<AdsManager>();
			// The ad panel and close button come from the HUD that Wire.Fill built on
			// levelsManager, so this wiring has to follow that call.
			ads.panel = levelsManager.panels.ad;
			ads.closeButton = levelsManager.buttons.adClose.gameObject;
			ads.button = Wire.Button("ads.button", levelsManager.panels.ad.transform);
			levelsManager.panels.ad.SetActive(false);

			levelsManager.panels.loading.AddComponent<LoadingIcon>();
			Wire.Label("FPS", "", levelsManager.panels.top.transform).gameObject.AddComponent<FPS>();

			// Four pools named Tiles, Extra, FX and Characters. Pool prefixes their objects with
			// "Pool-", which gives the names Program.Print lists without their children.
			Pool("Tiles", TilePrefabs());
			Pool("Extra", new[] { Star(), Hand() });
			Pool("FX", new[] { Engine.NewPrefab("FX_Firework_Red"), Engine.NewPrefab("FX_Firework_Blue"), Engine.NewPrefab("FX_Firework_Green"), Engine.NewPrefab("FX_Heart") });
			Pool("Characters", new[] { Character("Nino", PlayerType.Nino), Character("Nina", PlayerType.Nina) });
		}

		/// <summary>
		/// ToList runs the prefab sequence here, so the lazy TilePrefabs iterator creates all its
		/// tiles when the pool is made.
		/// </summary>
		static void Pool(string name, IEnumerable<GameObject> prefabs)
		{
			var g = new GameObject("Pool-" + name);
			PoolManager pool = g.AddComponent<PoolManager>();
			pool.poolName = name;
			pool.prefabs = prefabs.ToList();
		}

		/// <summary>
		/// Yields 12 shape tiles (six shapes, each movable and still), 10 empty tiles, 8 family
		/// tiles and 4 StartEnd tiles: 34 prefabs in all.
		/// </summary>
		static IEnumerable<GameObject> TilePrefabs()
		{
			foreach (string piece in new[] { "Horizontal", "Vertical", "UpLeft", "UpRight", "DownLeft", "DownRight" })
			{
				yield return Tile(piece + "Tile", true);
				yield return Tile(piece + "StillTile", false);
			}
			for (int i = 1; i <= 5; i++)
			{
				yield return Tile("EmptyTile" + i, true);
				yield return Tile("EmptyStillTile" + i, false);
			}
			foreach (string family in new[] { "HorVert", "Cono" })
				foreach (string kind in new[] { "Rotable", "AutoRotable", "Assemble", "Freeze" })
				{
					GameObject tile = Tile(family + kind + "Tile", true);
					// Assemble tiles start with their collider off, so Program.Swipe skips them
					// while it stays off.
					if (kind == "Assemble") tile.GetComponent<BoxCollider>().enabled = false;
					yield return tile;
				}
			foreach (string side in new[] { "Left", "Right", "Up", "Down" })
				yield return Tile("StartEnd" + side + "Tile", false);
		}

		/// <summary>
		/// Only movable tiles get an Animator, a FlickGesture and TileMovement. Still tiles keep
		/// just a collider and renderer, so Swipe finds no gesture on them.
		/// </summary>
		static GameObject Tile(string name, bool movable)
		{
			GameObject tile = Engine.NewPrefab(name);
			tile.AddComponent<BoxCollider>();
			tile.AddComponent<MeshRenderer>();
			if (movable)
			{
				tile.AddComponent<Animator>();
				tile.AddComponent<FlickGesture>();
				tile.AddComponent<TileMovement>();
			}
			return tile;
		}

		static GameObject Star()
		{
			GameObject star = Engine.NewPrefab("Star");
			star.AddComponent<StarManager>();
			return star;
		}

		static GameObject Hand()
		{
			GameObject hand = Engine.NewPrefab("Hand");
			hand.AddComponent<MeshRenderer>();
			hand.AddComponent<HandManager>();
			return hand;
		}

		static GameObject Character(string name, PlayerType type)
		{
			GameObject character = Engine.NewPrefab(name);
			// Nina gets the "Nina" tag and a NinaController; any other type gets a
			// PlayerController. Both get a PlayerAnimatorController whose animator is the Animator
			// added here.
			if (type == PlayerType.Nina)
			{
				character.tag = "Nina";
				character.AddComponent<NinaController>();
			}
			else character.AddComponent<PlayerController>();
			PlayerAnimatorController animation = character.AddComponent<PlayerAnimatorController>();
			animation.type = type;
			animation.animator = character.AddComponent<Animator>();
			return character;
		}
	}
}
