/*
 * Real-money shop panel built on Unibill. Awake initialises Unibiller and caches its purchasable
 * items in their listed order, and BuyPack starts the purchase of one of them. The
 * purchase-complete event, handled only while the panel is enabled, grants the reward by item
 * position. The first five items add hard currency; the rest unlock weapons, customization or
 * unlimited ammo. The handler then refreshes the top bar and saves Account and Database.
 */
using UnityEngine;

public class Menu_Shop_HardCurrency : MonoBehaviour
{
    public Menu_Manager MM;

    /// <summary>
    /// Order matters: BuyPack and onPurchased both map pack numbers to positions in this array.
    /// </summary>
    PurchasableItem[] items;

    void Start()
    {
        if (MM == null) { Debug.LogError("Menu Manager not assigned! | " + gameObject.name); }
    }


    void Awake()
    {
        //Initialise Unibill with no additional Parameters.
        Unibiller.Initialise(null);

        //Get a reference to all the PurchasableItems as defined in our inspector.
        items = Unibiller.AllPurchasableItems;
    }

    void OnEnable()
    {
        Debug.Log("Unibill add Listener");
        // Adding here and removing in OnDisable keeps the handler from running while the panel is
        // hidden, and from being attached twice after it is reopened.
        Unibiller.onPurchaseCompleteEvent += onPurchased;
    }

    void OnDisable()
    {
        Debug.Log("Unibill remove Listener");
        Unibiller.onPurchaseCompleteEvent -= onPurchased;
    }

    public void BuyPack(int Pack)
    {
        // Pack numbers 1 to 9 map to items[0] to items[8]; any other number starts no purchase.
        if (Pack == 1)
        {
            Unibiller.initiatePurchase(items[0], string.Empty);
        }
        else if (Pack == 2)
        {
            Unibiller.initiatePurchase(items[1], string.Empty);
        }
        else if (Pack == 3)
        {
            Unibiller.initiatePurchase(items[2], string.Empty);
        }
        else if (Pack == 4)
        {
            Unibiller.initiatePurchase(items[3], string.Empty);
        }
        else if (Pack == 5)
        {
            Unibiller.initiatePurchase(items[4], string.Empty);
        }
        else if (Pack == 6)
        {
            Unibiller.initiatePurchase(items[5], string.Empty);
        }
        else if (Pack == 7)
        {
            Unibiller.initiatePurchase(items[6], string.Empty);
        }
        else if (Pack == 8)
        {
            Unibiller.initiatePurchase(items[7], string.Empty);
        }
        else if (Pack == 9)
        {
            Unibiller.initiatePurchase(items[8], string.Empty);
        }
        //Once this is done, onPurchaseComplete or onPurchaseFailed will be triggered in the PurchasableItem class.
    }

    //Function called on a complete purchase. Free up any in game resources if you see fit and unlock server side content here.
    void onPurchased(PurchaseEvent e)
    {
        Debug.Log("Unibill purchase completed in Menu_Shop_HardCurrency.cs");

        Debug.Log("Purchase OK: " + e.PurchasedItem.Id);

        Debug.Log(string.Format("{0} has now been purchased {1} times.", e.PurchasedItem.name, Unibiller.GetPurchaseCount(e.PurchasedItem)));

        //Give player new coins rp
        if (e.PurchasedItem.Id == items[0].Id)
        {
            Account.instance.HardCurrency += 5000;
        }
        else if (e.PurchasedItem.Id == items[1].Id)
        {
            Account.instance.HardCurrency += 10000;
        }
        else if (e.PurchasedItem.Id == items[2].Id)
        {
            Account.instance.HardCurrency += 20000;
        }
        else if (e.PurchasedItem.Id == items[3].Id)
        {
            Account.instance.HardCurrency += 40000;
        }
        else if (e.PurchasedItem.Id == items[4].Id)
        {
            Account.instance.HardCurrency += 80000;
        }
        else if (e.PurchasedItem.Id == items[5].Id)
        {
            UnlockAllWeapons();
        }
        else if (e.PurchasedItem.Id == items[6].Id)
        {
            UnlockAllCustomization();
        }
        else if (e.PurchasedItem.Id == items[7].Id)
        {
            // The eighth item grants what the sixth, seventh and ninth grant together.
            UnlockAllWeapons();
            UnlockAllCustomization();
            UnlockUnlimitedAmmo();
        }
        else if (e.PurchasedItem.Id == items[8].Id)
        {
            UnlockUnlimitedAmmo();
        }

        // Runs even when the Id matches no cached item, so the account is saved with no reward.
        MM.UpdateTopbar();
        Account.instance.Save();
        Database.instance.Save();
    }

    void UnlockAllWeapons()
    {
        // Only sets each weapon's Unlocked flag; saving is left to the caller.
        for (int i = 0; i < Database.instance.Weapons.Count; i++)
        {
            Database.instance.Weapons[i].Unlocked = true;
        }
    }

    void UnlockAllCustomization()
    {
        for (int i = 0; i < Database.instance.Clothing.Count; i++)
        {
            Database.instance.Clothing[i].Unlocked = true;
        }

        for (int i = 0; i < Database.instance.Hats.Count; i++)
        {
            Database.instance.Hats[i].Unlocked = true;
        }

        for (int i = 0; i < Database.instance.Glasses.Count; i++)
        {
            Database.instance.Glasses[i].Unlocked = true;
        }
    }

    void UnlockUnlimitedAmmo()
    {
        Account.instance.UnlimitedAmmo = true;
    }

}
