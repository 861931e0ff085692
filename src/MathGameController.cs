/*
 * Runs an arithmetic drill that follows the state of a GameRunner on the same object. Each frame
 * it reads digit and backspace keys into a typed answer, enables or disables the OperationDisplay,
 * and judges the typed answer against the expected one. When the runner enters play (state 2) from
 * any state except pause (4), it opens a new TrainerSession, clears old input, poses a problem and
 * starts logging attention once per second. On entering state 3 it stops logging and writes the
 * session with its collected ProblemEvents and ThinkGearEvents to the TrainerDatabase. At the end
 * of each frame the operands, operator and typed answer go to the OperationDisplay.
 */
using System;

using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(GameRunner))]
[RequireComponent(typeof(OperationDisplay))]
public class MathGameController : MonoBehaviour {
	private GameRunner gameRunner;
	/// <summary>
	/// Runner state cached at the end of the previous frame, so Update can detect the frame on
	/// which the runner enters play or ending.
	/// </summary>
	private int gameState;
	
	/// <summary>
	/// Operator codes line up with GenerateOperator's Random.Range(0, 3), which yields 0, 1 or 2.
	/// </summary>
	public static int SUBTRACT = 0;
	public static int ADD = 1;
	public static int MULTIPLY = 2;
	
	private static int UNSOLVED = 0;
	private static int SOLVED_CORRECT = 1;
	private static int SOLVED_INCORRECT = 2;
	private static int WAITING_FOR_PROBLEM = 3;
	
	/// <summary>
	/// Holds one of the four private codes above and selects the branch of the answer-judging step
	/// in Update.
	/// </summary>
	private int mathState;
	
	private ThinkGearEx thinkGear;
	private float normalizedAttention = 0.0f;
	
	private float contactDistance = 0.0f;
	
	private GUIStyle numberStyle;
	
	private int operand1;
	private int operand2;
	private int @operator;
	
	private string enteredAnswer = string.Empty;
	private string desiredAnswer = string.Empty;
	
	private TrainerDatabase trainerDB;
	private int sessionID;
	
	private OperationDisplay operationDisplay;
	
	private TrainerSession session;
	private UnityScript.Lang.Array eSenseValues;
	private UnityScript.Lang.Array problemEvents;
	
	public void Awake() {
		mathState = UNSOLVED;
	}
	
	public void Start() {
		thinkGear = (ThinkGearEx)GameObject.Find("ThinkGear").GetComponent(typeof(ThinkGearEx));
		trainerDB = (TrainerDatabase)GameObject.Find("DataLogger").GetComponent(typeof(TrainerDatabase));
		gameRunner = (GameRunner)gameObject.GetComponent(typeof(GameRunner));
		operationDisplay = (OperationDisplay)gameObject.GetComponent(typeof(OperationDisplay));
	}
	
	public void Update() {
		normalizedAttention = Mathf.Clamp(ThinkGearEx.attention - 30, 0, 70) / 70;
		normalizedAttention *= normalizedAttention;
		
		// check if a key was added...
		for(int i = 0; i <= 9; i++) {
			// Matches both the top-row key names "0".."9" and the keypad names "[0]".."[9]".
			if(Input.GetKeyDown(i+"") || Input.GetKeyDown("["+i+"]"))
				AddDigit(i);
		}
		if(Input.GetKeyDown("backspace"))
			RemoveDigit();
		
		// switch the game into the correct state
		int runnerGameState = gameRunner.GetCurrentState();
		if(runnerGameState == 1) {
			operationDisplay.disableDisplay = true;
		} else if(runnerGameState == 2) {
			operationDisplay.disableDisplay = false;
			// Resuming from the pause (4) carries on the same session.
			if(gameState != 2 && gameState != 4) {
				// The session ID is one past the most recent stored ID, and times are Windows file
				// times from DateTime.ToFileTime.
				session = new TrainerSession(trainerDB.MostRecentSessionID() + 1, DateTime.Now.ToFileTime());
				eSenseValues = new UnityScript.Lang.Array();
				problemEvents = new UnityScript.Lang.Array();
				// Digits typed before play are dropped.
				enteredAnswer = string.Empty;
				
				GenerateNewProblem();
				
				// The first sample comes one second after play starts, then one each second until
				// state 3 or quit cancels it.
				InvokeRepeating("LogHeadsetValue", 1.0f, 1.0f);
			}
		} else if(runnerGameState == 3) {
			// Runs once per entry into state 3, because gameState equals 3 on every later frame.
			if(gameState != 3) {
				// cancel the logging
				CancelInvoke("LogHeadsetValue");
				
				// write the data
				session.endedAt = DateTime.Now.ToFileTime();
				
				// ToBuiltin turns the untyped UnityScript arrays into the typed arrays the session
				// stores.
				ThinkGearEvent[] eSenseValuesArray = (ThinkGearEvent[])eSenseValues.ToBuiltin(typeof(ThinkGearEvent));
				ProblemEvent[] problemEventsArray = (ProblemEvent[])problemEvents.ToBuiltin(typeof(ProblemEvent));
				session.problemEvents = problemEventsArray;
				session.thinkGearEvents = eSenseValuesArray;
				trainerDB.WriteSession(session);
			}
			operationDisplay.disableDisplay = true;
		} else {
			operationDisplay.disableDisplay = true;
		}
		
		// try and solve the equation
		if(mathState == UNSOLVED) {
			// Judged only during play. A shorter prefix stays unsolved. For desired "12", "1" waits,
			// "12" is correct and "13" is incorrect.
			if(enteredAnswer == desiredAnswer && gameState == 2) mathState = SOLVED_CORRECT;
			else if(gameState == 2 && (enteredAnswer.Length > desiredAnswer.Length || (enteredAnswer.Length == desiredAnswer.Length && enteredAnswer != desiredAnswer))) mathState = SOLVED_INCORRECT;
		} else if(mathState == SOLVED_CORRECT) {
			// Counts the correct answer and logs it, then parks in WAITING_FOR_PROBLEM so this
			// branch runs only once while the 0.1 s delay before SwitchToUnsolved passes.
			session.numCorrect++;
			problemEvents.Add(new ProblemEvent(operand1, operand2, @operator, Convert.ToInt32(enteredAnswer), gameRunner.GetGameTime()));
			
			Invoke("SwitchToUnsolved", 0.1f);
			mathState = WAITING_FOR_PROBLEM;
		} else if(mathState == SOLVED_INCORRECT) {
			session.numIncorrect++;
			problemEvents.Add(new ProblemEvent(operand1, operand2, @operator, Convert.ToInt32(enteredAnswer), gameRunner.GetGameTime()));
			// Keeps the same problem and clears the input, so the player retries it.
			enteredAnswer = string.Empty;
			mathState = UNSOLVED;
		}
		
		// cache the game state
		gameState = gameRunner.GetCurrentState();
		// Called every frame, so the display shows backspace and new digits at once.
		operationDisplay.SetValues(operand1, operand2, @operator, enteredAnswer);
	}
	
