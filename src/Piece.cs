using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// A board piece. A covered piece can't be chained until a neighbour is cleared.
/// </summary>
public class Piece : GameItem
{
	public PieceType pieceType;
	public int itemType;
	public bool isCovered;
	public int row;
	public int col;
	GameObject cover;

	/// <summary>
	/// A boss cover lands on the piece from where it is now.
	/// </summary>
	public void Cover(GameObject aCover) {
		isCovered = true;
		cover = aCover;
		cover.GetComponent<SpriteRenderer>().sortingOrder = 2;
		cover.transform.parent = transform;
		HOTween.To(cover.transform, 0.5f, new TweenParms().Prop("position", transform.position).Ease(EaseType.EaseInExpo));
	}

	public void Uncover() {
		isCovered = false;
		Destroy(cover);
		cover = null;
	}

	/// <summary>
	/// Flies to the collection target and calls the callback on arrival, or fades out when not
	/// collected; destroys itself afterwards.
	/// </summary>
	public void Collect(CollectionResponse response) {
		CollectionComplete = response.CollectedCallback;
		SpriteRenderer renderer = GetComponent<SpriteRenderer>();
		renderer.sortingOrder = 10;
		if (response.collected) {
			HOTween.To(transform, 0.5f, new TweenParms().Prop("position", response.collectionTarget).Ease(EaseType.EaseInOutSine).OnComplete(
				CollectAnimationComplete));
		} else {
			HOTween.To(renderer, 0.3f, new TweenParms().Prop("color", new Color(1f, 1f, 1f, 0)).OnComplete(CollectAnimationComplete));
		}
	}

	void CollectAnimationComplete() {
		if (CollectionComplete != null) {
			CollectionComplete(this);
		}
		Destroy(gameObject);
	}
}
