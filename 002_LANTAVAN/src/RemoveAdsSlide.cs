/*
 * Sends analytics events when the remove-ads slide appears and when its store button is pressed.
 */
using UnityEngine;

public class RemoveAdsSlide : MonoBehaviour
{
    public void GoToStore()
    {
        NorleBex.Analytics.Event("Slides:RemoveAds:Clicked");
    }

    void OnEnable()
    {
        NorleBex.Analytics.Event("Slides:RemoveAds:Shown");
    }
}
