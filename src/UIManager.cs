using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class UIManager : MonoBehaviour 
{
	public static UIManager instance;

	public Radar firstRadar;
	public Radar secondRadar;
	public Radar currentRadar;

	public Joystick joystick;

	public GameObject InterfaceScreen;
	public GameObject DeathScreen;
	public GameObject PauseScreen;
	public GameObject ContinueScreen;
	public GameObject EnemiesAlerted;
	public GameObject DangerSign;
	public GameObject FireButton;

	public Text EnemiesLeft;

	public Menu_EndScreen EndScreen;

	public void Init()
	{
		instance = this;
	}

	// 0 = first radar, 1 = second radar
	public void SetCurrentRadar(int level)
	{
		if(level == 0)
			currentRadar = firstRadar;
		else
			currentRadar = secondRadar;

		firstRadar.gameObject.SetActive(currentRadar == firstRadar);
		secondRadar.gameObject.SetActive(currentRadar == secondRadar);
		currentRadar.SetRadar();
	}

	public void UpdateEnemiesLeft(int left, int max)
	{
		EnemiesLeft.text = left + "/" + max;
	}

	public void AlertDanger()
	{
		DangerSign.SetActive(true);
	}

	public void StopAlertDanger()
	{
		DangerSign.SetActive(false);
	}

	public void ShowEndScreen(LevelManager.CampaignStats stats)
	{
		EndScreen.ShowEndScreen(stats);
	}

	public void HideEndScreen()
	{
		EndScreen.HideEndScreen();
	}

	// its button runs LevelManager.SetRoom
	public void ShowContinueCampaignScreen()
	{
		ContinueScreen.SetActive(true);
	}

	// the HUD as at the start of a room
	public void ResetUI()
	{
		DeathScreen.SetActive(false);
		PauseScreen.SetActive(false);
		ContinueScreen.SetActive(false);
		DangerSign.SetActive(false);
		InterfaceScreen.SetActive(true);
		FireButton.SetActive(true);
	}

	public void ShowPauseScreen()
	{
		PauseScreen.SetActive(true);
		Time.timeScale = 0;
	}

	public void ClosePauseScreen()
	{
		PauseScreen.SetActive(false);
		Time.timeScale = 1;
	}

	public void QuitToMenu()
	{
		DeathScreen.SetActive(false);
		PauseScreen.SetActive(false);
		ContinueScreen.SetActive(false);
		HideEndScreen();
		GameManager.instance.StopGame();
		Time.timeScale = 1;
		Menu_Manager.instance.ShowMenu();
	}
}
