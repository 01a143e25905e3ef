/*
 * Sells four packs, each priced in two currencies through inspector fields. SelectPack stores the
 * choice, fills both price labels and opens the payment chooser. Each Buy method checks the
 * Account balance; it either deducts the cost and runs PurchaseComplete, which saves and refreshes
 * the top bar, or it shows the not-enough-money popup. GetPrice finds the price field by
 * reflection from the selected pack and the payment method.
 */
using UnityEngine;
using UnityEngine.UI;

public class Menu_Shop_Packages : MonoBehaviour
{
	public Menu_Manager MM;
	public GameObject BuyWithSoftOrHardCurrencyMenu;
	public Text SoftCurrencyPrice;
	public Text HardCurrencyPrice;

	//Pack 1
	public int Pack_1_RP_Price;
	public int Pack_1_DI_Price;
	//Pack 2
	public int Pack_2_RP_Price;
	public int Pack_2_DI_Price;
	//Pack 3
	public int Pack_3_RP_Price;
	public int Pack_3_DI_Price;
	//Pack 4
	public int Pack_4_RP_Price;
	public int Pack_4_DI_Price;

	/// <summary>
	/// Starting at 1 means GetPrice can resolve a field even before any pack has been selected.
	/// </summary>
	private int SelectedPack = 1;

	void Start ()
	{
		if(MM == null){
			Debug.LogError("Menu Manager not assigned! | " + this.gameObject.name);
		}
	}

	void OnEnable(){
		ClosePaymentMethodMenu();
	}

	/// <summary>
	/// Pack must be 1 to 4. Any other value names a field that does not exist, GetField returns
	/// null, and GetValue then throws a NullReferenceException.
	/// </summary>
	public void SelectPack(int Pack){
		SelectedPack = Pack;
		SoftCurrencyPrice.text 	= GetPrice(1).ToString();
		HardCurrencyPrice.text 	= GetPrice(2).ToString();
		ShowPaymentMethodMenu();
	}

	public void BuyPackSoftCurrency(){
		int Gold = Account.instance.SoftCurrency;
		int Cost = GetPrice(1);
		// An equal balance is enough: 100 against a cost of 100 goes through and leaves 0.
		if(Gold >= Cost){
			Account.instance.DecreaseSoftCurrency(Cost);
			PurchaseComplete();
		}else{
			Debug.Log("Not Enough currency for pack: " + SelectedPack);
			MM.PopUpSystem.NotEnoughMoneyPopUp();
		}
		// Runs in both branches, so the chooser closes whether or not the purchase succeeded.
		ClosePaymentMethodMenu();
	}

	public void BuyPackHardCurrency(){
		int Diamonds = Account.instance.HardCurrency;
		int Cost 	 =  GetPrice(2);
		if(Diamonds >= Cost){
			Account.instance.DecreaseHardCurrency(Cost);
			PurchaseComplete();
		}else{
			Debug.Log("Not Enough currency for pack: " + SelectedPack);
			MM.PopUpSystem.NotEnoughMoneyPopUp();
		}
		ClosePaymentMethodMenu();
	}

	public void PurchaseComplete(){
		Debug.Log("Purchase complete pack: " + SelectedPack);
		if(SelectedPack == 1){

		}
		if(SelectedPack == 2){
			
		}
		if(SelectedPack == 3){
			
		}
		if(SelectedPack == 4){
			
		}
		// Both stores are saved and the top bar refreshed only after the currency has been
		// deducted.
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

	private int GetPrice(int PaymentMethod){
		int theValue = 0;
		if(PaymentMethod == 1){
			// For example, SelectedPack 3 with method 1 reads "Pack_3_RP_Price". Renaming these
			// public fields breaks the lookup. A method other than 1 or 2 returns 0.
			theValue = (int)this.GetType().GetField("Pack_" + SelectedPack + "_RP_Price").GetValue(this);
		}
		if(PaymentMethod == 2){
			theValue = (int)this.GetType().GetField("Pack_" + SelectedPack + "_DI_Price").GetValue(this);
		}
		return theValue;
	}
}
