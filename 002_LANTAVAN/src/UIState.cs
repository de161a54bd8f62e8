/*
 * Base class for the screens that StateMachine enters and exits. Enter activates the object and
 * runs its callback at once. Exit either hides the object at once, or fires the animator's "Exit"
 * trigger, runs the callback after transitionTime and deactivates after exitTime. Update turns the
 * escape input into Escape unless a popup or cross-promo is open.
 */
using System;
using UnityEngine;

public abstract class UIState : MonoBehaviour
{
    public Animator animator;

	public abstract State State {
		get;
	}

    public float transitionTime;
    public float exitTime;

    public virtual void Exit(Action callback = null)
    {
        if (animator == null)
        {
            if (callback != null) {
                callback();        
            }
            gameObject.SetActive(false);
        }
        else
        {
            animator.SetTrigger("Exit");
            // The callback timing doesn't depend on exitTime, so the next state may begin entering
            // while this one is still animating out.
            Coroutiner.WaitTimeThenAction(callback, transitionTime);
            Coroutiner.WaitTimeThenAction(() => { gameObject.SetActive(false); }, exitTime);
        }
    }

    public virtual void Enter(Action callback = null) {
        gameObject.SetActive(true);
        if (callback != null) {
            callback();
        }
    }

    /// <summary>
    /// Call this in your own update! Is spooky because it calls Escape.
    /// </summary>
    protected virtual void Update()
    {
        if (Popups.IsAnyActive() || CrossPromoUi.IsActive())
        {
            return;
        }

        if (EscapeThrottle.IsEscape())
        {
            Escape();
        }
    }

    protected virtual void Escape()
    {

    }
}