	/// <summary>
	/// Stops pending repeated and delayed calls so none fire while the application shuts down.
	/// </summary>
	public void OnApplicationQuit() {
		CancelInvoke("LogHeadsetValue");
		CancelInvoke("SwitchToUnsolved");
	}
	
	public void SwitchToUnsolved() {
		enteredAnswer = string.Empty;
		GenerateNewProblem();
		mathState = UNSOLVED;
	}
	
	public void LogHeadsetValue() {
		eSenseValues.Add(new ThinkGearEvent(0, (int)ThinkGearEx.attention, gameRunner.GetGameTime()));
	}
	
	/// <summary>
	/// Also counts the problem and logs an unanswered ProblemEvent, so it needs the session and
	/// problemEvents created on entering play.
	/// </summary>
	public void GenerateNewProblem() {
		GenerateOperands();
		GenerateOperator();
		
		// Subtraction redraws equal operands and puts the larger one first, so the answer is at
		// least 1, e.g. 4 and 9 become 9 - 4 = 5.
		if(@operator == SUBTRACT) {
			while(operand1 == operand2)
				GenerateOperands();
			
			// switch operand1 with operand2 if operand2 is larger
			if(operand2 > operand1) {
				int tmp = operand1;
				operand1 = operand2;
				operand2 = tmp;
			}
		}
		
		if(@operator == SUBTRACT)
			desiredAnswer = (operand1 - operand2).ToString();
		else if(@operator == ADD)
			desiredAnswer = (operand1 + operand2).ToString();
		else if(@operator == MULTIPLY)
			desiredAnswer = (operand1 * operand2).ToString();
		
		session.numProblems++;
		problemEvents.Add(new ProblemEvent(operand1, operand2, @operator, gameRunner.GetGameTime()));
	}
	
	public void GenerateOperands() { 
		// The integer upper bound is exclusive, so each operand is 1 to 12 and the largest answer,
		// 12 * 12 = 144, fits AddDigit's three-digit limit.
		operand1 = UnityEngine.Random.Range(1, 13);
		operand2 = UnityEngine.Random.Range(1, 13);
	}
	
	public void GenerateOperator() {
		@operator = UnityEngine.Random.Range(0, 3);
	}
	
	public void RemoveDigit() {
		if(string.IsNullOrEmpty(enteredAnswer)) return;
		// Drops the last digit by integer division, e.g. "123" becomes "12", and "7" gives 0,
		// which becomes an empty string.
		int tmpRemove = Convert.ToInt32(enteredAnswer) / 10;
		
		enteredAnswer = tmpRemove != 0 ? tmpRemove.ToString() : string.Empty;
	}
	
	public void AddDigit(int i) {
		string tmpAnswer = enteredAnswer + i;
		
		// Keeps only the last three digits, e.g. "123" plus 4 gives "1234", then "234".
		if(tmpAnswer.Length > 3)
			enteredAnswer = tmpAnswer.Remove(0, 1);
		else
			enteredAnswer = tmpAnswer;
	}
}
