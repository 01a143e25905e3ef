/*
 * Drives one shared popup panel with three content children. Every opening method first hides all
 * three through ClosePopUp, then activates the panel and one child, so only one message shows at a
 * time. The Goto methods hide the popup and switch menus through Menu_Manager. The static instance
 * is assigned in Init, which Start calls.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopUpSystem : MonoBehaviour {

	public static PopUpSystem instance;

	public Menu_Manager MM;
	public GameObject NEMPopUpTextGO;
	public GameObject AskForCustomizeGO;
	public GameObject SimplePopUpTextGO;
	public Text NEMPopUpTextLabel;
	public Text SimplePopUpTextLabel;

	public void Init(){
		if(MM == null){
			Debug.LogError("Menu Manager not assigned! | " + this.gameObject.name);
		}

		instance = this;
	}

	void Start () {
		Init();
	}

	public void OpenSimplePopUp(string TXT){
		// Clearing first matters because the panel may still be showing another child from an
		// earlier popup.
		ClosePopUp();
		gameObject.SetActive(true);
		SimplePopUpTextGO.SetActive(true);
		
		SimplePopUpTextLabel.text = TXT;
	}

	public void ClosePopUp(){
		SimplePopUpTextGO.SetActive(false);
		NEMPopUpTextGO.SetActive(false);
		AskForCustomizeGO.SetActive(false);
	}

	public void NotEnoughMoneyPopUp(){
		ClosePopUp();
		gameObject.SetActive(true);
		NEMPopUpTextGO.SetActive(true);
		
		NEMPopUpTextLabel.text = "You do not have enough currency for this pack.\nWould you like to go to the shop?";
	}

	public void AskForCustomizePopUp(){
		ClosePopUp();
		gameObject.SetActive(true);
		AskForCustomizeGO.SetActive(true);
	}

	public void GotoShop(){
		ClosePopUp();
		// Only the ammunition shop is hidden here; unlike GotoWeapons and GotoCustomize, this does
		// not call CloseAllMenus.
		gameObject.SetActive(false);
        MM.ShopHardCurrencyMenu.SetActive (true);
		MM.ShopAmmunitionMenu.SetActive(false);
	}

	public void GotoWeapons(){
		ClosePopUp();
		MM.CloseAllMenus();
		gameObject.SetActive(false);
		MM.CustomizeMenu.SetActive(true);
		// SelectWeapons is called after the customize menu has been activated, so the component
		// runs on an active object.
		MM.CustomizeMenu.GetComponent<Menu_Customization>().SelectWeapons();
	}

	public void GotoCustomize(){
		ClosePopUp();
		MM.CloseAllMenus();
		gameObject.SetActive(false);
		MM.CustomizeMenu.SetActive(true);
	}

}
