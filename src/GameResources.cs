/*
 * Holds the game scene's sprites and prefabs behind one shared instance; the per-item-type arrays
 * are indexed by itemType.
 */
using UnityEngine;

/// <summary>
/// The game scene's art for one device size; GameController instantiates the prefab and sets
/// _shared.
/// </summary>
public class GameResources : MonoBehaviour
{
	public static GameResources _shared;
	public static GameResources shared {
		get {
			if (_shared == null) {
				// When there is no GameResources in the scene, _shared stays null, so the search
				// runs again on the next get.
				_shared = (GameResources)FindObjectOfType(typeof(GameResources));
			}
			return _shared;
		}
	}

	public Sprite blackPixel;
	public Sprite topBackground;
	public Sprite topCaravan;
	public Sprite topCaravanCounter;
	public Sprite topCoverPackageSprite;

	// By item type
	public Sprite[] pieceSprites;
	public Sprite[] productSprites;
	public Sprite[] bigPieceSprites;

	public GameObject tortillaTilePrefab;
	public GameObject pizzaSlicePrefab;
	public GameObject tutorialPrefab;
	public GameObject levelStartProductInfo;

	public GameObject SpriteObject(Sprite sprite) {
		GameObject o = new GameObject(sprite != null ? sprite.name : "Sprite");
		o.AddComponent<SpriteRenderer>().sprite = sprite;
		return o;
	}

	/// <summary>
	/// itemType must be within productSprites for a product piece, and within pieceSprites for any
	/// other piece.
	/// </summary>
	public Sprite PieceSprite(Piece piece) {
		if (piece.pieceType == PieceType.ProductPiece) {
			return productSprites[piece.itemType];
		}
		return pieceSprites[piece.itemType];
	}
}
