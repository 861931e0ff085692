using System;

/// <summary>
/// One headset reading logged during a game.
/// </summary>
[Serializable]
public class ThinkGearEvent
{
	/// <summary>
	/// The first value the game passes with each reading; it passes 0.
	/// </summary>
	public int eventType;
	public int attention;
	public float eventTime;
	
	public ThinkGearEvent(int eventType, int attention, float eventTime) {
		this.eventType = eventType;
		this.attention = attention;
		this.eventTime = eventTime;
	}
}
