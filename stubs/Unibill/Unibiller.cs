// Stand-in for the Unibill billing plugin. No billing service is rebuilt: every purchase is
// answered unpaid, nothing is granted and onPurchaseCompleteEvent is never raised by this code.
// Products come from inventory.txt ("id<TAB>name" a line) next to the running assembly.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class PurchasableItem
{
    public string Id;
    public string name;
}

public class PurchaseEvent
{
    public PurchasableItem PurchasedItem;

    public PurchaseEvent(PurchasableItem item)
    {
        PurchasedItem = item;
    }
}

public static class Unibiller
{
    public static event Action<PurchaseEvent> onPurchaseCompleteEvent;

    private static PurchasableItem[] s_Items;
    private static Dictionary<string, int> s_PurchaseCounts = new Dictionary<string, int>();

    static Unibiller()
    {
        // Counts completed purchases; only a raised onPurchaseCompleteEvent gets here.
        onPurchaseCompleteEvent += CountPurchase;
    }

    public static void Initialise(object config)
    {
        Load();
    }

    public static PurchasableItem[] AllPurchasableItems
    {
        get { return Load(); }
    }

    public static void initiatePurchase(PurchasableItem item, string developerPayload)
    {
        Debug.Log("Billing stand-in: purchase of " + item.Id + " not paid");
    }

    public static int GetPurchaseCount(PurchasableItem item)
    {
        int count;
        s_PurchaseCounts.TryGetValue(item.Id, out count);
        return count;
    }

    private static void CountPurchase(PurchaseEvent e)
    {
        int count;
        s_PurchaseCounts.TryGetValue(e.PurchasedItem.Id, out count);
        s_PurchaseCounts[e.PurchasedItem.Id] = count + 1;
    }

    private static PurchasableItem[] Load()
    {
        if (s_Items != null) return s_Items;
        List<PurchasableItem> items = new List<PurchasableItem>();
        foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "inventory.txt")))
        {
            string[] parts = line.Split('\t');
            if (parts.Length < 2) continue;
            PurchasableItem item = new PurchasableItem();
            item.Id = parts[0];
            item.name = parts[1];
            items.Add(item);
        }
        s_Items = items.ToArray();
        return s_Items;
    }
}
