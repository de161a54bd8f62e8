/*
 * Shows the prize slide as claimable when the player has at least PRIZE_COST coins, and otherwise
 * as a coins-to-go message, swapping between two button objects to match. Collect debits the cost,
 * plays one of four random sounds and opens the prize screen's hammer win. The first-shown and
 * first-collected events fire only once each, guarded by persisted flags.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using NorleBex;


public class PrizeWonSlide : MonoBehaviour
{

    public GameObject available;
    public GameObject notAvailable;
    public Text notAvailableText;
    public GameObject button;
    public GameObject buttonOff;
    private SoundFX[] sfx = new SoundFX[] { SoundFX.HammerTime1, SoundFX.HammerTime2, SoundFX.HammerTime3, SoundFX.HammerTime4 };

    private void OnEnable()
    {

        bool available = ScoreKeeper.Coins >= Constants.PRIZE_COST;
        this.available.SetActive(available);
        this.notAvailable.SetActive(!available);
        if (!available)
        {
            // If the cost were 500 and the player held 320 coins, this would read "180  COINS  TO
            // GO".
            notAvailableText.text = string.Format("{0}  COINS  TO  GO", Constants.PRIZE_COST - ScoreKeeper.Coins);
            Analytics.Event("Slides:Prize:CoinsRemainingShown");
        }
        
        if(available){
            NorleBex.Analytics.Event("Slides:Prize:PrizeShown");
            // A persisted flag, so this event fires once per saved data rather than once per
            // enable.
            if(!AnalyticCache.SavedBools.Get("ShownFirstPrize"))
            {
                NorleBex.Analytics.Event("Slides:Prize:ShownFirstPrize");    
                AnalyticCache.SavedBools.SaveValue("ShownFirstPrize",true);
            }
        }

        SetButtonState(available);
        Debug.Log("am I eligible: " + available);
    }

    private void SetButtonState(bool interactable)
    {
        button.SetActive(interactable);
        buttonOff.SetActive(!interactable);
    }

    public void Collect()
    {
        // Debits without rechecking the balance; the live button is active only when OnEnable
        // found enough coins.
        ScoreKeeper.DebitCoins(Constants.PRIZE_COST);
        // Integer Random.Range excludes sfx.Length, so indices 0 to 3 cover all four sounds.
        AudioManager.PlaySound(sfx[UnityEngine.Random.Range(0, sfx.Length)], 1);
        Analytics.Event("Slides:Prize:PrizeCollected");
        StateMachine.LoadState<PrizeScreen>(State.Prize).WinHammer();
        if(!AnalyticCache.SavedBools.Get("CollectedFirstPrize"))
        {
            NorleBex.Analytics.Event("Slides:Prize:CollectedFirstPrize");    
            AnalyticCache.SavedBools.SaveValue("CollectedFirstPrize",true);
        }
    }
}
