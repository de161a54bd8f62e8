/*
 * Settings screen whose sliders and reminders toggle read and write the values stored in Settings.
 * OnEnable copies the current settings into the controls, and Enter records them and hides the
 * coin indicator. Exit sends one analytics event for each value that changed since Enter.
 * OnDisable shows the coin indicator again, and Back and Escape both run whatever
 * StateMachine.BackAction the caller stored.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class Options : UIState 
{
	public Image remindersCover;
	public Text remindersText;

	public GameObject removeAds;

	public Slider music;
	public Slider soundFX;
	public Slider flourishes;

	private float _initialMusic;
	private float _initialSfx;

	private float _initialFlourishes;

	private bool _initialReminders;

	public override State State { get { return State.Options; } }

	/// <summary>
	/// Reads and writes Settings.Music directly, with no caching.
	/// </summary>
	public float MusicVolume 
	{ 
		get { return Settings.Music; }
		set { Settings.Music = value; }
	}

	public float SoundFxVolume 
	{ 
		get { return Settings.SoundEffects; }
		set { Settings.SoundEffects = value; }
	}

	public float Flourishes 
	{
		get { return Settings.Flourishes; }
		set { Settings.Flourishes = value; }
	}

	// ######################### Lifecycle  #########################

	private void OnEnable()
	{
		SetButtonState(remindersCover, remindersText, Settings.Reminders);

		// Only hidden here; nothing in this class shows it again.
		if(Settings.NoAds)
			removeAds.SetActive(false);

		music.value = MusicVolume;
		soundFX.value = SoundFxVolume;
		flourishes.value = Flourishes;
	}

	public override void Enter(Action callback = null)
	{
		CoinIndicator.Display (false);

		// Records values before any edits so that Exit can compare against them.
		SetInitialAnalytics();

		base.Enter(callback);
		AudioManager.PlaySound (SoundFX.WhooshIn);
	}

	public override void Exit(Action callback = null)
	{
		SendModifiedAnalytics();

		AudioManager.PlaySound (SoundFX.WhooshOut);
		base.Exit(callback);
	}

	// ############# Button Calls ##############

	public void Back()
	{
		if (StateMachine.BackAction != null)
		{
			// Null when no caller set a back target, in which case Back only beeps.
			StateMachine.BackAction();
		}

		AudioManager.MenuBeep ();
	}


	public void ToggleReminders()
	{
		Settings.Reminders = !Settings.Reminders;
		SetButtonState(remindersCover, remindersText, Settings.Reminders);

		AudioManager.MenuBeep ();
	}


	public void RestorePurchases()
	{
		AudioManager.MenuBeep ();
		NorleBex.Analytics.Event ("Buttons:Restored Purchases");

		Purchasing.Restore ();
	}

	// ##################### Crappy Setter ###########################

	private void SetButtonState(Image cover, Text text, bool state)
	{
		// The cover image is shown while the setting is on, with the label ON or OFF.
		cover.enabled = state;
		text.text = state ? "ON" : "OFF";
	}

	private void OnDisable()
	{
		CoinIndicator.Display (true);
	}

    protected override void Escape()
    {
        base.Escape();
        Back();
    }

	// ############################### Analytics ######################################

	private void SetInitialAnalytics()
	{
		_initialMusic = Settings.Music;
		_initialSfx = Settings.SoundEffects;

		_initialFlourishes = Settings.Flourishes;

		_initialReminders = Settings.Reminders;
	}

	private void SendModifiedAnalytics()
	{
		// Floats are compared exactly, so any slider change that ends on a different value sends
		// an event carrying the new value.
		if(_initialMusic != Settings.Music)
		{
			NorleBex.Analytics.Event ("Buttons:Music Setting:", Settings.Music);
		}

		if(_initialSfx != Settings.SoundEffects)
		{
			NorleBex.Analytics.Event ("Buttons:SFX Setting:", Settings.SoundEffects);
		}

		if(_initialFlourishes != Settings.Flourishes)
		{
			NorleBex.Analytics.Event ("Buttons:Flourishes Setting:", Settings.Flourishes);
		}

		if(_initialReminders != Settings.Reminders)
		{
			// The reminder state is carried in the event name as On or Off rather than as a value.
			NorleBex.Analytics.Event ("Buttons:Reminders Setting:" + (Settings.Reminders ? "On" : "Off") );
		}
	}
}
