using UnityEngine;
using Holoville.HOTween;

public static class TweenUtils
{
	/// <summary>
	/// Fades the renderer's colour to the given alpha over duration seconds.
	/// </summary>
	public static void Fade(SpriteRenderer renderer, float toAlpha, float duration) {
		Color color = renderer.color;
		color.a = toAlpha;
		HOTween.To(renderer, duration, new TweenParms().Prop("color", color));
	}
}
