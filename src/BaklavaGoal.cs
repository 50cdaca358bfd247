using UnityEngine;

/// <summary>
/// One order of a goals level: what it takes (goalType, and itemType for pieces) and how many
/// are still needed.
/// </summary>
public class BaklavaGoal
{
	public GoalType goalType;
	public int itemType = -1;
	public int itemsToCollect;
	public int orderID;

	public BaklavaGoal Clone() {
		return (BaklavaGoal)MemberwiseClone();
	}

	public void DidCollect() {
		itemsToCollect--;
	}

	public bool IsComplete() {
		return itemsToCollect <= 0;
	}

	public bool ShouldAddCookie() {
		return goalType == GoalType.CookieDrop && itemsToCollect > 0;
	}

	// Products count as their item type
	public virtual bool AcceptsPiece(Piece piece) {
		bool isItem = piece.pieceType == PieceType.ItemPiece || piece.pieceType == PieceType.ProductPiece;
		return (goalType == GoalType.PieceCollect || goalType == GoalType.ToGoCollect) && isItem && piece.itemType == itemType;
	}

	public bool AcceptsTile(Tile tile) {
		return goalType == GoalType.ClearTiles && tile.tileType == TileType.Tortilla;
	}

	public bool AcceptsToast(GameObject toast) {
		return goalType == GoalType.Toasts;
	}

	public bool AcceptsBottle(Bottle bottle) {
		return goalType == GoalType.Bottles;
	}

	public bool AcceptsSlice(PizzaSlice slice) {
		return goalType == GoalType.PizzaSliceCollect;
	}
}
