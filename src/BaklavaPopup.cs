/*
 * Base class for sliding popups: SwitchToState drives every entrance and exit. It tweens
 * popupBackground between an off-screen point above the view and an on-screen point that depends
 * on whether the dashboard is showing. Around each move it toggles touch input, calls the virtual
 * OnWill/OnDid hooks for subclasses, and raises the matching EventManager notifications. Init must
 * run before any state switch, because it sets controller, common and the touch valve that the
 * transitions use. A permanent exit destroys the object, and OnDestroy then removes the event
 * subscriptions.
 */
using UnityEngine;
using System;

using Baklava;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using TMPro;

public class BaklavaPopup : MonoBehaviour
{
	/// <summary>
	/// Either found among the children in Init or instantiated there by ProvideCommon.
	/// </summary>
	protected PopupCommon common;
    private TouchInputValve touchValve;
    private Animator animator;

	public GameObject popupBackground;
	protected UIController controller;

	/// <summary>
	/// Starts off screen, so the first switch to an on-screen state is never skipped by the
	/// equality check in SwitchToState.
	/// </summary>
	public PopupState popupState = PopupState.OffScreenPermanent;
	
	/// <summary>
	/// Cleared only by a temporary exit that keeps the popup visible. That entrance then restores
	/// colours instead of sliding in.
	/// </summary>
	private bool needsToSlideIn = true;
	protected bool keepVisibleForTemporaryOffScreen = false;
	
	/// <summary>
	/// z of the three stored positions is kept equal to -sortingOrder by SetSortingOrder.
	/// </summary>
	Vector3 offScreenPosition = new Vector3(0, 1500, 0);
	Vector3 onScreenPositionWithDashboard = new Vector3(0, 0, 0);
	Vector3 onScreenPositionWithoutDashboard = new Vector3(0, 0, 0);
	
	int _sortingOrder = 0;
	public int sortingOrder { get { return _sortingOrder; } }

	protected bool _wantsDashboard = true;
	public bool wantsDashboard { get { return _wantsDashboard; } }
	
	protected bool exitWithDefaultCloseButton = false;
	
	public Action onDidExitAction = null;
	
	protected LevelData levelData;

	public void Awake()
	{
		// The y works out to -dashboardHeight / 2 whatever the camera size. For example, a
		// dashboard height of 100 gives y = -50.
		float screenHeight = UIController.shared.UICamera().orthographicSize * 2;
		onScreenPositionWithDashboard.y = (screenHeight - Dashboard.dashboardHeight) / 2 - (screenHeight / 2);
	}
	
