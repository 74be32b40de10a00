/*
 * Plays the game through GameHost and checks what it prints and what it leaves in the scene. Each
 * test sends text commands such as "swipe 0 0 right", "click undo" or "show", then compares the
 * captured Console text or objects found by type. Board dumps from "show" list rows top down, with
 * "##" for a wall, ".." for floor, xN for a target, oN for a block and *N for a block on its
 * target; N is the colour, and 9 is gray.
 */
using System;
using System.IO;
using System.Collections.Generic;
using GameSparks;
using MadLevelManager;
using UnityEngine;
using Xunit;

// One test for each thing the game offers, played through the example's scenes, frames and input.
public class PlayTests : IDisposable {
	private readonly StringWriter output = new StringWriter();
	/// <summary>
	/// Kept so Dispose can restore it. xUnit makes a new instance for each test and disposes it
	/// afterwards, so every test starts with an empty capture.
	/// </summary>
	private readonly TextWriter console = Console.Out;

	/// <summary>
	/// Lets GameHost.framesPerCommand frames pass after start, before the test sends its first
	/// command.
	/// </summary>
	private void Begin(bool demo = false, bool testBoard = false, string prefsFile = null) {
		Console.SetOut(output);
		GameHost.Start(demo, testBoard, prefsFile);
		GameHost.Frames(GameHost.framesPerCommand);
	}

	// What the commands printed.
	private string Run(params string[] commands) {
		// The builder's length before the commands marks where their text begins: if 120
		// characters were already written, Substring(120) gives only what these commands printed.
		int start = output.GetStringBuilder().Length;
		foreach (string command in commands) {
			GameHost.Run(command);
		}
		return output.ToString().Substring(start);
	}

	private string Solve(string swipes) {
		// For example, "1 0 up,0 0 right" becomes the commands "swipe 1 0 up" and "swipe 0 0
		// right", run in that order.
		return Run(Array.ConvertAll(swipes.Split(','), swipe => "swipe " + swipe));
	}

	public void Dispose() {
		Console.SetOut(console);
	}

	private static T Find<T>() where T : UnityEngine.Object {
		// The first live match in creation order, or null when there is none.
		return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
	}

	private static void Complete(int last) {
		// Marks Level 1 through Level last as completed; a last of 0 marks none.
		for (int i = 1; i <= last; i++) {
			MadLevelProfile.SetCompleted("Level " + i, true);
		}
	}

	private static MadLevelIcon Icon(int number) {
		// Icons are numbered from 1 in the order they were made, so Icon(1) is element 0.
		return ((MadLevelIcon[])UnityEngine.Object.FindObjectsOfType(typeof(MadLevelIcon)))[number - 1];
	}

	private static int Count(int level) {
		// Reads the value under COMPLETED_<level> from the server's reply for the device
		// "this-device".
		return (int)GameSparksServer.LogEvent("this-device", "GET_LEVEL_COMPLETED_COUNT", null).GetInt("COMPLETED_" + level);
	}

	/// <summary>
	/// Each swipe gives a block's x, its y and a direction.
	/// </summary>
	private const string level12 = "3 3 left,3 2 up,1 3 right,3 4 down,3 0 left";
	private const string level33 = "1 0 up,0 0 right,1 1 down,1 0 right,4 0 up,4 4 left,2 4 down";
	private const string level72 = "2 5 left,0 5 down,0 0 right,0 8 right,3 8 down,6 1 left,3 0 up,3 7 right,3 8 down,5 0 left,0 0 up,1 0 up";

	[Fact]
	public void StartMakesTheAppFromItsPrefabAndOpensLevelSelect() {
		Console.SetOut(output);
		GameHost.Start(false, false, null);
		// The GUI alpha is 1 at frame 30 and 0 by frame 40.
		GameHost.Frames(30);
		Assert.Equal(1, GUI.color.a);
		GameHost.Frames(10);
		Assert.Equal(0, GUI.color.a);
		Assert.Equal("MyApplication(Clone)", MyApplication.Instance.name);
		Assert.Equal(60, Application.targetFrameRate);
		Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
		Assert.False(Screen.fullScreen);
		Assert.Equal("Level Select", Application.loadedLevelName);
		Assert.Contains("ga screen Level Select", output.ToString());
	}

