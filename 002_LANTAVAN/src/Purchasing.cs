using System;
using System.Collections.Generic;
using LANTAVAN.Server;

/// <summary>
/// Wraps the billing service: the products with their prices, purchases and restores. The service
/// starts on first use. A completed purchase also removes ads.
/// </summary>
public static class Purchasing
{
    public static Dictionary<string, PurchasableItem> productRegister = new Dictionary<string, PurchasableItem>();

    public static bool Initialised { get; private set; }

    private static Action<bool> _callback;
    private static string _source;
    private static bool _restoring;

    static Purchasing()
    {
        Unibiller.onBillerReady += OnBillerReady;
        Unibiller.onPurchaseComplete += OnPurchaseComplete;
        Unibiller.onPurchaseFailed += item => Finish(false);
        Unibiller.onTransactionsRestored += success => _restoring = false;
        Unibiller.Initialise();
    }

    private static void OnBillerReady(UnibillState state)
    {
        Initialised = state == UnibillState.SUCCESS;

        foreach (PurchasableItem item in Unibiller.AllPurchasableItems)
        {
            productRegister[item.Id] = item;
        }
    }

    /// <summary>
    /// Calls back once: true when the billing service completes the purchase, false otherwise.
    /// </summary>
    public static void Purchase(string id, Action<bool> callback, string source)
    {
        PurchasableItem item;
        if (!Initialised || !productRegister.TryGetValue(id, out item))
        {
            callback(false);
            return;
        }

        _callback = callback;
        _source = source;
        Unibiller.initiatePurchase(item);
    }

    /// <summary>
    /// Each purchase the billing service restores is handed to the hammer list.
    /// </summary>
    public static void Restore()
    {
        _restoring = true;
        Unibiller.restoreTransactions();
    }

    private static void OnPurchaseComplete(PurchasableItem item)
    {
        UserAssistant.DisableAds();
        Settings.NoAds = true;

        if (_restoring)
        {
            HammerList.Instance.RestoreProduct(item.Id);
            return;
        }

        NorleBex.Analytics.Transaction(item.isoCurrencySymbol, (int)(item.priceInLocalCurrency * 100), item.PurchaseType.ToString(), item.Id, _source);
        Finish(true);
    }

    private static void Finish(bool success)
    {
        Action<bool> callback = _callback;
        _callback = null;

        if (callback != null)
        {
            callback(success);
        }
    }
}
