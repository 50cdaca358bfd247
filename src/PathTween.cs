using UnityEngine;

/// <summary>
/// While enabled, moves its object toward the target and disables itself on arrival.
/// </summary>
public class PathTween : MonoBehaviour
{
	public float speed = 10f;
	Vector3 target;

	public void Init(Vector3 aTarget) {
		target = aTarget;
	}

	void Update() {
		transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
		if (transform.position == target) {
			enabled = false;
		}
	}
}
