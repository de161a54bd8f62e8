/*
 * Logs an event when the rate-us slide appears. Rate logs the click, stores the RatedGame flag,
 * plays a sound and opens the game's Play Store page.
 */
using UnityEngine;

public class RateUsSlide : MonoBehaviour
{
    public void Rate()
    {
        Debug.Log("Rater app here");
        NorleBex.Analytics.Event("Slides:RateApp:Clicked");
        PlayerPrefs.SetInt("RatedGame", 1);
        AudioManager.PlaySound(SoundFX.Button);
        Application.OpenURL("https://play.google.com/store/apps/details?id=YOUR_APP_ID");
    }

    void OnEnable()
    {
        NorleBex.Analytics.Event("Slides:RateApp:Shown");
    }
}
