/*
 * Runs a tug-of-war level in which collected pieces pull a progress bar toward a boss's goal.
 * Pieces of the level's good item types fly to one or two good targets built in Start. Each one
 * raises tugNumber when its arrival callback fires, and the level is won once tugAmount exceeds
 * 0.99. Other pieces from ordinary clears fly to the bad placeholder and upset the boss. Every
 * itemsForCoverFall of them makes the board drop a cover. Awake must chain to the base Awake so
 * levelData exists before any of this is read.
 */
using UnityEngine;
using System.Collections.Generic;
using Baklava;

public class TugTopPanel : TopPanel {

	public GameObject bar;
	
	public GameObject badPlaceholder;
	public GameObject goodPlaceholder;

	public Police police;
	public Queen queen;
	public Kid kid;
	public Sleepless sleepless;
	
	/// <summary>
	/// Set in Start from tugGoal.bossType; stays null if the type matches none of the four cases.
	/// </summary>
	BossCharacter currentBoss;
	
	/// <summary>
	/// Accumulated good-piece score; tugAmount divides it by the level's normalizer.
	/// </summary>
	float tugNumber;
	
	/// <summary>
	/// Counts down bad pieces until the next cover fall and is refilled by itemsForCoverFall each
	/// time it reaches zero.
	/// </summary>
	int itemsLeftBeforeCoverFall;

	ProgressBar progress;

	float bossBoost = 1.0f;

	/// <summary>
	/// One or two flight targets for good pieces, built in Start in the same order as
	/// tugGoal.goodItems.
	/// </summary>
	List<Vector3> goodTargets = new List<Vector3>();
	float itemSpacing = 0.5f;
	int itemsForCoverFall = 5;

	public float tugAmount {
		get {
			return tugNumber / levelData.tugGoal.normalizer;
		}
	}
	
	/// <summary>
	/// Unity calls this Awake, so base.Awake must run first: it assigns levelData, which
	/// numItemsForBossCover is read from.
	/// </summary>
	void Awake() {
		base.Awake();
		itemsForCoverFall = levelData.numItemsForBossCover;
		itemsLeftBeforeCoverFall = itemsForCoverFall;
	}

	// Use this for initialization
	void Start () {

		tugNumber = 0;
		progress = bar.GetComponent<ProgressBar>();

		TugOfWarGoal tugGoal = levelData.tugGoal;

		// temp - create the goal police, queen, etc. based on the data passed in
		GameResources resources = GameResources.shared;

		// A bossBoost of 1 or 2 multiplies every good-piece gain by 1.15 or 1.3; any other value
		// keeps 1.0.
		if (levelData.bossBoost == 1) {
			bossBoost = 1.15f;
		}
		else if (levelData.bossBoost == 2) {
			bossBoost = 1.3f;
		}

		switch (tugGoal.bossType) {
		case BossType.Police:
			police.gameObject.SetActive(true);
			currentBoss = police;
			break;

		case BossType.Queen:
			queen.gameObject.SetActive(true);
			currentBoss = queen;
			break;

		case BossType.Kid:
			kid.gameObject.SetActive(true);
			currentBoss = kid;
			break;

		case BossType.Sleepy:
			sleepless.gameObject.SetActive(true);
			currentBoss = sleepless;
			break;
		}


		GameObject coverObject = null;
		GameObject cover2Object = null;
		GameObject goodObject = null;
		GameObject good2Object = null;

		int numGoodItems = tugGoal.goodItems.Count;
		// numCovers is fixed at 1 and cover2Object stays null, so the cover takes the single,
		// centred placement below.
		int numCovers = 1;

		if (numCovers > 0) {
			coverObject = resources.SpriteObject(resources.topCoverPackageSprite);
		}
		if (numGoodItems > 0) {
			// Only the first two good item types get sprites, each looked up in bigPieceSprites by
			// item type.
			goodObject = resources.SpriteObject(resources.bigPieceSprites[tugGoal.goodItems[0]]);
		}
		if (numGoodItems > 1) {
			good2Object = resources.SpriteObject(resources.bigPieceSprites[tugGoal.goodItems[1]]);
		}


		if (coverObject != null) {
			SpriteRenderer badSprite = badPlaceholder.GetComponent<SpriteRenderer>();
			SpriteRenderer coverSprite = coverObject.GetComponent<SpriteRenderer>();
			coverSprite.sortingLayerID = badSprite.sortingLayerID;
			coverSprite.sortingOrder = badSprite.sortingOrder;

			// place it
			Transform placeholder = badPlaceholder.transform;
			
			if (cover2Object == null) {
				Functions.EqualizeToPlaceholder(coverObject.transform, placeholder, Vector3.zero);
			}

			else {
				SpriteRenderer cover2Sprite = cover2Object.GetComponent<SpriteRenderer>();
				cover2Sprite.sortingLayerID = badSprite.sortingLayerID;
				cover2Sprite.sortingOrder = badSprite.sortingOrder + 1;
		
				Vector3 offset = new Vector3(itemSpacing / 2, 0, 0);
				Functions.EqualizeToPlaceholder(coverObject.transform, placeholder, -offset);
				Functions.EqualizeToPlaceholder(cover2Object.transform, placeholder, offset);
			}
		}

		if (goodObject != null) {
			SpriteRenderer goodSprite = goodPlaceholder.GetComponent<SpriteRenderer>();
			SpriteRenderer pieceSprite = goodObject.GetComponent<SpriteRenderer>();
			pieceSprite.sortingLayerID = goodSprite.sortingLayerID;
			pieceSprite.sortingOrder = goodSprite.sortingOrder;

			Transform placeholder = goodPlaceholder.transform;
			
			if (good2Object == null) {
				Functions.EqualizeToPlaceholder(goodObject.transform, placeholder, Vector3.zero);
				goodTargets.Add(placeholder.position);
			}
			else {
				SpriteRenderer piece2Sprite = good2Object.GetComponent<SpriteRenderer>();
				piece2Sprite.sortingLayerID = goodSprite.sortingLayerID;
				piece2Sprite.sortingOrder = goodSprite.sortingOrder + 1;
				
				// The two good sprites sit itemSpacing / 2 = 0.25 left and right of the
				// placeholder. goodTargets records the same two positions so each piece lands on
				// its own sprite, and the second sprite's sortingOrder of +1 draws it above the
				// first.
				Vector3 offset = new Vector3(itemSpacing / 2, 0, 0);
				Functions.EqualizeToPlaceholder(goodObject.transform, placeholder, -offset);
				Functions.EqualizeToPlaceholder(good2Object.transform, placeholder, offset);

				goodTargets.Add(placeholder.position - offset);
				goodTargets.Add(placeholder.position + offset);
			}
		}
		
		// Draws the bar at its starting ratio of zero.
		LevelDataUpdated();
	}

