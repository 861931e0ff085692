/*
 * Runs the results screen for a session. It pulls the session's events and samples from
 * StatisticsController into the graph, shows one event at a time in OperationDisplay and
 * CorrectIndicator, and lists summary figures. ReloadDisplay swaps in the current session and
 * resets the selection to the first event, then ReloadOperation pushes the selected event to the
 * displays. Every session change therefore calls both, in that order. Arrow keys step through the
 * events, and the graph cursor follows the index.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(GraphDisplay))]
[RequireComponent(typeof(StatisticsController))]
[RequireComponent(typeof(OperationDisplay))]
[RequireComponent(typeof(CorrectIndicator))]
public class StatisticsGUI : MonoBehaviour
{
	public Font scoreFont;
	public Font labelFont;
	public Texture2D[] buttonTextures;
	
	private StatisticsController controller;
	private OperationDisplay operationDisplay;
	private CorrectIndicator indicator;
	private GraphDisplay graph;
	private string debugText;
	
	private int eventIndex = 0;
	private ProblemEvent[] events;
	private ProblemEvent activeEvent;
	
	private GUIStyle scoreStyle;
	private GUIStyle labelStyle;
	private GUIStyle labelValueStyle;
	
	public void Awake()
	{
		controller = (StatisticsController)this.gameObject.GetComponent(typeof(StatisticsController));
		operationDisplay = (OperationDisplay)this.gameObject.GetComponent(typeof(OperationDisplay));
		indicator = (CorrectIndicator)this.gameObject.GetComponent(typeof(CorrectIndicator));
		graph = (GraphDisplay)this.gameObject.GetComponent(typeof(GraphDisplay));
		
		// setup styles
		scoreStyle = new GUIStyle();
		scoreStyle.font = scoreFont;
		scoreStyle.normal.textColor = Color.white;
		scoreStyle.margin.bottom = 20;
		scoreStyle.alignment = TextAnchor.UpperRight;
		scoreStyle.fixedHeight = 60;
		
		labelStyle = new GUIStyle();
		labelStyle.font = labelFont;
		labelStyle.normal.textColor = Color.white;
		labelStyle.margin.bottom = 10;
		labelStyle.alignment = TextAnchor.UpperLeft;
		labelStyle.fixedHeight = 30;
		
		labelValueStyle = new GUIStyle();
		labelValueStyle.font = labelFont;
		labelValueStyle.normal.textColor = Color.white;
		labelValueStyle.margin.bottom = 10;
		labelValueStyle.alignment = TextAnchor.UpperRight;
		labelValueStyle.fixedHeight = 30;
	}
	
	public void Start() {
		// load the display
		ReloadDisplay();
		ReloadOperation();
	}
	
	public void Update() {
		// query the events
		if (Input.GetKeyDown("left")) {
			// Clamped to the event range, so pressing left on the first event stays at 0.
			eventIndex = Mathf.Clamp(eventIndex - 1, 0, events.Length - 1);
			ReloadOperation();
		} else if (Input.GetKeyDown("right")) {
			eventIndex = Mathf.Clamp(eventIndex + 1, 0, events.Length - 1);
			ReloadOperation();
		}
		
		// Copied every frame so the graph cursor tracks the selection.
		graph.currentEventIndex = eventIndex;
	}
	
	public void OnGUI()
	{
		GUILayout.BeginArea(new Rect((Screen.width-300)/2, Screen.height-50, 300, 50));
		GUILayout.BeginHorizontal();
		// Buttons run left to right as textures 4, 0, 1, 2, 3: delete, first, previous, next and
		// most recent. Each is followed by a full reload of display and operation.
		if (GUILayout.Button(buttonTextures[4])) {
			controller.DeleteCurrentSession();
			ReloadDisplay();
			ReloadOperation();
		}
		else if (GUILayout.Button(buttonTextures[0])) {
			controller.LoadFirst();
			ReloadDisplay();
			ReloadOperation();
		}
		else if (GUILayout.Button(buttonTextures[1])) {
			controller.LoadPrevious();
			ReloadDisplay();
			ReloadOperation();
		}
		else if (GUILayout.Button(buttonTextures[2])) {
			controller.LoadNext();
			ReloadDisplay();
			ReloadOperation();
		}
		else if (GUILayout.Button(buttonTextures[3])) {
			controller.LoadMostRecent();
			ReloadDisplay();
			ReloadOperation();
		}
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
		
		GUILayout.BeginArea(new Rect(400, 60, 350, 550));
		GUILayout.BeginVertical();
		GUILayout.BeginHorizontal();
		GUILayout.BeginVertical(GUILayout.Width(155));
		GUILayout.Label("score", labelStyle);
		GUILayout.EndVertical();
		GUILayout.BeginVertical(GUILayout.Width(190));
		GUILayout.Label(controller.score.ToString(), scoreStyle);
		GUILayout.EndVertical();
		GUILayout.EndHorizontal();
		// A negative averageAttention is shown as n/a.
		GenerateTable(new string[] {"correct", "incorrect", "avg. attention"}, new string[] {controller.correct.ToString(), controller.incorrect.ToString(), controller.averageAttention >= 0 ? controller.averageAttention.ToString() : "n/a"});
		GUILayout.Space(20);
		// Formatted as month/day/two-digit year with 12-hour time and AM/PM.
		GenerateTable(new string[] {"started"}, new string[] {controller.sessionStart.ToString("M/d/yy h:mm tt")});
		GUILayout.EndVertical();
		GUILayout.EndArea();
	}
	
	public void ReloadOperation() {
		// Reads events[eventIndex], so ReloadDisplay must fill events first and the array needs at
		// least one entry.
		activeEvent = events[eventIndex];
		operationDisplay.SetValues(activeEvent);
		// An answer of 0 hides the indicator; any other answer shows correct or incorrect
		// according to isCorrect.
		if (activeEvent.answer != 0) {
			indicator.SetMode(!activeEvent.isCorrect ? CorrectIndicator.INCORRECT : CorrectIndicator.CORRECT);
		} else {
			indicator.SetMode(CorrectIndicator.HIDE);
		}
	}
	
	public void ReloadDisplay() {
		debugText = "";
		events = controller.problemEvents;
		
		for (int i = 0; i < events.Length; i ++)
		{
			debugText = debugText + events[i].eventTime.ToString("00.00") + ": " + events[i].operand_1 + " (" + events[i].op + ") " + events[i].operand_2 + " = " + events[i].answer + "\n";
		}
		
		// Resetting to 0 keeps the index valid when the new session has fewer events than the last
		// one.
		eventIndex = 0;
		activeEvent = events[eventIndex];
		// The graph receives the new samples and events, and its Update and OnGUI draw from them
		// on the next frame.
		graph.dataValues = controller.eSenseValues;
		graph.problemEvents = events;
	}
	
	public void GenerateTable(string[] labels, string[] values) {
		// Each row pairs labels[i] with values[i] in 155 px and 190 px columns, so values needs at
		// least as many entries as labels.
		for (int i = 0; i < labels.Length; i ++) {
			GUILayout.BeginHorizontal();
			GUILayout.BeginVertical(GUILayout.Width(155));
			GUILayout.Label(labels[i], labelStyle);
			GUILayout.EndVertical();
			GUILayout.BeginVertical(GUILayout.Width(190));
			GUILayout.Label(values[i], labelValueStyle);
			GUILayout.EndVertical();
			GUILayout.EndHorizontal();
		}
	}
}
