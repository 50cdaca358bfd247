using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Baklava;

/// <summary>
/// The grid of pieces, with tortilla tiles under them and pizza slices in cells of their own.
/// Cell (row, col) sits at the board's position plus (col, -row). Cleared cells get new pieces at
/// once, in place.
/// </summary>
public class Board : MonoBehaviour
{
	public int numRows;
	public int numCols;
	public bool moveInProgress;

	LevelData levelData;
	Piece[,] pieces;
	Tile[,] tiles;
	PizzaSlice[,] slices;

	// Seconds a move's pieces take to fly or fade before the next move can begin
	const float moveDuration = 0.8f;

	static int[] rowSteps = new int[] {-1, 1, 0, 0};
	static int[] colSteps = new int[] {0, 0, -1, 1};

	public Piece PieceAt(int row, int col) {
		return pieces[row, col];
	}

	public Tile TileAt(int row, int col) {
		return tiles[row, col];
	}

	public PizzaSlice SliceAt(int row, int col) {
		return slices[row, col];
	}

	public Vector3 CellPosition(int row, int col) {
		return transform.position + new Vector3(col, -row, 0);
	}

	public bool CellAt(Vector3 worldPos, out int row, out int col) {
		Vector3 local = worldPos - transform.position;
		col = Mathf.RoundToInt(local.x);
		row = Mathf.RoundToInt(-local.y);
		return InBounds(row, col);
	}

	bool InBounds(int row, int col) {
		return row >= 0 && row < numRows && col >= 0 && col < numCols;
	}

	/// <summary>
	/// Lays the level's grid, tiles and pizza slices.
	/// </summary>
	public void InitGame() {
		levelData = GameController.shared.levelData;
		numRows = levelData.rows.Count;
		numCols = levelData.rows[0].Length;
		pieces = new Piece[numRows, numCols];
		tiles = new Tile[numRows, numCols];
		slices = new PizzaSlice[numRows, numCols];
		// centred, a unit below the middle to leave room for the top panel
		transform.position = new Vector3(-(numCols - 1) / 2f, (numRows - 1) / 2f - 1f, 0);

		GameResources resources = GameResources.shared;
		foreach (TileDescriptor descriptor in levelData.tiles) {
			Tile tile = ((GameObject)Instantiate(resources.tortillaTilePrefab)).GetComponent<TortillaTile>();
			tile.LoadTile(descriptor);
			tile.row = descriptor.row;
			tile.col = descriptor.col;
			PlaceInCell(tile.gameObject, descriptor.row, descriptor.col, 0);
			tiles[descriptor.row, descriptor.col] = tile;
		}

		for (int row = 0; row < numRows; row++) {
			for (int col = 0; col < numCols; col++) {
				char c = levelData.rows[row][col];
				if (c == 'P') {
					PizzaSlice slice = ((GameObject)Instantiate(resources.pizzaSlicePrefab)).GetComponent<PizzaSlice>();
					PlaceInCell(slice.gameObject, row, col, 1);
					slices[row, col] = slice;
				} else if (c >= '0' && c <= '9') {
					CreatePiece(row, col, c - '0', PieceType.ItemPiece);
				} else if (c >= 'a' && c <= 'f') {
					CreatePiece(row, col, c - 'a', PieceType.ProductPiece);
				}
			}
		}

		EventManager.BoardDidGetSetup(this);
		// GameController gets the board input only after InitGame, so the check waits
		Invoke("ShuffleIfNoChain", 0.5f);
	}

	void PlaceInCell(GameObject o, int row, int col, int sortingOrder) {
		o.transform.parent = transform;
		o.transform.position = CellPosition(row, col);
		o.GetComponent<SpriteRenderer>().sortingOrder = sortingOrder;
	}

	Piece CreatePiece(int row, int col, int itemType, PieceType pieceType) {
		GameObject o = new GameObject("Piece");
		o.AddComponent<SpriteRenderer>();
		Piece piece = o.AddComponent<ItemPiece>();
		piece.itemType = itemType;
		piece.pieceType = pieceType;
		piece.row = row;
		piece.col = col;
		o.GetComponent<SpriteRenderer>().sprite = GameResources.shared.PieceSprite(piece);
		PlaceInCell(o, row, col, 1);
		pieces[row, col] = piece;
		return piece;
	}

	/// <summary>
	/// A piece that may be part of a chain: an uncovered item or product.
	/// </summary>
	public bool IsChainable(Piece piece) {
		return piece != null && !piece.isCovered && (piece.pieceType == PieceType.ItemPiece || piece.pieceType == PieceType.ProductPiece);
	}

	/// <summary>
	/// Makes a move of a chain of three or more (BoardInput checked it).
	/// </summary>
	public void ResolveChain(List<Piece> chain) {
		ClearAndRefill(chain, CollectionType.Match);
		GameController.shared.currentPanel.MoveUsed();
	}

