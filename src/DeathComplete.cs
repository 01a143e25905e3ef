/*
 * Writes a log message each time the animator enters the state this behaviour is attached to.
 */
using UnityEngine;

public class DeathComplete : StateMachineBehaviour
{
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo,	int layerIndex)
	{
		Debug.Log("Complete");
	}
}