	public override void LevelDataUpdated() {
		progress.SetRatio(tugAmount);
	}
	
	public override CollectionResponse NoteCollectedPiece (GameItem aPiece, Baklava.CollectionType collectionType) {
		Piece piece = (Piece)aPiece;
		CollectionResponse response;
		response = new CollectionResponse();
		response.collected = false;

		List<int> goodItems = levelData.tugGoal.goodItems;
		
		// A good piece flies to the target matching its position in goodItems: the first type goes
		// to goodTargets[0], the second to goodTargets[1].
		if (goodItems.Contains(piece.itemType)) {
			int numGoodies = goodItems.Count;
			int numGoodTargets = goodTargets.Count;

			// With more than two good types, goodTargets is shorter than goodItems, so pieces aim
			// at the placeholder centre instead.
			if (numGoodTargets != numGoodies) {
				Debug.LogWarning("numGoodTargets is not equal to numGoodies in TugTopPanel!");
				response.collectionTarget = goodPlaceholder.transform.position;
			}
			else if (numGoodies == 1) {
				response.collectionTarget = goodTargets[0];
			}
			else if (piece.itemType == goodItems[0]) {
				response.collectionTarget = goodTargets[0];
			}
			else {
				response.collectionTarget = goodTargets[1];
			}

			response.collected = true;
			response.CollectedCallback += CollectionCompleteForGoodPiece;
		}
		else {
			// Pieces cleared as SuperItem, PowerUp or ProductExplosion are not sent to the boss
			// and do not advance the cover counter; they keep collected = false.
			if (collectionType != Baklava.CollectionType.SuperItem && collectionType != Baklava.CollectionType.PowerUp && collectionType != Baklava.CollectionType.ProductExplosion) {
				itemsLeftBeforeCoverFall --;

				// With itemsForCoverFall at 5, the counter goes 5, 4, 3, 2, 1, 0, and at 0 the
				// cover falls and the counter is back at 5. The count changes when the piece is
				// noted, not when it arrives.
				if (itemsLeftBeforeCoverFall <= 0) {
					itemsLeftBeforeCoverFall += itemsForCoverFall;
					gameController.board.CoverWillFallFromTransform(badPlaceholder.transform);
				}

				response.collectionTarget = badPlaceholder.transform.position;
				response.collected = true;
				response.CollectedCallback += CollectionCompleteForBadPiece;
			}
		}
		
		// Stats are recorded for every piece, whether good, bad or skipped.
		levelStats.RecordPieceCollected (piece);

		return response;
	}
	
	public void CollectionCompleteForGoodPiece (GameItem aPiece) {
		Piece piece = (Piece)aPiece;
		
		// Product pieces count three times as much: with bossBoost 1.15 they add 3.45, against
		// 1.15 for other pieces.
		if (piece.pieceType == PieceType.ProductPiece) {
			tugNumber += 3 * bossBoost;
		}
		else {
			tugNumber += 1 * bossBoost;
		}

		// With a normalizer of 20, for example, tugNumber must pass 19.8 for the boss to be happy
		// and the level won.
		bool isHappy = (tugAmount > 0.99f);
		
		currentBoss.GotHappy(isHappy);
		LevelDataUpdated();
		
		if (isHappy == true) {
			LevelWon();
		}
	}
	
	public void CollectionCompleteForBadPiece (GameItem aPiece) {
		// Once the game is over, the boss no longer reacts to bad pieces that arrive.
		if (gameController.gameover == true) return;

		currentBoss.GotUpset();
	}
}
