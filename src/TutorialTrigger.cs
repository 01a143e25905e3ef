/*
 * Shows the next tutorial stage the first time any collider enters this trigger, then ignores
 * later entries until ResetTrigger rearms it.
 */
using UnityEngine;

public class TutorialTrigger : MonoBehaviour {

    private bool triggered;

    public void ResetTrigger()
    {
        triggered = false;
    }

    /// <summary>
    /// Unity accepts this parameterless form of the trigger message.
    /// </summary>
    void OnTriggerEnter()
    {
        if (triggered)
            return;
        Tutorial.instance.ShowNewTutorial();
        triggered = true;
    }
}
