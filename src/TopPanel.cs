using UnityEngine;
using System.Collections.Generic;
using Baklava;
using Holoville.HOTween;
using TMPro;

public abstract class TopPanel : MonoBehaviour {

	public GameObject moveCounter;
	public TextMeshPro movesLeft;

	public StarBar starBar;
	public MoveCounter moveCounterScript;

	// Orders are placed here on load, and updated with data when reading the levelData
	public GameObject[] orderPlaceholders;
	public GameObject[] nextPlaceholders;
	public GameObject upcomingOrdersBoard;

	public SpriteRenderer topBackgroundRenderer;
	public SpriteRenderer caravanTopRenderer;
	public SpriteRenderer caravanCounterRenderer;

	public float GetTopPanelHeight() {
		// Height from the top edge of the world down to the counter sprite, minus 20% of that
		// sprite's height.
		return Functions.GetWorldSize().y / 2 - caravanCounterRenderer.transform.position.y - caravanCounterRenderer.bounds.size.y * 0.2f;
	}
	
	public CustomerOrder[] GetOrders() {
		return orders;
	}

	public void ChangeScore(int deltaScore) {
		gameController.levelStats.score += deltaScore;
		float score = gameController.levelStats.score;
		// A full bar is the three-star score divided by 0.9, so three stars fill 90% of the bar.
		// Example: 9000 for three stars gives a full bar at 10000.
		starBar.SetPercentage(score / fullPercentage, gameController.levelStats.TentativeNumStars(), true);
	}

	public LevelStats levelStats;

	protected LevelData levelData;

	bool doesHaveTimeLimit;

	int numMovesLeft;
	bool doesHaveMoveLimit = true;

	float timeLeft;

	bool movementInProgress;

	public void SetInputEnabled(bool isEnabled) {
		inputEnabled = isEnabled;
		
		Functions.SetTouchInputEnabled(gameObject, isEnabled);
		OnInputEnabledChanged();
		UpdateTimerStatus();
	}
	
	protected bool timerPaused = true;
	bool gamePaused = false;
	/// <summary>
	/// The timer runs only while the game is not paused and input is enabled.
	/// </summary>
	private void UpdateTimerStatus() {
		if (gamePaused == false && inputEnabled == true) {
			timerPaused = false;
		}
		else {
			timerPaused = true;
		}
	}
	public void Pause() {
		gamePaused = true;
		UpdateTimerStatus();
	}
	public void Resume() {
		gamePaused = false;
		UpdateTimerStatus();
	}

	// The Goals of a level are initialized copies of the goals contained in the level data
	protected List<BaklavaGoal> goals;
	
	// Orders that map to the first n number of goals
	protected CustomerOrder[] orders;
	protected UpcomingOrder[] nextOrders;
	
	TouchInputValve touchInputValve;
	bool inputEnabled = true;

	bool didWin;
	
	protected GameController gameController;
	float fullPercentage;

	public void Awake () {
		levelData = GameController.shared.levelData;
		doesHaveMoveLimit = levelData.doesHaveMoveLimit;
		numMovesLeft = levelData.movesLeft;

		doesHaveTimeLimit = levelData.doesHaveTimeLimit;
		timeLeft = levelData.timeLeft;

		UpdateMovesLeftLabel();

		gameController = GameController.shared;
		// See ChangeScore: three stars land at 90% of the bar.
		fullPercentage = levelData.scoreForThreeStars / 0.9f;
		topBackgroundRenderer.sprite = GameResources.shared.topBackground;
		caravanTopRenderer.sprite = GameResources.shared.topCaravan;
		caravanCounterRenderer.sprite = GameResources.shared.topCaravanCounter;
		// Init runs at the end of Awake, once levelData and the counters are set.
		Init();
	}

