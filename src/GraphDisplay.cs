/*
 * Plots a series of values as a world-space line and overlays, in immediate-mode GUI, a cursor at
 * the selected event and a thin marker for each event. Update rebuilds the line from dataValues
 * every frame. OnGUI reads problemEvents and currentEventIndex each frame, so when these are
 * replaced, both parts follow on the next frame.
 */
using System;
using UnityEngine;

[Serializable]
public class GraphDisplay : MonoBehaviour
{
	public Rect position;
	public float[] dataValues;
	public Material lineMaterial;
	public Texture2D background;
	public Texture2D cursor;
	public Texture2D eventIndicator;
	public ProblemEvent[] problemEvents;
	public int currentEventIndex;
	public float maxValue = 100.0f;
	public float minValue = 0.0f;
	public Color correctIndicatorColor;
	public Color problemIndicatorColor;
	public Color incorrectIndicatorColor;
	
	private GameObject lineObject;
	private LineRenderer line;
	private Color colorIntensityReduction = new Color(1, 1, 1, 0.2f);
	
	public void Awake() {
		lineObject = new GameObject("Raw Line");
		line = lineObject.AddComponent<LineRenderer>();
		line.material = lineMaterial;
		
		line.SetWidth(0.07f, 0.07f);
		line.SetColors(Color.white, Color.white);
	}
	
	public void Update() {
		// Samples are spread evenly across the width: 11 values over 300 px give 30 px per step.
		float segmentWidth = position.width / (dataValues.Length - 1f);
		line.SetVertexCount(dataValues.Length);
		for (int i = 0; i < dataValues.Length; i++) {
			// Screen y grows upward while GUI y grows downward, so the rect's bottom edge is
			// Screen.height minus y minus height. A value of 50 with maxValue 100 and height 200
			// lands 100 px above that edge, at distance 5 from the camera.
			Vector3 position = Camera.main.ScreenToWorldPoint(new Vector3(this.position.x + (segmentWidth*i), Screen.height - this.position.y - this.position.height + (dataValues[i]/maxValue)*this.position.height, 5));
			line.SetPosition(i, position);
		}
	}
	
	public void OnGUI()
	{
		float cursorWidth = cursor.width;
		float cursorHeight = cursor.height;
		float cursorSecs = problemEvents[currentEventIndex].eventTime;
		// Event times map linearly, so a time of 30 reaches the right edge. The half-width offset
		// centres the cursor texture on that point.
		float cursorX = position.x + ((cursorSecs/30.0f) * position.width) - (cursorWidth/2) + 1;
		float cursorY = position.y + position.height;
		Rect cursorRect = new Rect(cursorX, cursorY, cursorWidth, cursorHeight);
		GUI.DrawTexture(cursorRect, cursor);
		
		Rect timeText = new Rect(cursorRect.x - 10, cursorRect.y + 14, 46, 30);
		GUI.Label(timeText, problemEvents[currentEventIndex].eventTime.ToString("0.00") + "s");
		
		for (int i = 0; i < problemEvents.Length; i++) {
			if (problemEvents[i].answer == 0) {
				GUI.color = problemIndicatorColor;
			}
			else {
				if (problemEvents[i].isCorrect) {
					GUI.color = correctIndicatorColor;
				}
				else {
					GUI.color = incorrectIndicatorColor;
				}
			}
			// Scales alpha to 20% so the event markers stay faint.
			GUI.color *= colorIntensityReduction;
			Rect problemRect = new Rect(position.x + ((problemEvents[i].eventTime/30.0f) * position.width), position.y, 1, position.height);
			GUI.DrawTexture(problemRect, eventIndicator);
		}
		
		if (background != null) {
			GUI.color = new Color(1, 1, 1, 0.05f);
			GUI.DrawTexture(position, background);
		}
	}
}
