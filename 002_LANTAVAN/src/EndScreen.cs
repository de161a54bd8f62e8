/*
 * Game-over screen state: on enable it shows the current score and "TOP" high score and plays a
 * sound. Entering stops map scrolling; exiting slides the overlays out. Its buttons open
 * leaderboards, achievements, a restart, settings or the store, each with a menu beep and an
 * analytics event naming the level end as the source.
 */
using System;
using UnityEngine.UI;
using NorleBex;

public class EndScreen : UIState
{
    public Text score;
    public OverlayVendor overlayVendor;
    public Castle castle;
    public Text highScore;

    public override State State
    {
        get { return global::State.GameOver; }
    }

    private void OnEnable()
    {
        score.text = ScoreKeeper.Score.ToString();
        highScore.text = "TOP " + ScoreKeeper.Highscore;

        AudioManager.PlaySound(State == global::State.Highscore ? SoundFX.Highscore : SoundFX.GameOver, 1f);
    }

    public override void Enter(Action callback = null)
    {
        Map.Scroll(false);
        base.Enter(callback);
    }

    public override void Exit(Action callback = null)
    {
        overlayVendor.SlideOutOverlays();
        base.Exit(callback);
    }

    public void ViewLeaderboards()
    {
        GameService.ShowLeadberboards();
        AudioManager.MenuBeep();
        Analytics.Event("Opened Leaderboards:From Level End");
    }

    public void ViewAchievements()
    {
        GameService.ShowAchievements();
        AudioManager.MenuBeep();
        Analytics.Event("Opened Achievements:From Level End");
    }

    public void Reset()
    {
        AudioManager.MenuBeep();
        StateMachine.ResetGame(global::State.InGame);
        Analytics.Event("Started Game:From Level End");
    }

    public void Settings()
    {
        AudioManager.MenuBeep();
        // BackAction is set before Options loads, so invoking it later reloads this game-over
        // state.
        StateMachine.BackAction = () => StateMachine.LoadState(global::State.GameOver);
        StateMachine.LoadState<Options>(global::State.Options);
        Analytics.Event("Opened Settings:From Level End");
    }

    public void Store()
    {
        // The store is told to exit back to GameOver, and the castle is rebuilt right after the
        // store loads.
        StateMachine.LoadState<HammerStore>(global::State.Store, null, Map.CenterMap).exitState = global::State.GameOver;
        castle.Rebuild();
        AudioManager.MenuBeep();
        Analytics.Event("Opened Store:From Level End");
    }

    /// <summary>
    /// Escape on this screen restarts the game, after the base escape handling runs.
    /// </summary>
    protected override void Escape()
    {
        base.Escape();
        Reset();
    }
}
