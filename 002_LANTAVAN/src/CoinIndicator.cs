using System.Collections;
using UnityEngine;
using UnityEngine.UI;

using CodeStage.AntiCheat.ObscuredTypes;
using LANTAVAN.Server;

/// <summary>
/// Shows the player's coins and counts the display up toward ScoreKeeper.Coins one pulse at a time,
/// with an animation and a sound on each pulse.
/// </summary>
public class CoinIndicator : MonoBehaviour
{
    // globals ========================================
    #region globals
    // constants ==========
    private const float COIN_PULSE_TIME = 0.08f;
    #endregion

    #region exposed attributes
    // attributes ==========
    public Text coins;
    public Animation indicator;
    #endregion

    #region private attributes
    // instance ==========
    private static CoinIndicator _instance;

    // status vars ==========
    private bool _isAnimating;
    private int displayedCoins;
    private int coinsPerPulse = 1;
    #endregion

    // initialization/destructor ========================================
    #region initialization/destructor
    private void Awake()
    {
        // Display() goes through this reference, so an indicator must have woken before Display is
        // called. The last one to wake wins.
        _instance = this;
    }

    private void Start()
    {
        SetCoins();
        // SetCoins runs before subscribing so the count-up starts from the current total. The
        // handler is removed in OnDestroy.
        UserAssistant.CurrencyUpdatedEvent += UpdateCoins;
    }

    private void OnDestroy()
    {
        UserAssistant.CurrencyUpdatedEvent -= UpdateCoins;
    }
    #endregion

    // methods ========================================
    #region methods
    /// <summary>
    /// Updates coin count display amount.
    /// </summary>
    /// <param name="newCoins"></param>
    private void UpdateCoins( ObscuredInt newCoins )
    {
        // Example: diff 100 gives timeDiff 8 and p ≈ 0.11, so animationTime ≈ 1.22 and 6 coins per
        // pulse. Below 50 the time is 1 s; from 500 up it is 3 s.
        float diff = newCoins - displayedCoins;

        // edge case: user completely resets data
        if ( diff < 0 )
        {
            // A lower total jumps straight to the new value instead of counting down.
            SetCoins();
            indicator.Play();
        }
        else
        {
            // desired max time of coin display animation
            float timeDiff = diff * COIN_PULSE_TIME;

            // generates animation time from linear interpolation
            // from range [50, 500] to [1, 3] for [diff] to [animationTime]
            float p = Mathf.InverseLerp( 50f, 500f, diff );
            float animationTime = Mathf.Lerp( 1f, 3f, p );
            // Must stay at least 1, or Update would pulse forever without moving the display.
            // Small diffs such as 10 give 0.8 / 1 = 0, which becomes 1.
            coinsPerPulse = Mathf.Max( 1, (int) ( timeDiff / animationTime ) );
            Debug.Log( "CoinsPerPulse" );
        }
    }

    /// <summary>
    /// Sets the currency text component to the current user's coins.
    /// </summary>
    private void SetCoins()
    {
        displayedCoins = ScoreKeeper.Coins;
        coins.text = ScoreKeeper.Coins.ToString();
    }

    // per-frame updates ==================================
    void Update()
    {
        // Only one pulse runs at a time. EnableCoins clears the flag after about 0.05 to 0.08 s.
        if ( ( ! _isAnimating ) &&
            displayedCoins != ScoreKeeper.Coins )
        {
            // Each pulse is clamped to the real total, so the display never overshoots it.
            _isAnimating = true;

            // increment displayed coins and animate
            displayedCoins
                = Mathf.Min( displayedCoins + coinsPerPulse, ScoreKeeper.Coins );
            indicator.Play();
            AudioManager.PlaySound( SoundFX.CoinUpdated, 1f );
            StartCoroutine( EnableCoins() );

            // update text component
            coins.text = displayedCoins.ToString();
        }
    }
    #endregion

    // interface ==========================================
    #region interface
    public static void Display( bool show )
    {
        // Throws if no indicator has woken yet.
        _instance.gameObject.SetActive( show );
    }
    #endregion

    // enumerators ====================================
    #region enumerators
    private IEnumerator EnableCoins()
    {
        // Jitter shortens the pulse gap by up to 0.03 s.
        yield return new WaitForSeconds(
            COIN_PULSE_TIME + Random.Range( -0.03f, 0f )
        );
        _isAnimating = false;
    }
    #endregion
}
