/*
 * Presents one hammer for purchase with bonus coins, in one of two modes chosen on each enable:
 * the hammer being previewed, or a random unowned hammer. The chosen hammer index and bonus are
 * stored in fields that Buy reuses. Buy purchases the hammer's product id; on success it grants
 * the hammer and opens the prize screen's reveal with the bonus, and on failure it logs a cause.
 * The price label comes from the purchasing product register, or shows a dash when the id is
 * missing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using NorleBex;
using CodeStage.AntiCheat.ObscuredTypes;

public class OfferSlide : MonoBehaviour
{

    public GameObject hammerParent;
    private GameObject spawn;
    /// <summary>
    /// Index into HammerList.Instance.hammers, set in OnEnable before the buy button can use it.
    /// </summary>
    private ObscuredInt offeredHammer;
    public Text subText;
    public Text bonusText;
    public Text priceText;
    public Color defaultText;
    public Color urgentText;
    public Animator textWobble;
    private ObscuredInt bonusAmount;
    /// <summary>
    /// Set in OnEnable; it selects Loan or Offer analytics names and the purchase source tag.
    /// </summary>
    private bool previewing;
    private bool _sentAnalytics;

    public void Buy()
    {
        string id = HammerList.Instance.GetProductId(offeredHammer);
        string slideType = previewing ? "Loan" : "Offer";
        if (previewing)
        {
            Analytics.Event("Slides:Loan:Purchased Hammer " + id);
            // Previews counts down from 3, so this logs which preview use the purchase came on:
            // Previews 3 gives 1, and Previews 1 gives 3.
            Analytics.Event("Slides:Loan:Purchased Hammer on " + (4 - HammerList.Previews));
        }
        else
        {
            Analytics.Event("Slides:Offer:Purchased Hammer " + id);
        }

        Analytics.Event($"Purchasing:{slideType}:ClickedBuy");

        AudioManager.PlaySound(SoundFX.Button, 1);
        // The callback reads offeredHammer and bonusAmount when the purchase finishes, not when
        // Buy is called.
        Purchasing.Purchase(HammerList.Instance.GetProductId(offeredHammer), delegate(bool succeeded)
        {
            if (succeeded)
            {
                Achievements.UnlockAchievement(11);
                LANTAVAN.Server.UserAssistant.AddHammer(offeredHammer);
                StateMachine.LoadState<PrizeScreen>(State.Prize).HammerReveal(offeredHammer, bonusAmount);

                Analytics.Event($"Purchasing:{slideType}:PurchaseSuccess");
                Analytics.Event($"Purchasing:Purchase Success");
                Analytics.Event($"Purchasing:Hammer:{id}");
                Analytics.Event($"Purchasing:{slideType}:{id}");

            }
            else
            {
                Analytics.Event($"Purchasing:Purchase Fail");
                Analytics.Event($"Purchasing:{slideType}:Purchase Fail");

                // The failure cause is classified in order: no network first, then whether
                // purchasing had initialised.
                bool noConnection = Application.internetReachability == NetworkReachability.NotReachable;

                if (noConnection)
                {
                    Analytics.Event($"Purchasing:Fails:Purchase Fail - No Wifi");
                }
                else if (Purchasing.Initialised)
                {
                    Analytics.Event($"Purchasing:Fails:Purchase Fail - Biller Initialised");
                }
                else
                {
                    Analytics.Event($"Purchasing:Fails:Purchase Fail - Biller Not Initialised");
                }
            }


        }, previewing ? "Preview-Offer" : "Offer");


    }

    private void OnEnable()
    {
        if (HammerList.PreviewingHammer)
        {
            Setup(HammerList.Instance.hammers[HammerList.PreviewHammer]);
            bonusAmount = Constants.BONUS_COINS_WITH_PREVIEW;
            offeredHammer = HammerList.PreviewHammer;
            // Previews == 1 marks the final preview use, which switches the text to the urgent
            // style.
            SetText(HammerList.Previews == 1, bonusAmount);
            previewing = true;
            if (!_sentAnalytics) Analytics.Event("Slides:Loan:Offer Shown");
        }
        else
        {
            List<int> unowned = HammerList.Instance.UnownedHammers();
            bonusAmount = Constants.BONUS_COINS_WITH_OFFER;
            // Integer Random.Range excludes its upper bound, so this picks uniformly among the
            // unowned hammer indices.
            offeredHammer = unowned[UnityEngine.Random.Range(0, unowned.Count)];
            Setup(HammerList.Instance.hammers[offeredHammer]);
            SetText(false, Constants.BONUS_COINS_WITH_OFFER);
            previewing = false;
            if (!_sentAnalytics) Analytics.Event("Slides:Offer:Shown");
        }
        string name = HammerList.Instance.GetProductId(offeredHammer);
        if (Purchasing.productRegister.ContainsKey(name))
        {
            priceText.text = Purchasing.productRegister[name].localizedPriceString;
        }
        else
        {
            priceText.text = "-";
        }
    }

    private void OnDestroy()
    {
        // Each destruction of this slide counts the preview uses down by one.
        HammerList.Previews--;
    }

    /// <summary>
    /// Both branches set the text, both colours and the Shake bool, so a reused slide never keeps
    /// the urgent look from an earlier enable.
    /// </summary>
    private void SetText(bool lastOffer, int bonus)
    {
        if (lastOffer)
        {
            subText.text = "LAST CHANCE TO RECIEVE";
            bonusText.text = bonus.ToString();
            bonusText.color = urgentText;
            subText.color = urgentText;
            textWobble.SetBool("Shake", true);
        }
        else
        {
            subText.text = "BUY NOW TO RECIEVE";
            bonusText.text = bonus.ToString();
            subText.color = defaultText;
            bonusText.color = defaultText;
            textWobble.SetBool("Shake", false);
        }
    }

    public void Setup(GameObject prefab)
    {
        if (spawn != null)
        {
            Destroy(spawn);
        }

        // Any previous model is destroyed first. After reparenting, local scale is reset so the
        // model takes the parent's scale.
        spawn = Instantiate(prefab, hammerParent.transform.position, hammerParent.transform.rotation);
        spawn.transform.parent = hammerParent.transform;
        spawn.transform.localScale = new Vector3(1, 1, 1);
        SetLayer(spawn);
    }

    private void SetLayer(GameObject obj)
    {
        Hammer hammer = obj.GetComponent<Hammer>();
        if (hammer == null) return;
        hammer.SetVisibilityToUI();
    }

}
