using UnityEngine;

/// <summary>
/// A boss of the tug-of-war levels. Its animator cheers at good pieces (and stays happy once the
/// tug is won) and sulks at bad ones.
/// </summary>
[RequireComponent(typeof(Animator))]
public class BossCharacter : MonoBehaviour
{
	public void GotHappy(bool isHappy)
	{
		Animator animator = GetComponent<Animator>();
		animator.SetBool("isHappy", isHappy);
		animator.SetTrigger("gotHappy");
	}

	public void GotUpset()
	{
		GetComponent<Animator>().SetTrigger("gotUpset");
	}
}
