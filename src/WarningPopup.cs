/// <summary>
/// A title, a message and OK. Both texts may be terms or plain text. The controller's exit action
/// runs through onDidExitAction once the popup has left.
/// </summary>
public class WarningPopup : SmallBaklavaPopup
{
	public BLocalizeTMPro messageLocalizer;

	public void SetTitleAndMessage(string title, string message)
	{
		common.SetTitleTerm(title);
		messageLocalizer.UpdateStringKey(message);
	}

	void OKButtonPressed()
	{
		controller.DismissBaklavaPopup(this);
	}
}