	/// <summary>
	/// Returns true only when this popup is topmost on screen and has a pressable close button, so
	/// the caller knows the back press was handled.
	/// </summary>
	public bool ConsumeBackButtonPress()
	{
		if(popupState == PopupState.OnScreenOnTop)
		{
			var closeButton = common.closeButton;
			if((closeButton != null) && closeButton.IsPressable())
			{
				DefaultCloseButtonPressed();
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// Repeating the current state does nothing. Any state other than the two off-screen ones is
	/// treated as an entrance.
	/// </summary>
	public void SwitchToState(PopupState newState)
	{
		if(popupState != newState)
		{
			popupState = newState;

			if(popupState == PopupState.OffScreenTemporary || popupState == PopupState.OffScreenPermanent)
			{
				WillExitScreen();
				
				// A temporary exit with keepVisibleForTemporaryOffScreen set does not move the
				// popup; it only dims it and finishes at once.
				if((popupState == PopupState.OffScreenPermanent) || !keepVisibleForTemporaryOffScreen)
				{
					needsToSlideIn = true;
					
					// Prop with false uses an absolute target. The tween lasts 0.4 s and
					// ExitAnimationFinished runs when it ends.
					HOTween.To(popupBackground.transform, 0.4f, new TweenParms().
									Prop("position", offScreenPosition, false).
									Ease(EaseType.EaseInExpo).
									OnComplete(ExitAnimationFinished));
				}
				else
				{
					needsToSlideIn = false;
					
					SetColorInChildren(BlackLayer.darkColor);
					ExitAnimationFinished();
				}
			}
			else
			{
				// Chosen at entry time, so the popup follows whether the dashboard is showing at
				// that moment.
				Vector3 onScreenPosition = controller.dashboardOnScreen ? onScreenPositionWithDashboard : onScreenPositionWithoutDashboard;
				
				WillEnterScreen();
				
				if(needsToSlideIn)
				{
					// Snapping to the off-screen point first makes every slide start from above,
					// wherever the last tween left it.
					popupBackground.transform.position = offScreenPosition;

					HOTween.To(popupBackground.transform, 0.4f, new TweenParms().
									Prop("position", onScreenPosition, false).
									Ease(EaseType.EaseOutExpo).
									OnComplete(DidEnterScreen));
				}
				else
				{
					// Undoes the darkening applied by a visible temporary exit.
					SetColorInChildren(Color.white);
					DidEnterScreen();
				}
			}
		}
	}
	
	public void SetColorInChildren(Color color)
	{	
		SpriteRenderer[] childrenRenderers = gameObject.GetComponentsInChildren<SpriteRenderer>();
		foreach(var curSpriteRenderer in childrenRenderers)
		{
			curSpriteRenderer.color = color;
		}
		
		TextMeshPro[] childrenText = gameObject.GetComponentsInChildren<TextMeshPro>();
		foreach(var curText in childrenText)
		{
			curText.color = color;
		}
	}

	/// <summary>
	/// Includes inactive renderers so children that are enabled later keep the order. The z becomes
	/// the negated order; for example, order 3 gives z = -3. That z is copied into the stored
	/// positions so the full-Vector3 tweens do not reset it.
	/// </summary>
	public void SetSortingOrder(int aSortingOrder)
    {
        _sortingOrder = aSortingOrder;

		Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>(true);
		foreach(Renderer renderer in renderers)
		{
			renderer.sortingOrder = sortingOrder;
		}
		
		Vector3 pos = transform.position;
		pos.z = -_sortingOrder;
		
		transform.position = pos;
		
		offScreenPosition.z = pos.z;
		onScreenPositionWithDashboard.z = pos.z;
		onScreenPositionWithoutDashboard.z = pos.z;
	}
	
	public virtual void DefaultCloseButtonPressed()
	{
		exitWithDefaultCloseButton = true;
		
		// The flag is set before dismissing so subclass exit hooks can tell this exit path apart.
		controller.DismissBaklavaPopup(this);
	}
	
	/// <summary>
	/// controller must be assigned before ProvideCommon, which reads its prefab. ConfigureCommon
	/// runs only when common had to be created here. InitSubclass runs last, so subclasses see
	/// common, the controller and the animator.
	/// </summary>
	public virtual void Init(UIController aController)
	{
		controller = aController;

		EventManager.OnUserDataUpdated += OnUserDataUpdated;

		common = transform.GetComponentInChildren<PopupCommon>();	

		if(common == null)
		{
			ProvideCommon();
			ConfigureCommon();
		}
		
		touchValve = gameObject.AddComponent<TouchInputValve>();

		animator = GetComponent<Animator>();

		InitSubclass();
	}

	protected virtual void InitSubclass() {}
	
	protected virtual void ProvideCommon()
	{
		// The new common is parented under popupBackground so it moves with the slide tweens. Init
		// gives it its owner.
		GameObject p = (GameObject)Instantiate(controller.bigPopupCommonPrefab);
		p.transform.parent = popupBackground.transform;
		p.transform.localScale = Vector3.one;
		p.transform.localPosition = Vector3.zero;
		
		common = p.GetComponent<PopupCommon>();
		common.Init(this);
	}
	
	public virtual void LoadLevelData(LevelData aLevelData)
	{
		levelData = aLevelData;
		
		// Shows the level as 1-based: levelIndex 0 is titled with the number 1.
		common.SetTitleText(I2.Loc.LocalizationManager.GetTermTranslation("GAMEPLAY/LEVEL") + " " + (levelData.levelIndex + 1));
	}

	protected virtual void ConfigureCommon() {}

	protected virtual void OnUserDataUpdated() {}
	
	#region Entrance and exit operations
	protected virtual void OnWillEnterScreen() {}
	protected virtual void OnDidEnterScreen() {}
	protected virtual void OnWillExitScreen() {}
	protected virtual void OnDidExitScreenTemporary() {}
	protected virtual void OnDidExitScreenPermanent() {}
	#endregion
	
	void OnDestroy()
	{
		Unsubscribe();
	}
	
	void Unsubscribe()
	{
		EventManager.OnUserDataUpdated -= OnUserDataUpdated;
		UnsubscribeSubclass();
	}

	protected virtual void UnsubscribeSubclass() {}

	// Called just before the popup starts its exit animation
	void WillExitScreen()
	{
		SetTouchInputEnabled(false);
		OnWillExitScreen();
		
		EventManager.PopupWillExit(this);
	}
	
	// Called just before the popup starts its enter animation
	void WillEnterScreen()
	{
		OnWillEnterScreen();
		
		EventManager.PopupWillEnter(this);
	}
	
    // Called as soon as popup has completed its enter animation
    void DidEnterScreen()
    {
		SetTouchInputEnabled(true);
		OnDidEnterScreen();
		
		EventManager.PopupDidEnter(this);
		
		// Reapplies the sorting z after the entrance.
		Vector3 pos = transform.position;
		pos.z = -_sortingOrder;
		
		transform.position = pos;
	}

    // Called as soon as popup has completed its exit animation
    void ExitAnimationFinished()
    {
		// Raised for both kinds of exit, before the permanent-exit hook, the exit action and
		// Destroy.
		EventManager.PopupDidExit(this);
		
		if(popupState == PopupState.OffScreenPermanent)
		{
			OnDidExitScreenPermanent();

			if(onDidExitAction != null)
			{
				onDidExitAction();
			}

			// Destroying triggers OnDestroy, which removes this popup's subscriptions.
			Destroy(gameObject);
		}
		else
		{
			OnDidExitScreenTemporary();
		}
    }

	public void SetTouchInputEnabled(bool aTouchInputEnabled)
	{
        touchValve.SetTouchInputEnabled(aTouchInputEnabled);
	}
}
