/*
 * Supplies two labels and loads scene 2 or 1 for click index 0 or 1; other indexes do nothing.
 */
using UnityEngine;

public class GameButtonHandler: ButtonHandler{
	
	public string[] buttonLabels = {"New game", "Back to Main Menu"};
	public override string[] labels {get {return buttonLabels;}}

	public override void ClickEvent(int i){
		switch(i){
		case 0:
			Application.LoadLevel(2);
			break;
		case 1:
			Application.LoadLevel(1);
			break;
		}
		
	}
}
