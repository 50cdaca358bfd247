/// <summary>
/// A piece of an item type; a product piece is one too and counts as its item type.
/// </summary>
public class ItemPiece : Piece
{
}