	[Fact]
	public void LevelSelectShowsTheGroupsAndStatesOfTheIconsAndTurnsToTheLastUnlocked() {
		Begin();
		Complete(48);
		// With 48 levels done, level 49 is the last unlocked, so Level Select opens on page 5,
		// where 50 is shown locked (L).
		Assert.Contains("page 5: 49 50L", Run("load Level Select", "show"));
		Assert.Equal(73, ((MadLevelIcon[])UnityEngine.Object.FindObjectsOfType(typeof(MadLevelIcon))).Length);
		LevelSelectIcon icon = Icon(1).GetComponent<LevelSelectIcon>();
		Assert.Equal(Colored.Color1(), icon.block.tint);
		Assert.Equal(Color.clear, icon.effect.tint);
		LevelSelectIcon gray = Icon(49).GetComponent<LevelSelectIcon>();
		// An unlocked but unfinished icon gets a gray block, with its number in colour 1.
		Assert.Equal(new Color(70 / 255f, 70 / 255f, 70 / 255f), gray.block.tint);
		Assert.Equal(Colored.Color1(), gray.levelNumber.tint);
		Assert.True(Icon(73).locked);
		Complete(72);
		Run("load Level Select");
		Assert.False(Icon(73).locked);
	}

	[Fact]
	public void AnUnlockedIconOpensItsLevelAndALockedOneDoesNothing() {
		Begin();
		// Level 2 is still locked after a fresh start, so its icon logs no selection.
		Assert.DoesNotContain("Selecionou", Run("icon 2"));
		string opened = Run("icon 1");
		Assert.Contains("sound clickUp", opened);
		Assert.Contains("ga event Interação/Selecionou Level/1", opened);
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Equal("1", MadLevel.arguments);
		Complete(72);
		// Icon 73 logs the event without a level number, records Dummy as last played and leaves
		// Level Select loaded.
		string dummy = Run("load Level Select", "icon 73");
		Assert.Contains("ga event Interação/Selecionou Level\n", dummy);
		Assert.Equal("Dummy", MadLevel.lastPlayedLevelName);
		Assert.Equal("Level Select", Application.loadedLevelName);
	}

	[Fact]
	public void ALevelShowsItsBoardWalledAndCentredWithItsNumberHintAndFinger() {
		Begin();
		string show = Run("load Level 3", "show");
		Assert.Contains("text USE THE WALLS TO REACH THE TARGET\ntext 3\n 4 ## ## ## ## ## ##\n 3 ## .. .. .. .. ##\n 2 ## .. x1 .. .. ##", show);
		Assert.Contains(" 0 ## ## .. .. o1 ##\n-1 ## ## ## ## ## ##", show);
		Assert.Equal(-1.5f, Find<BoardManager>().anchor.position.x);
		Assert.Equal(7, Camera.main.orthographicSize);
		// Level 3 has no finger, level 7 has an empty hint, and level 1's finger stands at its
		// block's x.
		Assert.Null(Find<Finger>());
		Run("load Level 7");
		Assert.Equal(string.Empty, Find<GameController>().hintText.text);
		Run("load Level 1");
		Assert.Equal(Find<Block>().transform.position.x, Find<Finger>().transform.position.x);
	}

