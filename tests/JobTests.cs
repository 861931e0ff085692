/*
 * Plays each job of the game end to end through the scenes the player builds. It drives them with
 * the same typed commands the console accepts and checks the text screen, the stored sessions and
 * the preferences. Time moves only in frames of 0.02 s, so each wait covers a set number of frames
 * and results can be checked exactly. Scene objects are looked up by name with GameObject.Find,
 * which after a scene change finds only what was built or kept.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>One test a job, played through the start's scenes with typed commands.</summary>
public class JobTests : Play
{
	[Fact]
	public void SplashLoadsMainMenuAndHeadsetAndDataLiveOn()
	{
		Attach("COM3", "70 0\n");
		Start();
		GameObject headset = GameObject.Find("ThinkGear"), data = GameObject.Find("DataLogger");
		// Five frames; Find returning null shows the splash scene was replaced, since Load drops
		// objects that are not kept.
		Run("wait 0.1");
		Assert.Null(GameObject.Find("Splash"));
		Assert.Contains("button Scores", Screen);
		Run("click New Game", "wait 0.1");
		Assert.NotNull(GameObject.Find("Game"));
		// These are the same instances, not new ones, so the kept objects were never rebuilt.
		Assert.Same(headset, GameObject.Find("ThinkGear"));
		Assert.Same(data, GameObject.Find("DataLogger"));
	}

	[Fact]
	public void HeadsetConnectsOnTypedPortAndStartUpUsesIt()
	{
		Start();
		Run("wait 0.1");
		Assert.Contains("label no headset found", Screen);
		Attach("COM7", "70 0\n");
		Run("type 7", "click Start", "wait 0.1");
		Assert.Contains("label connected on COM7", Screen);
		Attach("COM2", "70 0\n");
		// A fresh start with only COM2 attached still connects on COM7, the port kept in
		// preferences by the first run.
		Start();
		Run("wait 0.1");
		Assert.Contains("label connected on COM7", Screen);
	}

	[Fact]
	public void StartUpScansPortsAndRemembersTheOneFound()
	{
		Attach("COM3", "70 0\n");
		Start();
		Run("wait 0.1");
		Assert.Contains("label connected on COM3", Screen);
		// Stored as the bare number, without the COM prefix.
		Assert.Equal("3", PlayerPrefs.GetString("COM Port", ""));
	}

	[Fact]
	public void HeadsetWindowDemoLoggingChoicesStopAndQuit()
	{
		Start();
		Run("wait 0.1", "click Enable demo mode", "click Enable data logging", "click 57600", "click 1.6", "click Start", "wait 2.1");
		Assert.Contains("label demo mode", Screen);
		Assert.Contains("label 57600 baud", Screen);
		Assert.Equal(3, File.ReadAllLines(Path.Combine(data, "ThinkGearLog.txt")).Length);
		Assert.Equal(2, PlayerPrefs.GetInt("Baud Rate", 1));
		Assert.Equal(0, PlayerPrefs.GetInt("Firmware Version", 2));
		Run("click Stop");
		Assert.Contains("button Start", Run("wait 0.1", "show"));
		Run("click Quit");
		// Engine.quit is set only after every behaviour has had OnApplicationQuit.
		Assert.True(Engine.quit);
	}

	[Fact]
	public void SignalMeterShowsBarsFromPoorSignal()
	{
		Attach("COM3", "50 0\n50 60\n50 200\n");
		Start();
		// 1.01 seconds rounds to 51 frames, one past the one-second mark; each later "wait 1" adds
		// 50.
		Assert.Contains("texture signal-4-bars", Run("wait 1.01", "show"));
		Assert.Contains("texture signal-2-bars", Run("wait 1", "show"));
		Assert.Contains("texture signal-0-bars", Run("wait 1", "show"));
	}

	[Fact]
	public void MainMenuComesWhenHeadsetIsUp()
	{
		Start();
		Run("wait 0.1");
		Assert.DoesNotContain("button New Game", Screen);
		Run("click Enable demo mode", "click Start", "wait 0.1");
		Assert.Contains("button New Game", Screen);
		Run("click Scores", "wait 0.1");
		Assert.NotNull(GameObject.Find("Statistics"));
	}

	[Fact]
	public void GameIsPlayedSavedAndContinuesToStatistics()
	{
		// Digits typed before play and in the countdown are not judged.
		StartGame("press 5");
		PlayOut(2, 1);
		// Either 139.9 or 140 passes as the bar width.
		Assert.Matches(@"texture attention-bar \(775, 40, 1(39\.9|40)", Screen);
		TrainerSession saved = Database.GetSession(1);
		Assert.Equal(new[] { 3, 2, 1 }, new[] { saved.numProblems, saved.numCorrect, saved.numIncorrect });
		Assert.Equal(6, saved.problemEvents.Length);
		Assert.InRange(saved.thinkGearEvents.Length, 29, 31);
		Assert.All(saved.thinkGearEvents, e => Assert.Equal(70, e.attention));
		Run("click Continue", "wait 0.1");
		Assert.NotNull(GameObject.Find("Statistics"));
	}

	[Fact]
	public void EscapeMenuPausesResumesAndLeaves()
	{
		StartGame();
		Run(Keys(Answer()), "wait 0.2", "press escape", "wait 5");
		// State 4 is what an escape during play leads to, as in the runner test.
		Assert.Equal(4, Find<GameRunner>("Game").GetCurrentState());
		Assert.Contains("button Back to Main Menu", Screen);
		Assert.Contains("texture answer-background", Run("press escape", "wait 0.1", "show"));
		Run("wait 30");
		// By now the game has ended and saved exactly one session, holding the one answer typed
		// before the pause.
		Assert.Equal(new[] { 1 }, Database.sessionIDs);
		Assert.Equal(1, Database.GetSession(1).numCorrect);
		Run("press escape", "click New game", "wait 0.1");
		Assert.Equal(0, Find<GameRunner>("Game").GetCurrentState());
		Run("press escape", "click Back to Main Menu", "wait 0.1");
		Assert.Null(GameObject.Find("Game"));
		Assert.Contains("button Scores", Screen);
	}

	[Fact]
	public void StatisticsShowNewestSessionAndBrowseItsProblems()
	{
		StartGame();
		PlayOut(2, 1);
		Run("click Continue", "wait 0.1");
		string screen = Screen;
		// 2 correct at attention 70: 2 * 2 * (100 - 35) / 50 = 5
		Assert.Contains("label score\nlabel 5\nlabel correct\nlabel 2\nlabel incorrect\nlabel 1\nlabel avg. attention\nlabel 70", screen);
		Assert.Contains("label 1 (820, 48, 128, 128)", screen);
		// Engine.Frame lists each LineRenderer as "line (x,y) ..."; 420 is the graph's left edge.
		Assert.Contains("line (420,", screen);
		Assert.DoesNotContain("texture correct", screen);
		// The correct mark appears only after one press of right.
		Assert.Contains("texture correct", Run("press right", "show"));
	}

	[Fact]
	public void ToolbarBrowsesAndDeletesSessions()
	{
		OpenStatistics(Session(1, 1), Session(2, 2), Session(3, 3));
		Assert.Contains("label 3 (820", Run("click first", "click next", "click most-recent", "show"));
		Assert.Contains("label 2 (820", Run("click previous", "show"));
		Assert.Contains("label 1 (820", Run("click first", "show"));
		Run("click most-recent", "click delete");
		// Deleting while on the newest session removes 3, and the badge falls back to 2.
		Assert.Equal(new[] { 1, 2 }, Database.sessionIDs);
		Assert.Contains("label 2 (820", Screen);
	}

	[Fact]
	public void PathSpriteMovesAlongWaypoints()
	{
		Start();
		PathSprite sprite = new GameObject("Sprite").AddComponent<PathSprite>();
		sprite.sprite = new Texture2D(10, 10) { name = "sprite" };
		sprite.SetWaypoints(new[] { new Vector3(0, 0, 0), new Vector3(0, 10, 0), new Vector3(10, 10, 0) });
		sprite.MoveAlongWaypoints(16);
		Assert.Contains("texture sprite (-5, -1, 10, 10)", Run("wait 0.02", "show"));
		for (int i = 0; i < 5; i++) sprite.MoveAlongWaypoints(16);
		Assert.True(sprite.isFinishedMoving);
		sprite.Reset();
		Assert.False(sprite.isFinishedMoving);
	}
}
