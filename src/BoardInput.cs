using UnityEngine;
using System.Collections.Generic;
using Baklava;

/// <summary>
/// Reads the touch path over the board and hands a chain of three or more orthogonally adjacent
/// pieces of one item type to the board. Stepping back onto the previous cell takes back the last
/// link; a step to any other cell that doesn't extend the chain spoils the whole path. An armed
/// power-up takes the next touch instead: the glove, knife and sponge act on the touched piece, the
/// spatula on a drag from one piece to a neighbouring one.
/// </summary>
public class BoardInput : MonoBehaviour
{
	Board board;
	bool inputEnabled = true;
	List<Piece> chain;
	bool pathSpoiled;
	PowerUpType armedPowerUp = PowerUpType.None;
	Piece spatulaPiece;

	void Awake() {
		board = GetComponent<Board>();
	}

	public void SetInputEnabled(bool isEnabled) {
		inputEnabled = isEnabled;
		if (!isEnabled) {
			chain = null;
		}
	}

	public bool IsTakingInput() {
		// A popup on top takes the touches, as its background does on a device
		return inputEnabled && !board.moveInProgress && UIController.shared.TopPopup() == null;
	}

	public void ArmPowerUp(PowerUpType puType) {
		armedPowerUp = puType;
		spatulaPiece = null;
	}

	public PowerUpType ArmedPowerUp() {
		return armedPowerUp;
	}

	void Update() {
		if (!IsTakingInput()) {
			return;
		}
		int row, col;
		bool onBoard = board.CellAt(Camera.main.ScreenToWorldPoint(Input.mousePosition), out row, out col);
		if (armedPowerUp != PowerUpType.None) {
			PowerUpTouch(onBoard && board.IsChainable(board.PieceAt(row, col)) ? board.PieceAt(row, col) : null);
			return;
		}

		if (Input.GetMouseButtonDown(0)) {
			chain = null;
			if (onBoard && board.IsChainable(board.PieceAt(row, col))) {
				chain = new List<Piece>();
				chain.Add(board.PieceAt(row, col));
				pathSpoiled = false;
				EventManager.MoveInputStarted();
			}
		} else if (chain != null && (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0)) && onBoard && !pathSpoiled) {
			ExtendChain(board.PieceAt(row, col), row, col);
		}

		if (chain != null && Input.GetMouseButtonUp(0)) {
			int chainLength = pathSpoiled ? 0 : chain.Count;
			List<Piece> finished = chain;
			chain = null;
			EventManager.MoveInputEnded(chainLength);
			if (chainLength >= 3) {
				board.ResolveChain(finished);
			}
		}
	}

	void ExtendChain(Piece piece, int row, int col) {
		Piece last = chain[chain.Count - 1];
		if (last.row == row && last.col == col) {
			return;
		}
		if (chain.Count > 1 && chain[chain.Count - 2] == piece) {
			chain.RemoveAt(chain.Count - 1);
			return;
		}
		bool adjacent = Mathf.Abs(last.row - row) + Mathf.Abs(last.col - col) == 1;
		if (adjacent && board.IsChainable(piece) && piece.itemType == last.itemType && !chain.Contains(piece)) {
			chain.Add(piece);
		} else {
			pathSpoiled = true;
		}
	}

	void PowerUpTouch(Piece touched) {
		if (Input.GetMouseButtonDown(0)) {
			spatulaPiece = null;
			if (touched != null && armedPowerUp == PowerUpType.Spatula) {
				spatulaPiece = touched;
			} else if (touched != null) {
				UseArmedPowerUp(touched, null);
			}
		} else if (spatulaPiece != null && Input.GetMouseButtonUp(0)) {
			Piece first = spatulaPiece;
			spatulaPiece = null;
			if (touched != null && Mathf.Abs(first.row - touched.row) + Mathf.Abs(first.col - touched.col) == 1) {
				UseArmedPowerUp(first, touched);
			}
		}
	}

	void UseArmedPowerUp(Piece piece, Piece neighbour) {
		PowerUpType puType = armedPowerUp;
		armedPowerUp = PowerUpType.None;
		board.UsePowerUp(puType, piece, neighbour);
	}
}
