/*
 * Base board tile holding its grid position and descriptor, with no-op hooks for subclasses and a
 * default removal that fades the sprite, then destroys the tile.
 */
using UnityEngine;
using Baklava;
using Holoville.HOTween;

public class Tile : GameItem
{
	public int row;
	public int col;

	protected TileDescriptor tileDescriptor;

	public TileType tileType {
		get { return tileDescriptor.tileType; }
	}

	public int initialNumLayers {
		get { return tileDescriptor.numLayers; }
	}
	
	public virtual void LoadTile(TileDescriptor descriptor) { }

	public virtual void ExplosionOnTile(int chainLength) { }

	public void RemoveAnimationFinished()
	{
		Destroy(gameObject);
	}
	
	private void Awake() {
		// -1 marks a tile not yet placed on the grid.
		row = -1;
		col = -1;
	}

	public virtual bool ShouldCollect()
	{
		return false;
	}

	public virtual void PlayRemoveAnimation() {
		SpriteRenderer renderer = gameObject.GetComponent<SpriteRenderer>();
		HOTween.To(
			renderer, 0.5f, new TweenParms().Prop(
				"color", new Color(1f, 1f, 1f, 0)).Ease(EaseType.EaseInOutSine).OnComplete(
					RemoveAnimationFinished));
	}

	public virtual void PlayRemoveAnimation(Vector3 collectionTarget, PieceCollected callback) {
		gameObject.GetComponent<PathTween>().Init(collectionTarget);
		gameObject.GetComponent<PathTween>().enabled = true;
	}
}
