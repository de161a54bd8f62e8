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
}
