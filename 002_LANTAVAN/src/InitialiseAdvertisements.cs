/*
 * Starts the ad vendor on Awake, then lets server user data switch automatic ads once game
 * initialisation fires.
 */
using UnityEngine;

public class InitialiseAdvertisements : MonoBehaviour 
{
	void Awake()
	{
		Ads.AdVendor.Init ("YOUR_AD_VENDOR_APP_KEY");

		ServerInitialization.OnGameInitialised += this.SetAdState;
	}

	private void SetAdState()
	{
		Ads.AdVendor.UseAutoAds = LANTAVAN.Server.UserAssistant.DisplayAds ();
	}
}
