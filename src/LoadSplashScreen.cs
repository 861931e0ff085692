/*
 * Loads the scene at build index 1 as soon as this object starts.
 */
using System;

using UnityEngine;

[System.Serializable]
public class LoadSplashScreen : MonoBehaviour {
	public void Start() {
		Application.LoadLevel(1);
	}
}
