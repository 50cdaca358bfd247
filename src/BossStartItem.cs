using UnityEngine;

/// <summary>
/// An item of the boss start popup: the item's sprite on its own renderer and a good or bad mark.
/// </summary>
public class BossStartItem : MonoBehaviour
{
	public SpriteRenderer markRenderer;

	public void SetSpriteAndMark(Sprite sprite, Sprite mark)
	{
		GetComponent<SpriteRenderer>().sprite = sprite;
		markRenderer.sprite = mark;
	}
}
