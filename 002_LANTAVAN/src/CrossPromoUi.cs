/*
 * Shows a single cross-promotion panel, handling its open and close animation, analytics events
 * and the store link opened on tap. The static Show entry point finds the instance through
 * PromoUi, drops promotions without a sprite resource, and hands the rest to ShowPromo. ShowPromo
 * loads the sprite from Resources and fires the "Open" trigger. HidePromo fires "Close" and starts
 * a coroutine that deactivates the object one second later. The _animating handle is shared by
 * both paths, so showing a promo again cancels a pending deactivation, and Escape, read in Update,
 * acts like the close button.
 */
using NorleBex;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class CrossPromoUi : MonoBehaviour
{
    [SerializeField]
    private Animator _animator;

    [SerializeField]
    private Image _promo;

    [SerializeField]
    private CanvasGroup _closeGroup;

    private CrossPromotion _current;
    /// <summary>
    /// Holds the pending CloseDisable coroutine so ShowPromo can stop it; without that, a promo
    /// reopened within a second of closing would be switched off while showing.
    /// </summary>
    private IEnumerator _animating;

    private static CrossPromoUi _promoUi;

    /// <summary>
    /// Returns the cached instance, or else asks a CrossPromoStaticAssigner in the scene for one;
    /// with neither it yields null, which Show and IsActive check for.
    /// </summary>
    private static CrossPromoUi PromoUi
    {
        get
        {
            if (_promoUi != null) return _promoUi;

            // Workaround for instance trouble when scene loads
            var staticAssigner = FindObjectOfType<CrossPromoStaticAssigner>();
            if (staticAssigner == null) return null;
            _promoUi = staticAssigner.Get();

            return _promoUi;
        }
    }

    public static void SetInstance(CrossPromoUi ui)
    {
        // Only the first instance is kept; later calls are ignored while one is cached.
        if (_promoUi != null) return;
        _promoUi = ui;
    }

    /// <summary>
    /// Kept so the close and click analytics events can name the promo that was shown.
    /// </summary>
    string _promoName;
    private void ShowPromo(CrossPromotion promo)
    {
        gameObject.SetActive(true);

        // One aggregate event plus one carrying the promo name, so totals and per-promo counts are
        // both recorded.
        Analytics.Event("CrossPromo:ShownPromo");

        Analytics.Event("CrossPromo:ShownPromo - " + promo.name);
        _promoName = promo.name;

        if (_animating != null)
        {
            StopCoroutine(_animating);
            _animating = null;
        }

        _current = promo;
        _promo.sprite = Resources.Load<Sprite>(promo.resource);
        _animator.SetTrigger("Open");
    }

    private void HidePromo()
    {
        _animator.SetTrigger("Close");

        if (_animating != null)
        {
            StopCoroutine(_animating);
            _animating = null;
        }

        // CloseDisable waits one second of scaled time, then deactivates the whole object.
        _animating = CloseDisable();

        StartCoroutine(_animating);
    }

    private IEnumerator CloseDisable()
    {
        yield return new WaitForSeconds(1f);

        gameObject.SetActive(false);
    }

    /// <summary>
    /// The promotion is a struct, so a default one, as GetPromotion returns for an empty table, has
    /// a null resource and is dropped here.
    /// </summary>
    public static void Show(CrossPromotion promo)
    {
        if (PromoUi == null) return;
        if (string.IsNullOrEmpty(promo.resource))
        {
            return;
        }

        PromoUi.gameObject.SetActive(true);
        PromoUi.ShowPromo(promo);
    }

    /// <summary>
    /// Hides first, then logs, then opens the link only if GetPlatformUrl gives a non-empty string.
    /// </summary>
    public void TapPromo()
    {
        HidePromo();

        Analytics.Event("CrossPromo:ClickedPromo");

        Analytics.Event("CrossPromo:ClickedPromo - " + _promoName);

        string url = _current.GetPlatformUrl();
        if(string.IsNullOrEmpty(url))
        {
            return;
        }

        Application.OpenURL(url);
    }

    public void TapClose()
    {
        // The close events are logged even when the close group is not interactable; only the hide
        // depends on it.
        Analytics.Event("CrossPromo:ClosedPromo");
        Analytics.Event("CrossPromo:ClosedPromo - " + _promoName);

        if (!_closeGroup.interactable) return;

        HidePromo();
    }

    public static bool IsActive()
    {
        // Uses activeSelf, so a panel whose parent is inactive still counts as active.
        return PromoUi != null && PromoUi.gameObject.activeSelf;
    }

    void Update()
    {
        // EscapeThrottle accepts at most one press per second, so a doubled key event closes only
        // once.
        if(EscapeThrottle.IsEscape())
        {
            TapClose();
        }
    }
}
