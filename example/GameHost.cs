// The host's part, which the engine and the scene files play in Unity: the screen, the assets, the
// level configuration and the four scenes built in code with every field the game reads, frames,
// and typed commands turned into input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using GameSparks;
using MadLevelManager;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// All state here is static and shared by every call. Start must run before Run, Frames or Show,
/// because the commands look up objects that the scene builders registered with the engine have
/// made.
/// </summary>
public static class GameHost {
	/// <summary>
	/// This is both Run's default and the count Program runs right after Start, so the first scene
	/// settles before the first command is read.
	/// </summary>
	public const int framesPerCommand = 120;
	/// <summary>
	/// Maps a typed button name to the object that must be active and the action a click performs.
	/// Each scene builder clears the map first, so only the loaded scene's buttons answer.
	/// </summary>
	private static readonly Dictionary<string, KeyValuePair<GameObject, Action>> buttons = new Dictionary<string, KeyValuePair<GameObject, Action>>();
	/// <summary>
	/// BuildAssets copies isDemo into MyApplication and GameScene copies isTestBoard into
	/// GameController, so both must be set before those run.
	/// </summary>
	private static bool isDemo;
	private static bool isTestBoard;

	public static void Start(bool demo, bool testBoard, string prefsFile) {
		Engine.Reset();
		GameSparksServer.Reset();
		MadLevel.currentLevelName = null;
		MadLevel.arguments = null;
		MadLevel.lastPlayedLevelName = null;
		isDemo = demo;
		isTestBoard = testBoard;
		// This is a portrait screen. With the camera's orthographic size of 5, one world unit is
		// 1920 / 10 = 192 pixels, which is the scale Swipe's screen points are worked out in.
		Screen.width = 1080;
		Screen.height = 1920;
		Screen.dpi = 440;
		// CreateDirectory does nothing when the folder already exists, so a repeated Start is
		// harmless.
		Directory.CreateDirectory(Path.Combine(Application.dataPath, "Screenshots"));
		// With a null prefsFile no file is opened, and the game keeps its preferences in memory
		// only.
		if (prefsFile != null) {
			PlayerPrefs.Open(prefsFile);
		}
		// The prefabs must exist before any scene is built, because the scene builders and the
		// grid fetch them with Resources.Load.
		BuildAssets();
		MadLevelConfiguration configuration = new MadLevelConfiguration();
		// The order matters: MadLevel.LoadNext walks this list, so Level 72 is followed by Dummy,
		// and the grid makes one icon per Level-type entry. That gives 73 icons, 12 to a page, so
		// page 7 holds Dummy alone.
		AddLevel(configuration, "Level Select", MadLevel.Type.Other, "Level Select", null);
		for (int i = 1; i <= 72; i++) {
			AddLevel(configuration, "Level " + i, MadLevel.Type.Level, "Game", i.ToString());
		}
		AddLevel(configuration, "Dummy", MadLevel.Type.Level, "Game", "dummy");
		AddLevel(configuration, "Demo Message", MadLevel.Type.Other, "Demo Message", null);
		AddLevel(configuration, "End", MadLevel.Type.Other, "End", null);
		// The configuration must be active before LoadLevelByName, which looks levels up in it.
		configuration.SetActive();
		// The configuration's sceneName values are mapped to builders, so all 74 Game-type levels
		// share GameScene and differ only in MadLevel.arguments.
		Engine.RegisterScene("Level Select", LevelSelectScene);
		Engine.RegisterScene("Game", GameScene);
		Engine.RegisterScene("Demo Message", DemoMessageScene);
		Engine.RegisterScene("End", EndScene);
		MadLevel.LoadLevelByName("Level Select");
	}

	/// <summary>
	/// The level is appended, so call order fixes its place in the configuration.
	/// </summary>
	private static void AddLevel(MadLevelConfiguration configuration, string name, MadLevel.Type type, string sceneName, string arguments) {
		MadLevelConfiguration.Level level = new MadLevelConfiguration.Level();
		level.name = name;
		level.type = type;
		level.sceneName = sceneName;
		level.arguments = arguments;
		configuration.levels.Add(level);
	}