	void Update() {
		// Once the game is over the clock stops, so it cannot trigger a loss afterwards.
		if (doesHaveTimeLimit && timeLeft > 0 && timerPaused == false) {
			if (GameController.shared.gameover == true) {
				return;
			}

			int oldTimeLeft = (int)timeLeft;
			timeLeft -= Time.deltaTime;
			int newTimeLeft = (int)timeLeft;

			if (newTimeLeft <= 0) {
				newTimeLeft = 0;
				timeLeft = 0;
				// If a move is still resolving, the loss waits for MoveSequenceCompleted, so the
				// move's clears can still win the level.
				if (movementInProgress == false) {
					LevelLost();
				}
			}

			// The label changes only when the whole second changes, not every frame.
			if (oldTimeLeft != newTimeLeft) {
				UpdateMovesLeftLabel();
			}
		}
	}

	// Use this for initialization
	void Start () {
	
		// some positioning for the top panel specifically
		if (upcomingOrdersBoard != null) {
			Vector3 pos = upcomingOrdersBoard.transform.position;
			pos.x = Functions.GetWorldSize().x / 2 - upcomingOrdersBoard.GetComponent<SpriteRenderer>().bounds.size.x / 2;
			upcomingOrdersBoard.transform.position = pos;
		}
	}

	protected virtual void Init() {
	}

	// for animations
	public virtual Vector3 GetGlobalPositionForOrder(int orderIndex) {
		return Vector3.zero;
	}

	public virtual void OnInputEnabledChanged() {
	}

	// These Callbacks are for things like bottles and unroller
	public virtual void OnItemWillStartMovingTowardGoal(GameItem item) {
	}

	// These callbacks are for ordinary things
	public virtual void OnItemDidEndMovingTowardGoal(GameItem item) {
	}


	public virtual void LevelDataUpdated() {
	}


	/// <summary>
	/// Returns a value representing if a cookie should get added because of some special criteria.
	/// </summary>
	/// <returns><c>true</c> if a cookie should be added <c>false</c> otherwise.</returns>
	public virtual bool ShouldAddCookie() {
		return false;
	}

	/// <summary>
	/// Notes the cleared tile.
	/// </summary>
	/// <returns><c>true</c>, if a collectable should be created, <c>false</c> otherwise</returns>
	/// <param name="aTile">A tile.</param>
	public virtual CollectionResponse NoteClearedTile(GameItem aTile) {
		CollectionResponse response;
		response = new CollectionResponse();
		response.collected = false;
		
		levelStats.RecordTileCollected((Tile)aTile);
		
		return response;
	}

	/// <summary>
	/// Notes the given piece has been cleared from the board.
	/// </summary>
	/// <returns><c>true</c>, if a collectable should be created, <c>false</c> otherwise.</returns>
	/// <param name="aPiece">A piece.</param>
	public virtual CollectionResponse NoteCollectedPiece(GameItem aPiece, Baklava.CollectionType collectionType) {
		CollectionResponse response;
		response = new CollectionResponse();
		response.collected = false;
		
		levelStats.RecordPieceCollected ((Piece)aPiece);
		
		return response;
	}

	/// <summary>
	/// Notes the given toast has been cleared from the board.
	/// </summary>
	/// <returns><c>true</c>, if a collectable should be created, <c>false</c> otherwise.</returns>
	/// <param name="toast">A toast.</param>
	public virtual CollectionResponse NoteCollectedToast(GameObject toast) {
		CollectionResponse response;
		response = new CollectionResponse();
		response.collected = false;
		
		return response;
	}

	public virtual CollectionResponse NoteCollectedBottle(Bottle bottle) {
		CollectionResponse response = new CollectionResponse();
		response.collected = false;
		return response;
	}

	public virtual CollectionResponse NoteCollectedPizzaSlice(PizzaSlice aSlice) {
		CollectionResponse response = new CollectionResponse();
		response.collected = false;
		
		levelStats.RecordPizzaSliceCollected(aSlice);
		
		return response;
	}


	public virtual List<BaklavaGoal> GetGoalsWithType(GoalType goalType) {
		return null;
	}

	protected virtual void HandleGoalCompletions() {
	}

	int NumActiveGoals() {
		return Mathf.Min(3, goals.Count);
	}

	public int NumGoalsLeft() {
		if (goals == null) {
			return 0;
		}

		return goals.Count;
	}

	public void MovementStarted() {
		movementInProgress = true;
	}

