/// <summary>
/// Called with the item once its collect animation ends, as Piece.CollectAnimationComplete does.
/// </summary>
public delegate void PieceCollected(GameItem item);
