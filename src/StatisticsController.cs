/*
 * Loads one stored training session from the TrainerDatabase on the "DataLogger" object and copies
 * its totals, start and finish times, problem events and per-event attention values into public
 * fields, along with a derived average attention and score. Navigation methods keep an offset that
 * counts back from the end of trainerDB.sessionIDs and turn it into an ID before LoadData refills
 * the fields.
 */
using UnityEngine;
using System;

[Serializable]
public class StatisticsController : MonoBehaviour
{
	public ProblemEvent[] problemEvents;
	
	public string debugProblems = string.Empty;
	public string debugAnswers = string.Empty;
	public string debugESense = string.Empty;
	
	public DateTime sessionStart;
	public DateTime sessionFinish;
	public int sessionID, score, correct, incorrect, numProblems, averageAttention;
	public float[] eSenseValues;
	
	private TrainerDatabase trainerDB;
    private TrainerSession session;
	private int dataIndexOffset = 0;
    private float[] problemTimes;
	private int[] operand1s, operand2s, operators, answers; 
	private float[] answerTimes;
	private float[] eSenseTimes;
	private int offset = 0;
	
	private string debugText;
	
	public void Awake()
	{
		this.trainerDB = (TrainerDatabase)GameObject.Find("DataLogger").GetComponent(typeof(TrainerDatabase));
	}
	
	public void Start()
	{
		LoadData(this.trainerDB.MostRecentSessionID());
	}
	
	public bool IsMostRecentSession()
	{
		return sessionID == this.trainerDB.MostRecentSessionID();
	}
	
	public bool IsComplete()
	{
		// An endedAt of 0 becomes FromFileTime(0) in LoadData, so a match here marks a session
		// with no recorded end.
		return sessionFinish != DateTime.FromFileTime(0);
	}
	
	public void DeleteCurrentSession()
	{
		trainerDB.DeleteSession(sessionID);
		// Reloads the same offset, so the view shows whichever ID now sits at that position.
		LoadWithOffset(offset);
	}
	
	public void LoadPrevious()
	{
		// Moving older raises the offset, capped at the last index; with 3 IDs, offset 2 stays 2.
		this.offset = Mathf.Clamp(this.offset + 1, 0, trainerDB.sessionIDs.Count - 1);
		LoadWithOffset(offset);
	}
	
	public void LoadNext()
	{
		this.offset = (int)Mathf.Clamp(this.offset - 1, 0, Mathf.Infinity);
		LoadWithOffset(offset);
	}
	
	public void LoadMostRecent()
	{
		this.offset = 0;
		LoadData(this.trainerDB.MostRecentSessionID());
	}
	
	public void LoadWithOffset(int offset)
	{
		// Offset 0 picks the last list entry and each step back goes one entry earlier.
		this.sessionID = this.trainerDB.sessionIDs[this.trainerDB.sessionIDs.Count - 1 - offset];
		LoadData(this.sessionID);
	}
	
	public void LoadFirst()
	{
		this.offset = trainerDB.sessionIDs.Count - 1;
		LoadWithOffset(offset);
	}
	
	public void LoadData(int id)
	{
		this.debugProblems = string.Empty;
		this.debugAnswers = string.Empty;
		this.debugESense = string.Empty;
		
		this.session = this.trainerDB.GetSession(id);
		this.sessionID = id;
		
		this.correct = session.numCorrect;
		this.incorrect = session.numIncorrect;
		this.numProblems = session.numProblems;
        this.sessionStart = DateTime.FromFileTime(session.startedAt);
        this.sessionFinish = DateTime.FromFileTime(session.endedAt);

        this.problemEvents = session.problemEvents;
		
		this.eSenseValues = new float[session.thinkGearEvents.Length];

        float totalAttention = 0;
        for (int i = 0; i < session.thinkGearEvents.Length; i++)
        {
            this.eSenseValues[i] = session.thinkGearEvents[i].attention;
            totalAttention += this.eSenseValues[i];
        }
		
        // A session with no attention readings gets an average of 100.
        this.averageAttention = session.thinkGearEvents.Length > 0 ? (int)(totalAttention / session.thinkGearEvents.Length) : 100;
        // Integer math: 10 correct at average 60 gives 100 * (100 - 30) / 50 = 140.
        this.score = (this.correct * this.correct) * (100 - this.averageAttention / 2) / 50;
	}
}
