/*
 * Holds the game's running state and drives the start, restart, death and quit flows. Init finds
 * the scene's Player and takes its camera, so a Player must exist before Init is called. Other
 * components, such as Radar, check GameStarted before they update. The flows reset ammo and player
 * data and set LevelManager to either the tutorial or the campaign.
 */
using UnityEngine;

public class GameManager : MonoBehaviour 
{
	public static GameManager instance;
	
	public Camera mainCam;

	public Player player;

	public bool GameStarted;

	public bool GameIsTutorial;

	/// <summary>
	/// These are NonSerialized, so they keep the values written here and not any inspector values.
	/// </summary>
	[System.NonSerialized]
	public float damageInCover = 0;
	[System.NonSerialized]
	public float damageInHalfCover = 0.5f;

	public void Init()
	{
		instance = this;
		player = FindObjectOfType(typeof(Player)) as Player;
		mainCam = player.mainCam;
	}

	public void StartTutorial()
	{
		GameIsTutorial = true;
		Menu_Manager.instance.HideMenu();
		LevelManager.instance.SetTutorial();
		Tutorial.instance.ResetTutorial();
		player.SetData();
		GameStarted = true;
	}

	public void StartGame()
	{
		LevelManager.instance.SetCampaign();
		player.SetData();
		GameStarted = true;
	}

	public void NextCampaign()
	{
		Database.instance.ResetAmmo();
		player.ResetData();
		LevelManager.instance.SetCampaign();
	}

	public void StopGame()
	{
		GameStarted = false;
		UIManager.instance.firstRadar.ResetRadar();
		UIManager.instance.secondRadar.ResetRadar();
		GameIsTutorial = false;
		UIManager.instance.joystick.ForceQuit();
	}

	public void PlayerKilled()
	{
		// Reports the death, using the current CampaignLevel as the room number.
		Analytics.gua.sendEventHit("Player died","Room "+Account.instance.CampaignLevel.ToString());

		LevelManager.instance.currentRoom.AlertEnemies();
		Database.instance.ResetAmmo();
		Account.instance.Save();
		GameStarted = false;
		UIManager.instance.DeathScreen.SetActive(true);

		PopUpSystem.instance.AskForCustomizePopUp();
	}

	public void QuitFromDeath()
	{
		Database.instance.ResetAmmo();
		player.ResetData();
		Menu_Manager.instance.CloseAllMenus();
		UIManager.instance.ResetUI();
		Menu_Manager.instance.TopBar.SetActive(false);
		UIManager.instance.joystick.ForceQuit();
		UIManager.instance.QuitToMenu();
		
	}

	public void ResetGame()
	{
		// Rebuilds whichever mode was running, based on GameIsTutorial, which StopGame clears.
		if(!GameIsTutorial)
			LevelManager.instance.SetCampaign();
		else
		{
			LevelManager.instance.SetTutorial();
			Tutorial.instance.ResetTutorial();
		}
		
		Database.instance.ResetAmmo();
		player.ResetData();
		Menu_Manager.instance.CloseAllMenus();
		UIManager.instance.ResetUI();
		Menu_Manager.instance.TopBar.SetActive(false);
		UIManager.instance.joystick.ForceQuit();
		GameStarted = true;
	}
}