	[Fact]
	public void ASwipedBlockSlidesUntilStoppedAndPushesTheBlocksInItsWay() {
		Begin();
		Run("load Level 1");
		// A count of 2 stops while the left floor is still tinted and the AutoRemove effect still
		// exists; 60 more frames let both finish.
		GameHost.Run("swipe 0 0 right", 2);
		BoardFloor left = BoardPosition.GetObjectsAtPosition(new Vector2(0, 0))[0].GetComponent<BoardFloor>();
		Assert.NotEqual(Color.white, left.GetComponent<SpriteRenderer>().color);
		Assert.NotNull(Find<AutoRemove>());
		Assert.Null(Find<Finger>());
		GameHost.Frames(60);
		Assert.Equal(Color.white, left.GetComponent<SpriteRenderer>().color);
		Assert.Null(Find<AutoRemove>());
		// A block that can't move stops another.
		Run("load Level 6");
		string moved = Run("swipe 0 0 right");
		// o1 slides up against o2, which lies at the wall and can't move, so there is a move sound
		// and then a hit.
		Assert.Contains("sound move\nsound hit", moved);
		Assert.Contains(" 0 ## .. .. o1 o2 ##", Run("show"));
		// A target of another colour stops a block.
		Run("load Level 5", "swipe 0 0 up");
		Assert.Contains(" 2 ## x2 .. x1 ##\n 1 ## o1 .. .. ##", Run("show"));
		// A gray block takes no drag, and is pushed.
		Run("load Level 19", "swipe 1 0 up");
		// The gray o9 at x 1 ignores its own swipe, but o1 sliding left from x 3 pushes it to x 0.
		Assert.Contains(" 0 ## .. o9 .. o1 ##", Run("show"));
		Run("swipe 3 0 left");
		Assert.Contains(" 0 ## o9 o1 .. .. ##", Run("show"));
	}

	[Fact]
	public void CompletingEveryTargetSavesTheLevelAndShowsThePopup() {
		Begin();
		Run("icon 1");
		string completed = Run("swipe 0 0 right");
		Assert.Contains("sound target\nanalytics Concluiu Level level=1\nga event Interação/Concluiu Level/1\nsound boardExit\nsound levelCompleted", completed);
		Assert.True(MadLevelProfile.IsCompleted("Level 1"));
		Assert.False(MadLevelProfile.IsLocked("Level 2"));
		Assert.Contains("Complete", Find<BoardManager>().GetComponent<Animator>().triggers);
		Assert.Contains("text LEVEL 1 COMPLETED!\n", Run("show"));
		// Rating is not offered after level 1, but it is after level 33.
		Assert.Contains("no button rate", Run("click rate"));
		Run("load Level 33");
		Solve(level33);
		Assert.Contains("Clicou em Avaliar", Run("click rate"));
	}

	[Fact]
	public void UndoTakesBackTheLastMoveUntilTheLevelIsCompleted() {
		Begin();
		Run("load Level 6", "swipe 0 0 right", "swipe 2 0 up");
		// The block rests on its target; one undo brings back x1 and puts o1 back beside o2.
		Assert.Contains(" 2 ## .. .. *1 .. ##", Run("show"));
		Run("click undo");
		Assert.Contains(" 2 ## .. .. x1 .. ##\n 1 ## .. .. .. .. ##\n 0 ## .. .. o1 o2 ##", Run("show"));
		Assert.Contains("Undo", Find<BoardManager>().GetComponent<Animator>().triggers);
		Run("click undo", "click undo");
		Assert.Contains(" 0 ## o1 .. .. o2 ##", Run("show"));
		// Once level 1 is complete, undo no longer moves the block off its target.
		Run("load Level 1", "swipe 0 0 right", "click undo");
		Assert.Contains(" 0 ## .. .. .. *1 ##", Run("show"));
	}

	[Fact]
	public void RestartReloadsTheLevelAsItBegan() {
		Begin();
		Run("load Level 2", "swipe 0 0 up");
		// R restarts the level like the button and logs level number 2.
		Assert.Contains("ga event Interação/Clicou em Reiniciar/2", Run("key R"));
		Assert.Contains(" 0 ## o1 .. .. ##", Run("show"));
		Run("swipe 0 0 up", "click restart");
		Assert.Contains(" 0 ## o1 .. .. ##", Run("show"));
	}

	[Fact]
	public void NextGoesToTheFollowingLevelAndAfterTheLastBackToLevelSelect() {
		Begin();
		Run("icon 1", "swipe 0 0 right");
		// The screen name pads the level number to four digits.
		Assert.Contains("ga screen Game Level 0002", Run("click next"));
		Run("load Level 72");
		Solve(level72);
		Run("click next");
		Assert.Equal("Level Select", Application.loadedLevelName);
	}

