using System;

/// <summary>
/// A problem shown (answer 0) or answered, at a time into the game.
/// </summary>
[Serializable]
public class ProblemEvent
{
	public int operand_1;
	public int operand_2;
	/// <summary>
	/// MathGameController's SUBTRACT, ADD or MULTIPLY code.
	/// </summary>
	public int op;
	public int answer;
	public float eventTime;
	
	public ProblemEvent(int operand_1, int operand_2, int op, float eventTime) : this(operand_1, operand_2, op, 0, eventTime) {
	}
	
	public ProblemEvent(int operand_1, int operand_2, int op, int answer, float eventTime) {
		this.operand_1 = operand_1;
		this.operand_2 = operand_2;
		this.op = op;
		this.answer = answer;
		this.eventTime = eventTime;
	}
	
	public bool isCorrect {
		get {
			if (op == MathGameController.SUBTRACT) {
				return answer == operand_1 - operand_2;
			}
			else if (op == MathGameController.ADD) {
				return answer == operand_1 + operand_2;
			}
			return op == MathGameController.MULTIPLY && answer == operand_1 * operand_2;
		}
	}
}
