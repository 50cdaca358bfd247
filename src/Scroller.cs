using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// A vertical scroll view: the content moves up by the scroll value, from 0 (top) to contentHeight.
/// </summary>
public class Scroller : MonoBehaviour
{
	public Transform content;
	public float contentHeight;

	float _scroll = 0;
	public float scroll { get { return _scroll; } }

	public void SetScroll(float aScroll, bool animated)
	{
		_scroll = Mathf.Clamp(aScroll, 0, contentHeight);
		Vector3 pos = content.localPosition;
		pos.y = _scroll;
		if(animated)
		{
			HOTween.To(content, 0.3f, new TweenParms().Prop("localPosition", pos).Ease(EaseType.EaseOutExpo));
		}
		else
		{
			content.localPosition = pos;
		}
	}
}
