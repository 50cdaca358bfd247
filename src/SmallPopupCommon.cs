/// <summary>
/// An empty subclass of PopupCommon that adds no behaviour.
/// </summary>
public class SmallPopupCommon : PopupCommon {}
