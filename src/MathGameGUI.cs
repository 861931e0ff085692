/*
 * Draws the game's remaining time and a centred dialog chosen by the state GameRunner reports,
 * which is polled each Update. State 0 offers a Start button that calls TriggerReset, state 1
 * shows a countdown, and state 3 offers Continue, which loads scene index 3. States 2 and 4 show
 * no dialog.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(GameRunner))]
public class MathGameGUI : MonoBehaviour
{
	public Font guiHeaderFont;
	public Font descriptionFont;
	
	private GameRunner gameRunner;
	
	private int currentState = 0;
	
	private GUIStyle headerStyle;
	private GUIStyle descriptionStyle;
	
	private GUIStyle controlStyle;
	private Rect labelRect;
	private Rect buttonRect;
	
	public void Start() {
		gameRunner = GetComponent(typeof(GameRunner)) as GameRunner;
		
		headerStyle = new GUIStyle();
		headerStyle.font = guiHeaderFont;
		headerStyle.normal.textColor = Color.white;
		headerStyle.margin.bottom = 8;
		headerStyle.wordWrap = true;
		
		descriptionStyle = new GUIStyle();
		descriptionStyle.font = descriptionFont;
		descriptionStyle.normal.textColor = Color.white;
		descriptionStyle.margin.bottom = 8;
		descriptionStyle.wordWrap = true;
		
		labelRect = new Rect(10, 10, 130, 90);
		buttonRect = new Rect(10, 110, 130, 30);
	}
	
	public void Update() {
		currentState = gameRunner.GetCurrentState();
	}
	
	public void OnGUI() {
		GUI.depth = 10;
		GUI.Label(new Rect(30, 12, 40, 25), "Time", headerStyle);
		GUI.Label(new Rect(70, 5, 100, 30), gameRunner.GetGameRemainingTime().ToString("0.##"), descriptionStyle);
		
		GUI.color = Color.white;
		GUI.depth = -20;
		
		// States 2 and 4 return before the box is drawn, so only the time readout stays on screen.
		if (currentState == 2 || currentState == 4) {
			return;
		}
		
		// Centres a 150 px box horizontally, but the vertical offset uses 200, so the box sits 25
		// px above true centre.
		GUI.BeginGroup(new Rect((Screen.width - 150) / 2, (Screen.height - 200) / 2, 150, 150));
		GUI.Box(new Rect(0, 0, 150, 150), "");
		switch (currentState) {
			case 1:
				// Rounds the remaining countdown up, so 2.1 seconds left shows as 3.
				DrawLabel("Starting in " + Mathf.CeilToInt(gameRunner.countdownLength - gameRunner.GetCountdownTime()));
				break;
			case 3: 
				DrawLabel("You've finished!\n\nLet's take a look at your results.");
				if (GUI.Button(buttonRect, "Continue")) {
					Application.LoadLevel(3);
				}
				break;
			case 0:
				DrawLabel("Click the button below to start the game.");
				if (GUI.Button(buttonRect, "Start")) {
					gameRunner.TriggerReset();
				}
				break;
		}
		GUI.EndGroup();
	}
	
	public void DrawLabel(string labelName)
	{
		GUI.Label(labelRect, labelName, headerStyle);
	}
}
