using UnityEngine;
using TMPro;
using Holoville.HOTween;

/// <summary>
/// One visible order of the top panel: the item's icon, how many are still needed, and a tick once
/// none are. The panel moves orders around with SlideIntoSpot, FadeIntoSpot and FadeOut.
/// </summary>
public class CustomerOrder : MonoBehaviour
{
	public GameObject orderSpriteObject;
	public TextMeshPro countLabel;
	public GameObject tick;

	public int orderID;

	public const float completeAnimationDuration = 0.5f;
	public const float moveDuration = 0.3f;

	int numItems;
	float completeAnimationEndTime = -1;

	void Awake()
	{
		tick.SetActive(false);
	}

	public void LoadGoal(BaklavaGoal goal)
	{
		SetIcon(orderSpriteObject, goal);
	}

	public void UpdateNumItems(int aNumItems)
	{
		numItems = aNumItems;
		countLabel.text = numItems.ToString();
	}

	public int GetNumberOfItems()
	{
		return numItems;
	}

	/// <summary>
	/// An item reached the order. The last one swaps the count for the tick, which pops in over
	/// completeAnimationDuration.
	/// </summary>
	public void HandlePieceCollected(GameItem item)
	{
		if(numItems <= 0)
		{
			return;
		}

		UpdateNumItems(numItems - 1);
		if(numItems == 0)
		{
			countLabel.gameObject.SetActive(false);
			tick.SetActive(true);
			Vector3 scale = tick.transform.localScale;
			tick.transform.localScale = Vector3.zero;
			HOTween.To(tick.transform, completeAnimationDuration, new TweenParms().Prop("localScale", scale).Ease(EaseType.EaseOutExpo));
			completeAnimationEndTime = Time.time + completeAnimationDuration;
		}
	}

	public Vector3 TargetPosition()
	{
		return orderSpriteObject.transform.position;
	}

	public float TimeLeftForCompleteAnimation()
	{
		return Mathf.Max(0, completeAnimationEndTime - Time.time);
	}

	public void FadeOut(float delay)
	{
		FadeChildren(gameObject, 0, delay);
		Invoke("DidFadeOut", delay + moveDuration);
	}

	void DidFadeOut()
	{
		Destroy(gameObject);
	}

	public void SlideIntoSpot(Vector3 position, float delay)
	{
		SlideTo(transform, position, delay);
	}

	public void FadeIntoSpot(Vector3 position, float delay)
	{
		SetAlphaInChildren(gameObject, 0);
		FadeChildren(gameObject, 1, delay);
		SlideTo(transform, position, delay);
	}

	/// <summary>
	/// The icon of a goal: the big piece sprite of its item, where it has one.
	/// </summary>
	public static void SetIcon(GameObject iconObject, BaklavaGoal goal)
	{
		Sprite[] sprites = GameResources.shared.bigPieceSprites;
		if(goal != null && goal.itemType >= 0 && goal.itemType < sprites.Length)
		{
			iconObject.GetComponent<SpriteRenderer>().sprite = sprites[goal.itemType];
		}
	}

	public static void SlideTo(Transform aTransform, Vector3 position, float delay)
	{
		HOTween.To(aTransform, moveDuration, new TweenParms().Prop("position", position).Ease(EaseType.EaseInOutSine).Delay(delay));
	}

	/// <summary>
	/// Tweens the alpha of every sprite and label under the object.
	/// </summary>
	public static void FadeChildren(GameObject root, float alpha, float delay)
	{
		foreach(SpriteRenderer r in root.GetComponentsInChildren<SpriteRenderer>())
		{
			HOTween.To(r, moveDuration, new TweenParms().Prop("color", WithAlpha(r.color, alpha)).Delay(delay));
		}
		foreach(TextMeshPro t in root.GetComponentsInChildren<TextMeshPro>())
		{
			HOTween.To(t, moveDuration, new TweenParms().Prop("color", WithAlpha(t.color, alpha)).Delay(delay));
		}
	}

	public static void SetAlphaInChildren(GameObject root, float alpha)
	{
		foreach(SpriteRenderer r in root.GetComponentsInChildren<SpriteRenderer>())
		{
			r.color = WithAlpha(r.color, alpha);
		}
		foreach(TextMeshPro t in root.GetComponentsInChildren<TextMeshPro>())
		{
			t.color = WithAlpha(t.color, alpha);
		}
	}

	static Color WithAlpha(Color color, float alpha)
	{
		color.a = alpha;
		return color;
	}
}
