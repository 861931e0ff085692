using System;

/// <summary>
/// One game: its counts and events. startedAt and endedAt are Windows file times.
/// </summary>
[Serializable]
public class TrainerSession
{
	public int sessionID;
	public long startedAt;
	public long endedAt;
	public int numProblems;
	public int numCorrect;
	public int numIncorrect;
	public ProblemEvent[] problemEvents = new ProblemEvent[0];
	public ThinkGearEvent[] thinkGearEvents = new ThinkGearEvent[0];
	
	public TrainerSession(int sessionID, long startedAt) {
		this.sessionID = sessionID;
		this.startedAt = startedAt;
	}
}
