/*
 * Draws a correct or incorrect texture at a fixed screen position, depending on the mode set
 * through SetMode. In the hide mode it draws nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class CorrectIndicator : MonoBehaviour
{
	public Texture2D correct;
	public Texture2D incorrect;
	public Vector3 position;
	
	private int mode;
	public static int HIDE = 0;
	public static int CORRECT = 1;
	public static int INCORRECT = 2;
	
	public CorrectIndicator() {
		this.mode = HIDE;
	}
	
	public void OnGUI()
	{
		GUI.depth = -10;
		
		// A mode value other than the three constants matches no branch, so it also draws nothing.
		if (mode == HIDE) {
			return;
		}
		else if (mode == CORRECT) {
			GUI.DrawTexture(new Rect(position.x, position.y, correct.width, correct.height), correct);
		}
		else if (mode == INCORRECT) {
			GUI.DrawTexture(new Rect(position.x, position.y, incorrect.width, incorrect.height), incorrect);
		}
	}
	
	public void SetMode(int mode) {
		this.mode = mode;
	}
}