	public static void Frames(int count) {
		// The loop stops early once the game sets Application.quit. If quit happens on the tenth
		// of 120 frames, only ten run.
		for (int i = 0; i < count && !Application.quit; i++) {
			Engine.Frame();
		}
	}

	// One command, then two seconds of frames.
	public static void Run(string command, int frames = framesPerCommand) {
		// The command must not start with a space, since the argument is cut after the first
		// word's length; Program trims each line. For example, "load Level 3" gives words[0]
		// "load" and argument "Level 3", keeping the inner space. A blank line runs no frames.
		string[] words = command.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) {
			return;
		}
		string argument = command.Substring(words[0].Length).Trim();
		// Any exception from Execute prints a message and skips the frames. This covers a missing
		// word, a number that will not parse, an unknown command, or an object the scene lacks.
		try {
			Execute(words, argument);
		} catch (Exception exception) {
			Console.WriteLine("can't " + command + " here: " + exception.Message);
			return;
		}
		Frames(frames);
	}

	private static void Execute(string[] words, string argument) {
		// "icon N" picks the Nth of the icons that FindObjectsOfType returns, counted from 1.
		// "page N" looks at the icon at index (N - 1) * 12: page 2 gives index 12, and LookAtIcon
		// turns that into 12 / 12 + 1 = 2. Key names parse without regard to case, so "escape"
		// works.
		switch (words[0]) {
		case "show": Console.Write(Show()); break;
		case "swipe": Swipe(int.Parse(words[1]), int.Parse(words[2]), words[3]); break;
		case "click": Click(argument); break;
		case "icon": Find<LevelSelectController>().LoadLevel(Icons()[int.Parse(argument) - 1]); break;
		case "page": Find<MadLevelGridLayout>().LookAtIcon(Icons()[(int.Parse(argument) - 1) * 12], true); break;
		case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), argument, true)); break;
		case "load": MadLevel.LoadLevelByName(argument); break;
		case "screenshot": Find<TakeScreenshot>().takeScreenshot = true; break;
		default: throw new ArgumentException("the commands are show, swipe X Y up|down|left|right, click NAME, icon N, page N, key Escape|R, load NAME, screenshot, quit");
		}
	}

	/// <summary>
	/// This returns the first object found, or null when none exists; a null then fails at its
	/// first use and Run reports it.
	/// </summary>
	private static T Find<T>() where T : UnityEngine.Object {
		return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
	}

	private static MadLevelIcon[] Icons() {
		return (MadLevelIcon[])UnityEngine.Object.FindObjectsOfType(typeof(MadLevelIcon));
	}

	// Press on the tile, drag one tile that way, release: the game reads it through Input.
	private static void Swipe(int x, int y, string direction) {
		// Any direction that is not up, down or left counts as right.
		Vector2 step = direction == "up" ? new Vector2(0, 1) : direction == "down" ? new Vector2(0, -1) : direction == "left" ? new Vector2(-1, 0) : new Vector2(1, 0);
		// x and y are offsets in world units from the board's anchor, matching the coordinates
		// Show prints.
		Vector2 tile = (Vector2)Find<BoardManager>().anchor.position + new Vector2(x, y);
		// The press lands on one frame and the drag to the neighbouring tile on the next. The
		// release is only set here and is read on the first frame Run plays afterwards.
		Input.SetMouse(Camera.main.WorldToScreenPoint(tile), true);
		Engine.Frame();
		Input.SetMouse(Camera.main.WorldToScreenPoint(tile + step), true);
		Engine.Frame();
		Input.SetMouse(Camera.main.WorldToScreenPoint(tile + step), false);
	}

	private static void Click(string name) {
		KeyValuePair<GameObject, Action> button;
		// A button counts only while its object is active in the hierarchy. "next" sits under the
		// inactive LevelCompleted popup, so it answers only once that popup is active. An unknown
		// name is printed rather than thrown, so Run still plays its frames.
		if (buttons.TryGetValue(name, out button) && button.Key.activeInHierarchy) {
			button.Value();
		} else {
			Console.WriteLine("no button " + name + " here");
		}
	}

	// The scene, its texts that show, and the board or the page of icons.
	public static string Show() {
		StringBuilder show = new StringBuilder("scene " + Application.loadedLevelName + "\n");
		foreach (Text text in UnityEngine.Object.FindObjectsOfType(typeof(Text))) {
			// Texts with zero alpha or no characters are skipped, and line breaks collapse into
			// spaces so each text stays on one line.
			if (text.color.a > 0 && !string.IsNullOrEmpty(text.text)) {
				show.Append("text " + text.text.Replace("\n ", " ").Replace("\n", " ") + "\n");
			}
		}
		BoardManager boardManager = Find<BoardManager>();
		if (boardManager != null && boardManager.board != null) {
			// Rows run from the top down and include a ring one cell outside the board. A board 3
			// wide and 2 high prints rows 2, 1, 0 and -1, each with five cells from x = -1 to 3.
			for (int y = boardManager.board.height; y >= -1; y--) {
				show.Append(y.ToString().PadLeft(2));
				for (int x = -1; x <= boardManager.board.width; x++) {
					show.Append(" " + Cell(new Vector2(x, y)));
				}
				show.Append("\n");
			}
		}
		MadLevelGridLayout grid = Find<MadLevelGridLayout>();
		if (grid != null) {
			int page = grid.GetCurrentPageNumber();
			show.Append("page " + page + ":");
			MadLevelIcon[] icons = Icons();
			// The line lists that page's slice of the icons. On page 7 of 73 icons, it shows only
			// index 72. L marks a locked icon and C a completed one; levels with arguments show
			// the argument instead of the name.
			for (int i = (page - 1) * 12; i < Math.Min(page * 12, icons.Length); i++) {
				show.Append(" " + (icons[i].level.arguments ?? icons[i].level.name) + (icons[i].locked ? "L" : "") + (icons[i].completed ? "C" : ""));
			}
			show.Append("\n");
		}
		return show.ToString();
	}

	private static string Cell(Vector2 tile) {
		string cell = null;
		// A block ends the search at once. A target replaces a wall seen earlier, and a wall is
		// kept only if nothing else has been found. "*" marks a completed block or target, and the
		// colour number follows when the object is Colored, as in "o2". An empty cell prints "..".
		foreach (GameObject gameObject in BoardPosition.GetObjectsAtPosition(tile)) {
			Block block = gameObject.GetComponent<Block>();
			Target target = gameObject.GetComponent<Target>();
			string colour = gameObject.GetComponent<Colored>() != null ? gameObject.GetComponent<Colored>().colorNumber.ToString() : "";
			if (block != null) {
				return (block.state == State.Completed ? "*" : "o") + colour;
			} else if (target != null) {
				cell = (target.state == State.Completed ? "*" : "x") + colour;
			} else if (gameObject.GetComponent<Wall>() != null) {
				cell = cell ?? "##";
			}
		}
		return cell ?? "..";
	}

	private static GameObject Make(string name, GameObject parent) {
		GameObject gameObject = new GameObject(name);
		// With no parent the object stays at the scene's root.
		if (parent != null) {
			gameObject.transform.SetParent(parent.transform);
		}
		return gameObject;
	}

	private static void Button(string name, GameObject gameObject, Action onClick) {
		buttons[name] = new KeyValuePair<GameObject, Action>(gameObject, onClick);
	}

	private static SoundButton MakeSoundButton(GameObject parent) {
		GameObject soundObject = Make("SoundButton", parent);
		soundObject.AddComponent<Image>();
		SoundButton soundButton = soundObject.AddComponent<SoundButton>();
		// Named sprites let the two states be told apart without drawing.
		soundButton.onImage = new Sprite { name = "sound on" };
		soundButton.offImage = new Sprite { name = "sound off" };
		return soundButton;
	}

	private static void MakeCamera() {
		GameObject cameraObject = Make("Main Camera", null);
		// Camera.main finds a camera only by this tag. Swipe needs it, and the demo and end scenes
		// build none, so a swipe there fails.
		cameraObject.tag = "MainCamera";
		cameraObject.AddComponent<Camera>();
		cameraObject.AddComponent<TakeScreenshot>();
		cameraObject.transform.position = new Vector3(0, 0, -10);
	}

	// The prefabs; missing art is a blank placeholder.
	private static void BuildAssets() {
		GameObject tracker = Make("GoogleAnalytics", null);
		GoogleAnalyticsV4 googleAnalytics = tracker.AddComponent<GoogleAnalyticsV4>();
		Resources.Add(tracker);

		GameObject app = Make("MyApplication", null);
		MyApplication application = app.AddComponent<MyApplication>();
		application.isDemo = isDemo;
		GameObject sound = Make("Sound", app);
		SoundController soundController = sound.AddComponent<SoundController>();
		AudioSource[] sources = new AudioSource[8];
		// The index order of these names must match the assignments below. Index 0 is click and
		// index 7 is levelCompleted.
		string[] names = { "click", "clickUp", "clickDown", "move", "hit", "target", "boardExit", "levelCompleted" };
		for (int i = 0; i < names.Length; i++) {
			sources[i] = Make(names[i], sound).AddComponent<AudioSource>();
		}
		soundController.clickSound = sources[0];
		soundController.clickSoundUp = sources[1];
		soundController.clickSoundDown = sources[2];
		soundController.moveSound = sources[3];
		soundController.hitSound = sources[4];
		soundController.targetSound = sources[5];
		soundController.boardExitSound = sources[6];
		soundController.levelCompletedEventSound = sources[7];
		application.soundController = soundController;
		application.logController = Make("Log", app).AddComponent<LogController>();
		application.logController.googleAnalyticsPrefab = googleAnalytics;
		application.fader = Make("Fader", app).AddComponent<Fader>();
		// A 1 by 1 texture stands in where a fader texture is required but nothing is drawn.
		application.fader.fadeTexture = new Texture2D(1, 1);
		application.rate = Make("Rate", app).AddComponent<Rate>();
		application.rate.currentVersion = "1.0";
		application.rate.androidAppBundle = "com.example.placeholder";
		application.rate.iOSAppId = "000000000";
		application.player = Make("Player", app).AddComponent<PlayerController>();
		application.leaderboardController = Make("Leaderboard", app).AddComponent<LeaderboardController>();
		Resources.Add(app);

		// Every board tile gets a BoardPosition, which is what Cell finds objects by, and a sprite
		// named after the tile.
		GameObject floor = Tile("Floor");
		floor.AddComponent<BoardFloor>();
		GameObject wall = Tile("Wall");
		wall.AddComponent<Wall>().noShadowSprite = new Sprite { name = "wall without shadow" };
		GameObject block = Tile("Block");
		block.AddComponent<Animator>();
		block.AddComponent<Colored>();
		block.AddComponent<Undable>();
		block.AddComponent<Block>();
		GameObject target = Tile("Target");
		target.AddComponent<Colored>();
		target.AddComponent<Undable>();
		target.AddComponent<Target>();
		foreach (GameObject tile in new[] { floor, wall, block, target }) {
			Resources.Add(tile);
		}

		GameObject touchEffect = Make("TouchEffect", null);
		touchEffect.AddComponent<SpriteRenderer>();
		// A touch effect removes itself after half a second.
		touchEffect.AddComponent<AutoRemove>().delay = 0.5f;
		Resources.Add(touchEffect);

		GameObject icon = Make("Icon", null);
		// The grid copies this icon template once per Level-type level.
		icon.AddComponent<MadLevelIcon>();
		LevelSelectIcon levelSelectIcon = icon.AddComponent<LevelSelectIcon>();
		levelSelectIcon.levelNumber = Make("number", icon).AddComponent<MadText>();
		levelSelectIcon.block = Make("block", icon).AddComponent<MadSprite>();
		GameObject effect = Make("effect", icon);
		levelSelectIcon.effect = effect.AddComponent<MadSprite>();
		levelSelectIcon.effectColorAnim = effect.AddComponent<MadAnimColor>();
		levelSelectIcon.noShadowTexture = new Texture2D(1, 1);
		Resources.Add(icon);
	}

	private static GameObject Tile(string name) {
		GameObject tile = Make(name, null);
		tile.AddComponent<BoardPosition>();
		tile.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
		return tile;
	}

	private static void LevelSelectScene() {
		buttons.Clear();
		MakeCamera();
		GameObject gridObject = Make("Grid", null);
		gridObject.tag = "MadLevelGridLayout";
		MadLevelGridLayout grid = gridObject.AddComponent<MadLevelGridLayout>();
		// The template must be set before anything reads the grid's icons.
		grid.iconTemplate = ((GameObject)Resources.Load("Icon")).GetComponent<MadLevelIcon>();
		LevelSelectController controller = Make("LevelSelectController", null).AddComponent<LevelSelectController>();
		controller.madLevelGridLayout = grid;
		controller.info = Make("Info", null);
		controller.info.AddComponent<Animator>();
		// Info starts inactive, so its child "close" cannot be clicked until info is active.
		controller.info.SetActive(false);
		controller.infoButton = Make("InfoButton", null);
		controller.version = Make("Version", null).AddComponent<Text>();
		controller.version.text = "1.0";
		GameObject play = Make("Play", null);
		MadSprite playSprite = play.AddComponent<MadSprite>();
		play.AddComponent<PlayButton>();
		GameObject playersCount = Make("PlayersCount", null);
		playersCount.AddComponent<Text>();
		playersCount.AddComponent<LevelCompletedCount>().madGridLayout = grid;
		SoundButton soundButton = MakeSoundButton(null);
		// Clicking "play" calls whatever handler the Play sprite's onTap holds at that moment.
		Button("play", play, () => playSprite.onTap(playSprite));
		Button("info", controller.infoButton, () => { controller.ButtonClick(); controller.ShowInfo(); });
		Button("close", Make("CloseButton", controller.info), () => { controller.ButtonClick(); controller.CloseInfo(); });
		Button("rate", Make("RateButton", null), () => { controller.ButtonClick(); controller.RateApp(); });
		Button("sound", soundButton.gameObject, () => { controller.ButtonClick(); soundButton.Toogle(); });
	}

	private static void GameScene() {
		buttons.Clear();
		MakeCamera();
		GameObject boardObject = Make("Board", null);
		BoardManager boardManager = boardObject.AddComponent<BoardManager>();
		boardObject.AddComponent<Animator>();
		GameObject anchor = Make("Anchor", boardObject);
		// The anchor is the origin that Swipe's tile offsets are measured from.
		boardManager.anchor = anchor.transform;
		boardManager.floorsLayer = Make("Floors", anchor).transform;
		boardManager.targetsLayer = Make("Targets", anchor).transform;
		boardManager.blocksLayer = Make("Blocks", anchor).transform;
		boardManager.wallsLayer = Make("Walls", anchor).transform;
		boardManager.floorPrefab = (GameObject)Resources.Load("Floor");
		boardManager.wallPrefab = (GameObject)Resources.Load("Wall");
		boardManager.blockPrefab = (GameObject)Resources.Load("Block");
		boardManager.targetPrefab = (GameObject)Resources.Load("Target");
		GameObject effects = Make("Effects", null);

		GameObject canvasObject = Make("Canvas", null);
		Canvas canvas = canvasObject.AddComponent<Canvas>();
		canvasObject.AddComponent<Animator>();
		RectTransform gameArea = Make("GameArea", canvasObject).AddComponent<RectTransform>();
		// The game area is 1500 high, while the area left with a hint showing is 1200.
		gameArea.rect = new Rect(0, 0, 1000, 1500);
		RectTransform gameAreaWithHint = Make("GameAreaWithHint", canvasObject).AddComponent<RectTransform>();
		gameAreaWithHint.rect = new Rect(0, 0, 1000, 1200);
		Text hintText = Make("HintText", canvasObject).AddComponent<Text>();
		Text levelText = Make("LevelText", canvasObject).AddComponent<Text>();
		SoundButton soundButton = MakeSoundButton(canvasObject);
		GameObject popup = Make("LevelCompleted", canvasObject);
		// The popup starts inactive, so this scene's "next" and "rate" buttons stay unclickable
		// until the level is completed and the popup shows.
		popup.SetActive(false);
		LevelCompletedController levelCompleted = popup.AddComponent<LevelCompletedController>();
		levelCompleted.title = Make("Title", popup).AddComponent<Text>();
		levelCompleted.background = Make("Background", popup).AddComponent<Image>();
		GameObject rateButton = Make("RateButton", popup);
		levelCompleted.rateObjects = new[] { rateButton };

		GameObject fingerObject = Make("Finger", null);
		Finger finger = fingerObject.AddComponent<Finger>();
		finger.finger = Make("finger", fingerObject);
		finger.finger.AddComponent<SpriteRenderer>();
		finger.shadow = Make("shadow", fingerObject);
		finger.shadow.AddComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0.5f);

		GameObject controllerObject = Make("GameController", null);
		controllerObject.tag = "GameController";
		GameController controller = controllerObject.AddComponent<GameController>();
		controllerObject.AddComponent<InputController>();
		// The flag is copied before the controller's own lifecycle methods run on a later frame.
		controller.testBoard = isTestBoard;
		controller.boardManager = boardManager;
		controller.levelCompleted = popup;
		controller.gameArea = gameArea;
		controller.gameAreaWithHint = gameAreaWithHint;
		controller.gameCanvas = canvas;
		controller.effectsLayer = effects.transform;
		controller.hintText = hintText;
		controller.levelText = levelText;
		controller.finger = finger;
		controller.touchEffectPrefab = (GameObject)Resources.Load("TouchEffect");

		// Every game button plays the click sound first, then acts.
		Button("undo", Make("UndoButton", canvasObject), () => { controller.ButtonClick(); controller.Undo(); });
		Button("restart", Make("RestartButton", canvasObject), () => { controller.ButtonClick(); controller.RestartLevel(); });
		Button("menu", Make("MenuButton", canvasObject), () => { controller.ButtonClick(); controller.GoToLevelSelect(); });
		Button("next", Make("NextButton", popup), () => { controller.ButtonClick(); controller.GoToNextLevel(); });
		Button("rate", rateButton, () => { controller.ButtonClick(); controller.RateApp(); });
		Button("sound", soundButton.gameObject, () => { controller.ButtonClick(); soundButton.Toogle(); });
	}

	private static void DemoMessageScene() {
		buttons.Clear();
		// No camera is built here, so this scene has no Camera.main.
		GameObject demoObject = Make("DemoController", null);
		DemoController demo = demoObject.AddComponent<DemoController>();
		Button("back", Make("BackButton", demoObject), () => { demo.ButtonClick(); demo.GoToLevelSelect(); });
		Button("subscribe", Make("SubscribeButton", demoObject), () => { demo.ButtonClick(); demo.Subscribe(); });
	}

	private static void EndScene() {
		// No buttons are registered here, so every click in the end scene prints that there is no
		// such button.
		buttons.Clear();
		GameObject end = Make("End", null);
		// global:: is needed because the method's name, EndScene, hides the component type of the
		// same name.
		end.AddComponent<global::EndScene>();
		end.AddComponent<NavigationController>();
	}
}
