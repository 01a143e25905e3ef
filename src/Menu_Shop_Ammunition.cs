/*
 * Ammunition shop panel whose prices scale with progress: 75 soft currency per level in
 * Account.HighestLevelUnlocked, and a third of that in hard currency. These prices are pushed to
 * every AmmoPack entry each time the panel is enabled. A purchase checks the balance and deducts
 * the price. It then adds a fixed ammo amount for the pack number to the Database ammo pool, saves
 * Account and Database, and refreshes the top bar.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Menu_Shop_Ammunition : MonoBehaviour {

	public Menu_Manager MM;

	public GameObject BuyWithSoftOrHardCurrencyMenu;

	public Text SoftCurrencyPrice;
	public Text HardCurrencyPrice;

	int SelectedPack = 1;

    public List<AmmoPack> ammoPacks = new List<AmmoPack>();

	void Start () {
		if(MM == null) { Debug.LogError("Menu Manager not assigned! | " + gameObject.name); }
	}

	void OnEnable(){
		ClosePaymentMethodMenu();

        foreach (var item in ammoPacks)
        {
            // Same prices as the buy methods use: at level 4 they are 300 and 100.
            item.SetPrices(75 * Account.instance.HighestLevelUnlocked,75 * Account.instance.HighestLevelUnlocked / 3);
        }
	}

	public void SelectPack(int Pack){
		SelectedPack = Pack;

		SoftCurrencyPrice.text = GetPrice(1).ToString();
		HardCurrencyPrice.text = GetPrice(2).ToString();
	}

	public void BuyPackSoftCurrency(int Pack){
		SelectedPack = Pack;

		int CurrentSoftCurrency = Account.instance.SoftCurrency;
		// The pack number does not affect the price, only progress does; with HighestLevelUnlocked
		// = 5 this is 375.
		int PackPrice = 75 * Account.instance.HighestLevelUnlocked;

		// An exact balance is enough. Otherwise nothing is deducted and the not-enough-money
		// pop-up is shown.
		if(CurrentSoftCurrency >= PackPrice){
			Account.instance.DecreaseSoftCurrency(PackPrice);
			PurchaseComplete();
		}else{
			Debug.Log("Not Enough currency for pack: "+SelectedPack);
			//Pop up menu
			MM.PopUpSystem.NotEnoughMoneyPopUp();
		}
	}

	public void BuyPackHardCurrency(int Pack){
		SelectedPack = Pack;

		int CurrentHardCurrency = Account.instance.HardCurrency;
		// Multiplication happens before the integer division, so this works out to 25 per level,
		// e.g. 125 at level 5.
		int PackPrice = 75 * Account.instance.HighestLevelUnlocked / 3;

		if(CurrentHardCurrency >= PackPrice){
			Account.instance.DecreaseHardCurrency(PackPrice);
			PurchaseComplete();
		}else{
			Debug.Log("Not Enough currency for pack: "+SelectedPack);
			//Pop up menu
			MM.PopUpSystem.NotEnoughMoneyPopUp();
		}
	}

	public void PurchaseComplete(){
        Debug.Log("Purchase complete pack: " + SelectedPack);

        // Pack numbers outside 1 to 9 leave the amount at 0.
        int AmmoAmount = 0;

        if (SelectedPack == 1)
        {
            AmmoAmount = 80;
        }

        if (SelectedPack == 2)
        {
            AmmoAmount = 120;
        }

        if (SelectedPack == 3)
        {
            AmmoAmount = 20;
        }

        if (SelectedPack == 4)
        {
            AmmoAmount = 2500;
        }

        if (SelectedPack == 5)
        {
            AmmoAmount = 2000;
        }

        if (SelectedPack == 6)
        {
            AmmoAmount = 80;
        }

        if (SelectedPack == 7)
        {
            AmmoAmount = 20;
        }

        if (SelectedPack == 8)
        {
            AmmoAmount = 20;
        }

        if (SelectedPack == 9)
        {
            AmmoAmount = 40;
        }

        // The pack number is used directly as the index into Database.ammoPool.
        Database.instance.ammoPool[SelectedPack].Amount += AmmoAmount;

        Account.instance.Save();
        Database.instance.Save();

        MM.UpdateTopbar();
    }

	int GetPrice(int PaymentMethod){

		int ReturnInt = 0;
		if(PaymentMethod == 1){
			ReturnInt = (int)GetType().GetField("Pack_"+SelectedPack+"_RP_Price").GetValue(this);
		}
		if(PaymentMethod == 2){
			ReturnInt = (int)GetType().GetField("Pack_"+SelectedPack+"_DI_Price").GetValue(this);
		}

		return ReturnInt;
	}

	public void ClosePaymentMethodMenu(){
		BuyWithSoftOrHardCurrencyMenu.SetActive(false);
	}

	public void ShowPaymentMethodMenu(){
		BuyWithSoftOrHardCurrencyMenu.SetActive(true);
	}
}
