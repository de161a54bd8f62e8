/*
 * Test screen for the ad wrapper. It initialises the SDK, appends every interstitial state to a
 * log string, and draws buttons for the mediation test suite, an interstitial and a rewarded
 * video.
 */
using UnityEngine;
using Ads;
using NorleBex;

public class Demo : MonoBehaviour
{
	private string logString;
	void Start()
	{
		AdVendor.Init( "YOUR_HEYZAP_PUBLISHER_ID" );
		AdVendor.InterstitialListener += (Ads.AdState result)=>logString += "Interst: " + result + "\n";
	}
	void OnGUI()
	{
		if( GUI.Button( new Rect( Screen.width * 0.1f, Screen.height * 0.1f, Screen.width * 0.8f, Screen.height * 0.08f ), "Mediation" ) )
		{
			Heyzap.HeyzapAds.ShowMediationTestSuite();
		}
		if( GUI.Button( new Rect( Screen.width * 0.1f, Screen.height * 0.2f, Screen.width * 0.8f, Screen.height * 0.08f ), "Interstitial: " +AdVendor.InterstitialAvailable()) )
		{
			AdVendor.ShowInterstitial();
		}
		if( GUI.Button( new Rect( Screen.width * 0.1f, Screen.height * 0.3f, Screen.width * 0.8f, Screen.height * 0.08f ), "VideoIncentivised: " +(AdVendor.IncentivisedAvailable()?"Show":"Fetch") ) )
		{
            // Shows the video only when one is ready; fetching is left to AdVendor, which fetches
            // in Init and after every rewarded-video event.
            if(AdVendor.IncentivisedAvailable())
			AdVendor.ShowIncentivised(null);
		}

		if (GUI.Button(new Rect(Screen.width * 0.1f, Screen.height * 0.4f, Screen.width * 0.8f, Screen.height * 0.5f), logString))
		{

		}
	}
}
