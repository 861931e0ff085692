using System;
using UnityEngine;

/// <summary>
/// States: 0 waits for Start, 1 counts down, 2 plays, 3 is finished, 4 is paused.
/// </summary>
[Serializable]
public class GameRunner : MonoBehaviour
{
	public float countdownLength = 3.0f;
	public float gameLength = 30.0f;
	
	private int state = 0;
	/// <summary>
	/// Seconds spent in the countdown or in play; it stands still while paused.
	/// </summary>
	private float stateTime = 0.0f;
	
	public void Update() {
		if (state == 1 || state == 2) {
			stateTime += Time.deltaTime;
		}
		if (state == 1 && stateTime >= countdownLength) {
			state = 2;
			stateTime = 0.0f;
		}
		else if (state == 2 && stateTime >= gameLength) {
			state = 3;
			stateTime = gameLength;
		}
	}
	
	public void TriggerReset() {
		state = 1;
		stateTime = 0.0f;
	}
	
	public void TogglePause() {
		if (state == 2) {
			state = 4;
		}
		else if (state == 4) {
			state = 2;
		}
	}
	
	public int GetCurrentState() {
		return state;
	}
	
	public float GetCountdownTime() {
		return state == 1 ? stateTime : 0.0f;
	}
	
	public float GetGameTime() {
		return state >= 2 ? stateTime : 0.0f;
	}
	
	public float GetGameRemainingTime() {
		return gameLength - GetGameTime();
	}
}
