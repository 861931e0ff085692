/*
 * Shows a signal-strength icon near the screen's top-right corner. It is refreshed once per second
 * from the headset state and kept across scene loads.
 */
using System;
using UnityEngine;

[Serializable]
public class SignalQualityMeter : MonoBehaviour
{
	public Texture[] signalTextures;
	public float dataPoints = 256.0f;
	
	private ThinkGearEx thinkGearClient;
	private float signalQuality;
	private Vector2 meterLocation;
	private int signalTextureIndex = 5;
	
	private Texture reference;
	
	public void Awake() {
		UnityEngine.Object.DontDestroyOnLoad(this);
		
		reference = signalTextures[0];
		// Every texture is drawn at the first texture's size, which also sets the right-hand
		// placement.
		meterLocation = new Vector2(Screen.width - reference.width - 42, 4);
	}
	
	public void Start() {
		thinkGearClient = (ThinkGearEx)GameObject.Find("ThinkGear").GetComponent(typeof(ThinkGearEx));
		
		InvokeRepeating("UpdateMeter", 0f, 1.0f);
	}
	
	public void UpdateMeter () {
		// Off-head or uninitialised reads as 0. Otherwise poorSignal 30 gives 0.7, which the index
		// line turns into ceil(2.8) = 3, so textures 0 to 4 are chosen.
		signalQuality = ThinkGearEx.isOffHead() || !thinkGearClient.isHeadsetInitialized() ? 0.0f : (100.0f - ThinkGearEx.poorSignal) / 100.0f;
		signalQuality = Mathf.Clamp(signalQuality, 0.0f, 1.0f);
		
		// update the graphical signal bar
		signalTextureIndex = signalQuality != 0 ? (int)Mathf.Ceil(signalQuality * 4) : 0;
	}
	
	public void OnGUI()
	{
		GUI.depth = -100;
		GUI.color = Color.white;
		
		GUI.DrawTexture(new Rect(meterLocation.x, meterLocation.y, reference.width, reference.height), signalTextures[signalTextureIndex]);
	}
	
	public void OnApplicationQuit() {
		CancelInvoke("UpdateMeter");
	}
}
