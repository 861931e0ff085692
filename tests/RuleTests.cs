/*
 * Checks, one at a time, the rules the job tests rest on: answer checking and operand ranges, how
 * typed digits are kept, the game runner's states and clocks, score and average attention, the
 * limits of browsing, storage across restarts, and headset port handling. Besides typed commands,
 * the tests call scene components directly, such as MathGameController.AddDigit and
 * ThinkGearEx.StartStream.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on.</summary>
public class RuleTests : Play
{
	[Fact]
	public void ProblemsHaveOneRightAnswerAndSubtractionStaysAboveZero()
	{
		// Arguments follow the stored column order: operand 1, operand 2, op, answer, event time.
		Assert.True(new ProblemEvent(7, 3, MathGameController.SUBTRACT, 4, 0).isCorrect);
		Assert.True(new ProblemEvent(7, 3, MathGameController.ADD, 10, 0).isCorrect);
		Assert.True(new ProblemEvent(7, 3, MathGameController.MULTIPLY, 21, 0).isCorrect);
		Assert.False(new ProblemEvent(7, 3, MathGameController.MULTIPLY, 10, 0).isCorrect);
		Assert.False(new ProblemEvent(7, 3, MathGameController.ADD, 0).isCorrect);
		StartGame();
		OperationDisplay shown = Find<OperationDisplay>("Game");
		for (int i = 0; i < 40; i++) {
			Assert.InRange(shown.operand1, 1, 12);
			Assert.InRange(shown.operand2, 1, 12);
			Assert.InRange(int.Parse(Answer()), 1, 144);
			Run(Keys(Answer()), "wait 0.2");
		}
		// Thirty seconds more ends the game, which saves it as session 1.
		Run("wait 30");
		Assert.Equal(40, Database.GetSession(1).numCorrect);
	}

	[Fact]
	public void PrefixWaitsWrongAnswerClearsForRetryRightAnswerBringsNext()
	{
		StartGame();
		while (Answer().Length < 2) Run(Keys(Answer()), "wait 0.2");
		OperationDisplay shown = Find<OperationDisplay>("Game");
		string answer = Answer();
		Run(Keys(answer.Substring(0, 1)), "wait 0.2");
		Assert.Equal(answer.Substring(0, 1), shown.answer);
		// Typing the rest of a wrong number clears the entry, and the problem stays the same.
		Run(Keys(Wrong(answer).Substring(1)), "wait 0.2");
		Assert.Equal("", shown.answer);
		Assert.Equal(answer, Answer());
		Run("press " + string.Join(" ", answer.Select(digit => "[" + digit + "]")), "wait 0.2");
		Assert.Equal("", shown.answer);
		Run("wait 30");
		TrainerSession saved = Database.GetSession(1);
		Assert.Equal(1, saved.numIncorrect);
		ProblemEvent[] answered = saved.problemEvents.Where(e => e.answer != 0).ToArray();
		// Of the answered events, the second to last holds the wrong number and the last the right
		// one.
		Assert.Equal(int.Parse(Wrong(answer)), answered[answered.Length - 2].answer);
		Assert.True(answered[answered.Length - 1].isCorrect);
		Assert.Equal(0, saved.problemEvents.Last().answer);
	}

	[Fact]
	public void AnswerKeepsThreeDigitsAndBackspaceDropsTheLast()
	{
		StartGame();
		// A three-digit answer would wait for a third digit after the backspace.
		while (Answer().Length > 2) Run(Keys(Answer()), "wait 0.2");
		MathGameController game = Find<MathGameController>("Game");
		// Four digits with a three-digit limit keep 234, and backspace leaves 23.
		foreach (int digit in new[] { 1, 2, 3, 4 }) game.AddDigit(digit);
		Run("press backspace");
		Assert.Equal("23", Find<OperationDisplay>("Game").answer);
		Run("wait 0.2");
		game.AddDigit(5);
		Run("press backspace");
		Assert.Equal("", Find<OperationDisplay>("Game").answer);
	}

	[Fact]
	public void GameRunnerCountsDownPlaysPausesAndFinishes()
	{
		Attach("COM3", "70 0\n");
		Start();
		Run("wait 0.1", "click New Game", "click Start", "wait 2.9");
		GameRunner runner = Find<GameRunner>("Game");
		Assert.Equal(1, runner.GetCurrentState());
		// The wait is 145 frames of 0.02 s, so the countdown clock is expected to read about 2.9.
		Assert.InRange(runner.GetCountdownTime(), 2.85f, 2.95f);
		Run("wait 0.2");
		Assert.Equal(2, runner.GetCurrentState());
		Run("wait 10", "press escape", "wait 5");
		Assert.Equal(4, runner.GetCurrentState());
		// Five seconds of pause leave game time at the 10 seconds played before it.
		Assert.InRange(runner.GetGameTime(), 10f, 10.2f);
		Run("press escape", "wait 19.7");
		Assert.Equal(2, runner.GetCurrentState());
		Run("wait 0.2");
		Assert.Equal(3, runner.GetCurrentState());
		Assert.Equal(0f, runner.GetGameRemainingTime());
	}

	[Fact]
	public void ScoreAndAverageAttentionWithAndWithoutReadings()
	{
		OpenStatistics(Session(1, 3, 40, 80), Session(2, 2));
		StatisticsController statistics = Find<StatisticsController>("Statistics");
		// Session 2 has no readings, so attention counts as 100, and 2 * 2 * (100 - 100 / 2) / 50
		// = 4.
		Assert.Equal(new[] { 100, 4 }, new[] { statistics.averageAttention, statistics.score });
		Run("click previous");
		// 3 * 3 * (100 - 60 / 2) / 50 = 12.6, kept whole
		Assert.Equal(new[] { 60, 12 }, new[] { statistics.averageAttention, statistics.score });
	}

	[Fact]
	public void BrowsingStopsAtFirstAndLastProblemAndSession()
	{
		OpenStatistics(Session(1, 1), Session(2, 2));
		OperationDisplay shown = Find<OperationDisplay>("Statistics");
		Run("press left");
		Assert.Equal(1, shown.operand2);
		// Four presses of right stop at the last problem, operand 2 = 3, where the graph cursor
		// sits at x 443.
		Run("press right right right right");
		Assert.Equal(3, shown.operand2);
		Assert.Contains("texture cursor (443", Screen);
		Assert.Contains("label 2 (820", Run("click next", "show"));
		Assert.Contains("label 1 (820", Run("click previous", "click previous", "show"));
	}

	[Fact]
	public void SessionsSurviveARestartAndDeletionRemovesThem()
	{
		Start();
		Assert.Equal(0, Database.MostRecentSessionID());
		Database.WriteSession(Session(1, 2, 55, 65, 75));
		Database.WriteSession(Session(2, 1));
		// A second Start runs TrainerDatabase.Awake again on the same file, so both sessions are
		// found.
		Start();
		TrainerSession read = Database.GetSession(1);
		Assert.Equal(2, Database.MostRecentSessionID());
		Assert.Equal(new[] { 55, 65, 75 }, read.thinkGearEvents.Select(e => e.attention));
		Assert.Equal(new[] { 1, 2, 3 }, read.problemEvents.Select(e => e.operand_2));
		Assert.Equal(2, read.numCorrect);
		Database.DeleteSession(1);
		Assert.Null(Database.GetSession(1));
		Assert.Equal(new[] { 2 }, Database.sessionIDs);
	}

	[Fact]
	public void PortScanConnectFailureAndStop()
	{
		Start();
		Run("wait 0.1");
		ThinkGearEx headset = Find<ThinkGearEx>("ThinkGear");
		Attach("COM12", "70 0\n");
		Attach("COM4", "70 0\n");
		Assert.Equal(-1, headset.StartStream(0, "COM9", 9600, 2, false));
		Assert.Equal("no headset found", headset.status);
		Assert.Equal(12, headset.StartStream(0, "COM12", 9600, 2, false));
		// With the last argument true, COM9 is passed yet 4 comes back, from the attached COM4.
		Assert.Equal(4, headset.StartStream(0, "COM9", 9600, 2, true));
		Assert.False(headset.isHeadsetInitialized());
		Run("wait 0.1");
		Assert.True(headset.isHeadsetInitialized());
		// Once COM4's file is gone, the headset counts as down within a second.
		File.Delete(Path.Combine(ports, "COM4"));
		Run("wait 1");
		Assert.False(headset.isHeadsetInitialized());
		headset.StartStream(0, "COM12", 9600, 2, false);
		Run("wait 0.1");
		headset.StopStream();
		Assert.False(headset.isHeadsetInitialized());
		Assert.Equal("stopped", headset.status);
	}
}
