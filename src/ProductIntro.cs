using UnityEngine;
using Baklava;
using Holoville.HOTween;

/// <summary>
/// The product introduction shown at the start of level index 3; slides in, and out again on
/// its continue button.
/// </summary>
public class ProductIntro : MonoBehaviour
{
	public void Show() {
		Vector3 onScreen = transform.position;
		transform.position = onScreen + new Vector3(Functions.GetWorldSize().x, 0, 0);
		HOTween.To(transform, 0.5f, new TweenParms().Prop("position", onScreen).Ease(EaseType.EaseOutExpo));
	}

	public void ContinueButtonPressed() {
		Vector3 offScreen = transform.position - new Vector3(Functions.GetWorldSize().x, 0, 0);
		HOTween.To(transform, 0.5f, new TweenParms().Prop("position", offScreen).Ease(EaseType.EaseInExpo).OnComplete(DidLeaveScene));
	}

	void DidLeaveScene() {
		GameController.shared.ProductIntroLeftScene();
		Destroy(gameObject);
	}
}
