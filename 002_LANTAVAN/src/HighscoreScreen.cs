/// <summary>
/// The game-over screen for a new best score: the end screen, shown with its own sound in place of
/// the game-over one.
/// </summary>
public class HighscoreScreen : EndScreen
{
    public override State State
    {
        get { return global::State.Highscore; }
    }

    // Hides EndScreen.OnEnable, as a message of the same name does, so only the new-best sound plays.
    private void OnEnable()
    {
        score.text = ScoreKeeper.Score.ToString();
        highScore.text = "TOP " + ScoreKeeper.Highscore;

        AudioManager.PlaySound(SoundFX.Highscore, 1f);
    }
}
