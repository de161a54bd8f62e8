/*
 * Base for every popup. Enter shows it, triggers its Enter animation and registers it with Popups
 * as the active one. Exit triggers Exit and deactivates the popup 0.4 s later. The escape key
 * closes it unless the cross-promo UI is up.
 */
using UnityEngine;

public abstract class Popup : MonoBehaviour
{
    public Animator anim;
    public abstract PopupType Type { get; }

    public void Enter()
    {
        gameObject.SetActive(true);
        anim.SetTrigger("Enter");
        Popups.SetActive(this);
    }

    public void Exit()
    {
        anim.SetTrigger("Exit");

        Coroutiner.WaitTimeThenAction(() =>
        {
            gameObject.SetActive(false);
        }, 0.4f);
    }

    protected virtual void Update()
    {
        if (!CrossPromoUi.IsActive() && EscapeThrottle.IsEscape()) Escape();
    }

    protected virtual void Escape()
    {
        Popups.CloseActivePopup();
    }
}
