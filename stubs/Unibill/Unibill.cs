// Stand-in for the Unibill billing service: answers unpaid. It lists the catalogue the host registers (the
// dummy-store products of unibill.Dummy), every purchase fails and a restore restores nothing. Only the tests
// switch it to paid.
using System;
using System.Collections.Generic;
using System.Linq;
using unibill.Dummy;

public enum UnibillState { SUCCESS }

public enum PurchaseType { Consumable, NonConsumable }

public class PurchasableItem
{
    public PurchasableItem(Product product)
    {
        Id = product.Id;
        localizedPriceString = product.Price;
        isoCurrencySymbol = product.IsoCurrencyCode;
        priceInLocalCurrency = product.PriceDecimal;
        PurchaseType = product.Consumable ? PurchaseType.Consumable : PurchaseType.NonConsumable;
    }

    public string Id { get; private set; }
    public string localizedPriceString { get; private set; }
    public string isoCurrencySymbol { get; private set; }
    public decimal priceInLocalCurrency { get; private set; }
    public PurchaseType PurchaseType { get; private set; }
}

public static class Unibiller
{
    /// <summary>The products the store lists, registered by the host.</summary>
    public static readonly List<Product> Catalogue = new List<Product>();

    /// <summary>False: the store refuses every purchase. Only the tests set it.</summary>
    public static bool Paid;

    public static event Action<UnibillState> onBillerReady;
    public static event Action<PurchasableItem> onPurchaseComplete;
    public static event Action<PurchasableItem> onPurchaseFailed;
    public static event Action<bool> onTransactionsRestored;

    static readonly List<string> _purchased = new List<string>();

    public static PurchasableItem[] AllPurchasableItems { get; private set; } = new PurchasableItem[0];

    public static void Initialise()
    {
        AllPurchasableItems = Catalogue.Select(p => new PurchasableItem(p)).ToArray();
        Console.WriteLine("Billing: ready with " + AllPurchasableItems.Length + " products");
        if (onBillerReady != null) onBillerReady(UnibillState.SUCCESS);
    }

    public static void initiatePurchase(PurchasableItem item)
    {
        if (!Paid)
        {
            Console.WriteLine("Billing: purchase of " + item.Id + " failed (unpaid)");
            if (onPurchaseFailed != null) onPurchaseFailed(item);
            return;
        }
        _purchased.Add(item.Id);
        Console.WriteLine("Billing: purchased " + item.Id);
        if (onPurchaseComplete != null) onPurchaseComplete(item);
    }

    /// <summary>Reports each non-consumable bought before as purchased again.</summary>
    public static void restoreTransactions()
    {
        var restored = AllPurchasableItems.Where(i => i.PurchaseType == PurchaseType.NonConsumable && _purchased.Contains(i.Id)).ToList();
        Console.WriteLine("Billing: restored " + restored.Count + " purchases");
        foreach (PurchasableItem item in restored)
            if (onPurchaseComplete != null) onPurchaseComplete(item);
        if (onTransactionsRestored != null) onTransactionsRestored(true);
    }
}
