using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// The score bar of the top panel: a fill scaled to the share of the full score, and a lit star for
/// each star the score has earned so far.
/// </summary>
public class StarBar : MonoBehaviour
{
	public GameObject fill;
	public GameObject[] litStars;

	public void SetPercentage(float percentage, int numStars, bool animated)
	{
		Vector3 scale = fill.transform.localScale;
		scale.x = Mathf.Clamp01(percentage);
		if(animated)
		{
			HOTween.To(fill.transform, 0.3f, new TweenParms().Prop("localScale", scale).Ease(EaseType.EaseOutExpo));
		}
		else
		{
			fill.transform.localScale = scale;
		}

		for(int i = 0; i < litStars.Length; i++)
		{
			litStars[i].SetActive(i < numStars);
		}
	}
}
