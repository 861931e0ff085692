/*
 * Draws a badge texture showing the session ID from a StatisticsController on the same GameObject.
 */
using System;
using UnityEngine;

[Serializable]
public class SessionBadge : MonoBehaviour
{
	public Texture2D badgeBackground;
	public Vector3 position;
	public Font badgeFont;
	
	private StatisticsController controller;
	
	private Rect badgeRect;
	private Rect textRect;
	private GUIStyle textStyle;
	
	public void Awake()
	{
		controller = (StatisticsController)this.gameObject.GetComponent(typeof(StatisticsController));
		
		// Both rects take their size from the texture in Awake, so badgeBackground must be
		// assigned by then. The text rect sits 12 px higher, so the lower-centred label rests
		// above the badge's bottom edge.
		badgeRect = new Rect(position.x, position.y, badgeBackground.width, badgeBackground.height);
		textRect = new Rect(position.x, position.y - 12, badgeBackground.width, badgeBackground.height);
		
		textStyle = new GUIStyle();
		textStyle.font = badgeFont;
		textStyle.normal.textColor = Color.white;
		textStyle.alignment = TextAnchor.LowerCenter;
	}
	
	public void OnGUI()
	{
		GUI.DrawTexture(badgeRect, badgeBackground);
		GUI.Label(textRect, controller.sessionID.ToString(), textStyle);
	}
}