	/// <summary>
	/// Notes that a move was used.  If we are out of moves, the level is lost.
	/// </summary>
	public void MoveUsed() {
		if (doesHaveMoveLimit) {
			numMovesLeft--;
		}
		UpdateMovesLeftLabel();

		// The warning plays on every move from five moves left down.
		if (doesHaveMoveLimit && numMovesLeft <= 5) {
			moveCounterScript.PlayLastFiveMovesAnimation();
		}
	}

	public void MoveSequenceCompleted() {
		// Goals are settled before the loss check, so a last move that clears the last order wins
		// instead of losing.
		HandleGoalCompletions();

		if (GameController.shared.gameover == false) {

			if (doesHaveMoveLimit) {
				// The loss check is exact equality on zero; MoveUsed and
				// SuperItemIsBeingCreatedFromBonusMove both lower the count without a floor.
				if (numMovesLeft == 0) {
					LevelLost();
				}
			}
			else if (doesHaveTimeLimit) {
				if (timeLeft <= 0) {
					LevelLost();
				}
			}
		}
		movementInProgress = false;
	}

	/// <summary>
	/// Updates the moves left display.
	/// </summary>
	void UpdateMovesLeftLabel() {
		if (doesHaveMoveLimit == true) {
			movesLeft.text = numMovesLeft.ToString();
		}
		else if (doesHaveTimeLimit) {
			int numSeconds = (int)(timeLeft);
			int mins = numSeconds / 60;
			int secs = numSeconds % 60;

			// Times are shown as m:ss. Example: 75.4 seconds gives 75 whole seconds and shows
			// "1:15".
			string minsString = (mins <= 0) ? "0" : mins.ToString();
			movesLeft.text = minsString + ":" + secs.ToString("00");
		}
		else {
			movesLeft.text = "-";
		}

		// for some shrinking.. this is ugly at the moment...
		if (movesLeft.text.Length >= 4) {
			movesLeft.transform.localScale = new Vector3(0.4f, 0.4f, 1);
		}
		else if (movesLeft.text.Length >= 3) {
			movesLeft.transform.localScale = new Vector3(0.5f, 0.5f, 1);
		}
		else {
			movesLeft.transform.localScale = new Vector3(0.7f, 0.7f, 1);
		}
	}

	/// <summary>
	/// This is to trigger a "use a move" when a bonus superItem is created with the 1 on 1 bonus rule
	/// </summary>
	public void SuperItemIsBeingCreatedFromBonusMove() {
		if (doesHaveMoveLimit) {
			numMovesLeft--;
		}
		else if (doesHaveTimeLimit) {
			// In timed levels a bonus move costs 6 seconds, never going below zero.
			timeLeft -= 6f;
			if (timeLeft < 0) {
				timeLeft = 0;
			}
		}

		UpdateMovesLeftLabel();
		LevelDataUpdated();
	}

	public Vector3 MoveDisplayPosition() {
		return moveCounter.transform.position;
	}

	public Vector3 BonusSuperItemStartPosition() {
		return moveCounter.transform.position;
	}

	public void AddExtraMoves(int movesToAdd) {
		numMovesLeft += movesToAdd;
		UpdateMovesLeftLabel();
		LevelDataUpdated();
	}

	public void AddExtraTime(float timeToAdd) {
		timeLeft += timeToAdd;
		// If the time had run out, the result is at least timeToAdd.
		if (timeLeft < timeToAdd) {
			timeLeft = timeToAdd;
		}
		UpdateMovesLeftLabel();
		LevelDataUpdated();
	}

	public void LevelWon() {
		GameController gameController = GameController.shared;
		if (gameController.gameover == false) {
			this.didWin = true;

			int movesAtEnd = numMovesLeft;
			if (doesHaveTimeLimit == true) {
				// In timed levels the whole seconds left are passed as the moves at the end.
				movesAtEnd = (int)timeLeft;
			}
			
			gameController.LevelWon(movesAtEnd);
		}
	}

	public void LevelLost() {
		GameController gameController = GameController.shared;
		if (gameController.gameover == false) {
			GameController.shared.LevelLost(true);
		}
	}
}
