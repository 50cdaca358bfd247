using UnityEngine;

/// <summary>
/// One slot of the Next board: the icon of a goal waiting behind the three visible orders.
/// </summary>
public class UpcomingOrder : MonoBehaviour
{
	public GameObject orderSpriteObject;

	public int orderID;

	/// <summary>
	/// The descriptor is what CollectionGoal.descriptor gives: the goal itself.
	/// </summary>
	public void LoadType(object descriptor)
	{
		CustomerOrder.SetIcon(orderSpriteObject, descriptor as BaklavaGoal);
	}

	public void FadeOut(float delay)
	{
		CustomerOrder.FadeChildren(gameObject, 0, delay);
		Invoke("DidFadeOut", delay + CustomerOrder.moveDuration);
	}

	void DidFadeOut()
	{
		Destroy(gameObject);
	}

	public void SlideIntoSpot(Vector3 position, float delay)
	{
		CustomerOrder.SlideTo(transform, position, delay);
	}

	public void FadeIntoSpot(Vector3 position, float delay)
	{
		CustomerOrder.SetAlphaInChildren(gameObject, 0);
		CustomerOrder.FadeChildren(gameObject, 1, delay);
		CustomerOrder.SlideTo(transform, position, delay);
	}
}
