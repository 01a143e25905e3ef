/*
 * Walks the tutorial through its stages in TutorialState order. ShowNewTutorial is called by
 * trigger volumes or on the third kill. It shows the screen for the current stage, applies that
 * stage's gameplay change, moves to the next stage and pauses time. CloseTutorial hides the last
 * shown screen and resumes time. Each time the object is enabled, ResetTutorial rearms every
 * trigger and restores the starting restrictions.
 */
using System.Collections.Generic;
using UnityEngine;

public class Tutorial : MonoBehaviour {
    public static Tutorial instance;
    
    public List<GameObject> TutorialScreens = new List<GameObject>();

    public TutorialState tutorialState;

    public Cover cover;

    /// <summary>
    /// Starts true and is cleared only when the LearnShoot stage is shown.
    /// </summary>
    public bool cantLockon = true;

    private int deathCounter;

    public GameObject Exit;

	// Use this for initialization
	public void Awake () {
        instance = this;
        Exit.SetActive(false);
    }

    public void OnEnable()
    {
        ResetTutorial();
    }

    public void ResetTutorial()
    {
        TutorialTrigger[] triggers = FindObjectsOfType(typeof(TutorialTrigger)) as TutorialTrigger[];

        foreach (TutorialTrigger trigger in triggers)
        {
            trigger.ResetTrigger();
        }
        cantLockon = true;
        cover.Jumpable = false;
        Exit.SetActive(false);
        // Returns the stage to LearnWalk, the first value.
        tutorialState = 0;
        deathCounter = 0;
    }

    public void EnemyKilled()
    {
        deathCounter++;
        // Only the third kill advances the tutorial. Later kills do nothing here.
        if (deathCounter == 3)
        {
            ShowNewTutorial();
        }
    }

    public void ShowNewTutorial()
    {
        // The screen and the logic both use the stage before it advances, so TutorialScreens needs
        // one entry per stage in enum order.
        TutorialScreens[(int)tutorialState].SetActive(true);
        SetTutorialLogic();
        tutorialState++;
        Time.timeScale = 0;
    }

    private void SetTutorialLogic()
    {
        // Stages without a case here (stealth, cover and speed) only show their screen.
        switch (tutorialState) {
            case TutorialState.LearnWalk:
                UIManager.instance.FireButton.SetActive(false);
                break;
            case TutorialState.LearnShoot:
                UIManager.instance.FireButton.SetActive(true);
                cantLockon = false;
                break;
            case TutorialState.LearnJump:
                cover.Jumpable = true;
                break;
            case TutorialState.LearnExit:
                Exit.SetActive(true);
                break;
        }
    }

    public void CloseTutorial()
    {
        // The stage was already advanced when the screen was shown. For example, after the
        // LearnShoot screen (3) appears the stage is 4, so this closes screen 3.
        TutorialScreens[((int)tutorialState - 1)].SetActive(false);
        Time.timeScale = 1;
    }

    public enum TutorialState
    {
        LearnWalk,
        LearnStealth,
        LearnCover,
        LearnShoot,
        LearnJump,
        LearnSpeed,
        LearnExit
    }
}
