using UnityEngine;

/// <summary>
/// The moves counter of the top panel; its animator plays the warning of the last five moves.
/// </summary>
[RequireComponent(typeof(Animator))]
public class MoveCounter : MonoBehaviour
{
	public void PlayLastFiveMovesAnimation()
	{
		GetComponent<Animator>().SetTrigger("lastFiveMoves");
	}
}
