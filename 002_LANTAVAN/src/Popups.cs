/*
 * Static registry and controller for popups. Start maps each listed popup by its Type, so Load
 * calls must come after Start. A popup opens either over the current state or in isolation; in
 * isolation the state machine first moves to None and the state to restore is saved in loadOnExit.
 * ClosePopup runs one exit step, where a pending onExit action takes priority over a saved state,
 * then plays the popup's Exit.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public enum PopupType { Quit, GameService, ICloud, Reminders, PurchaseSuccess, PurchaseFailed, FreeGift, SlowMo, Bombs, Pause }

public class Popups : MonoBehaviour 
{
    private static Popups _Instance;

    public List<Popup> _popups;
    private Dictionary<PopupType, Popup> _popupRegister;
    private State loadOnExit;
    private Action onExit;
    private Popup _activePopup;
    void Awake()
    {
        _Instance = this;
    }

    void Start()
    {
        _popupRegister = new Dictionary<PopupType, Popup>();

        for (int i = 0; i < _popups.Count; i++)
        {
            // Dictionary.Add throws if two listed popups report the same Type.
            _popupRegister.Add(_popups[i].Type, _popups[i]);
        }
    }

    public static void Load(PopupType type, bool loadInIsolation)
    {
        _Instance._Load(type, loadInIsolation, StateMachine.State);
    }

    public static void LoadInbetween(PopupType type, State nextState)
    {
        _Instance._Load(type, true, nextState);
    }

    public static void LoadWithAction(PopupType type, Action onExit)
    {
        // The action is stored before a non-isolated load, so on close it runs and is cleared
        // instead of any state change.
        _Instance.onExit = onExit;
        Load(type, false);
    }

    private void _Load(PopupType type, bool loadInIsolation, State onExit)
    {
        _activePopup = _popupRegister[type];

        if (loadInIsolation)
        {
            // For example, LoadInbetween(Quit, Home) stores Home here, and closing the popup then
            // loads Home.
            loadOnExit = onExit;
            StateMachine.LoadState(State.None, () =>
                {
                    _activePopup.Enter();
                });
        }
        else
        {
            _activePopup.Enter();
        }
    }

    public void ClosePopup()
    {
        if (onExit != null)
        {
            onExit();
            onExit = null;
        }
        else if (loadOnExit != State.None)
        {
            StateMachine.LoadState(loadOnExit);
            loadOnExit = State.None;
        }

        _activePopup.Exit();
    }

    /// <summary>
    /// Popup.Enter reports here, so a popup opened by its own button can be closed too.
    /// </summary>
    public static void SetActive(Popup popup)
    {
        _Instance._activePopup = popup;
    }

    public static void CloseActivePopup()
    {
        AudioManager.PlaySound(SoundFX.WhooshOut, 1f);
        _Instance.ClosePopup();
    }

    public static bool IsAnyActive()
    {
        for (int i = 0; i < _Instance._popups.Count; i++)
        {
            if (_Instance._popups[i].gameObject.activeSelf) return true;
        }
        return false;
    }
}
