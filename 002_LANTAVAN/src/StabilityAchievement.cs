using UnityEngine;

/// <summary>
/// Best kind of achievement. Checks the achievement whenever the score updates, and awards it if the score is over the threshold and the camera never shook.
/// </summary>
public class StabilityAchievement : MonoBehaviour {

    public StabilityAchievements type;

    bool shaken;

    public int amount = 25;

    private void Start()
    {
        Subscribe();
    }

    private void OnDestroy()
    {
        Unsubscribe();
    }

    void Subscribe()
    {
        MainCamera.OnCameraShake += Shake;
        //When the player reaches certain amounts, we know we should unlock the achievement.
        ScoreKeeper.OnScoreUpdated += CheckAchievement;
    }

    void CheckAchievement(int num)
    {
        if (num > amount && !shaken)
        {
            Achievements.UnlockAchievement(GetAchievement());
        }
    }

    void Unsubscribe()
    {
        MainCamera.OnCameraShake -= Shake;
        ScoreKeeper.OnScoreUpdated -= CheckAchievement;
    }

    /// <summary>
    /// Records that the camera has shaken.
    /// </summary>
    /// <param name="duration">Duration of the shake.</param>
    void Shake(float duration)
    {
        //Only really used for these achievements.
        shaken = true;
    }

    /// <summary>
    /// Gets the achievement from our enum type. Important for a switch statement and generalized process of getting an achievement.
    /// I don't see a way for the compiler to determine it for us, so we at least want the return value in one place but since this is used for analytics and save data, the values can't be altered!
    /// </summary>
    /// <returns>The achievement.</returns>
    public int GetAchievement()
    {
        switch (type)
        {
            case StabilityAchievements.BirdWatching:
                return 13;
            case StabilityAchievements.Coconuts:
                return 14;
        }

        return -1;
    }
}