	/// <summary>
	/// Uses a power-up; it takes no move. The glove clears the piece, the knife its row and the
	/// sponge every piece of its item type; the spatula swaps it with the neighbour; the mixer (no
	/// piece) mixes the board as a shuffle does. One is taken from the player's and the use recorded.
	/// </summary>
	public void UsePowerUp(PowerUpType puType, Piece piece, Piece neighbour) {
		GameController gameController = GameController.shared;
		UserData.current.UsePowerUp(puType);
		gameController.levelStats.RecordUsedPowerUp(puType);
		if (puType == PowerUpType.Mixer) {
			gameController.BoardWillMixItems(1.5f, 1.6f, 0.2f, true);
			Invoke("ShuffleItems", 0.5f);
		} else if (puType == PowerUpType.Spatula) {
			bool coffeeAndTomato = (piece.itemType == 0 && neighbour.itemType == 5) || (piece.itemType == 5 && neighbour.itemType == 0);
			if (levelData.levelType == LevelData.LevelType.TugOfWar && coffeeAndTomato) {
				gameController.levelStats.RecordCoffeeTomatoSpatulaSwap();
			}
			int row = piece.row, col = piece.col;
			MovePiece(piece, neighbour.row, neighbour.col);
			MovePiece(neighbour, row, col);
			ShuffleIfNoChain();
		} else {
			List<Piece> cleared = new List<Piece>();
			foreach (Piece other in AllPieces(true)) {
				bool inRow = puType == PowerUpType.Knife && other.row == piece.row;
				bool sameType = puType == PowerUpType.Sponge && other.itemType == piece.itemType;
				if (IsChainable(other) && (other == piece || inRow || sameType)) {
					cleared.Add(other);
				}
			}
			ClearAndRefill(cleared, CollectionType.PowerUp);
		}
	}

	void MovePiece(Piece piece, int row, int col) {
		piece.row = row;
		piece.col = col;
		piece.transform.position = CellPosition(row, col);
		pieces[row, col] = piece;
	}

	// A chain's or a power-up's clearing, until the next move can begin
	void ClearAndRefill(List<Piece> cleared, CollectionType collectionType) {
		moveInProgress = true;
		GameController.shared.currentPanel.MovementStarted();
		EventManager.MoveStarted();
		float duration = ClearPieces(cleared, collectionType);
		Refill();
		Invoke("MoveSequenceEnded", duration);
	}

	/// <summary>
	/// Collects the pieces, then the tiles under them and the pizza slices beside them, and scores
	/// them. Returns how long their animations take.
	/// </summary>
	float ClearPieces(List<Piece> cleared, CollectionType collectionType) {
		TopPanel panel = GameController.shared.currentPanel;
		foreach (Piece piece in cleared) {
			pieces[piece.row, piece.col] = null;
		}
		// A cover falling while the pieces are noted stays on, so neighbours are uncovered first
		foreach (Piece piece in cleared) {
			for (int i = 0; i < 4; i++) {
				int row = piece.row + rowSteps[i], col = piece.col + colSteps[i];
				if (InBounds(row, col) && pieces[row, col] != null && pieces[row, col].isCovered) {
					pieces[row, col].Uncover();
				}
			}
		}
		foreach (Piece piece in cleared) {
			piece.Collect(panel.NoteCollectedPiece(piece, collectionType));
		}

		foreach (Piece piece in cleared) {
			Tile tile = tiles[piece.row, piece.col];
			if (tile != null) {
				tile.ExplosionOnTile(cleared.Count);
				if (tile.ShouldCollect()) {
					tiles[piece.row, piece.col] = null;
					CollectionResponse response = panel.NoteClearedTile(tile);
					if (response.collected) {
						tile.PlayRemoveAnimation(response.collectionTarget, response.CollectedCallback);
					} else {
						tile.PlayRemoveAnimation();
					}
				}
			}
		}

		float duration = moveDuration;
		int removalOrder = 0;
		foreach (Piece piece in cleared) {
			for (int i = 0; i < 4; i++) {
				int row = piece.row + rowSteps[i], col = piece.col + colSteps[i];
				if (InBounds(row, col) && slices[row, col] != null) {
					PizzaSlice slice = slices[row, col];
					slices[row, col] = null;
					slice.removalOrder = removalOrder;
					// slices leave one after another; each takes a second to grow and fly
					float delay = 0.2f * removalOrder;
					slice.CollectedWithAnimationDelay(delay, panel.NoteCollectedPizzaSlice(slice));
					duration = Mathf.Max(duration, delay + 1.1f);
					removalOrder++;
				}
			}
		}

		panel.ChangeScore(10 * cleared.Count);
		return duration;
	}

