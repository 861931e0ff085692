/*
 * Draws a full-screen menu overlay with an optional background and banner and a column of buttons
 * whose labels and click handling come from ButtonHandler. Nothing appears until the headset
 * client reports it is initialized. After that the menu either stays on, or, with enableEscape
 * set, Escape toggles it and broadcasts TogglePause to the controller object.
 */
using System;

using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(ButtonHandler))]
public class MenuController : MonoBehaviour {
	public Texture2D background;
	public Texture2D banner;
	public bool enableEscape = false;
	public bool enabledByDefault = true;
	public GameObject controller;
	public Color overlayColor = Color.white;
	
	private ButtonHandler buttonHandler;
	private Vector2 buttonSize = new Vector2(150, 30);
	
	private Rect backgroundRect;
	private Rect bannerRect;
	
	private ThinkGearEx thinkGearClient;
	
	private bool guiEnabled = false;
	
	public void Awake() {
		// The rectangles use the screen size from Awake, and the banner is centered horizontally
		// 50 px from the top.
		if(background)
			backgroundRect = new Rect(0, 0, Screen.width, Screen.height);
		if(banner)
			bannerRect = new Rect((Screen.width - banner.width) / 2, 50, banner.width, banner.height);
	}
	
	public void Start() {
		thinkGearClient = (ThinkGearEx)GameObject.Find("ThinkGear").GetComponent(typeof(ThinkGearEx));
		buttonHandler = (ButtonHandler)GetComponent(typeof(ButtonHandler));
	}
	
	public void Update() {
		if(thinkGearClient.isHeadsetInitialized()) {
			if(enableEscape) {
				if(Input.GetKeyDown("escape")) {
					guiEnabled = !guiEnabled;
					// DontRequireReceiver lets the broadcast reach a controller that has no
					// TogglePause handler without error.
					if(controller) controller.BroadcastMessage("TogglePause", null, SendMessageOptions.DontRequireReceiver);
				}
			} else {
				guiEnabled = true;
			}
		}
	}
	
	public void OnGUI() {
		if(guiEnabled) {
			// In Unity, lower GUI depth draws on top, so this menu sits behind ThinkGearGUI's
			// window at depth 30.
			GUI.depth = 100;
			GUI.color = overlayColor;
			
			if(background)
				GUI.DrawTexture(backgroundRect, background, ScaleMode.ScaleAndCrop, true);
			if(banner)
				GUI.DrawTexture(bannerRect, banner);
			
			GUI.color = Color.white;
			for(int c = 0; c < buttonHandler.labels.Length; c++) {
				// Buttons are centered and start at three fifths of the screen height, 50 px apart
				// (30 px high plus a 20 px gap), e.g. a 600 px screen puts them at 360, 410, 460.
				Rect buttonRect = new Rect((Screen.width - buttonSize.x) / 2, (Screen.height * 3 / 5) + (c * (buttonSize.y + 20)), buttonSize.x, buttonSize.y);
				
				if(GUI.Button(buttonRect, buttonHandler.labels[c])) {
					buttonHandler.ClickEvent(c);
				}
			}
		}
		GUI.depth = 0;
	}
}
