/*
 * Pause menu popup that dims the screen while shown and hands control to the state machine. Play
 * resumes InGame, Home resets the game to Home, and Settings opens Options with a back action that
 * returns here.
 */
using System;

public class PausePopup : Popup
{
    void OnEnable()
    {
        // Pausing happens on enable, and Play, Home and the back key clear Paused.
        TimeKeeper.Paused = true;
        ScreenOverlay.Display(true, 0.25f);
    }

    protected override void Escape()
    {
        // The overlay fades out over 0.5 s, slower than the 0.25 s fade-in.
        ScreenOverlay.Display(false,0.5f);
        TimeKeeper.Paused = false;
        base.Escape();
    }

    public void Play()
    {
        AudioManager.PlaySound(SoundFX.UnPause, 1f);

        // Resuming waits one frame before it loads InGame and clears Paused.
        Coroutiner.WaitFrameThenAction(() =>
        {
            AudioManager.MenuBeep();
            StateMachine.LoadState(State.InGame);
            TimeKeeper.Paused = false;

        });
    }

    public void Home()
    {
        StateMachine.ResetGame(State.Home);
        TimeKeeper.Paused = false;

        AudioManager.MenuBeep();
    }

    public void Settings()
    {
        AudioManager.MenuBeep();

        // BackAction must be set before Options loads, so the back step from Options reloads
        // Pause.
        StateMachine.BackAction = () =>
            {
                StateMachine.LoadState(State.Pause);
            };

        StateMachine.LoadState(State.Options);
    }

    public override PopupType Type
    {
        get
        {
            return PopupType.Pause;
        }
    }
}
