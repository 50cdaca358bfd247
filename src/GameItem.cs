using UnityEngine;

/// <summary>
/// Anything on the board that can be collected; CollectionComplete is called when it arrives.
/// </summary>
public class GameItem : MonoBehaviour
{
	public PieceCollected CollectionComplete;
}
