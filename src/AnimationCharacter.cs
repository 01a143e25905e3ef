using UnityEngine;

public class AnimationCharacter : MonoBehaviour
{
	public Animator animator;

	public void SetWalking(Vector3 move)
	{
		animator.SetFloat("Turn",move.x);
		animator.SetFloat("Forward",move.z);
	}

	public void JumpCover()
	{
		animator.SetTrigger("JumpCover");
	}

	// the Death state carries the DeathComplete behaviour
	public void Death()
	{
		animator.SetTrigger("Death");
	}
}
