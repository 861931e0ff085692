/*
 * Shows a labelled horizontal bar for the headset's attention value. UpdateMeter samples
 * ThinkGearEx.attention once per second and sets a target width. Update then eases the drawn width
 * toward that target with SmoothDamp over about a second.
 */
using System;
using UnityEngine;

[Serializable]
public class HeadsetThermometer : MonoBehaviour
{
	public Texture2D background;
	public Rect position;
	public Font labelFont;
	
	private ThinkGearEx thinkGear;
	private float meterValue = 0.0f;
	private float meterWidth;
	private float lerpedMeterWidth;
	private float meterVelocity;
	
	private Rect backgroundRect;
	private Rect labelRect;
	private GUIStyle labelStyle;
	
	public void Awake() {
		// setup label
		labelStyle = new GUIStyle();
		labelStyle.font = labelFont;
		labelStyle.normal.textColor = Color.white;
		
		labelRect = new Rect(position.x, position.y, 75, position.height);
		// The first 75 px hold the label and the bar track uses the rest. Both rects are computed
		// once here from position.
		backgroundRect = new Rect(position.x + 75, position.y, position.width - 75, position.height);
	}
	
	public void Start() {
		thinkGear = (ThinkGearEx)GameObject.Find("ThinkGear").GetComponent(typeof(ThinkGearEx));
		
		InvokeRepeating("UpdateMeter", 0f, 1.0f);
	}
	
	public void Update() {
		lerpedMeterWidth = Mathf.SmoothDamp(lerpedMeterWidth, meterWidth, ref meterVelocity, 1.0f);
	}
	
	public void UpdateMeter() {		
		meterValue = ThinkGearEx.attention;
		// Scales the reading against 100, so attention 50 on a 200 px track targets 100 px.
		meterWidth = (meterValue / 100.0f) * backgroundRect.width;
	}
	
	public void OnGUI()
	{
		GUI.color = Color.white;
		GUI.Label(labelRect, "Attention", labelStyle);
		// The texture is drawn faint as the empty track, then fully opaque at the smoothed width
		// as the fill.
		GUI.color = new Color(1, 1, 1, 0.1f);
		GUI.DrawTexture(backgroundRect, background);
		
		GUI.color = Color.white;
		GUI.DrawTexture(new Rect(backgroundRect.x, backgroundRect.y, lerpedMeterWidth, backgroundRect.height), background);
	}
	
	public void OnApplicationQuit() {
		CancelInvoke("UpdateMeter");
	}
}
