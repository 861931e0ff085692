using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the start in-process with a data folder and a headset folder of the test's own.
/// </summary>
public abstract class Play : IDisposable
{
	protected readonly string data = Directory.CreateTempSubdirectory().FullName;
	protected readonly string ports = Directory.CreateTempSubdirectory().FullName;

	protected Play()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", data);
		Environment.SetEnvironmentVariable("HEADSET_PORTS", ports);
	}

	public void Dispose()
	{
		Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
		Directory.Delete(data, true);
		Directory.Delete(ports, true);
	}

	protected void Attach(string port, string readings) { File.WriteAllText(Path.Combine(ports, port), readings); }

	protected static void Start() { Engine.Start(Player.Build); }

	protected static string Run(params string[] commands) { return string.Concat(commands.Select(Player.Do)); }

	protected static string Screen { get { return Run("show"); } }

	protected static T Find<T>(string name) where T : Component { return (T)GameObject.Find(name).GetComponent(typeof(T)); }

	protected static TrainerDatabase Database { get { return Find<TrainerDatabase>("DataLogger"); } }

	/// <summary>The right answer to the problem the game shows.</summary>
	protected static string Answer()
	{
		OperationDisplay d = Find<OperationDisplay>("Game");
		return (d.@operator == MathGameController.SUBTRACT ? d.operand1 - d.operand2 : d.@operator == MathGameController.ADD ? d.operand1 + d.operand2 : d.operand1 * d.operand2).ToString();
	}

	protected static string Keys(string digits) { return "press " + string.Join(" ", digits.ToCharArray()); }

	/// <summary>The answer with its last digit changed: a wrong answer of the right length.</summary>
	protected static string Wrong(string answer) { return answer.Substring(0, answer.Length - 1) + (answer[answer.Length - 1] == '9' ? '8' : '9'); }

	/// <summary>From a fresh start with a headset on COM3: the main menu, New Game, Start, and the countdown, with the command given run before Start and in the countdown.</summary>
	protected void StartGame(string beforePlay = "")
	{
		Attach("COM3", "70 0\n");
		Start();
		Run("wait 0.1", "click New Game", beforePlay, "click Start", beforePlay, "wait 3.1");
	}

	/// <summary>Answers right, then wrong, then plays on to the end of the 30 s.</summary>
	protected static void PlayOut(int right, int wrong)
	{
		for (int i = 0; i < right; i++) Run(Keys(Answer()), "wait 0.2");
		for (int i = 0; i < wrong; i++) Run(Keys(Wrong(Answer())));
		Run("wait 30");
	}

	protected static TrainerSession Session(int id, int correct, params int[] attention)
	{
		TrainerSession session = new TrainerSession(id, DateTime.Now.ToFileTime());
		session.numCorrect = session.numProblems = correct;
		session.problemEvents = Enumerable.Range(1, correct + 1).Select(i => new ProblemEvent(id, i, MathGameController.ADD, i > correct ? 0 : id + i, i)).ToArray();
		session.thinkGearEvents = attention.Select((a, i) => new ThinkGearEvent(0, a, i)).ToArray();
		return session;
	}

	/// <summary>Stores the sessions, then opens the statistics from the main menu.</summary>
	protected void OpenStatistics(params TrainerSession[] sessions)
	{
		Attach("COM3", "70 0\n");
		Start();
		Run("wait 0.1");
		foreach (TrainerSession s in sessions) Database.WriteSession(s);
		Run("click Scores", "wait 0.1");
	}
}
