using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Reads the touch path over the board and hands a chain of three or more orthogonally adjacent
/// pieces of one item type to the board. Stepping back onto the previous cell takes back the last
/// link; a step to any other cell that doesn't extend the chain spoils the whole path.
/// </summary>
public class BoardInput : MonoBehaviour
{
	Board board;
	bool inputEnabled = true;
	List<Piece> chain;
	bool pathSpoiled;

	void Awake() {
		board = GetComponent<Board>();
	}

	public void SetInputEnabled(bool isEnabled) {
		inputEnabled = isEnabled;
		if (!isEnabled) {
			chain = null;
		}
	}

	void Update() {
		// A popup on top takes the touches, as its background does on a device
		if (!inputEnabled || board.moveInProgress || UIController.shared.TopPopup() != null) {
			return;
		}
		int row, col;
		bool onBoard = board.CellAt(Camera.main.ScreenToWorldPoint(Input.mousePosition), out row, out col);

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
}
