/*
 * Shows a centered connection window for the headset until the ThinkGearEx client reports it is
 * initialized. The window lets the user choose a COM port number, baud rate, firmware version,
 * demo mode and data logging, then start or stop the stream or quit. Settings persist in
 * PlayerPrefs: Awake reads them, Start tries a connection with the stored values and port
 * scanning, and the Start button saves the current choices before connecting. The window's
 * rectangle is recentered every half second, and while the headset is not initialized, Update
 * keeps turning the window back on.
 */
using System;

using UnityEngine;

[System.Serializable]
public class ThinkGearGUI : MonoBehaviour {
	public Font guiHeaderFont;
	public bool enableBaudDisplay = false;
	public bool enableFirmwareDisplay = false;
	private string comPortIndex;
	/// <summary>
	/// Baud strings are converted to integers only when a stream starts, and the stored preference
	/// is an index into this array.
	/// </summary>
	private string[] baudRates = new string[]{"1200", "9600", "57600"};
	private int baudRateIndex = 1;
	/// <summary>
	/// StartStream receives the index of the firmware version, not the version string.
	/// </summary>
	private string[] firmwareVersions = new string[]{"1.6", "1.7", "1.7.9"};
	private int firmwareVersionIndex = 2;
	
	private ThinkGearEx thinkGearClient;
	private bool guiEnabled = false;
	
	private Vector2 windowSize = new Vector2(220, 150);
	private Rect windowRect;
	private GUIStyle headerStyle;
	private int labelWidth = 70;
	private bool showDebug = false;
	private GUIStyle textBoxStyle;
	private bool enablePortScan = false;
	private bool enableFullScreen = false;
	
	public void Awake() {
		// use gui style to display larger font
		headerStyle = new GUIStyle();
		headerStyle.font = guiHeaderFont;
		headerStyle.normal.textColor = new Color(0.4f, 0.7f, 1f, 1f);
		headerStyle.margin.bottom = 8;
		
		textBoxStyle = new GUIStyle();
		textBoxStyle.padding.top = 7;
		textBoxStyle.normal.textColor = Color.white;
		
		// set default com port
		comPortIndex = PlayerPrefs.GetString("COM Port", "1");
		
		// get the baud rate and firmware version preferences
		baudRateIndex = PlayerPrefs.GetInt("Baud Rate", 1);
		// The defaults 1 and 2 select 9600 baud and "1.7.9", matching the field initializers.
		firmwareVersionIndex = PlayerPrefs.GetInt("Firmware Version", 2);
		
		// Computes windowRect before the first OnGUI, ahead of the repeating calls set up in
		// Start.
		Relayout();
	}
	
	public void Start() {
		// initialize thinkgear
		thinkGearClient = (ThinkGearEx)GameObject.Find("ThinkGear").GetComponent(typeof(ThinkGearEx));
		
		// starts the thinkgear stream...if we can find one given thin magical settings
		if(!thinkGearClient.isHeadsetInitialized()) {
			// This automatic attempt always scans ports, and a positive return value is stored as
			// the COM port number for the next run.
			int retval = thinkGearClient.StartStream(0, "COM"+comPortIndex, Convert.ToInt32(baudRates[baudRateIndex]), firmwareVersionIndex, true);

			// if we found a valid com port, store it for next time around
			if(retval > 0) PlayerPrefs.SetString("COM Port", retval+"");
		}
		
		// only render the gui if the headset isnt initialized
		guiEnabled = !thinkGearClient.isHeadsetInitialized();
		
		// disable the headset talkback
		if(thinkGearClient.debugText)
			thinkGearClient.debugText.gameObject.active = false;
		
		// update the interface every 0.5 seconds
		InvokeRepeating("Relayout", 0.0f, 0.5f);
	}
	
	public void Relayout() {
		windowRect = new Rect((Screen.width - windowSize.x) / 2, (Screen.height - windowSize.y) / 2, windowSize.x, windowSize.y);
	}
	
	public void Update() {
		// Only turns the window on; the Start button is what hides it.
		if(!thinkGearClient.isHeadsetInitialized()) guiEnabled = true;
	}
	
	public void OnGUI() {
		if(guiEnabled) {
			GUI.depth = 30;
			// Window ID 0 is shared by every call, and the lambda ignores the ID and builds the
			// contents in MainWindow.
			windowRect = GUILayout.Window(0, windowRect, id => MainWindow(), "");
		}
	}
	
