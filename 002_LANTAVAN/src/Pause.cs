/*
 * Pause screen state: on activation it fills in the current and best scores, plays the entry
 * animation, freezes game time and shows the power-up panel. It is left through Play, Home,
 * Settings or Escape.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class Pause : UIState {

    public Text score;
    public Text topScore;
    public Animator anim;

    public GameObject powerupPanel;

    public override State State
    {
        get
        {
            return global::State.Pause;
        }
    }
	
    void OnEnable()
    {
        score.text = ScoreKeeper.Score.ToString();
        topScore.text = "TOP " + ScoreKeeper.Highscore.ToString();
        anim.SetTrigger("Enter");
        TimeKeeper.Paused = true;
        powerupPanel.SetActive(true);
    }
	
    public override void Enter(Action callback = null)
    {
        ScreenOverlay.Display(true, 0.25f);
        base.Enter(callback);
    }
    
    public override void Exit(Action callback = null)
    {
        ScreenOverlay.Display(false, 0.5f);
        anim.SetTrigger("Exit");
        Coroutiner.WaitFrameThenAction(() =>
        {
            powerupPanel.SetActive(false);
        });
        base.Exit(callback);
    }

    public void Play()
    {
        AudioManager.PlaySound(SoundFX.UnPause);
        AudioManager.MenuBeep();
        StateMachine.LoadState(State.InGame);
        // Time stays paused until a delay of 1 has passed after the in-game state loads, so play
        // does not resume at the very moment of switching.
        Coroutiner.WaitTimeThenAction(() =>
        {
            TimeKeeper.Paused = false;
        }
        , 1);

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
        // Set before loading Options so that its back action returns to this pause screen.
        StateMachine.BackAction = () =>
        {
            StateMachine.LoadState(State.Pause);
        };
        StateMachine.LoadState(State.Options);
    }

    protected override void Escape()
    {
        base.Escape();
        Play();
    }
}
