/*
 * Drives the character customization screen, where the player pages through one of four item lists
 * (clothing, hats, glasses, weapons), previews each item on the character, and buys, equips or
 * upgrades it with soft or hard currency. CurrentItemList and CurrentItemSelected form a shared
 * cursor that nearly every method uses to index the matching Database list, so a tab must set the
 * list before anything looks up prices or ownership. Preview choices live in the CharacterSelected
 * fields and are pushed to the character through MM.PlayerCustomization. Equipment, ownership
 * flags and upgrade counts are written in EquipCurrentItem and UpgradeWeaponStats, which then save
 * both Account and Database. Update eases a camera toward the head, body or weapon, depending on
 * which tab is open.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class Menu_Customization : MonoBehaviour
{
    //settings
    public int CharacterSelectedWeapon;
    /// <summary>
    /// Preview indices (the weapon one sits just above) that CustomizeCharacter sends to the
    /// character. They may point at unowned items, and ResetCharacterBackToOriginal sets them back
    /// to the equipped ones.
    /// </summary>
    public int CharacterSelectedHat;
    public int CharacterSelectedGlasses;
    public int CharacterSelectedClothing;

    //references
    public Menu_Manager MM;
    public Text Text_BuyEquipLabel, Text_SC_PriceLabel, Text_HC_PriceLabel,DamageUpgradePrice,ClipSizeUpgradePrice,FireRateUpgradePrice,ReloadTimeUpgradePrice;
    public GameObject LockPriceHolder;
    public GameObject ClothingButton, HatsButton, GlassesButton,BuyWithSoftOrHardCurrencyMenu,WeaponInformationMenu,Lock;
    public GameObject Focus_Camera, Focus_Head,Focus_Body,Focus_Weapon;
    /// <summary>
    /// The Select methods and ResetLerps set at most one of these, which chooses the target Update
    /// eases the camera toward. If several were true, each block would run in the same frame.
    /// </summary>
    bool LerpToHead;
    bool LerpToBody;
    bool LerpToWeapon;
    public Slider DamageSlider, ClipSizeSlider, SpeedSlider, ReloadTimeSlider;
    public Text AmmoAmount,SoftCurrencyPrice,HardCurrencyPrice;
    

    //script values
    public int CurrentItemSelected = 0;
    /// <summary>
    /// Active list: 1 is clothing, 2 hats, 3 glasses and 4 weapons. This numbering matches the
    /// analytics category names and SetOutline's 1-based tab index.
    /// </summary>
    public int CurrentItemList = 1;
    /// <summary>
    /// Count of the active Database list, used by NextItem and PreviousItem to wrap the index.
    /// </summary>
    public int MaxItemsInList = 1;
    /// <summary>
    /// Equipped index in the active list. The Select methods copy it from MM.PlayerCustomization,
    /// EquipCurrentItem updates it, and it is compared with CurrentItemSelected to show the
    /// Equipped label.
    /// </summary>
    public int CurrentItemEquipped;
    /// <summary>
    /// Per-tab camera targets: the camera's world height eases toward the focus point's height
    /// minus the offset, and its local z eases toward the zoom value.
    /// </summary>
    public float Hats_CameraLookAtHeightOffset = 0.5f;
    public float Hats_CamZoom = 0.04f;
    public float Weapons_CameraLookAtHeightOffset = 0.5f;
    public float Weapons_CamZoom = 0.04f;
    public float Clothing_CameraLookAtHeightOffset = 0.5f;
    public float Clothing_CamZoom = 0.04f;

    /// <summary>
    /// Tab outlines in list order, so element 0 belongs to clothing and element 3 to weapons.
    /// </summary>
    public List<Outline> TabSelections = new List<Outline>();
    /// <summary>
    /// UpgradeStatsButton sets this so the payment buttons charge upgrade prices and upgrade a stat
    /// instead of buying the item. Closing either the payment menu or the weapon information menu
    /// clears it.
    /// </summary>
    bool UpgradingWeaponStats;
    /// <summary>
    /// Stat picked in UpgradeStatsButton (1 to 4), which UpgradeWeaponStats applies after payment.
    /// </summary>
    int CurrentSelectedStat = 1;


    void Start()
    {
        if (MM == null)
        {
            Debug.LogError("Menu Manager not assigned! | " + gameObject.name);
        }
    }
    void OnEnable()
    {
        // Refreshes labels for the current selection, then drops any unbought preview so the
        // character shows its saved equipment. It then opens the clothing tab and closes both
        // pop-up menus, which also clears the upgrade flag.
        UpdateCustomizationMenu();
        ResetCharacterBackToOriginal();
        SelectClothing();
        ClosePaymentMethodMenu();
        CloseWeaponInformationMenu();
    }
    void OnDisable()
    {
        // Restoring the preview on close keeps items the player only browsed from staying on the
        // character.
        UpdateCustomizationMenu();
        ResetCharacterBackToOriginal();
    }
    /// <summary>
    /// Points the camera back at the body, the same target the clothing tab uses.
    /// </summary>
    public void ResetLerps()
    {
        LerpToWeapon = false;
        LerpToBody = true;
        LerpToHead = false;
    }
    private void Update()
    {
        // Each branch moves part of the way to its target every frame, using Time.deltaTime as the
        // blend factor. The camera therefore closes a share of the remaining gap per frame and
        // slows as it arrives, about 1.7 percent of the gap per frame at 60 fps.
        if (LerpToWeapon)
        {
           // LookRotation of camera minus target faces away from the target, so adding 180 degrees
           // of yaw turns the camera around horizontally toward it.
           Vector3 dir= Quaternion.LookRotation(Focus_Camera.transform.position - Focus_Weapon.transform.position).eulerAngles;
            dir.y += 180;
            Focus_Camera.transform.rotation = Quaternion.Slerp(Focus_Camera.transform.rotation, Quaternion.Euler(dir), Time.deltaTime);
            // Height is eased in world space while zoom is eased on local z, so the zoom distance
            // is relative to the camera's parent.
            Focus_Camera.transform.position = new Vector3(Focus_Camera.transform.position.x, Mathf.Lerp(Focus_Camera.transform.position.y, Focus_Weapon.transform.position.y- Weapons_CameraLookAtHeightOffset, Time.deltaTime), Focus_Camera.transform.position.z);
            Focus_Camera.transform.localPosition = new Vector3(Focus_Camera.transform.localPosition.x, Focus_Camera.transform.localPosition.y, Mathf.Lerp(Focus_Camera.transform.localPosition.z, Weapons_CamZoom, Time.deltaTime));

        }
        if (LerpToBody)
        {
            Vector3 dir = Quaternion.LookRotation(Focus_Camera.transform.position - Focus_Body.transform.position).eulerAngles;
            dir.y += 180;
            Focus_Camera.transform.rotation = Quaternion.Slerp(Focus_Camera.transform.rotation, Quaternion.Euler(dir), Time.deltaTime);
            Focus_Camera.transform.position = new Vector3(Focus_Camera.transform.position.x, Mathf.Lerp(Focus_Camera.transform.position.y, Focus_Body.transform.position.y- Clothing_CameraLookAtHeightOffset, Time.deltaTime), Focus_Camera.transform.position.z);
            Focus_Camera.transform.localPosition = new Vector3(Focus_Camera.transform.localPosition.x, Focus_Camera.transform.localPosition.y, Mathf.Lerp(Focus_Camera.transform.localPosition.z, Clothing_CamZoom, Time.deltaTime));

        }
        if (LerpToHead)
        {
            Vector3 dir = Quaternion.LookRotation(Focus_Camera.transform.position - Focus_Head.transform.position).eulerAngles;
            dir.y += 180;
            Focus_Camera.transform.rotation = Quaternion.Slerp(Focus_Camera.transform.rotation, Quaternion.Euler(dir), Time.deltaTime);
            Focus_Camera.transform.position = new Vector3(Focus_Camera.transform.position.x, Mathf.Lerp(Focus_Camera.transform.position.y, Focus_Head.transform.position.y- Hats_CameraLookAtHeightOffset, Time.deltaTime), Focus_Camera.transform.position.z);
            Focus_Camera.transform.localPosition = new Vector3(Focus_Camera.transform.localPosition.x, Focus_Camera.transform.localPosition.y,Mathf.Lerp( Focus_Camera.transform.localPosition.z,Hats_CamZoom,Time.deltaTime));

        }
    }
    /// <summary>
    /// The label has three states, checked in order: Equipped wins over ownership, then Equip for
    /// owned items, otherwise Buy with the lock and price shown. BuyButton later branches on this
    /// text, so the strings double as state.
    /// </summary>
    public void UpdateCustomizationMenu()
    {
        if (CurrentItemSelected == CurrentItemEquipped)
        {
            Text_BuyEquipLabel.text = "Equipped";
            Lock.SetActive(false);
            LockPriceHolder.SetActive(false);
        }
        else if (CheckIfOwningItem(CurrentItemSelected))
        {
            Text_BuyEquipLabel.text = "Equip";
            Lock.SetActive(false);
            LockPriceHolder.SetActive(false);
        }
        else
        {
            Text_BuyEquipLabel.text = "Buy";
            Lock.SetActive(true);
            LockPriceHolder.SetActive(true);
        }
        // Owned items hide their prices, while unowned ones keep the labels that SetSelectedItem
        // wrote.
        if (CheckIfOwningItem(CurrentItemSelected))
        {
            Text_SC_PriceLabel.text = "-";
            Text_HC_PriceLabel.text = "-";
        }

        if (CurrentItemList == 4)
        {
            //Weapons
            Database.Weapon _weapon = Database.instance.Weapons[CurrentItemSelected]; //Set _weapon to the currently selected weapon

            #region SliderInformation
            float _Damage = _weapon.DamageStart; //get the damage the weapon starts with
            int _DamageUpgrade = _weapon.DamageUpgrade; //get the damage times the weapon has been upgraded

            float _ClipSize = _weapon.ClipSizeStart; //get the Clipsize the weapon starts with
            int _ClipSizeUpgrade = _weapon.ClipSizeUpgrade; //get the Clipsize times the weapon has been upgraded

            float _Speed = _weapon.SpeedStart; //get the speed the weapon starts with
            int _SpeedUpgrade = _weapon.SpeedUpgrade; //get the speed times the weapon has been upgraded

            float _ReloadTime = _weapon.ReloadTimeStart; //get the reload time the weapon starts with
            int _ReloadTimeUpgrade = _weapon.ReloadTimeUpgrade; //get the reload time times the weapon has been upgraded

            // Each bar spans twice the starting stat, so the base value sits at the halfway point.
            DamageSlider.maxValue = _Damage * 2; //set the damage maxValue from the weapons damage start
            ClipSizeSlider.maxValue = _ClipSize * 2; //set the clip size maxValue from the weapons clip size start
            SpeedSlider.maxValue = _Speed * 2; //set the speed maxValue from the weapons speed start
            ReloadTimeSlider.maxValue = _ReloadTime * 2; //set the reload time maxValue from the weapons reload time start

            // Damage and clip size rise by a fifth of the bar's span for every two upgrades and
            // reach the max at five upgrades. For example, a start of 10 gives a max of 20, and 2
            // upgrades give 10 + 4 * 1 = 14. The float cast keeps an odd upgrade count from being
            // truncated by integer division.
            DamageSlider.value = _Damage + ((_Damage * 2) / 5)*((float)_DamageUpgrade/2); //set the damage value from the weapons damage start
            ClipSizeSlider.value = _ClipSize + ((_ClipSize * 2) / 5)*((float)_ClipSizeUpgrade / 2);//set the clip size value from the weapons clip size start
            // Speed falls the same way and reaches 0 at five upgrades. Reload time falls by a
            // tenth of its start per upgrade, so a start of 10 with 5 upgrades shows 5.
            SpeedSlider.value = _Speed - ((((_Speed * 2) / 5))*((float)_SpeedUpgrade / 2));//set the speed value from the weapons speed start
            ReloadTimeSlider.value = _ReloadTime - ((((_ReloadTime / 2) / 5)) * _ReloadTimeUpgrade);//set the reload time value from the weapons reload time start

            // Each slider needs a child named Text_SliderInfo, which shows its value with one
            // decimal.
            DamageSlider.transform.Find("Text_SliderInfo").GetComponent<Text>().text = DamageSlider.value.ToString("F1");
            ClipSizeSlider.transform.Find("Text_SliderInfo").GetComponent<Text>().text = ClipSizeSlider.value.ToString("F1");
            SpeedSlider.transform.Find("Text_SliderInfo").GetComponent<Text>().text = SpeedSlider.value.ToString("F1");
            ReloadTimeSlider.transform.Find("Text_SliderInfo").GetComponent<Text>().text = ReloadTimeSlider.value.ToString("F1");

            Database.AmmoPool _ammoPool = Database.instance.GetAmmo(_weapon.ammoType); //declare the ammo pool thats tied to the current selected weapon
            string _ammoAmount = _ammoPool.shopName + " x <color=yellow>" + _ammoPool.Amount + "</color>"; //set the text for the ammo amount to be the shop name then the amount of that ammo type that you have

            // With unlimited ammo the pool count is replaced rather than shown.
            if (Account.instance.UnlimitedAmmo)
            {
                _ammoAmount = "<color=yellow>Unlimited</color>";
            }

            AmmoAmount.text = _ammoAmount; //Update it in the weapon menu

            // All four upgrade price labels show the same soft-currency upgrade price, a fifth of
            // the weapon's soft price.
            DamageUpgradePrice.text = Menu_Manager.instance.ConvertToSortedString(GetPrice(3));
            ClipSizeUpgradePrice.text = Menu_Manager.instance.ConvertToSortedString(GetPrice(3));
            FireRateUpgradePrice.text = Menu_Manager.instance.ConvertToSortedString(GetPrice(3));
            ReloadTimeUpgradePrice.text = Menu_Manager.instance.ConvertToSortedString(GetPrice(3));
            #endregion
        }
    }
    /// <summary>
    /// Hands off to the shop's ammunition page through the Menu_Manager singleton.
    /// </summary>
    public void BuyAmmo()
    {
        Menu_Manager.instance.ShopMainMenu.GetComponent<Menu_Shop_MainMenu>().ShowShopAmmunition();
    }
    /// <summary>
    /// Opens the payment menu only when the weapon is owned and the chosen stat has fewer than five
    /// upgrades, the same cap at which its slider is full. An unknown stat number does nothing. The
    /// stat is stored before the cap check, so CurrentSelectedStat can change even when no menu
    /// opens.
    /// </summary>
    public void UpgradeStatsButton(int Stat)
    {
        //1-damage
        //2-clip size
        //3-speed
        //4-reload time
        if (CheckIfOwningItem(CurrentItemSelected))
        {
            bool _validUpgrade = false;
            CurrentSelectedStat = Stat;
            if (Stat == 1 && Database.instance.Weapons[CurrentItemSelected].DamageUpgrade < 5)
            {
                _validUpgrade = true;
            }
            if (Stat == 2 && Database.instance.Weapons[CurrentItemSelected].ClipSizeUpgrade < 5)
            {
                _validUpgrade = true;
            }
            if (Stat == 3 && Database.instance.Weapons[CurrentItemSelected].SpeedUpgrade < 5)
            {
                _validUpgrade = true;
            }
            if (Stat == 4 && Database.instance.Weapons[CurrentItemSelected].ReloadTimeUpgrade < 5)
            {
                _validUpgrade = true;
            }
            if (_validUpgrade)
            {
                UpgradingWeaponStats = true;
                // Prices 3 and 4 are the soft and hard upgrade prices from GetPrice.
                SoftCurrencyPrice.text = Menu_Manager.instance.ConvertToSortedString(GetPrice(3));
                HardCurrencyPrice.text = Menu_Manager.instance.ConvertToSortedString(GetPrice(4));
                ShowPaymentMethodMenu();
            }
        }
    }
    /// <summary>
    /// Branches on the label that UpdateCustomizationMenu wrote, and Equipped does nothing. Buy
    /// only opens the payment menu with both prices; the charge happens in BuyWithSoftCurrency or
    /// BuyWithHardCurrency.
    /// </summary>
    public void BuyButton()
    {
        if (Text_BuyEquipLabel.text == "Buy")
        {
     
            SoftCurrencyPrice.text = Menu_Manager.instance.ConvertToSortedString(GetPrice(1));
            HardCurrencyPrice.text = Menu_Manager.instance.ConvertToSortedString(GetPrice(2));
            ShowPaymentMethodMenu();
        }
        else if (Text_BuyEquipLabel.text == "Equip")
        {
            EquipCurrentItem();
            UpdateCustomizationMenu();
        }
    }
    /// <summary>
    /// Reads UpgradingWeaponStats before ClosePaymentMethodMenu clears it, so both the price and
    /// the action follow whichever button opened the payment window. On success the currency is
    /// taken first, then either one stat is upgraded or the item is equipped, which is also what
    /// marks it unlocked. A newly bought weapon also receives one clip of ammo. On failure only the
    /// pop-up appears.
    /// </summary>
    public void BuyWithSoftCurrency()
    {
        int _softCurrency = Account.instance.SoftCurrency;
        int _price = 0;

        if (UpgradingWeaponStats)
            _price = GetPrice(3);
        else
            _price = GetPrice(1);

        if (_softCurrency >= _price)
        {
            Account.instance.DecreaseSoftCurrency(_price);

            if (UpgradingWeaponStats)
                UpgradeWeaponStats(CurrentSelectedStat);
            else
            {
                EquipCurrentItem();

                if (CurrentItemList == 4)
                    GiveAmmo();

                // Category names for the analytics event follow the CurrentItemList numbering.
                string CatagoryString = string.Empty;

                if (CurrentItemList == 1)
                    CatagoryString = "Clothing";
                if (CurrentItemList == 2)
                    CatagoryString = "Hats";
                if (CurrentItemList == 3)
                    CatagoryString = "Glasses";
                if (CurrentItemList == 4)
                    CatagoryString = "Weapons";

                Analytics.gua.sendEventHit("Bought Item with Soft Currency", CatagoryString + " " + CurrentItemSelected);
            }
        }
        else
        {
            Debug.Log("Not Enough currency for item: " + CurrentItemSelected);
            MM.PopUpSystem.NotEnoughMoneyPopUp();
        }

        ClosePaymentMethodMenu();

        UpdateCustomizationMenu();
    }
    /// <summary>
    /// Same flow as the soft-currency purchase, but it charges HardCurrency using price 4 for
    /// upgrades and price 2 for items.
    /// </summary>
    public void BuyWithHardCurrency()
    {
        int _HardCurrency = Account.instance.HardCurrency;
        int _price = 0;

        if (UpgradingWeaponStats)
            _price = GetPrice(4);
        else
            _price = GetPrice(2);

        if (_HardCurrency >= _price)
        {
            Account.instance.DecreaseHardCurrency(_price);

        if (UpgradingWeaponStats)
            UpgradeWeaponStats(CurrentSelectedStat);
        else
        {
            EquipCurrentItem();

            string CatagoryString = string.Empty;

            if (CurrentItemList == 1)
                CatagoryString = "Clothing";
            if (CurrentItemList == 2)
                CatagoryString = "Hats";
            if (CurrentItemList == 3)
                CatagoryString = "Glasses";
            if (CurrentItemList == 4)
                CatagoryString = "Weapons";

            Analytics.gua.sendEventHit("Bought Item with Soft Currency", CatagoryString + " " + CurrentItemSelected);
        }

        }
        else
        {
            Debug.Log("Not Enough currency for item: " + CurrentItemSelected);
            MM.PopUpSystem.NotEnoughMoneyPopUp();
        }

        ClosePaymentMethodMenu();

        UpdateCustomizationMenu();
    }
    /// <summary>
    /// Wraps past the last index back to 0, so with 5 items index 4 goes to 0. The preview changes
    /// but nothing is saved, and the closing UpdateCustomizationMenu rewrites the label using its
    /// own order, where Equipped comes first.
    /// </summary>
    public void NextItem()
    {
        if (CurrentItemSelected == MaxItemsInList - 1)
        {
            CurrentItemSelected = 0;
        }
        else
        {
            CurrentItemSelected++;
        }

        SetSelectedItem();
        CustomizeCharacter();

        if (CheckIfOwningItem(CurrentItemSelected))
        {
            Text_BuyEquipLabel.text = "Equip";
        }
        else
        {
            if (CurrentItemSelected == CurrentItemEquipped)
            {
                Text_BuyEquipLabel.text = "Equipped";
            }
            else
            {
                Text_BuyEquipLabel.text = "Buy";
            }
        }

        UpdateCustomizationMenu();
    }
    /// <summary>
    /// Mirror of NextItem: index 0 wraps to the last index.
    /// </summary>
    public void PreviousItem()
    {
        if (CurrentItemSelected == 0)
        {
            CurrentItemSelected = MaxItemsInList - 1;
        }
        else
        {
            CurrentItemSelected--;
        }

        SetSelectedItem();
        CustomizeCharacter();

        if (CheckIfOwningItem(CurrentItemSelected))
        {
            Text_BuyEquipLabel.text = "Equip";
        }
        else
        {
            if (CurrentItemSelected == CurrentItemEquipped)
            {
                Text_BuyEquipLabel.text = "Equipped";
            }
            else
            {
                Text_BuyEquipLabel.text = "Buy";
            }
        }

        UpdateCustomizationMenu();
    }
    /// <summary>
    /// active is 1-based like CurrentItemList, so passing 4 enables only TabSelections[3]. A value
    /// outside the list's range disables every outline.
    /// </summary>
    public void SetOutline(int active)
    {
        for(int i = 0; i < TabSelections.Count; i++)
        {
            TabSelections[i].enabled = i == active - 1;
        }
    }
    /// <summary>
    /// Order matters here: CurrentItemList and the index must be set before SetSelectedItem,
    /// because its price lookup indexes the list that CurrentItemList names. The weapons tab opens
    /// the stats panel and hides the three cosmetic tab buttons, which the other Select methods
    /// show again.
    /// </summary>
    public void SelectWeapons()
    {
        MaxItemsInList = Database.instance.Weapons.Count;
        // Browsing starts on the equipped item, so the reset preview below matches the selection.
        CurrentItemSelected = MM.PlayerCustomization.EquippedWeapon;
        CurrentItemList = 4;

        //Set Outline
        SetOutline(CurrentItemList);

        SetSelectedItem();
        ResetCharacterBackToOriginal();
        CurrentItemEquipped = MM.PlayerCustomization.EquippedWeapon;
        UpdateCustomizationMenu();

        ShowWeaponInformationMenu();

        LerpToBody = false;
        LerpToHead = false;
        LerpToWeapon = true;

        ClothingButton.SetActive(false);
        HatsButton.SetActive(false);
        GlassesButton.SetActive(false);
    }
    /// <summary>
    /// Hats and glasses both aim the camera at the head. They differ only in which Database list
    /// and equipped field they use.
    /// </summary>
    public void SelectHats()
    {
        MaxItemsInList = Database.instance.Hats.Count;
        CurrentItemSelected = MM.PlayerCustomization.EquippedHat;
        CurrentItemList = 2;

        //Set Outline
        SetOutline(CurrentItemList);

        SetSelectedItem();
        ResetCharacterBackToOriginal();
        CurrentItemEquipped = MM.PlayerCustomization.EquippedHat;
        UpdateCustomizationMenu();

        CloseWeaponInformationMenu();

        LerpToBody = false;
        LerpToHead = true;
        LerpToWeapon = false;

        ClothingButton.SetActive(true);
        HatsButton.SetActive(true);
        GlassesButton.SetActive(true);
    }
    public void SelectGlasses()
    {

        MaxItemsInList = Database.instance.Glasses.Count;
        CurrentItemSelected = MM.PlayerCustomization.EquippedGlasses;
        CurrentItemList = 3;

        //Set Outline
        SetOutline(CurrentItemList);

        SetSelectedItem();
        ResetCharacterBackToOriginal();
        CurrentItemEquipped = MM.PlayerCustomization.EquippedGlasses;
        UpdateCustomizationMenu();

        CloseWeaponInformationMenu();

        LerpToBody = false;
        LerpToHead = true;
        LerpToWeapon = false;

        ClothingButton.SetActive(true);
        HatsButton.SetActive(true);
        GlassesButton.SetActive(true);
    }
    /// <summary>
    /// OnEnable opens this tab, with the camera aimed at the body.
    /// </summary>
    public void SelectClothing()
    {
        MaxItemsInList = Database.instance.Clothing.Count;
        CurrentItemSelected = MM.PlayerCustomization.EquippedClothing;
        CurrentItemList = 1;


        //Set Outline
        SetOutline(CurrentItemList);

        SetSelectedItem();
        ResetCharacterBackToOriginal();
        CurrentItemEquipped = MM.PlayerCustomization.EquippedClothing;
        UpdateCustomizationMenu();

        CloseWeaponInformationMenu();

        LerpToBody = true;
        LerpToHead = false;
        LerpToWeapon = false;

        ClothingButton.SetActive(true);
        HatsButton.SetActive(true);
        GlassesButton.SetActive(true);
    }
    /// <summary>
    /// Copies the cursor into the preview field for the active list only and leaves the other three
    /// previews unchanged. It then refreshes the buy prices 1 and 2; CustomizeCharacter must still
    /// be called to show the change.
    /// </summary>
    public void SetSelectedItem()
    {
        if (CurrentItemList == 1)
            CharacterSelectedClothing = CurrentItemSelected;

        if (CurrentItemList == 2)
            CharacterSelectedHat = CurrentItemSelected;

        if (CurrentItemList == 3)
            CharacterSelectedGlasses = CurrentItemSelected;

        if(CurrentItemList == 4)
            CharacterSelectedWeapon = CurrentItemSelected;

        //Update the Price Labels:
        Text_SC_PriceLabel.text = Menu_Manager.instance.ConvertToSortedString(GetPrice(1));
        Text_HC_PriceLabel.text = Menu_Manager.instance.ConvertToSortedString(GetPrice(2));
    } //Just the visuals not permenat
    /// <summary>
    /// Relies on UpgradeStatsButton having kept the counter below five before payment.
    /// UpdateCustomizationMenu's sliders read these counters on their next refresh.
    /// </summary>
    public void UpgradeWeaponStats(int Stat)
    {
        if (Stat == 1)
        {
            Database.instance.Weapons[CurrentItemSelected].DamageUpgrade++;
        }
        if (Stat == 2)
        {
            Database.instance.Weapons[CurrentItemSelected].ClipSizeUpgrade++;
        }
        if (Stat == 3)
        {
            Database.instance.Weapons[CurrentItemSelected].SpeedUpgrade++;
        }
        if (Stat == 4)
        {
            Database.instance.Weapons[CurrentItemSelected].ReloadTimeUpgrade++;
        }

        // Account and Database are both saved, and the top bar refreshed, after each upgrade.
        Account.instance.Save();
        Database.instance.Save();

        MM.UpdateTopbar();
    }
    /// <summary>
    /// Setting Unlocked here means equipping is also how a purchase is recorded; the Equip path
    /// simply sets it again on an owned item. After writing the equipped index, the method
    /// reapplies the preview, refreshes labels, rebuilds the account's weapon inventory and saves.
    /// </summary>
    public void EquipCurrentItem()
    {
        CurrentItemEquipped = CurrentItemSelected;

        if (CurrentItemList == 1)
        {
            MM.PlayerCustomization.EquippedClothing = CurrentItemSelected;
            Database.instance.Clothing[CurrentItemSelected].Unlocked = true;
        }
        if (CurrentItemList == 2)
        {
            MM.PlayerCustomization.EquippedHat = CurrentItemSelected;
            Database.instance.Hats[CurrentItemSelected].Unlocked = true;
        }
        if (CurrentItemList == 3)
        {
            MM.PlayerCustomization.EquippedGlasses = CurrentItemSelected;
            Database.instance.Glasses[CurrentItemSelected].Unlocked = true;
        }
        if (CurrentItemList == 4)
        {
            MM.PlayerCustomization.EquippedWeapon = CurrentItemSelected;
            Database.instance.Weapons[CurrentItemSelected].Unlocked = true;
        }

        CustomizeCharacter();
        UpdateCustomizationMenu();
        Account.instance.SetWeaponInventory();
        Debug.Log("Item Equipped and Character customized");

        Account.instance.Save();
        Database.instance.Save();

        MM.UpdateTopbar();
    }
    /// <summary>
    /// Called only after a weapon is bought with soft currency.
    /// </summary>
    public void GiveAmmo()
    {
        Database.Weapon _weapon = Database.instance.Weapons[CurrentItemSelected]; //Get the weapon that you just bought and it was equiped

        Database.instance.GiveAmmo(_weapon.ammoType, _weapon.ClipSize); //Give ammo the number of bullets that the weapon takes
    }
    /// <summary>
    /// Discards browsing: all four previews return to the equipped indices and the character is
    /// redrawn.
    /// </summary>
    public void ResetCharacterBackToOriginal()
    {
        CharacterSelectedWeapon = MM.PlayerCustomization.EquippedWeapon;
        CharacterSelectedHat = MM.PlayerCustomization.EquippedHat;
        CharacterSelectedGlasses = MM.PlayerCustomization.EquippedGlasses;
        CharacterSelectedClothing = MM.PlayerCustomization.EquippedClothing;
        CustomizeCharacter();
    }
    public void CustomizeCharacter()
    {
        //customize visually just not save
        MM.PlayerCustomization.CustomizeCharacter(CharacterSelectedClothing, CharacterSelectedHat, CharacterSelectedGlasses, CharacterSelectedWeapon);
    } //Just the visuals not permenat
    /// <summary>
    /// Switches to level selection through Menu_Manager.
    /// </summary>
    public void PlayButton()
    {
        MM.CloseAllMenus();
        MM.LevelSelectionMenu.SetActive(true);
    }
    /// <summary>
    /// Reads the Unlocked flag of CurrentItemSelected in the active list. A list number outside 1
    /// to 4 counts as not owned.
    /// </summary>
    bool CheckIfOwningItem(int ID)
    {
        bool _canBuyFlag = false;
        //check if we can buy item

        if (CurrentItemList == 1 && Database.instance.Clothing[CurrentItemSelected].Unlocked)
        {
            _canBuyFlag = true;
        }
        if (CurrentItemList == 2 && Database.instance.Hats[CurrentItemSelected].Unlocked)
        {
            _canBuyFlag = true;
        }
        if (CurrentItemList == 3 && Database.instance.Glasses[CurrentItemSelected].Unlocked)
        {
            _canBuyFlag = true;
        }
        if (CurrentItemList == 4 && Database.instance.Weapons[CurrentItemSelected].Unlocked)
        {
            _canBuyFlag = true;
        }
        return _canBuyFlag;
    }
    /// <summary>
    /// PaymentMethod 1 and 2 are the soft and hard prices to buy, and 3 and 4 the soft and hard
    /// prices to upgrade a weapon stat; cosmetic lists return their item prices for either pair.
    /// Weapon upgrades cost a fifth of the price with integer division, so a soft price of 1000
    /// gives 200, and the hard upgrade price is the converted soft price divided by 5. Any other
    /// method number or list returns 0.
    /// </summary>
    int GetPrice(int PaymentMethod)
    {
        int _price = 0; //the item price
        int _SoftPrice = 0; //store the soft currency onto a variable so we swap them or not depending on the button pressed
        int _HardPrice = 0; //Store the hard currency onto a variable so we can swap them or not \

        //check if we can buy item
        if (CurrentItemList == 1)
        {
           _SoftPrice = Database.instance.Clothing[CurrentItemSelected].SoftPrice;
            _HardPrice = Database.instance.Clothing[CurrentItemSelected].HardPrice;
        }
        else
        if (CurrentItemList == 2)
        {
            _SoftPrice = Database.instance.Hats[CurrentItemSelected].SoftPrice;
            _HardPrice = Database.instance.Hats[CurrentItemSelected].HardPrice;
        }
        else if (CurrentItemList == 3)
        {
            _SoftPrice = Database.instance.Glasses[CurrentItemSelected].SoftPrice;
            _HardPrice = Database.instance.Glasses[CurrentItemSelected].HardPrice;
        }
        else if (CurrentItemList == 4)
        {
            //Weapons

            //Weapon price isnt based on using Soft currency or Hard currency until you upgrade that stat
            if (PaymentMethod == 1 || PaymentMethod == 2)
            {
                _SoftPrice = Database.instance.Weapons[CurrentItemSelected].SoftPrice;
                _HardPrice = Database.instance.Weapons[CurrentItemSelected].HardPrice;

            }
            else if (PaymentMethod == 3 || PaymentMethod == 4)
            {
                _SoftPrice = Database.instance.Weapons[CurrentItemSelected].SoftPrice / 5;
                _HardPrice = Account.instance.ConvertSoftToHardCurrency(Database.instance.Weapons[CurrentItemSelected].SoftPrice)/5;
            }

        }


        //Set the price to the price in soft currency so if we bought something in soft currency we can take soft currency from the player
        if (PaymentMethod == 1 || PaymentMethod == 3)
        {
            _price = _SoftPrice;
            
        }
        ///Set the price to the price in hard currency so if we bought something in hard currency we can take hard currency from the player
        if (PaymentMethod == 2 || PaymentMethod == 4)
        {
            _price = _HardPrice;
        }

        return _price;//returns the price to take off the player regardless if soft or hard currency
    }

    /// <summary>
    /// Closing the stats panel also ends any pending upgrade purchase.
    /// </summary>
    public void CloseWeaponInformationMenu()
    {
        UpgradingWeaponStats = false;
        WeaponInformationMenu.SetActive(false);
    }
    public void ShowWeaponInformationMenu()
    {
        WeaponInformationMenu.SetActive(true);
    }
    /// <summary>
    /// Clearing the flag means the next purchase is treated as an item buy unless
    /// UpgradeStatsButton sets it again.
    /// </summary>
    public void ClosePaymentMethodMenu()
    {
        UpgradingWeaponStats = false;
        BuyWithSoftOrHardCurrencyMenu.SetActive(false);
    }
    public void ShowPaymentMethodMenu()
    {
        Debug.Log("Show Payment");
        BuyWithSoftOrHardCurrencyMenu.SetActive(true);
    }
}
