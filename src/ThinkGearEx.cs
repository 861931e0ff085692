using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Streams the headset's readings through its driver, once a second, or makes them up in demo mode.
/// </summary>
[Serializable]
public class ThinkGearEx : MonoBehaviour
{
	public static float attention = 0.0f;
	/// <summary>
	/// 0 is a clean signal; 200 means the sensor has no contact.
	/// </summary>
	public static float poorSignal = 200.0f;
	
	public string status = "not connected";
	public bool isDemo = false;
	public bool enableLogging = false;
	public GUIText debugText;
	
	private HeadsetDriver driver;
	private string portName;
	private bool headsetInitialized = false;
	
	public static bool isOffHead() {
		return poorSignal >= 200;
	}
	
	/// <summary>
	/// True once the first reading of the stream has come.
	/// </summary>
	public bool isHeadsetInitialized() {
		return headsetInitialized;
	}
	
	/// <summary>
	/// Opens portName, or with scanPorts the first attached port if that one is not, and returns
	/// the number of the port opened; 0 in demo mode and -1 when no port opens.
	/// </summary>
	public int StartStream(int connectionID, string portName, int baudRate, int firmwareVersion, bool scanPorts) {
		StopStream();
		if (isDemo) {
			status = "demo mode";
			InvokeRepeating("ReadPacket", 0f, 1.0f);
			return 0;
		}
		string[] candidates = new string[] {portName};
		foreach (string name in scanPorts ? candidates.Concat(HeadsetDriver.AttachedPorts()) : candidates) {
			driver = HeadsetDriver.Open(name, baudRate, firmwareVersion);
			if (driver != null) {
				this.portName = name;
				status = "connecting on " + name;
				InvokeRepeating("ReadPacket", 0f, 1.0f);
				return Convert.ToInt32(name.Substring(3));
			}
		}
		status = "no headset found";
		return -1;
	}
	
	public void StopStream() {
		CancelInvoke("ReadPacket");
		if (driver != null) {
			driver.Close();
		}
		driver = null;
		headsetInitialized = false;
		status = "stopped";
	}
	
	public void ReadPacket() {
		if (isDemo) {
			attention = UnityEngine.Random.Range(20, 100);
			poorSignal = 0;
		}
		else if (!driver.Read(out attention, out poorSignal)) {
			StopStream();
			status = "no headset found";
			return;
		}
		headsetInitialized = true;
		status = isDemo ? "demo mode" : "connected on " + portName;
		if (debugText) {
			debugText.text = "attention " + attention + ", poor signal " + poorSignal;
		}
		if (enableLogging) {
			File.AppendAllText(Path.Combine(Application.persistentDataPath, "ThinkGearLog.txt"), DateTime.Now.ToString("s") + " " + attention + " " + poorSignal + "\n");
		}
	}
	
	public void OnApplicationQuit() {
		StopStream();
	}
}
