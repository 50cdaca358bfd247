/*
 * Shared popup header and panel. It holds the close button, the title, the star display and the
 * Facebook panel, and each popup turns these on or off. A title given as a term is re-translated
 * on every localization event and re-fitted, choosing a small or big background by width. The star
 * count is held back until the owning popup has entered the screen; then it is passed to
 * StarDisplay.
 */
using UnityEngine;

using Baklava;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using I2.Loc;
using TMPro;

public class PopupCommon : MonoBehaviour
{
	public Button closeButton;
	public GameObject popupTitle;
	[SerializeField]
	public TextMeshPro titleText;
	public StarDisplay starDisplay;
	public FacebookPanel facebookPanel;

	/// <summary>
	/// Null until SetTitleTerm is called. SetTitleText sets literal text without touching this
	/// term.
	/// </summary>
	string currentTitleTerm = null;
	
	BaklavaPopup popup;

	/// <summary>
	/// -1 means no star count has been given yet.
	/// </summary>
	int numStars = -1;
	int topScoresLevelNumber = -1;
	
	bool didEnterScreen = false;
	bool displayFacebook = false;
	bool displayTopScores = false;

	private void Awake()
	{
		// When ProvideCommon instantiates this panel, Awake runs before it is parented, so no
		// popup is found here. Init then supplies the owner.
		popup = GetComponentInParent<BaklavaPopup>();
		
		EventManager.OnPopupDidEnter += OnDidEnterScreen;
		LocalizationManager.OnLocalizeEvent += OnLocalize;
	}
	
	private void OnDestroy()
	{
		EventManager.OnPopupDidEnter -= OnDidEnterScreen;
		LocalizationManager.OnLocalizeEvent -= OnLocalize;		
	}

	private void OnLocalize()
	{
		if(currentTitleTerm != null)
		{
			string translation = LocalizationManager.GetTermTranslation(currentTitleTerm);
			// Falls back to showing the raw term when there is no translation.
			if(string.IsNullOrEmpty(translation))
			{
				translation = currentTitleTerm;
			}
		
			titleText.text = translation;
			// The scale is reset before measuring, so an earlier shrink does not distort the
			// width.
			titleText.transform.localScale = Vector3.one;
			
			float textWidth = Functions.GetTextWidth(titleText);
			SpriteRenderer bg = popupTitle.GetComponent<SpriteRenderer>();
			
			const float widthToScaleDown = 220f;
			float titleWidth = widthToScaleDown;
			
			// Text up to 220 wide keeps the small background and a 220 limit. Wider text switches
			// to the big background and a 290 limit. For example, text 250 wide gets the big
			// background and is fitted to 290.
			if(textWidth <= widthToScaleDown)
			{
				if(bg != null)
				{
					bg.sprite = UIController.shared.smallTitleBg;
				}
				titleWidth = widthToScaleDown;
			}
			else
			{
				if(bg != null)
				{
					bg.sprite = UIController.shared.bigTitleBg;
				}
				titleWidth = 290f;
			}
	
			Functions.FitTextToWidth(titleText, titleWidth, 1f);
		}
	}
	
	public void Init(BaklavaPopup mainPopup)
	{
		popup = mainPopup;
	}
	
	void DefaultCloseButtonPressed()
	{
		popup.DefaultCloseButtonPressed();
	}
	
	public void DisplayStars(bool doDisplayStars)
	{
		if(starDisplay != null)
		{
			starDisplay.gameObject.SetActive(doDisplayStars);
		}
	}
	
	public void DisplayFacebook(bool doDisplayFacebook)
	{
		if(facebookPanel != null)
		{
			facebookPanel.gameObject.SetActive(doDisplayFacebook);
		}
	}
	
	public void ShowTopScoresForLevel(int levelNumber)
	{
		if(facebookPanel != null)
		{
			topScoresLevelNumber = levelNumber;
			// Shows the level's top scores only when logged in to Facebook and a level is set.
			// Otherwise the panel is switched to its join mode.
			if(AuthenticationManager.shared.IsFacebookLoggedIn() && topScoresLevelNumber != -1)
			{
				facebookPanel.ShowTopScoresForLevel(levelNumber);
				facebookPanel.JoinFacebookMode(false);
			}
			else
			{
				facebookPanel.JoinFacebookMode(true);
			}
		}
	}
	
	public void DisplayCloseButton(bool doUseCloseButton)
	{
		closeButton.gameObject.SetActive(doUseCloseButton);
	}
	
	public void DisplayTitle(bool doDisplayTitle)
	{
		popupTitle.SetActive(doDisplayTitle);
	}
	
	public void SetTitleText(string titleLabelText)
	{
		titleText.text = titleLabelText;
	}
	
	public void SetTitleTerm(string titleTerm)
	{
		currentTitleTerm = titleTerm;
		OnLocalize();
	}
	
	public void SetAnimateStars(bool animateStars)
	{
		starDisplay.animateStars = animateStars;
	}
	
	public void SetNumStars(int aNumStars)
	{
		numStars = aNumStars;
		// Before the popup has entered, the count is only stored; OnDidEnterScreen applies it
		// later, so the stars appear after the slide.
		if(didEnterScreen)
		{
			starDisplay.SetNumStars(numStars);
		}
	}

	/// <summary>
	/// Receives the entrance event of every popup, so it acts only when the event is for its own
	/// popup.
	/// </summary>
	void OnDidEnterScreen(BaklavaPopup aPopup)
	{
		if(popup == aPopup)
		{
			didEnterScreen = true;
			if(numStars >= 0)
			{
				starDisplay.SetNumStars(numStars);
			}
		}
	}
}
