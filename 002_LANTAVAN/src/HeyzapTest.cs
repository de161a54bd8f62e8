/*
 * Test screen that calls the Heyzap SDK directly, without the AdVendor wrapper. It starts the SDK
 * and draws five stacked buttons: the mediation test suite, a bottom banner, an interstitial, and
 * video and rewarded-video buttons whose labels read Show or Fetch depending on availability.
 */
using UnityEngine;

public class HeyzapTest : MonoBehaviour 
{
	
	void Start () 
	{
		Heyzap.HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", Heyzap.HeyzapAds.FLAG_NO_OPTIONS);
	}
	
	
	void OnGUI()
	{
		if (GUI.Button(new Rect(Screen.width * 0.1f, Screen.height * 0.1f, Screen.width * 0.8f, Screen.height * 0.08f), "Mediation"))
		{
			Heyzap.HeyzapAds.ShowMediationTestSuite();
		}
		if (GUI.Button(new Rect(Screen.width * 0.1f, Screen.height * 0.2f, Screen.width * 0.8f, Screen.height * 0.08f), "Banner"))
		{
			// Destroys any current banner before showing a new one at the bottom of the screen.
			Heyzap.HZBannerAd.Destroy();
			Heyzap.HZBannerAd.ShowWithOptions(new Heyzap.HZBannerShowOptions { Position = Heyzap.HZBannerShowOptions.POSITION_BOTTOM });
		}
		if (GUI.Button(new Rect(Screen.width * 0.1f, Screen.height * 0.3f, Screen.width * 0.8f, Screen.height * 0.08f), "Interstitial"))
		{
			Heyzap.HZInterstitialAd.Show();
		}
		if (GUI.Button(new Rect(Screen.width * 0.1f, Screen.height * 0.4f, Screen.width * 0.8f, Screen.height * 0.08f), "VideoInterstitial: "+ (Heyzap.HZVideoAd.IsAvailable()?"Show":"Fetch")))
		{
            // Shows the video when one is ready and fetches one otherwise, so pressing again after
            // it loads shows it.
            if (Heyzap.HZVideoAd.IsAvailable())
            {
                Heyzap.HZVideoAd.ShowWithOptions(new Heyzap.HZShowOptions());
            }
            else
            {
                Heyzap.HZVideoAd.Fetch();
            }
		}  
		if (GUI.Button(new Rect(Screen.width * 0.1f, Screen.height * 0.5f, Screen.width * 0.8f, Screen.height * 0.08f), "VideoIncentivised: " +(Heyzap.HZIncentivizedAd.IsAvailable()?"Show":"Fetch")))
		{
			// Shows the video when one is available and fetches one otherwise, as the label says.
			if (Heyzap.HZIncentivizedAd.IsAvailable())
			{
				Heyzap.HZIncentivizedAd.ShowWithOptions(new Heyzap.HZIncentivizedShowOptions());
			}
			else
			{
				Heyzap.HZIncentivizedAd.Fetch();
			}
		}
	}
} 
