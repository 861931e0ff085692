/*
 * Supplies three labels; click index 0 loads scene 2, 1 loads scene 3, 2 quits the application,
 * and other indexes do nothing.
 */
using UnityEngine;

public class MainMenuButtonHandler: ButtonHandler{
	
	public string[] buttonLabels = {"New Game", "Scores", "Quit"};
	public override string[] labels {get {return buttonLabels;}}

	public override void ClickEvent(int i){
		switch(i){
		case 0:
			Application.LoadLevel(2);
			break;
		case 1:
			Application.LoadLevel(3);
			break;
		case 2:
			Application.Quit();
			break;
		}
		
	}
}
