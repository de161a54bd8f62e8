/*
 * Sells slow-motion packs. On enable it fills each price tag from the purchasing register. Buy
 * passes the chosen product to Purchasing.Purchase and adds the matching amount to
 * ScoreKeeper.SlowMo on success. productIds, priceTags and amounts are parallel, so one index must
 * describe the same pack in all three.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class SlowMoPopup : Popup
{
    public string[] productIds;
    public Text[] priceTags;
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt[] amounts;

    public void Dismiss()
    {
        Debug.Log("popup dismissed");
        Escape();
    }

    void OnEnable()
    {
        NorleBex.Analytics.Event("Powerups:Slowmo:PanelOpened");

        for (int i = 0; i < priceTags.Length; i++)
        {
            // A product id missing from the register shows "-" instead of a price.
            priceTags[i].text = Purchasing.productRegister.ContainsKey(productIds[i]) ? Purchasing.productRegister[productIds[i]].localizedPriceString : "-";
        }
    }

    public void Buy(int id)
    {
        NorleBex.Analytics.Event("Powerups:Slowmo:ClickedBuy");
        NorleBex.Analytics.Event("Purchasing:Slowmo:ClickedBuy");

        // id indexes both productIds and amounts, so it must be below the length of each.
        Purchasing.Purchase(productIds[id], success =>
            {
                if (success)
                {
                    // Each successful purchase adds its pack size once to the slow-motion count.
                    ScoreKeeper.SlowMo += amounts[id];
                    NorleBex.Analytics.Event("Purchasing:Slowmo:PurchaseSuccess");
                    NorleBex.Analytics.Event("Purchasing:Purchase Success");
                    NorleBex.Analytics.Event(string.Format("Purchasing:Slowmo:{0}", productIds[id]));
                }
                else
                {
                    NorleBex.Analytics.Event("Purchasing:Purchase Fail");
                    NorleBex.Analytics.Event("Purchasing:Slowmo:Purchase Fail");
                    // Each failure is logged under one reason, checked in order: no network, then
                    // whether the biller had initialised.
                    var noInternet = (Application.internetReachability == NetworkReachability.NotReachable);
                    if (noInternet)
                    {
                        NorleBex.Analytics.Event("Purchasing:Fails:Purchase Fail - No Wifi");
                    }
                    else if (Purchasing.Initialised)
                    {
                        NorleBex.Analytics.Event("Purchasing:Fails:Purchase Fail - Biller Initialised");
                    }
                    else
                    {
                        NorleBex.Analytics.Event("Purchasing:Fails:Purchase Fail - Biller Not Initialised");
                    }
                }
            }, "SlowmoPopup");
    }

    public override PopupType Type
    {
        get { return PopupType.SlowMo; }
    }
}