	/// <summary>
	/// Puts new pieces of the level's item types in the empty cells (not holes).
	/// </summary>
	void Refill() {
		List<int> types = levelData.itemTypes;
		for (int row = 0; row < numRows; row++) {
			for (int col = 0; col < numCols; col++) {
				if (pieces[row, col] == null && slices[row, col] == null && levelData.rows[row][col] != '.') {
					CreatePiece(row, col, types[Random.Range(0, types.Count)], PieceType.ItemPiece);
				}
			}
		}
	}

	void MoveSequenceEnded() {
		moveInProgress = false;
		GameController.shared.currentPanel.MoveSequenceCompleted();
		EventManager.NextMoveCanBegin();
		ShuffleIfNoChain();
	}

	public bool HasPossibleChain() {
		bool[,] seen = new bool[numRows, numCols];
		for (int row = 0; row < numRows; row++) {
			for (int col = 0; col < numCols; col++) {
				if (IsChainable(pieces[row, col]) && GroupSize(row, col, pieces[row, col].itemType, seen) >= 3) {
					return true;
				}
			}
		}
		return false;
	}

	// Size of the group of chainable pieces of this item type around the cell, not counting
	// cells seen before. Three connected pieces always make a chain.
	int GroupSize(int row, int col, int itemType, bool[,] seen) {
		if (!InBounds(row, col) || seen[row, col] || !IsChainable(pieces[row, col]) || pieces[row, col].itemType != itemType) {
			return 0;
		}
		seen[row, col] = true;
		int size = 1;
		for (int i = 0; i < 4; i++) {
			size += GroupSize(row + rowSteps[i], col + colSteps[i], itemType, seen);
		}
		return size;
	}

	List<Piece> AllPieces(bool uncoveredOnly) {
		List<Piece> list = new List<Piece>();
		foreach (Piece piece in pieces) {
			if (piece != null && !(uncoveredOnly && piece.isCovered)) {
				list.Add(piece);
			}
		}
		return list;
	}

	void ShuffleIfNoChain() {
		if (!GameController.shared.gameover && !HasPossibleChain()) {
			GameController.shared.BoardWillMixItems(1.5f, 1.6f, 0.2f, false);
			Invoke("ShuffleItems", 0.5f);
		}
	}

	/// <summary>
	/// Mixes the pieces' types at least once, then until a chain is possible; if mixing alone
	/// doesn't find one, new types are drawn.
	/// </summary>
	void ShuffleItems() {
		List<Piece> list = AllPieces(false);
		List<int> types = levelData.itemTypes;
		for (int tries = 0; tries == 0 || (tries < 50 && !HasPossibleChain()); tries++) {
			for (int i = list.Count - 1; i > 0; i--) {
				int j = Random.Range(0, i + 1);
				int itemType = list[i].itemType;
				PieceType pieceType = list[i].pieceType;
				list[i].itemType = list[j].itemType;
				list[i].pieceType = list[j].pieceType;
				list[j].itemType = itemType;
				list[j].pieceType = pieceType;
				if (tries >= 25) {
					list[i].itemType = types[Random.Range(0, types.Count)];
				}
			}
		}
		foreach (Piece piece in list) {
			piece.GetComponent<SpriteRenderer>().sprite = GameResources.shared.PieceSprite(piece);
		}
	}

	/// <summary>
	/// A boss cover falls from the transform onto a random uncovered piece.
	/// </summary>
	public void CoverWillFallFromTransform(Transform from) {
		List<Piece> list = AllPieces(true);
		if (list.Count > 0) {
			GameResources resources = GameResources.shared;
			GameObject cover = resources.SpriteObject(resources.topCoverPackageSprite);
			cover.transform.position = from.position;
			list[Random.Range(0, list.Count)].Cover(cover);
		}
	}

	/// <summary>
	/// Turns leftover moves into bonus items one after another; each clears its piece and the
	/// pieces next to it. Then the level's win view may show.
	/// </summary>
	public void CreateBonusSuperItems(int count) {
		StartCoroutine(BonusSuperItems(count));
	}

	IEnumerator BonusSuperItems(int count) {
		TopPanel panel = GameController.shared.currentPanel;
		for (int n = 0; n < count; n++) {
			yield return new WaitForSeconds(0.4f);
			List<Piece> list = AllPieces(false);
			Piece piece = list[Random.Range(0, list.Count)];
			panel.SuperItemIsBeingCreatedFromBonusMove();
			List<Piece> cleared = new List<Piece>();
			cleared.Add(piece);
			for (int i = 0; i < 4; i++) {
				int row = piece.row + rowSteps[i], col = piece.col + colSteps[i];
				if (InBounds(row, col) && pieces[row, col] != null) {
					cleared.Add(pieces[row, col]);
				}
			}
			ClearPieces(cleared, CollectionType.SuperItem);
			Refill();
		}
		yield return new WaitForSeconds(moveDuration);
		GameController.shared.BonusExplosionsOver();
	}
}
