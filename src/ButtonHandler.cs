using System;
using UnityEngine;

/// <summary>
/// The buttons MenuController draws: their labels, and what a click on the one at an index does.
/// </summary>
[Serializable]
public abstract class ButtonHandler : MonoBehaviour
{
	public abstract string[] labels { get; }
	
	public abstract void ClickEvent(int i);
}
