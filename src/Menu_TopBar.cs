/*
 * Shows both currency balances and a rate prompt, and handles Escape as a back button. The back
 * button walks open menus in a fixed priority order: settings first, then the shop screens, then
 * level selection and customization, then the pause screen, and finally the main menu, where it
 * quits. Each branch returns after acting, so one press undoes only one level.
 */
using UnityEngine;
using UnityEngine.UI;

public class Menu_TopBar : MonoBehaviour
{
	public Menu_Manager MM;
	public Text Text_SoftCurrency;
	public Text Text_HardCurrency;
	public GameObject RateScreen;

	void Start ()
	{
		if(MM == null){
			Debug.LogError("Menu Manager not assigned! | " + this.gameObject.name);
		}
	}

	void OnEnable(){
		UpdateTopBar();
	}

	void Update(){
		// On Android the hardware back button is reported as KeyCode.Escape, so it also reaches
		// BackButton.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			BackButton();
		}
	}

	public void UpdateTopBar(){
		Text_SoftCurrency.text = MM.ConvertToSortedString(Account.instance.SoftCurrency);
		Text_HardCurrency.text = MM.ConvertToSortedString(Account.instance.HardCurrency);

		// A missing "NoRate" preference reads as 0 and shows the prompt. Rate stores 1, which
		// hides it on every later refresh.
		if(PlayerPrefs.GetInt("NoRate", 0) == 0){
			RateScreen.SetActive(true);
		}else{
			RateScreen.SetActive(false);
		}
	}

	public void Rate(){
		Application.OpenURL("https://play.google.com/store/apps/details?id=" + Account.instance.PackageName);
		RateScreen.SetActive(false);
		PlayerPrefs.SetInt("NoRate", 1);
	}

	public void BackButton(){
		// Refreshed before any menu changes, so balances are current whichever branch runs.
		UpdateTopBar();
		if(MM.SettingsMenu.activeSelf){
			MM.SettingsMenu.SetActive(false);
			return;
		}

		// From a shop sub-screen the player returns to the shop main screen; from the shop main
		// screen the shop closes.
		if(MM.ShopHardCurrencyMenu.activeSelf || MM.ShopConsumablesMenu.activeSelf || MM.ShopAmmunitionMenu.activeSelf || MM.ShopPackages.activeSelf || MM.ShopMainMenu.activeSelf){
			if(MM.ShopMainMenu.activeSelf){
				MM.ShopMainMenu.SetActive(false);
			}else{
				MM.ShopHardCurrencyMenu.SetActive(false);
				MM.ShopConsumablesMenu.SetActive(false);
				MM.ShopAmmunitionMenu.SetActive(false);
				MM.ShopPackages.SetActive(false);
				MM.ShopMainMenu.SetActive(true);
			}
			return;
		}
		if(MM.LevelSelectionMenu.activeSelf || MM.CustomizeMenu.activeSelf){
			MM.CloseAllMenus();
			MM.MainMenu.SetActive(true);
			// ResetLerps runs after CloseAllMenus, on the customize component even when it was
			// level selection that was open.
			MM.CustomizeMenu.GetComponent<Menu_Customization>().ResetLerps();
            return;
		}

        if (UIManager.instance.PauseScreen.activeSelf) {
            UIManager.instance.ClosePauseScreen();
            return;
        }

        // Reached only if none of the earlier menus was open, so the app quits only from the bare
        // main menu.
        if (MM.MainMenu.activeSelf){ //Will exit app
			Application.Quit();
		}
	}

    //Shows shop menu (Top Right Shopping Cart)
    public void ShowShopMenu() {
        MM.ShopMainMenu.SetActive(true);        
    }

	//Top Left - RateScreen
	public void MoreGames(){
		// The market URL is opened only if the first OpenURL call throws.
		try{
			Application.OpenURL("https://play.google.com/store/apps/developer?id=MobileGames");
		}catch{
			Application.OpenURL("market://search?q=pub:WelbeVel");
		}
	}

}
