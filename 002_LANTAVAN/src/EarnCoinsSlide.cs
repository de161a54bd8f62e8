/*
 * Runs the rewarded-ad slide. Every enable makes the button pressable again, but shown-count
 * analytics run only on this instance's first enable. Pressing the button greys it out and logs
 * press events. If an incentivised ad is available, the ad is shown, its outcome is logged, and
 * the prize screen opens with ad coins only when the ad completes.
 */
using UnityEngine;
using UnityEngine.UI;
using NorleBex;

public class EarnCoinsSlide : MonoBehaviour
{


    public Button button;
    public Image buttonCenter;
    /// <summary>
    /// Button centre colour captured in Awake so SetButtonState can restore it after greying the
    /// button out.
    /// </summary>
    private Color main;
    private Color grey = new Color(0.46f, 0.46f, 0.46f);
    public Animator btnAnim;

    /// <summary>
    /// Persisted count read before it is incremented, so the very first show is occurrence 0.
    /// EarnCoins reuses it to tag press events.
    /// </summary>
    private int _timesShown;
    /// <summary>
    /// Per-instance guard: analytics run only on this component's first OnEnable, and later enables
    /// only reset the button.
    /// </summary>
    private bool _sentAnalytics;

    private void Awake()
    {
        main = buttonCenter.color;
    }

    private void OnEnable()
    {
        SetButtonState(true);
        if (_sentAnalytics) return;

        Analytics.Event("Slides:Earn:Shown");
        _timesShown = AnalyticCache.SavedInts.Get("TimesShownEarn");
        AnalyticCache.SavedInts.Increment("TimesShownEarn");
        // Per-occurrence events are sampled: occurrences 0 to 9, then every tenth, so 10, 20 and
        // 30 are logged but 11 and 25 are not.
        if(_timesShown < 10 || _timesShown % 10 == 0)
        Analytics.Event($"Slides:Earn:Shown(Occurance {_timesShown})");

        _sentAnalytics = true;
    }

    public void EarnCoins()
    {
        // Set before the ad result is known. EarnCoinsOverlay reads this flag and drops this
        // slide's priority to 0.
        StateMachine.WatchedAd = true;
        SetButtonState(false);
        AudioManager.PlaySound(SoundFX.Button, 1);
        NorleBex.Analytics.Event("Slides:Earn:Pressed");
        if(_timesShown < 10 || _timesShown % 10 == 0)
        NorleBex.Analytics.Event($"Slides:Earn:Pressed(Occurance {_timesShown})");

        if (Ads.AdVendor.IncentivisedAvailable())
        {
            NorleBex.Analytics.Event("Slides:Earn:Launched");
            Ads.AdVendor.ShowIncentivised(delegate (Ads.AdState result)
            {
                Debug.Log("AdResult: " + result);
                switch (result)
                {
                    case Ads.AdState.IncentiviedComplete:
                        NorleBex.Analytics.Event("Slides:Earn:Finished");
                        break;

                    case Ads.AdState.IncentivisedIncomplete:
                        NorleBex.Analytics.Event("Slides:Earn:Skipped");
                        break;

                    case Ads.AdState.Failed:
                        NorleBex.Analytics.Event("Slides:Earn:Failed");
                        break;
                }
                // Coins are awarded only for a completed ad; skipped and failed results are only
                // logged.
                if (result == Ads.AdState.IncentiviedComplete)
                {
                    StateMachine.LoadState<PrizeScreen>(State.Prize).WinCoins(Constants.COINS_FOR_AD, CoinPrize.Earn);
                }
            });

        }
        else
        {
            Debug.Log("Something went wrong");
        }
    }

    private void SetButtonState(bool interactable)
    {
        button.interactable = interactable;
        buttonCenter.color = interactable ? main : grey;

        // Trigger name selects the button animation: flashing while pressable, static while
        // disabled.
        btnAnim.SetTrigger(interactable ? "flashing" : "static");
    }
}