	[Fact]
	public void EscapeMenuDemoBackAndTheEndSceneReturnToLevelSelect() {
		Begin();
		Run("load Level 4");
		Assert.Contains("ga event Interação/Clicou em Sair/4", Run("key Escape"));
		Assert.Equal("Level Select", Application.loadedLevelName);
		Run("icon 1", "click menu");
		Assert.Equal("Level Select", Application.loadedLevelName);
		Run("load End");
		Assert.Equal("Level Select", Application.loadedLevelName);
		// With 0 frames, End stays loaded, so its NavigationController can be called directly.
		GameHost.Run("load End", 0);
		Find<NavigationController>().GoToLevelSelect();
		Assert.Equal("Level Select", Application.loadedLevelName);
	}

	[Fact]
	public void EscapeOnLevelSelectQuits() {
		Begin();
		Assert.Contains("quit", Run("key Escape"));
		Assert.True(Application.quit);
	}

	[Fact]
	public void TheInfoPanelOpensAndClosesAfterItsExit() {
		Begin();
		Assert.Contains("ga event Interação/Clicou em Exibir Info", Run("click info"));
		GameObject info = Find<LevelSelectController>().info;
		Assert.True(info.activeSelf);
		// After 20 frames the Exit trigger is set but the panel is still active; it turns inactive
		// within 20 more.
		GameHost.Run("click close", 20);
		Assert.Contains("Exit", info.GetComponent<Animator>().triggers);
		Assert.True(info.activeSelf);
		GameHost.Frames(20);
		Assert.False(info.activeSelf);
	}

	[Fact]
	public void TheSoundButtonTurnsSoundOffAndTheChoiceLasts() {
		// The second Begin opens the same file, like a new launch, so the sound choice must come
		// back from it.
		string prefs = Path.GetTempFileName();
		Begin(prefsFile: prefs);
		Run("click sound");
		Assert.Equal("sound off", Find<SoundButton>().GetComponent<UnityEngine.UI.Image>().sprite.name);
		Begin(prefsFile: prefs);
		// With sound off, opening and completing a level print no sound lines at all.
		Assert.DoesNotContain("sound", Run("icon 1", "swipe 0 0 right"));
		Run("click sound");
		Assert.Equal("sound on", Find<SoundButton>().GetComponent<UnityEngine.UI.Image>().sprite.name);
		File.Delete(prefs);
	}

	[Fact]
	public void RateStoresTheVersionAndOpensTheStorePage() {
		Begin();
		string rated = Run("click rate");
		Assert.Contains("ga event Interação/Clicou em Avaliar\nopen URL https://play.google.com/store/apps/details?id=", rated);
		Assert.True(MyApplication.Instance.rate.HasRatedThisVersion());
	}

	[Fact]
	public void AnalyticsGetsEveryEventAndPageViewWithItsLevel() {
		Begin();
		string opened = Run("icon 1");
		Assert.Contains("analytics Selecionou Level level=1\nga event Interação/Selecionou Level/1", opened);
		Assert.Contains("analytics PageView - Game Level 0001\nga screen Game Level 0001", opened);
	}

	[Fact]
	public void ProgressGoesToTheServerAtStartAndAtEachCompletion() {
		Begin();
		Run("load Level 12");
		Solve(level12);
		Assert.Equal(1, Count(12));
		string prefs = Path.GetTempFileName();
		// One line in the prefs file format (key, tab, value), marking Level 24 completed before
		// start.
		File.WriteAllText(prefs, "level_Level 24_completed\t1\n");
		Begin(prefsFile: prefs);
		// A count of 1 right after start shows that completions stored in prefs are sent at
		// start-up.
		Assert.Equal(1, Count(24));
		File.Delete(prefs);
	}

	[Fact]
	public void ThePlayersCountShowsThePageGroupAndCountsToANewValue() {
		Begin();
		Assert.DoesNotContain("PLAYERS", Run("show"));
		for (int player = 1; player <= 5; player++) {
			// Four players complete level 12 and one completes level 24, all directly on the
			// server.
			GameSparksServer.LogEvent(GameSparksServer.Authenticate("player " + player), "LEVEL_COMPLETED_EVT", new Dictionary<string, long> { { "LEVEL", player < 5 ? 12 : 24 } });
		}
		MyApplication.Instance.leaderboardController.RefreshLeaderboards();
		GameHost.Frames(30);
		Assert.Contains("text 5 PLAYERS COMPLETED THESE LEVELS", GameHost.Show());
		// The shown count moves from the 5 of the earlier page: it reads 3 after 10 frames and
		// reaches 1 after 30 more.
		GameHost.Run("page 2", 10);
		Assert.Contains("text 3 PLAYERS", GameHost.Show());
		GameHost.Frames(30);
		Assert.Contains("text 1 PLAYERS", GameHost.Show());
		Run("page 7");
		Assert.DoesNotContain("PLAYERS", GameHost.Show());
	}

