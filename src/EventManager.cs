/*
 * Acts as a static publish/subscribe hub. Components attach handlers to the static events declared
 * here. Any code raises an event by calling the static method of the same name, which invokes
 * every attached handler synchronously. Events and raise methods are static, so no instance of
 * this MonoBehaviour is needed, and subscriptions outlive any one scene unless removed, as
 * GameController does in OnDestroy. Each raise method checks for null first, so raising an event
 * with no subscribers does nothing.
 */
using UnityEngine;
using GameSparks.Core;

public class EventManager : MonoBehaviour {
	/// <summary>
	/// Each event below is declared with the delegate type whose signature its handlers must match;
	/// these types carry no behaviour of their own.
	/// </summary>
	public delegate void GSEvent(GSTypedResponse response);
	public delegate void TutorialStateChange(Tutorial tutorial);
	public delegate void TutorialStateChangeInt(int i);
	public delegate void PopupEvent(BaklavaPopup popup);
	public delegate void GameStateChange();
	public delegate void GameStateChangeInt(int n);
	public delegate void GoalCompleteEvent(BaklavaGoal goal);
	public delegate void BoardEvent(Board board);
	public delegate void UserDataChange();
	public delegate void IAPEvent();

	/// <summary>
	/// Tutorial events pass the Tutorial instance involved; GameController listens for completion
	/// to end levels flagged to finish after their tutorial.
	/// </summary>
	public static event TutorialStateChange OnTutorialStepStarted;
	public static event TutorialStateChange OnTutorialComplete;
	public static event TutorialStateChangeInt OnTutorialChefSequenceEnded;

	/// <summary>
	/// Enter and exit each have a Will and a Did event, and nothing here enforces their order,
	/// which rests on whoever raises them.
	/// </summary>
	public static event PopupEvent OnPopupDidExit;
	public static event PopupEvent OnPopupDidEnter;
	public static event PopupEvent OnPopupWillExit;
	public static event PopupEvent OnPopupWillEnter;

	/// <summary>
	/// Game-flow events carry no payload except OnMoveInputEnded, which passes an int.
	/// </summary>
	public static event GameStateChange OnGameStarted;
	public static event GameStateChange OnGamePaused;
	public static event GameStateChange OnGameResumed;
	public static event GameStateChange OnGameOver;
	public static event GameStateChange OnMoveStarted;
	public static event GameStateChange OnMoveInputStarted;
	public static event GameStateChangeInt OnMoveInputEnded;
	public static event GameStateChange OnNextMoveCanBegin;
	public static event GameStateChange OnNextMoveWillBegin;

	public static event GoalCompleteEvent OnPizzaGoalComplete;

	public static event BoardEvent OnBoardDidGetSetup;
	public static event BoardEvent OnBoardForcedSequenceDidComplete;
	public static event BoardEvent OnBoardForcedPowerUpTypeSelected;
	public static event BoardEvent OnBoardForcedPowerUpFinalized;
	public static event BoardEvent OnBoardForcedItemDidSelect;

	/// <summary>
	/// These events only signal that something changed; handlers must read the new values
	/// themselves.
	/// </summary>
	public static event UserDataChange OnUserDataUpdated;
	public static event UserDataChange OnLevelProgressUpdated;
	public static event UserDataChange OnCurrentUserChanged;
	public static event UserDataChange OnLivesChanged;
	public static event UserDataChange OnFriendsUpdated;
	public static event UserDataChange OnMessagesUpdated;
	public static event UserDataChange OnRoadBlocksUpdated;
	public static event UserDataChange OnRoadBlockUnlocked;
	public static event UserDataChange OnStarterPackStatusChanged;
	public static event UserDataChange OnPowerUpUnlockChange;
	public static event UserDataChange OnLeaderboardsUpdated;

	public static event IAPEvent OnPriceChange;
	public static event IAPEvent OnHardCoinPurchased;

	/// <summary>
	/// Declared with the UserDataChange delegate type, so any parameterless handler fits.
	/// </summary>
	public static event UserDataChange OnWillSwitchToEntryScene;

	//////////////////////////////////

	public static void TutorialComplete(Tutorial tutorial) {
		// Invoking a null event field would throw NullReferenceException, so the check turns a
		// raise with no subscribers into a no-op; every raise method below repeats this pattern.
		if (OnTutorialComplete != null) {
			// Handlers run in subscription order on the caller's thread; an exception in one
			// propagates to the caller and skips the handlers after it.
			OnTutorialComplete(tutorial);
		}
	}

	public static void TutorialStepStarted(Tutorial tutorial) {
		if (OnTutorialStepStarted != null) {
			OnTutorialStepStarted(tutorial);
		}
	}

	public static void TutorialChefSequenceEnded(int sequenceID) {
		if (OnTutorialChefSequenceEnded != null) {
			OnTutorialChefSequenceEnded(sequenceID);
		}
	}

	public static void PopupDidExit(BaklavaPopup popup) {
		if (OnPopupDidExit != null) {
			OnPopupDidExit(popup);
		}
	}

