/*
 * Switches between the shop's sections. Each Show method first hides the shop main menu and every
 * sub-shop through Menu_Manager, then activates only the requested one, so exactly one shop panel
 * stays open.
 */
using UnityEngine;

public class Menu_Shop_MainMenu : MonoBehaviour {

	public Menu_Manager MM;

	void Start () {
		if(MM == null) { Debug.LogError("Menu Manager not assigned! | " + gameObject.name); }
	}

	public void ShowShopHardCurrency(){
		CloseAll();
		MM.ShopHardCurrencyMenu.SetActive(true);
    }

	public void ShowShopConsumables(){
		CloseAll();
		MM.ShopConsumablesMenu.SetActive(true);
	}

	public void ShowShopAmmunition(){
		CloseAll();
		MM.ShopAmmunitionMenu.SetActive(true);
	}

	public void ShowShopPackages(){
		CloseAll();
		MM.ShopPackages.SetActive(true);
	}

	void CloseAll(){
		MM.ShopMainMenu.SetActive(false);
		MM.ShopHardCurrencyMenu.SetActive(false);
		MM.ShopConsumablesMenu.SetActive(false);
		MM.ShopAmmunitionMenu.SetActive(false);
		MM.ShopPackages.SetActive(false);
	}
}
