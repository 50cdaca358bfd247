using UnityEngine;

/// <summary>
/// The panel's answer for a cleared item: whether it is collected, where it flies and who to
/// call on arrival.
/// </summary>
public class CollectionResponse
{
	public bool collected;
	public Vector3 collectionTarget;
	public PieceCollected CollectedCallback;
}
