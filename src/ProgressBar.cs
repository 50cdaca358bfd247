using UnityEngine;

/// <summary>
/// The tug-of-war bar: the fill is scaled along x to the ratio (0 empty, 1 full).
/// </summary>
public class ProgressBar : MonoBehaviour
{
	public GameObject fill;

	public void SetRatio(float ratio)
	{
		Vector3 scale = fill.transform.localScale;
		scale.x = Mathf.Clamp01(ratio);
		fill.transform.localScale = scale;
	}
}
