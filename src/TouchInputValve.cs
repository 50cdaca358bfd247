using UnityEngine;

/// <summary>
/// Gates the touch input of everything under its object (read by Button). A popup's valve opens
/// once it has entered the screen and closes when it starts to leave.
/// </summary>
public class TouchInputValve : MonoBehaviour
{
	public bool isOpen = false;

	public void SetTouchInputEnabled(bool enabled)
	{
		isOpen = enabled;
	}
}
