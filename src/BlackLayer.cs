using UnityEngine;

/// <summary>
/// The dimming of a popup kept on screen behind another.
/// </summary>
public class BlackLayer
{
	public static Color darkColor = new Color(0.5f, 0.5f, 0.5f, 1f);
}
