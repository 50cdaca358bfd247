/// <summary>
/// A piece's kind; PieceSprite uses product sprites for ProductPiece and piece sprites for every
/// other kind.
/// </summary>
public enum PieceType
{
	ItemPiece,
	ProductPiece,
	CookiePiece,
	JellyPiece,
	IcePiece,
}
