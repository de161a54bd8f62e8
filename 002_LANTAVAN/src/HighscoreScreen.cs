using System;

/// <summary>
/// The game-over screen for a new best score: the end screen, entered with its own sound.
/// </summary>
public class HighscoreScreen : EndScreen
{
    public override State State
    {
        get { return global::State.Highscore; }
    }

    public override void Enter(Action callback = null)
    {
        base.Enter(callback);
        AudioManager.PlaySound(SoundFX.Highscore, 1f);
    }
}
