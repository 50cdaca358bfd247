/// <summary>
/// A popup's state: off screen permanently, on screen on top, or off screen temporarily.
/// </summary>
public enum PopupState
{
	OffScreenPermanent,
	OnScreenOnTop,
	OffScreenTemporary,
}
