/*
 * Renders an arithmetic problem as two right-aligned operands, an operator texture and an answer
 * over a faint backdrop. Values arrive through either SetValues overload. The layout rects are
 * fixed in Awake from position, so later changes to position do not move anything.
 */
using System;
using UnityEngine;

[Serializable]
public class OperationDisplay : MonoBehaviour
{
	public Font numericFont;
	public Texture2D[] operators;
	public Texture2D answerBackground;
	public int operand1;
	public int operand2;
	public int @operator;
	public string answer = "";
	public Vector3 position = Vector3.zero;
	public bool disableDisplay = true;
	
	private GUIStyle numberStyle;
	private Rect operand1Rect;
	private Rect operand2Rect;
	private Rect operatorRect;
	private Rect answerRect;
	private Rect answerBackgroundRect;
	
	public void Awake() {
		numberStyle = new GUIStyle();
		numberStyle.font = numericFont;
		numberStyle.normal.textColor = Color.white;
		numberStyle.margin.bottom = 8;
		numberStyle.wordWrap = true;
		numberStyle.alignment = TextAnchor.UpperRight;
		
		operand1Rect = new Rect(position.x + 50, position.y, 250, 150);
		operand2Rect = new Rect(position.x + 50, position.y + 140, 250, 150);
		operatorRect = new Rect(position.x, position.y + 150, 128, 128);
		answerRect = new Rect(position.x + 2, position.y + 300, 300, 150);
		answerBackgroundRect = new Rect(position.x + 15, position.y + 290, 300, 150);
	}
	
	public void SetValues(int op1, int op2, int op, string answer)
	{
		this.operand1 = op1;
		this.operand2 = op2;
		this.@operator = op;
		this.answer = answer;
	}
	
	public void SetValues(ProblemEvent operation)
	{
		this.operand1 = operation.operand_1;
		this.operand2 = operation.operand_2;
		this.@operator = operation.op;
		// The answer is converted to a string, so an answer of 0 becomes "0" and OnGUI hides it.
		this.answer = operation.answer.ToString();
	}
	
	public void OnGUI()
	{
		// Nothing is drawn while disableDisplay is true, which is its default.
		if (!disableDisplay) {
			GUI.color = new Color(1, 1, 1, 0.05f);
			GUI.DrawTexture(answerBackgroundRect, answerBackground);
			
			GUI.color = Color.white;
			// Operands and operator appear only when neither operand is 0. @operator indexes the
			// operators array, so it must lie within that array's range.
			if (operand1 != 0 && operand2 != 0) {
				GUI.Label(operand1Rect, operand1.ToString(), numberStyle);
				GUI.Label(operand2Rect, operand2.ToString(), numberStyle);
				GUI.DrawTexture(operatorRect, operators[@operator]);
			}
			if (answer != "0" && answer != "") {
				GUI.Label(answerRect, answer, numberStyle);
			}
		}
	}
}
