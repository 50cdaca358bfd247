/*
 * Help screen that shows the version and, once known, the user ID. It opens help links and
 * composes a support email through the Android plugin. Authentication changes re-check the ID
 * label, and that subscription is removed on destroy.
 */
using UnityEngine;
using Baklava;
using TMPro;

public class HelpPopup : SmallBaklavaPopup
{
	public TextMeshPro userIdLabel;
	public TextMeshPro versionLabel;
	public TextMeshPro bridgeNameLabel;
	
	void Awake()
	{
		base.Awake();
		
		_wantsDashboard = false;
	}
	
	void Start()
	{
		// Kept hidden until a non-empty user ID exists. SetIDLabel only ever shows it, never hides
		// it again.
		userIdLabel.gameObject.SetActive(false);
		versionLabel.text = UIController.VersionDisplayString();
		
		SetIDLabel();
		
		AuthenticationManager.OnGSAuthChange += OnGSAuthChange;
	}

	void SetIDLabel()
	{
		if(!string.IsNullOrEmpty(UserData.current.GetUserID()))
		{
			userIdLabel.text = UserData.current.GetUserID();
			userIdLabel.gameObject.SetActive(true);
		}
	}

	private void OnGSAuthChange(bool status)
	{
		SetIDLabel();
	}
	
	protected override void UnsubscribeSubclass()
	{
		AuthenticationManager.OnGSAuthChange -= OnGSAuthChange;
		
		base.UnsubscribeSubclass();
	}

	void FAQButtonPressed()
	{
		Functions.OpenLink("http://games.example/games/stf/faq.html");
	}
	
	string SupportEmailSubject()
	{
		// Puts the user ID and version in brackets in the subject line.
		return "Inquiry [" + UserData.current.GetUserID() + "][" + UIController.VersionDisplayString() + "]";
	}
	
	string SupportEmailBody()
	{
		// The blank lines and the marker line leave space at the top of the body for the user's
		// text. The bridge ID is appended below the marker.
		var body = "\n\n\n\nPlease describe your issue above this line" +
                   "\n\nSecret id, please keep confidential: " + UserData.current.GetBridgeID();
		
		return body;
	}
	
	void EmailButtonPressed()
	{
		EtceteraAndroid.showEmailComposer("stf@games.example", SupportEmailSubject(), SupportEmailBody(), false);
	}

	void TOSButtonPressed()
	{
		Functions.OpenLink("http://games.example/games/stf/terms.html");
	}
	
	void PrivacyPolicyButtonPressed()
	{
		Functions.OpenLink("http://games.example/games/stf/privacy.html");
	}
	
	protected override void ConfigureCommon()
	{
		common.DisplayTitle(false);
		common.DisplayStars(false);
		common.DisplayFacebook(false);
		common.DisplayCloseButton(true);
	}
}
