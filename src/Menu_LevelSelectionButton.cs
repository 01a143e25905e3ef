/*
 * One button in the level selection grid. It shows a campaign's 1-based number, its stars and a
 * sprite for its state, and forwards clicks to Menu_LevelSelectionMenu unless it is locked.
 */
using UnityEngine;
using UnityEngine.UI;

public class Menu_LevelSelectionButton : MonoBehaviour
{
    //refences
    public Menu_LevelSelectionMenu ML;
    public Text CampaignNumberText;
    public Sprite Selected, Played, Locked, Unlocked;
    public GameObject Star_1, Star_2, Star_3;

    //settings
    public int CampaignNumber;
    public bool locked = false;
    void Start()
    {
        if (ML==null)
        {
            Debug.LogError("Level Selection Menu not assigned! | " + gameObject.name);
        }
        
    }
    public void UpdateButton()
    {
        // CampaignNumber is a 0-based index into LevelManager.instance.Campaign, so campaign 0 is
        // labeled 1.
        CampaignNumberText.text = (CampaignNumber+1).ToString();

        if (LevelManager.instance.Campaign[CampaignNumber] != null)
        {


            // Stars count how many goals are completed, not which ones, so finishing only stealth
            // still lights star 1.
            int _stars = 0;
            //update our stars

            if (LevelManager.instance.Campaign[CampaignNumber].GunsBlazingCompleted)
                _stars += 1;

            if (LevelManager.instance.Campaign[CampaignNumber].StealthCompleted)
                _stars += 1;

            if (LevelManager.instance.Campaign[CampaignNumber].SpeedCompleted)
                _stars += 1;

            // All three stars are greyed first so a refresh never leaves stale white stars.
            Star_1.GetComponent<Image>().color = new Color(0.6f,0.6f,0.6f);
            Star_2.GetComponent<Image>().color = new Color(0.6f, 0.6f, 0.6f);
            Star_3.GetComponent<Image>().color = new Color(0.6f, 0.6f, 0.6f);

            if(_stars >=1)
                Star_1.GetComponent<Image>().color = Color.white;
            if (_stars >= 2)
                Star_2.GetComponent<Image>().color = Color.white;
            if (_stars >= 3)
                Star_3.GetComponent<Image>().color = Color.white;
        }
    }

    public void ButtonClick()
    {
        // Locked buttons ignore clicks.
        if (locked)
            return;

        // The menu is told which campaign was picked and then redraws itself.
        ML.SelectedCampaign(CampaignNumber);
        ML.UpdateLevelSelectionMenu();
    }
    public void SetUnlocked()
    {
        GetComponent<Image>().sprite = Unlocked;
        CampaignNumberText.text = (CampaignNumber+1).ToString();
        locked = false;
    }
    public void SetLocked()
    {
        GetComponent<Image>().sprite = Locked;
        // A locked button hides its number, and SetUnlocked restores it.
        CampaignNumberText.text = "";
        locked = true;
    }
    public void SetSelected()
    {
        GetComponent<Image>().sprite = Selected;
    }
    /// <summary>
    /// Played unlocks the button but leaves the number text as it was.
    /// </summary>
    public void SetPlayed()
    {
        GetComponent<Image>().sprite = Played;
        locked = false;
    }
}
