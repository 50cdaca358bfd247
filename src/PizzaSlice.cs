/*
 * Animates a pizza slice leaving the board: a collected slice grows and flies to its target, an
 * uncollected one fades, and both then call back and destroy themselves.
 */
using UnityEngine;
using Holoville.HOTween;

public class PizzaSlice : GameItem {

	public int removalOrder;

	public void CollectedWithAnimationDelay(float animationDelay, CollectionResponse response)
	{
		CollectionComplete = response.CollectedCallback;
		SpriteRenderer renderer = GetComponent<SpriteRenderer>();

		if (response.collected) {
			HOTween.To(transform, 0.5f, new TweenParms().Prop("localScale", new Vector3(1.5f, 1.5f, 1f)).Ease(EaseType.EaseInOutSine).OnStart(
				CollectMovementStart).Delay(animationDelay));

			// Starts at delay + 0.5 s, when the 0.5 s grow ends, so the slice enlarges before
			// moving.
			HOTween.To(transform, 0.5f, new TweenParms().Prop("position", response.collectionTarget).Ease(EaseType.EaseInOutSine).OnComplete(
				CollectAnimationComplete).Delay(animationDelay + 0.5f));
		} else {
			HOTween.To(renderer, 0.5f, new TweenParms().Prop("color", new Color(1f, 1f, 1f, 0)).Ease(EaseType.EaseInOutSine).OnComplete(
				CollectAnimationComplete).Delay(animationDelay + 0.5f));
		}
	}

	private void CollectMovementStart()
	{
		SpriteRenderer renderer = GetComponent<SpriteRenderer>();
		renderer.sortingLayerName = "TutorialLayer";
		// Later removal orders draw on top: removalOrder 2 gives sorting order 22.
		renderer.sortingOrder = 20 + removalOrder;

		AudioManager audioManager = UIController.shared.audioManager;
		audioManager.PlaySound(audioManager.pizzaBake);
	}

	private void CollectAnimationComplete()
	{
		if (CollectionComplete != null) {
			CollectionComplete(this);
		}
		
		Destroy(gameObject);
	}

}
