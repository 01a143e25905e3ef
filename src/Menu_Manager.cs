/*
 * Central switch for the front end. It holds every menu panel and turns all of them off before
 * showing either the menu or the in-game interface. Each frame it eases the menu camera back to
 * its starting pose, except while the customize menu is open.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Menu_Manager : MonoBehaviour {

	public static Menu_Manager instance;

	//Reference
	public PlayerCustomization PlayerCustomization;
	public Transform MenuStage;
	public GameObject menuCamera;

	public PopUpSystem PopUpSystem;

	//Main Menu
	public GameObject MainMenu;

	public GameObject SettingsMenu;
	public GameObject LevelSelectionMenu;
	public GameObject CustomizeMenu;
	public GameObject ShopMainMenu;

	//Shop
	public GameObject ShopHardCurrencyMenu;
	public GameObject ShopConsumablesMenu;
	public GameObject ShopAmmunitionMenu;
	public GameObject ShopPackages;


	//TopBar
	public GameObject TopBar;

	//Loading Screen
	public GameObject LoadingScreen;

	//Finish Screen
	public GameObject FinishScreenLevel;
	public GameObject FinishScreenCampaign;

	//Background
	public GameObject Background;

	Vector3 defaultPosition;
	Vector3 defaultRotation;

	public Transform MenuCamera;

	/// <summary>
	/// The static instance is set here rather than in Awake, so Menu_Manager.instance stays null
	/// until Init is called.
	/// </summary>
	public void Init () {
		instance = this;

		ShowMenu();
	}

	void Awake()
	{
		defaultPosition = MenuCamera.position;
		defaultRotation = MenuCamera.eulerAngles;
	}

	void Update()
	{
		if (CustomizeMenu.activeSelf) { return; }

		if ( MenuCamera.position != defaultPosition)
		{
			// Using deltaTime as the step moves the camera at most one unit per second toward the
			// stored position.
			MenuCamera.position = Vector3.MoveTowards(MenuCamera.position, defaultPosition, Time.deltaTime);
		}
		if ( MenuCamera.eulerAngles != defaultRotation)
		{
			// Lerp data
			float x = Mathf.LerpAngle(MenuCamera.eulerAngles.x, defaultRotation.x, Time.deltaTime);
			float y = Mathf.LerpAngle(MenuCamera.eulerAngles.y, defaultRotation.y, Time.deltaTime);
			float z = Mathf.LerpAngle(MenuCamera.eulerAngles.z, defaultRotation.z, Time.deltaTime);

			// Update position and rotation
			MenuCamera.eulerAngles = new Vector3(x, y, z);
		}
	}

	public void CloseAllMenus(){
		MainMenu.SetActive(false);
		SettingsMenu.SetActive(false);
		LevelSelectionMenu.SetActive(false);
		CustomizeMenu.SetActive(false);

		ShopMainMenu.SetActive(false);
		ShopHardCurrencyMenu.SetActive(false);
		ShopConsumablesMenu.SetActive(false);
		ShopAmmunitionMenu.SetActive(false);
		ShopPackages.SetActive(false);

		// Also hides the UIManager end and pause screens, so neither remains visible on returning
		// to the menu.
		UIManager.instance.EndScreen.gameObject.SetActive(false);
		UIManager.instance.PauseScreen.SetActive(false);
	}

	public void HideMenu(){
		CloseAllMenus();

		UIManager.instance.InterfaceScreen.SetActive(true);

		TopBar.SetActive(false);

		menuCamera.gameObject.SetActive(false);
	}

	public void ShowMenu(){
		CloseAllMenus();

		UIManager.instance.InterfaceScreen.SetActive(false);

		MainMenu.SetActive(true);

		TopBar.SetActive(true);

		SoundManager.instance.PlayMenu();

		// Uses the stage's world position but its local rotation.
		GameManager.instance.player.transform.position = MenuStage.position;
		GameManager.instance.player.transform.eulerAngles = MenuStage.localEulerAngles;
		GameManager.instance.player.SetData();

		menuCamera.gameObject.SetActive(true);

		if(PlayerPrefs.GetInt("NewGame", 0) == 0){
			Debug.Log("Start first level!");
		}
	}

	public void UpdateTopbar(){
		TopBar.GetComponent<Menu_TopBar>().UpdateTopBar();
	}

	public string ConvertToSortedString(int S)
    {
        // N0 with the invariant culture inserts comma separators, which then become dots: 1234567
        // gives "1,234,567", then "1.234.567".
        return S.ToString("N0", System.Globalization.CultureInfo.InvariantCulture).Replace(".00", string.Empty).Replace(",", ".").Replace("$", string.Empty);
    }

}
