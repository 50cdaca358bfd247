using UnityEngine;

/// <summary>
/// The game's button. Taps reach the handler by name; a button can be pressed while it is active
/// and enabled and the touch input valve of its popup or panel, if any, is open.
/// </summary>
public class Button : MonoBehaviour
{
	public bool IsPressable()
	{
		TouchInputValve valve = GetComponentInParent<TouchInputValve>();
		return enabled && gameObject.activeInHierarchy && (valve == null || valve.isOpen);
	}
}
