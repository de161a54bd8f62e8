/*
 * Shows a reward reveal for one of three cases chosen before the screen is enabled: a random
 * hammer in a crate (WinHammer), coins in a present (WinCoins), or a known hammer plus bonus coins
 * shown at once (HammerReveal). OnEnable spawns the crate or present, or calls Open directly for a
 * reveal. Open grants and displays the reward, and half a second later a tap may leave. ExitPrize
 * hides the screen and loads ExitState, showing the reminders popup first when asked. Exit clears
 * the mode flags so the next setup starts fresh.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using NorleBex;
using LANTAVAN.Server;
using CodeStage.AntiCheat.ObscuredTypes;

public class PrizeScreen : UIState
{
    public GameObject present;
    public GameObject crate;
    public Text tapText;
    public Animator bandAnim;
    public GameObject hammerParent;
    public GameObject hammer;

	private bool _opened = false;
	private bool _canClose = false;
	private GameObject hammerObj;
    public Text coinText;
    public CoinRain coins;
    public GameObject lightEffect;
    private GameObject _spawn;
    public GameObject backButton;
    /// <summary>
    /// Index into HammerList.Instance.hammers of the hammer shown. ChooseHammer or HammerReveal
    /// sets it, and it is written to HammerList.Index when the player taps out.
    /// </summary>
    private int _wonHammer = 0;
    private bool _askReminder;
    public Image band;
    public Color giftBand;
    public Color earnBand;
    public Color questBand;
    public Color hammerBand;
    public Color offerBand;
	public override State State { get { return State.Prize; } }
    private bool IsHammerPrize { get; set; }
    private bool IsHammerReveal { get; set; }
    private int CoinGiftAmount { get; set; }
    public State ExitState { get; set; }
    /// <summary>
    /// Must be called before the screen is enabled, because OnEnable reads IsHammerPrize to decide
    /// what to spawn.
    /// </summary>
    public void WinHammer()
    {
        IsHammerPrize = true;
        band.color = hammerBand;
    }
    public void WinCoins(int coinAmount, CoinPrize prize, bool askReminder = false)
    {
        CoinGiftAmount = coinAmount;
        _askReminder = askReminder;
        // A CoinPrize value other than these three leaves the band colour as it was.
        switch (prize)
        {
            case CoinPrize.Earn:
                band.color = earnBand;
                break;
            case CoinPrize.Quest:
                band.color = questBand;
                break;
            case CoinPrize.Gift:
                band.color = giftBand;
                break;
        }
    }
    /// <summary>
    /// Unlike the crate path in Open, a reveal never calls AddHammer on this screen; it only shows
    /// and selects the hammer.
    /// </summary>
    public void HammerReveal(ObscuredInt hammer, ObscuredInt bonusCoins)
    {
        IsHammerReveal = true;
        CoinGiftAmount = bonusCoins;
        _wonHammer = hammer;
        band.color = offerBand;
    }
	private void OnEnable()
	{
        // If both hammer flags were set, the crate branch comes first and wins over the reveal.
        if (IsHammerPrize)
        {
            tapText.text = "CHOOSE A PRIZE";
            _spawn = Instantiate<GameObject>(crate);
            var h = _spawn.GetComponent<CrateHandler>();
            h.Setup(this);
        }
        else if (IsHammerReveal)
        {
            // A reveal skips the tap-to-open step and shows the reward as soon as the screen
            // appears.
            Open();
        }
        else
        {
            tapText.text = "TAP TO OPEN";
            _spawn = Instantiate<GameObject>(present);
            var h = _spawn.GetComponent<PresentHandler>();
            h.Setup(this);
        }
		ScreenOverlay.Display(true, 0.5f);
		bandAnim.SetTrigger("Enter");
        // A caller may set ExitState before enabling the screen; otherwise the screen returns to
        // GameOver. Exit resets ExitState to None so this default applies again next time.
        if (ExitState == State.None)
        {
            ExitState = State.GameOver;
        }
	}
    /// <summary>
    /// Undoes everything OnEnable and Open set up (camera, overlay, spawned object, hammer model
    /// and mode flags) so the screen can be shown again.
    /// </summary>
    public override void Exit(System.Action callback = null)
    {
        Cam3D.ZoomImmediate(false);
        Cam3D.SetCamera(false);
        ScreenOverlay.Display(false, 0.5f);
        if (_spawn)
        {
            Destroy(_spawn);
        }
        coinText.gameObject.SetActive(false);
        hammer.SetActive(false);
        if (hammerObj)
        {
            Destroy(hammerObj);
        }
        _opened = false;
        _opening = false;
        _canClose = false;
        lightEffect.SetActive(false);
        CoinIndicator.Display(true);
        backButton.SetActive(false);
        IsHammerPrize = false;
        IsHammerReveal = false;
        _askReminder = false;
        ExitState = State.None;
        base.Exit(callback);
    }
    public void RemoveBand()
    {
        bandAnim.SetTrigger("Exit");
    }
    public void UpdateText()
    {
        tapText.text = "TAP CRATE TO OPEN";
    }
	private bool _opening = false;
	public void Open()
	{
		// A second call, for example from Escape after a tap, returns here instead of granting and
		// logging the reward again.
		if(_opening) return;
        
		_opening = true;
        // Update ignores taps until SetOpened sets _canClose 0.5 s later, so the tap that triggers
        // Open cannot also close the screen.
        StartCoroutine(SetOpened());
        lightEffect.SetActive(true);
        AudioManager.PlaySound(SoundFX.Choir);
        if (IsHammerPrize)
        {
            // The hammer is chosen, given to the user and logged here, and then its prefab is
            // shown under hammerParent.
            _wonHammer = ChooseHammer();
            UserAssistant.AddHammer(_wonHammer);
            Analytics.Event("Gift Reward:Hammer:Hammer " + HammerList.Instance.GetProductId(_wonHammer));
            SpawnHammer(HammerList.Instance.hammers[_wonHammer]);
            hammer.SetActive(true);
            tapText.text = "TAP TO EQUIP";
            tapText.gameObject.SetActive(true);
            CoinIndicator.Display(false);
            backButton.SetActive(true);
            HammerList.WonHammer = true;
        }
        else if (IsHammerReveal)
        {
            SpawnHammer(HammerList.Instance.hammers[_wonHammer]);
            hammer.SetActive(true);
            tapText.text = "TAP TO EQUIP";
            tapText.gameObject.SetActive(true);
            AudioManager.PlaySound(SoundFX.FanFare);
            coins.Spawn(CoinGiftAmount);
        }
        else
        {
            AudioManager.PlaySound(SoundFX.FanFare);
            coins.Spawn(CoinGiftAmount);
            tapText.text = "TAP TO CONTINUE";
            coinText.gameObject.SetActive(true);
            coinText.text = string.Format("{0} COINS", CoinGiftAmount);
            Analytics.Event("Gift Reward:Coins: " + CoinGiftAmount);
            AudioManager.PlaySound(SoundFX.Present, 1.5F);
        }
	}
    private int ChooseHammer()
    {
        // With five or fewer hammers owned, the pick is drawn only from unowned ones. Beyond that,
        // any index from 1 to the last may come up, owned or not, and index 0 is never picked;
        // with ten hammers this branch returns 1 to 9.
        if (UserAssistant.LocalUser.hammersOwned.Count <= 5)
        {
            var hammersToChooseFrom = HammerList.Instance.UnownedHammers();
            return hammersToChooseFrom[UnityEngine.Random.Range(0,hammersToChooseFrom.Count)];
        }
        else
        {
            return UnityEngine.Random.Range(1, HammerList.Instance.hammers.Length);
        }
    }
    private IEnumerator SetOpened()
    {
        yield return new WaitForSeconds(0.5F);
        _canClose = true;
    }
    protected override void Update()
    {
        base.Update();
        if (_canClose && Input.GetMouseButtonDown(0))
        {
            // Tapping out of a hammer prize selects that hammer, matching the TAP TO EQUIP text.
            if (IsHammerPrize || IsHammerReveal)
            {
                HammerList.Index = _wonHammer;
            }
            ExitPrize();
        }
    }
    public void ExitPrize()
    {
        // The screen is hidden before the next state or popup loads.
        gameObject.SetActive(false);
        if (_askReminder)
        {
            Popups.LoadInbetween(PopupType.Reminders, ExitState);
        }
        else
        {
            StateMachine.LoadState(ExitState);
        }   
    }
    private void SpawnHammer(GameObject prefab)
    {
        // Only one hammer model exists at a time, so any previous one is destroyed first.
        if (hammerObj != null)
        {
            Destroy(hammerObj);
        }
        hammerObj = Instantiate(prefab, hammerParent.transform.position, hammerParent.transform.rotation);
        // Spawning at the parent's pose and then parenting keeps the model on hammerParent and
        // makes it move with it.
        hammerObj.transform.parent = hammerParent.transform;
        SetLayer(hammerObj);
    }
    private void SetLayer(GameObject obj)
    {
        // Prefabs without a Hammer component are shown as they are.
        var hammer = obj.GetComponent<Hammer>();
        if (hammer == null) return;
        hammer.SetVisibilityToHammer();
    }
    protected override void Escape()
    {
        base.Escape();
        // Going back on an unopened gift first runs Open, so the reward is still granted and
        // logged. It then leaves at once, without waiting for the 0.5 s delay.
        if (_opened)
        {
            ExitPrize();
        }
        else
        {
            Open();
            ExitPrize();
        }
    }
}
