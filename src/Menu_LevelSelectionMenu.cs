/*
 * Drives the campaign selection screen. It gathers every level button in the scene, sorted by
 * campaign number. It shows completion and difficulty stars and the soft-currency reward for the
 * selected campaign, read from LevelManager. Each time the menu is enabled, the selection resets
 * to the campaign one below Account.HighestLevelUnlocked and the draggable window is recentred on
 * that button. PlayGame either starts the tutorial, or hands the chosen campaign to Account and
 * starts the game.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;


public class Menu_LevelSelectionMenu : MonoBehaviour {

	public Menu_Manager MM;

	public GameObject DragableWindow;

	public GameObject DifficultyStar_1;
	public GameObject DifficultyStar_2;
	public GameObject DifficultyStar_3;
	public GameObject DifficultyStar_4;

	public GameObject StealthStar;
	public GameObject GunsBlazingStar;
	public GameObject SpeedStar;

	public Text Reward_SoftCurrencyText;
	public Text Reward_HardCurrencyText;

	public int SelectedButton;

	public Menu_LevelSelectionButton[] ButtonList;

	/// <summary>
	/// When true, PlayGame starts the tutorial instead of a campaign; selecting any campaign clears
	/// it.
	/// </summary>
	bool TutorialSelected;
	public Image TutorialButton;
	public Sprite TutorialSelectedSprite;
	public Sprite TutorialNonSelectSprite;

	Vector3 DragableWindowStartPosition;

	void Start () {
		if(MM == null) { Debug.LogError("Menu Manager not assigned! | " + gameObject.name); }

		// Sorting by CampaignNumber lines array positions up with campaign numbers. SetCenter
		// relies on this when it indexes ButtonList by SelectedButton.
		ButtonList = (FindObjectsOfType(typeof(Menu_LevelSelectionButton)) as Menu_LevelSelectionButton[]).OrderBy(button => button.CampaignNumber).ToArray();

        SetCenter();

		SelectedCampaign(Account.instance.HighestLevelUnlocked-1);

		UpdateLevelSelectionMenu();
	}

	void OnEnable(){

		SelectedCampaign(Account.instance.HighestLevelUnlocked-1);

		UpdateLevelSelectionMenu();

		SetCenter();
	}

	/// <summary>
	/// Negates the selected button's local x so the button lands on the window's origin, keeping
	/// the stored y and z. A button at x = 600 moves the window to x = -600.
	/// </summary>
	void SetCenter(){
		if(ButtonList.Length == 0){
			return;
		}

		Vector3 targetPosLocal = new Vector3(-ButtonList[SelectedButton].GetComponent<RectTransform>().localPosition.x,DragableWindowStartPosition.y,DragableWindowStartPosition.z);

		DragableWindow.transform.localPosition = targetPosLocal;

	}

	public void SelectTutorial(){
		TutorialSelected = true;
		TutorialButton.sprite = TutorialSelectedSprite;

		UpdateLevelSelectionMenu();
	}

	public void PlayTutorial(){
		GameManager.instance.StartTutorial();
	}

    public void SelectedCampaign(int Campaign)
    {
        TutorialSelected = false;
        TutorialButton.sprite = TutorialNonSelectSprite;

        SelectedButton = Campaign;

        if (LevelManager.instance.Campaign[SelectedButton] != null)
        {


            // Play-style stars start grey (0.6), and only the styles marked completed for this
            // campaign turn white.
            GunsBlazingStar.GetComponent<Image>().color = new Color(0.6f, 0.6f, 0.6f);
            StealthStar.GetComponent<Image>().color = new Color(0.6f, 0.6f, 0.6f);
            SpeedStar.GetComponent<Image>().color = new Color(0.6f, 0.6f, 0.6f);

            if (LevelManager.instance.Campaign[SelectedButton].GunsBlazingCompleted)
            {
                GunsBlazingStar.GetComponent<Image>().color = Color.white;
            }

            if (LevelManager.instance.Campaign[SelectedButton].StealthCompleted)
            {
                StealthStar.GetComponent<Image>().color = Color.white;
            }

            if (LevelManager.instance.Campaign[SelectedButton].SpeedCompleted)
            {
                SpeedStar.GetComponent<Image>().color = Color.white;
            }

            Reward_SoftCurrencyText.text = MM.ConvertToSortedString(LevelManager.instance.Campaign[SelectedButton].BaseReward);
            DifficultyStar_1.GetComponent<Image>().color = new Color(0.6f, 0.6f, 0.6f);
            DifficultyStar_2.GetComponent<Image>().color = new Color(0.6f, 0.6f, 0.6f);
            DifficultyStar_3.GetComponent<Image>().color = new Color(0.6f, 0.6f, 0.6f);
            DifficultyStar_4.GetComponent<Image>().color = new Color(0.6f, 0.6f, 0.6f);

            // Difficulty stars follow the room count. A campaign with 2 rooms lights stars 1 and 2
            // and leaves 3 and 4 grey; 4 or more rooms light all four.
            if (LevelManager.instance.Campaign[SelectedButton].Rooms.Count >= 1)
            {
                DifficultyStar_1.GetComponent<Image>().color = Color.white;
            }

            if (LevelManager.instance.Campaign[SelectedButton].Rooms.Count >= 2)
            {
                DifficultyStar_2.GetComponent<Image>().color = Color.white;
            }

            if (LevelManager.instance.Campaign[SelectedButton].Rooms.Count >= 3)
            {
                DifficultyStar_3.GetComponent<Image>().color = Color.white;
            }

            if (LevelManager.instance.Campaign[SelectedButton].Rooms.Count >= 4)
            {
                DifficultyStar_4.GetComponent<Image>().color = Color.white;
            }

        }

    }

	public void PlayGame(){
		if(TutorialSelected == true){
			PlayTutorial();
			return;
		}

		Account.instance.CampaignLevel = SelectedButton;

		Menu_Manager.instance.HideMenu();

		GameManager.instance.StartGame();
	}

	public void UpdateLevelSelectionMenu(){
		// Starting at -1 makes this the count of unlocked campaigns minus one, the index of the
		// last one when they run from 0 upward. With 3 unlocked it is 2; with none it stays -1 and
		// every button ends locked.
		var Unlocked = -1;
		for(int i = 0; i < LevelManager.instance.Campaign.Count; i++){
			if(LevelManager.instance.Campaign[i].Unlocked == true){
				Unlocked++;
			}
		}

		for(int i = 0; i < ButtonList.Length; i++){
			ButtonList[i].UpdateButton();

			// With Unlocked = 2 and campaign 1 selected, button 1 is selected, 0 is played, 2 is
			// unlocked and 3 onward are locked. While the tutorial is selected, the selected
			// campaign's button shows as played instead.
			if(ButtonList[i].CampaignNumber == SelectedButton){
				if(TutorialSelected == false){
					ButtonList[i].SetSelected();
				}else{
					ButtonList[i].SetPlayed();
				}
			}else if(ButtonList[i].CampaignNumber < Unlocked){
				ButtonList[i].SetPlayed();
			}else if(ButtonList[i].CampaignNumber == Unlocked){
				ButtonList[i].SetUnlocked();
			}else{
				ButtonList[i].SetLocked();
			}

			// This runs after the state above, so a button past the unlocked range ends locked
			// even when it is the selected one.
			if(ButtonList[i].CampaignNumber > Unlocked){
				ButtonList[i].SetLocked();
			}
		}

	}

}
