/*
 * Credits screen without the dashboard. It sets the title and close button on its common panel,
 * shows the version string, and in Start sets the scroller's content height to 2900 and resets it
 * to the top.
 */
using UnityEngine;
using TMPro;

public class CreditsPopup : BaklavaPopup
{
	public Scroller scroller;
	public TextMeshPro versionLabel;

	protected override void ConfigureCommon()
	{
		common.SetTitleTerm("COMMON/ABOUT");
		common.DisplayTitle(true);
		common.DisplayCloseButton(true);
		common.DisplayStars(false);
		common.DisplayFacebook(false);
	}

	void Awake()
	{
		base.Awake();
		
		_wantsDashboard = false;
		
		// Awake sets the label before Start runs, so the version is in place when the popup is
		// first shown.
		versionLabel.text = UIController.VersionDisplayString();
	}
	
	void Start()
	{
		scroller.contentHeight = 2900;
		scroller.SetScroll(0, false);
	}
}