	[Fact]
	public void AScreenshotSavesOnePngOfTheScreenSize() {
		Begin();
		Run("icon 1");
		string folder = Path.Combine(Application.dataPath, "Screenshots");
		int before = Directory.GetFiles(folder).Length;
		Run("screenshot");
		string[] files = Directory.GetFiles(folder);
		// The file whose name sorts last is taken as the new screenshot.
		Array.Sort(files);
		Assert.Equal(before + 1, files.Length);
		byte[] png = File.ReadAllBytes(files[files.Length - 1]);
		// PNG stores width and height as big-endian 32-bit values at bytes 16 and 20; the low two
		// bytes are enough here, since 1080 = 4 * 256 + 56.
		Assert.Equal(1080, png[18] * 256 + png[19]);
		Assert.Equal(1920, png[22] * 256 + png[23]);
	}

	[Fact]
	public void TheDemoMessageLogsSubscribeAndGoesBack() {
		Begin();
		Run("load Demo Message");
		Assert.Contains("ga event Interação/Clicou em Subscribe", Run("click subscribe"));
		Run("click back");
		Assert.Equal("Level Select", Application.loadedLevelName);
	}

	[Fact]
	public void TheDemoStopsAfterLevel36() {
		Begin(demo: true);
		Assert.Contains("text DEMO", Run("show"));
		Assert.Contains("no button info", Run("click info"));
		Complete(36);
		// Icon 37 lies past the demo's levels, so it opens Demo Message.
		Run("load Level Select", "icon 37");
		Assert.Equal("Demo Message", Application.loadedLevelName);
		Run("load Level 33");
		Solve(level33);
		Assert.Contains("no button rate", Run("click rate"));
		Run("load Level 36");
		// A solution for level 36; Next after it goes to Demo Message.
		Solve("0 4 up,0 6 right,1 1 up,1 6 right,2 6 down,3 6 down,4 6 left,0 6 down");
		Run("click next");
		Assert.Equal("Demo Message", Application.loadedLevelName);
	}

	[Fact]
	public void ThePlayButtonTurnsToTheLastUnlockedPageAndGrowsOnHover() {
		Begin();
		Complete(13);
		// Thirteen completed levels make 14 the last unlocked, so Play turns from page 1 to page
		// 2.
		Run("page 1", "click play");
		Assert.Equal(2, Find<MadLevelGridLayout>().GetCurrentPageNumber());
		MadSprite play = Find<PlayButton>().GetComponent<MadSprite>();
		// Hover is imitated by calling the sprite's mouse callbacks directly.
		play.onMouseEnter(play);
		Assert.Equal(1.5f, play.transform.localScale.x);
		play.onMouseExit(play);
		Assert.Equal(1f, play.transform.localScale.x);
	}

	[Fact]
	public void TheTestBoardPlaysLevelTest() {
		Begin(testBoard: true);
		// With testBoard set, opening level 1 shows this layout, with a gray block and an inner
		// wall.
		Assert.Contains(" 4 ## ## ## ## ## ##\n 3 ## x1 .. .. x2 ##\n 2 ## .. ## .. .. ##\n 1 ## .. .. o9 .. ##\n 0 ## o1 .. .. o2 ##", Run("icon 1", "show"));
	}

	[Fact]
	public void GameCenterGetsNothingOffIOS() {
		Begin();
		// No Game Center line appears, either when a level is completed or earlier at start.
		Assert.DoesNotContain("game center", Run("icon 1", "swipe 0 0 right"));
		Assert.DoesNotContain("game center", output.ToString());
	}
}
