/*
 * Runs the hammer store screen as a UI state. Enter opens the hammer carousel through
 * HammerSelect, hides the coin indicator and records the entry time. The overriding Exit reports
 * time spent, drops whichever button is raised and has HammerSelect raise the hammers and then run
 * onExit. The public Exit is the back button: it is ignored while LockExit is set, which
 * HammerSelect does during a swipe, and otherwise loads exitState. The buyShowing flag keeps the
 * buy and play buttons swapping as a pair, and SetPlace shows the focused hammer's price and
 * position.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

//deals with selecting which hammer to use via menu
public class HammerStore : UIState
{
    /// <summary>
    /// Set in Enter; SendAnalytic subtracts it from the current time to report seconds spent in the
    /// store.
    /// </summary>
    DateTime _entryTime;

    public Animator playBtn;
    public Animator buyButton;
    /// <summary>
    /// True while the buy button is up; the play button is then down, so Exit drops only the one
    /// that is raised.
    /// </summary>
    bool buyShowing;
    public Text placementTxt;
    public Animator placementAnim; //used to disable if we're at the final hammer

    public Text price;

    public Text removeAdTxt;
    public override State State { get { return global::State.Store; } }
    public State exitState = global::State.Home; //used to set what state does exit start at. Defaults to Home

    public bool LockExit { get; set; }

    /// <summary>
    /// Handed to HammerSelect.ExitStore, which calls it after the hammers finish rising; cleared in
    /// Enter so only a back-button exit scrolls the map.
    /// </summary>
    Action onExit;

    public bool ShowExitPopup { get; set; } //used to show the game service popup when done exiting

    void OnEnable()
    {
        playBtn.SetTrigger("Rise");
    }
    public override void Enter(Action callback = null)
    {
        HammerSelect.Instance.OpenStore();
        CoinIndicator.Display(false);
        _entryTime = DateTime.UtcNow;

        removeAdTxt.gameObject.SetActive(LANTAVAN.Server.UserAssistant.LocalUser.showAds);

        ShowExitPopup = false;
        onExit = null;

        base.Enter(callback);
    }

    public override void Exit(Action callback = null)
    {
        SendAnalytic ();

        if (buyShowing)
        {
            buyButton.SetTrigger("Drop");
        }
        else
        {
            playBtn.SetTrigger("Drop");
        }

        // An owned focused hammer becomes HammerList.Index; an unowned one makes the list refresh
        // back to the current hammer.
        HammerSelect.Instance.ExitStore(onExit);

        CoinIndicator.Display(true);

        base.Exit(callback);
    }

    public void RemoveAdText()
    {
        removeAdTxt.gameObject.SetActive(false);
    }

    public void Exit()
    {
        Debug.Log("lockSxit: " + LockExit);
        if (LockExit)
            return;

        NorleBex.Analytics.Event("Exited Store Going Back");

        onExit = delegate { Map.Scroll(false); };

        if (ShowExitPopup)
        {
            Popups.LoadInbetween(PopupType.GameService, exitState);
        }
        else
            StateMachine.LoadState(exitState);
    }

    /// <summary>
    /// Triggers fire only when the state changes, so calling SetBuyButton(true) twice raises the
    /// buy button once.
    /// </summary>
    public void SetBuyButton(bool show)
    {
        if (show && !buyShowing)
        {
            buyButton.SetTrigger("Rise");
            playBtn.SetTrigger("Drop");
        }
        else if (!show && buyShowing)
        {
            buyButton.SetTrigger("Drop");
            playBtn.SetTrigger("Rise");
        }

        buyShowing = show;
    }

    public void HideBuy()
    {
        buyShowing = false;

        buyButton.SetTrigger("Drop");
    }

    public void ShowPlay()
    {
        if (buyShowing)
            return;

        buyShowing = false;
        playBtn.SetTrigger("Rise");
    }
    public void ShowBuy()
    {
        buyShowing = true;
        buyButton.SetTrigger("Rise");
    }

    public void Play()
    {
        NorleBex.Analytics.Event("Exited Store Continuing On");

        AudioManager.MenuBeep();

        // Leaving towards game over commits the focused hammer here before resetting the game,
        // after the popup if one is due.
        if (exitState ==  global::State.GameOver)
        {
            HammerSelect.Instance.SetHammer();
            if (ShowExitPopup)
            {
                Popups.LoadWithAction(PopupType.GameService, delegate {  StateMachine.ResetGame(); });
            }
            else
            {
                StateMachine.ResetGame();
            }
        }
        else
        {
            if (ShowExitPopup)
                Popups.LoadInbetween(PopupType.GameService, global::State.InGame);
            else
                StateMachine.LoadState(global::State.InGame);
        }
    }

    void SendAnalytic()
    {
        NorleBex.Analytics.Event("Time Spent In Store", (float)(DateTime.UtcNow - _entryTime).TotalSeconds);
    }

    protected override void Escape()
    {
        base.Escape();
        Exit();
    }

    public void SetPlace(int focusedHammer)
    {
        int total = HammerList.Instance.hammers.Length;
        string product = HammerList.Instance.GetProductId(focusedHammer);

        // Unregistered products show "-" instead of a price.
        if (Purchasing.productRegister.ContainsKey(product))
        {
            price.text = Purchasing.productRegister[product].localizedPriceString;
        }
        else
        {
            price.text = "-";
        }

        // Made one-based for display, so index 0 of 12 hammers shows "1/12".
        focusedHammer++;
        placementTxt.text = string.Format("{0}/{1}", focusedHammer, total);

        //if we're showing the last item
        if(focusedHammer == total && placementAnim.enabled == false)
        {
            placementAnim.enabled = true;
        }
        else if(focusedHammer != total && placementAnim.enabled == true)
        {
            placementAnim.enabled = false;
        }
    }
}
