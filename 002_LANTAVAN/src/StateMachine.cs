using System;
using System.Collections.Generic;
using LANTAVAN.Server;
using UnityEngine;

/// <summary>
/// Script that handles where and what the game state is. Controls UIState's and how they behave.
/// Singleton-ish frameworkish thing which is a bit of a mess that surely everyone will hate me by the end of the tutorial series.
/// </summary>
public class StateMachine : MonoBehaviour
{
    private static StateMachine _instance;

	public static State State {
		get;
		private set;
	}

    public static State DefaultState = State.Home;

    [SerializeField]
    private List<UIState> _uiSets;
    private Dictionary<State, UIState> _register;
	private UIState _currentState;

	public static Action BackAction;

	public static event Notification OnGameOver;


    public static bool WatchedAd;

    public static event Notification OnGameBegin;

    public static event StateChange OnStateExit;
    public static event StateChange OnStateEnter;

    private void Awake()
    {
        _instance = this;

        _register = new Dictionary<State, UIState>();

        WatchedAd = false;

        for (int i = 0; i < _uiSets.Count; i++)
        {
            _register.Add(_uiSets[i].State, _uiSets[i]);
            if (_uiSets[i].gameObject.activeSelf)
            {
                _uiSets[i].gameObject.SetActive(false);
            }
        }
    }

    private void Start()
    {
        ScoreKeeper.Score = 0;
        ScoreKeeper.Lives = Constants.LIVES;
        ScoreKeeper.CartCoinsCollected = 0;

        if (Map.FirstLoad)
        {
            EnterFirstState();
        }
        else
        {
            ScreenOverlay.TransitionOut(Map.LastWorldIndex, Map.WorldIndex, EnterFirstState);
        }
    }

    /// <summary>
    /// Causes the game to reload entirely, from the root scene. Is especially useful if you need to get null instances, or something else in a corner case.
    /// Additionally, a state argument can be sent so that the game begins in a certain place specifically upon reload.
    /// </summary>
    public static void ResetGame(State defaultState = State.InGame)
    {
        DefaultState = defaultState;
        _instance.ExitCurrentState();
        ScreenOverlay.TransitionIn(() => {
            Coroutiner.WaitTimeThenAction(() =>
            {
                Application.LoadLevel(Application.loadedLevel);
            }, .05f);
        });
    }

    void EnterFirstState()
    {
        Debug.Log("entering first state");
        if (DefaultState == State.InGame)
        {
            //Just centers the map, not the best way
            Map.CenterMap(() =>
            {
                if (OnGameBegin != null) OnGameBegin();
                EnterNewState(DefaultState, null);
                return;
            });
        }
        else if (TimeKeeper.HasEntry("NextGift") && TimeKeeper.PastSavedDate("NextGift") && Map.FirstLoad)
        {
            Popups.Load(PopupType.FreeGift, false);
        }
        else
        {
            EnterNewState(DefaultState, null);
        }

        //ADS ADS ADS
        if (!_startedOnce) {
            CrossPromoBalancer.SpawnIfReady();
            CrossPromoBalancer.Increment();
            _startedOnce = true;
        }
    }

    private static bool _startedOnce;

    /// <summary>
    /// Loads the state, with optional callbacks, specifically on the same thread as LoadState, typically UI related. Please do not do asynchronous stuff here. The callback is
    /// the entered state.
    /// It can also be super spicy and transition as well...
    /// Make sure to not call self!
    /// </summary>
    /// <param name="state">State.</param>
    /// <param name="callback">Callback.</param>
    public static void LoadState(State state, Action callback = null, Action<Action> transition = null)
    {
        _instance._LoadState(state, callback, transition);
    }

	/// <summary>
	/// Loads the state, and returns the UIState component associated.
	/// </summary>
	public static T LoadState<T>(State state, Action callback = null, Action<Action> transition = null)
		where T : UIState
	{
		return _instance._LoadState<T>(state, callback, transition);
	}

    void ExitCurrentState()
    {
        State = State.None;
        if (_currentState != null)
        {
            _currentState.Exit();
        }
    }

    void _LoadState(State toState, Action callback, Action<Action> transition)
    {
        if (State == State.InGame)
        {
            if (toState == State.GameOver || toState == State.Highscore)
            {
                if (OnGameOver != null)
                    OnGameOver();
            }
        }

        if (toState == State.InGame && State != State.Pause && OnGameBegin != null)
        {
            OnGameBegin();
        }

        if (OnStateExit != null)
        {
            OnStateExit(State);
        }

        State = State.None;

        if (_currentState == null)
        {
            if (transition != null)
            {
                transition(() => EnterNewState(toState, callback));
            }
            else
            {
                EnterNewState(toState, callback);
            }
        }
        else
        {
            _currentState.Exit(()=>
            {
                if (toState == State.None)
                {
                    _currentState = null;
                    if (callback != null)
                    {
                        callback();
                    }
                    return;
                }
                //Closing the loop, sets the current state to the new state
                if (transition != null)
                {
                    transition(() => EnterNewState(toState, callback));
                }
                else
                {
                    EnterNewState(toState, callback);
                }
            });
        }


    }

    private void EnterNewState(State state, Action callback)
    {
        Debug.Log("Entering state: " + state);
        State = state;

        if (OnStateEnter != null)
        { 
            OnStateEnter(state);
        }

        if (state == State.None)
        {
            if (callback != null)
                callback();
            return;
        }
        _register [state].Enter (callback);
        _currentState = _register [state];
	}

	private T _LoadState<T>(State toState, Action callback, Action<Action> transition)
		where T : UIState
	{
		if (!_register.ContainsKey(toState)) {
			throw new Exception("UI state not found Exception");
		}

		//Load the state
		_LoadState(toState, callback, transition);
		return (T)_register[toState];
	}
}
