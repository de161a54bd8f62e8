/*
 * Home screen whose button handlers load other states through StateMachine, play a menu beep and
 * log an analytics event. Play and the store use Map.CenterMap as their transition. Escape and the
 * A and B keys open the quit popup with different flags.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : UIState 
{
	public GameObject gameServiceBtn;

	public override State State { get { return State.Home; } }

	void Start()
	{
		gameServiceBtn.SetActive(true);
	}

	public override void Enter(Action callback = null)
	{
		base.Enter(callback);
		AudioManager.PlaySound (SoundFX.WhooshIn);
	}

	public override void Exit(Action callback = null)
	{
		AudioManager.PlaySound (SoundFX.WhooshOut);
		base.Exit(callback);
	}

	public void ViewAchievemnts()
	{
		GameService.ShowAchievements();

		AudioManager.MenuBeep ();

		NorleBex.Analytics.Event("Opened Achievements");
	}

	public void ViewLeaderboards()
	{
		GameService.ShowLeadberboards();

		AudioManager.MenuBeep ();

		NorleBex.Analytics.Event ("Opened Leaderboards:From Main Menu");
	}

	public void Options()
	{
		// Set before Options loads so that its Back button, which calls BackAction, returns to
		// this menu.
		StateMachine.BackAction = () => StateMachine.LoadState(State.Home);
		StateMachine.LoadState (State.Options);

		AudioManager.MenuBeep ();

		NorleBex.Analytics.Event ("Opened Options Menu");

		Debug.Log ("bntn");
	}

	public void Play()
	{
		// The map is centred as part of the move into play.
		StateMachine.LoadState (State.InGame, transition : Map.CenterMap);

		AudioManager.MenuBeep ();

		NorleBex.Analytics.Event ("Started Game:From Main Menu");
	}

	public void HammerStore()
	{
		HammerStore store = StateMachine.LoadState<HammerStore>(State.Store, transition : Map.CenterMap);
		// Makes the store return to the home state when it exits.
		store.exitState = State.Home;

		AudioManager.MenuBeep ();

		NorleBex.Analytics.Event ("Opened Store:From Main Menu");
	}

	// ############# Input ###############
	protected override void Update()
	{
		base.Update();

		if (Input.GetKeyDown(KeyCode.A)) 
		{
			Popups.Load(PopupType.Quit, false);
		}

		if (Input.GetKeyDown(KeyCode.B)) 
		{
			Popups.Load(PopupType.Quit, true);
		}
	}

	protected override void Escape()
	{
		base.Escape();
		Popups.Load(PopupType.Quit, true);
	}
}