	public static void PopupDidEnter(BaklavaPopup popup) {
		if (OnPopupDidEnter != null) {
			OnPopupDidEnter(popup);
		}
	}

	public static void PopupWillExit(BaklavaPopup popup) {
		if (OnPopupWillExit != null) {
			OnPopupWillExit(popup);
		}
	}

	public static void PopupWillEnter(BaklavaPopup popup) {
		if (OnPopupWillEnter != null) {
			OnPopupWillEnter(popup);
		}
	}

	public static void GameStarted() {
		if (OnGameStarted != null) {
			OnGameStarted();
		}
	}

	public static void GamePaused() {
		if (OnGamePaused != null) {
			OnGamePaused();
		}
	}

	public static void GameResumed() {
		if (OnGameResumed != null) {
			OnGameResumed();
		}
	}

	public static void GameOver() {
		if (OnGameOver != null) {
			OnGameOver();
		}
	}

	public static void MoveStarted() {
		if (OnMoveStarted != null) {
			OnMoveStarted();
		}
	}

	public static void MoveInputStarted() {
		if (OnMoveInputStarted != null) {
			OnMoveInputStarted();
		}
	}

	/// <summary>
	/// chainLength is forwarded unchanged to OnMoveInputEnded handlers.
	/// </summary>
	public static void MoveInputEnded(int chainLength) {
		if (OnMoveInputEnded != null) {
			OnMoveInputEnded(chainLength);
		}
	}

	public static void NextMoveCanBegin() {
		if (OnNextMoveCanBegin != null) {
			OnNextMoveCanBegin();
		}
	}

	public static void NextMoveWillBegin() {
		if (OnNextMoveWillBegin != null) {
			OnNextMoveWillBegin();
		}
	}

	public static void PizzaGoalComplete(BaklavaGoal goal) {
		if (OnPizzaGoalComplete != null) {
			OnPizzaGoalComplete(goal);
		}
	}

	public static void BoardDidGetSetup(Board board) {
		if (OnBoardDidGetSetup != null) {
			OnBoardDidGetSetup(board);
		}
	}

	public static void BoardForcedSequenceDidComplete(Board board) {
		if (OnBoardForcedSequenceDidComplete != null) {
			OnBoardForcedSequenceDidComplete(board);
		}
	}

	public static void BoardForcedPowerUpTypeSelected(Board board) {
		if (OnBoardForcedPowerUpTypeSelected != null) {
			OnBoardForcedPowerUpTypeSelected(board);
		}
	}

	public static void BoardForcedPowerUpFinalized(Board board) {
		if (OnBoardForcedPowerUpFinalized != null) {
			OnBoardForcedPowerUpFinalized(board);
		}
	}

	public static void BoardForcedItemDidSelect(Board board) {
		if (OnBoardForcedItemDidSelect != null) {
			OnBoardForcedItemDidSelect(board);
		}
	}

	public static void UserDataUpdated() {
		if (OnUserDataUpdated != null) {
			OnUserDataUpdated();
		}
	}

	public static void LevelProgressUpdated() {
		if (OnLevelProgressUpdated != null) {
			OnLevelProgressUpdated();
		}
	}

	public static void CurrentUserChanged() {
		if (OnCurrentUserChanged != null) {
			OnCurrentUserChanged();
		}
	}

	public static void LivesChanged() {
		if (OnLivesChanged != null) {
			OnLivesChanged();
		}
	}

	/// <summary>
	/// Raise-method and event names differ here: this raises OnFriendsUpdated, and
	/// FriendMessagesUpdated below raises OnMessagesUpdated.
	/// </summary>
	public static void FriendsListUpdated() {
		if (OnFriendsUpdated != null) {
			OnFriendsUpdated();
		}
	}

	public static void FriendMessagesUpdated() {
		if (OnMessagesUpdated != null) {
			OnMessagesUpdated();
		}
	}

	public static void RoadBlocksUpdated() {
		if (OnRoadBlocksUpdated != null) {
			OnRoadBlocksUpdated();
		}
	}

	public static void RoadBlockUnlocked() {
		if (OnRoadBlockUnlocked != null) {
			OnRoadBlockUnlocked();
		}
	}

	public static void StarterPackStatusChanged() {
		if (OnStarterPackStatusChanged != null) {
			OnStarterPackStatusChanged();
		}
	}

	public static void PowerUpUnlockChange() {
		if (OnPowerUpUnlockChange != null) {
			OnPowerUpUnlockChange();
		}
	}

	public static void LeaderboardsUpdated() {
		if (OnLeaderboardsUpdated != null) {
			OnLeaderboardsUpdated();
		}
	}

	public static void WillSwitchToEntryScene() {
		if (OnWillSwitchToEntryScene != null) {
			OnWillSwitchToEntryScene();
		}
	}

	public static void PriceChange() {
		if (OnPriceChange != null) {
			OnPriceChange();
		}
	}

	public static void HardCoinPurchased() {
		if (OnHardCoinPurchased != null) {
			OnHardCoinPurchased();
		}
	}
}
