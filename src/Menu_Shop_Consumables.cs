/*
 * Consumables shop panel. Per-pack prices for packs 1 to 13 are set in the inspector as field
 * pairs: RP for soft currency, DI for hard currency. Choosing a pack stores its number, writes
 * both prices into the labels and opens the payment choice. The chosen buy method checks and
 * deducts from Account, saves Account and Database, and refreshes the top bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class Menu_Shop_Consumables : MonoBehaviour {

	public Menu_Manager MM;

	public GameObject BuyWithSoftOrHardCurrencyMenu;

	public Text SoftCurrencyPrice;
	public Text HardCurrencyPrice;

	public int Pack_1_RP_Price;
    public int Pack_1_DI_Price;

	public int Pack_2_RP_Price;
	public int Pack_2_DI_Price;

	public int Pack_3_RP_Price;
	public int Pack_3_DI_Price;

    public int Pack_4_RP_Price;
    public int Pack_4_DI_Price;

    public int Pack_5_RP_Price;
    public int Pack_5_DI_Price;

    public int Pack_6_RP_Price;
    public int Pack_6_DI_Price;

    public int Pack_7_RP_Price;
    public int Pack_7_DI_Price;

    public int Pack_8_RP_Price;
    public int Pack_8_DI_Price;

    public int Pack_9_RP_Price;
    public int Pack_9_DI_Price;

    public int Pack_10_RP_Price;
    public int Pack_10_DI_Price;

    public int Pack_11_RP_Price;
    public int Pack_11_DI_Price;

    public int Pack_12_RP_Price;
    public int Pack_12_DI_Price;

    public int Pack_13_RP_Price;
    public int Pack_13_DI_Price;

	/// <summary>
	/// Read by GetPrice and both buy methods; it stays at 1 until SelectPack is called.
	/// </summary>
	int SelectedPack = 1;

	void Start () {
		if(MM == null) { Debug.LogError("Menu Manager not assigned! | " + gameObject.name); }
	}

	void OnEnable(){
		ClosePaymentMethodMenu();
	}

	public void SelectPack(int Pack){
		SelectedPack = Pack;

		SoftCurrencyPrice.text = GetPrice(1).ToString();
		HardCurrencyPrice.text = GetPrice(2).ToString();

		ShowPaymentMethodMenu();
	}

	public void BuyPackSoftCurrency(){

		int CurrentSoftCurrency = Account.instance.SoftCurrency;
		int PackPrice = GetPrice(1);

		// An exact balance is enough. Otherwise nothing is deducted and the not-enough-money
		// pop-up appears.
		if(CurrentSoftCurrency >= PackPrice){
			Account.instance.DecreaseSoftCurrency(PackPrice);
			PurchaseComplete();
		}else{
			Debug.Log("Not Enough currency for pack: "+SelectedPack);
			//Pop up menu
			MM.PopUpSystem.NotEnoughMoneyPopUp();
		}

		// Runs on both outcomes, so the payment choice closes whether or not the purchase went
		// through.
		ClosePaymentMethodMenu();
	}

	public void BuyPackHardCurrency(){

		int CurrentHardCurrency = Account.instance.HardCurrency;
		int PackPrice = GetPrice(2);

		if(CurrentHardCurrency >= PackPrice){
			Account.instance.DecreaseHardCurrency(PackPrice);
			PurchaseComplete();
		}else{
			Debug.Log("Not Enough currency for pack: "+SelectedPack);
			//Pop up menu
			MM.PopUpSystem.NotEnoughMoneyPopUp();
		}

		ClosePaymentMethodMenu();
	}

	public void PurchaseComplete(){

        Debug.Log("Purchase complete pack: " + SelectedPack);

        Account.instance.Save();
        Database.instance.Save();
		
		MM.UpdateTopbar();
    }

	public void ClosePaymentMethodMenu(){
		BuyWithSoftOrHardCurrencyMenu.SetActive(false);
	}

	public void ShowPaymentMethodMenu(){
		BuyWithSoftOrHardCurrencyMenu.SetActive(true);
	}
    /// <summary>
    /// Builds a field name from the selected pack and reads it by reflection; pack 3 with method 2
    /// reads Pack_3_DI_Price. Any other method returns 0. A pack with no such field makes GetField
    /// return null, so GetValue throws.
    /// </summary>
    int GetPrice(int PaymentMethod)
    {

        int ReturnInt = 0;
        if (PaymentMethod == 1)
        {
            ReturnInt = (int)GetType().GetField("Pack_" + SelectedPack + "_RP_Price").GetValue(this);
        }
        if (PaymentMethod == 2)
        {
            ReturnInt = (int)GetType().GetField("Pack_" + SelectedPack + "_DI_Price").GetValue(this);
        }

        return ReturnInt;
    }
}
