/*
 * Keeps this object alive across scene loads, starting from Awake.
 */
using System;
using UnityEngine;

[Serializable]
public class DontDestroyOnLoad : MonoBehaviour
{
	public void Awake() {
		UnityEngine.Object.DontDestroyOnLoad(this);
	}
}