	public void MainWindow() {
		GUILayout.BeginVertical();
		GUILayout.Label("NeuroSky Headset", headerStyle);
		
		GUILayout.BeginHorizontal();
			GUILayout.BeginVertical(GUILayout.Width(labelWidth));
				GUILayout.Label("Status");
			GUILayout.EndVertical();
			
			GUILayout.BeginVertical(GUILayout.Width(150));
				GUILayout.Label(thinkGearClient.status);
			GUILayout.EndVertical();
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
			GUILayout.BeginVertical(GUILayout.Width(labelWidth));
				GUILayout.Label("Port");
			GUILayout.EndVertical();
			
			GUILayout.BeginVertical(GUILayout.Width(150));
			// Settings are editable only before initialization, after which they appear as
			// read-only labels.
			if(!thinkGearClient.isHeadsetInitialized()) {
				GUILayout.BeginHorizontal(GUILayout.Height(20));
					GUILayout.BeginVertical(GUILayout.Width(30));
						GUILayout.Label("COM", textBoxStyle, GUILayout.Height(20));
					GUILayout.EndVertical();
					GUILayout.BeginVertical();
						// A maximum length of 2 limits the port to COM0 through COM99.
						comPortIndex = GUILayout.TextField(comPortIndex, 2, GUILayout.Width(25));
					GUILayout.EndVertical();
					GUILayout.BeginVertical();
						enablePortScan = GUILayout.Toggle(enablePortScan, " Scan ports");
					GUILayout.EndVertical();
				GUILayout.EndHorizontal();
			} else
				GUILayout.Label("COM" + comPortIndex, GUILayout.Height(20));
			GUILayout.EndVertical();
		GUILayout.EndHorizontal();
		
		if(enableBaudDisplay) {
			GUILayout.BeginHorizontal();
				GUILayout.BeginVertical(GUILayout.Width(labelWidth));
					GUILayout.Label("Baud rate");
				GUILayout.EndVertical();
				
				GUILayout.BeginVertical(GUILayout.Width(150));
				if(!thinkGearClient.isHeadsetInitialized())
					baudRateIndex = GUILayout.SelectionGrid(baudRateIndex, baudRates, 3);
				else
					GUILayout.Label(baudRates[baudRateIndex] + " baud", GUILayout.Height(20));
				GUILayout.EndVertical();
			GUILayout.EndHorizontal();
		}
		
		if(enableFirmwareDisplay) {
			GUILayout.BeginHorizontal();
				GUILayout.BeginVertical(GUILayout.Width(labelWidth));
					GUILayout.Label("Firmware");
				GUILayout.EndVertical();
				
				GUILayout.BeginVertical(GUILayout.Width(150));
				if(!thinkGearClient.isHeadsetInitialized())
					firmwareVersionIndex = GUILayout.SelectionGrid(firmwareVersionIndex, firmwareVersions, 3);
				else
					GUILayout.Label(firmwareVersions[firmwareVersionIndex], GUILayout.Height(20));
				GUILayout.EndVertical();
			GUILayout.EndHorizontal();
		}
		
		GUILayout.BeginHorizontal();
			GUILayout.BeginVertical(GUILayout.Width(labelWidth));
				GUILayout.Label("Options");
			GUILayout.EndVertical();
			
			GUILayout.BeginVertical(GUILayout.Width(150));
			if(!thinkGearClient.isHeadsetInitialized()) {
				thinkGearClient.isDemo = GUILayout.Toggle(thinkGearClient.isDemo, "    Enable demo mode");
				thinkGearClient.enableLogging = GUILayout.Toggle(thinkGearClient.enableLogging, "    Enable data logging");
			} else {
				GUILayout.Label("Demo mode " + (thinkGearClient.isDemo ? "enabled" : "disabled") + ".");
				GUILayout.Label("Data logging " + (thinkGearClient.enableLogging ? "enabled" : "disabled") + ".");
			}
			GUILayout.EndVertical();
		GUILayout.EndHorizontal();
		
		// The empty 50 px row and 20 px space push the buttons toward the bottom of the window.
		GUILayout.BeginHorizontal(GUILayout.Height(50));
		GUILayout.EndHorizontal();
		GUILayout.Space(20);
		
		if(!thinkGearClient.isHeadsetInitialized()) {
			if(GUILayout.Button("Start", GUILayout.Height(30))) {
				// save the user's settings
				PlayerPrefs.SetString("COM Port", comPortIndex);
				PlayerPrefs.SetInt("Baud Rate", baudRateIndex);
				PlayerPrefs.SetInt("Firmware Version", firmwareVersionIndex);
				
				// start the stream
				thinkGearClient.StartStream(0, "COM"+comPortIndex, Convert.ToInt32(baudRates[baudRateIndex]), firmwareVersionIndex, enablePortScan);
				// If this start fails, the client is still not initialized and Update reopens the
				// window on the next frame.
				guiEnabled = false;
			}
		} else {
			if(GUILayout.Button("Stop", GUILayout.Height(30)))
				thinkGearClient.StopStream();
		}
		
		if(GUILayout.Button("Quit", GUILayout.Height(30))) {
			// Stops the stream before quitting.
			thinkGearClient.StopStream();
			Application.Quit();
		}
		GUILayout.EndVertical();
	}
}
