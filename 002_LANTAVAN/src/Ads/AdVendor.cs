/*
 * Wraps the Heyzap ad SDK behind a static API. Init starts the SDK, requests a rewarded video and
 * hooks both display listeners. SDK state strings are mapped to AdState values and passed on to
 * the public events. For rewarded videos, a one-shot callback given to ShowIncentivised is also
 * run when a terminal state arrives. UpdateAutoIntAndPlay counts calls and shows an interstitial
 * on the fourth or later call when one is ready.
 */
using UnityEngine;
using System;

namespace Ads
{
	public static class AdVendor
	{
		public delegate void Notification(AdState state);

		public static event Notification InterstitialListener;
		public static event Notification IncentivisedListener;

		public static bool UseAutoAds = true;

		private static Action<AdState> _cachedCallback;
		/// <summary>
		/// Counts calls to UpdateAutoIntAndPlay since the last automatic interstitial; it is reset
		/// only when one is shown.
		/// </summary>
		private static int _adOpportunities;

		public static void Init(string id)
		{
			Heyzap.HeyzapAds.Start(id, Heyzap.HeyzapAds.FLAG_NO_OPTIONS);
			Heyzap.HZIncentivizedAd.SetDisplayListener(_IncentivisedListener);
			Heyzap.HZIncentivizedAd.Fetch();
			Heyzap.HZInterstitialAd.SetDisplayListener(_InterstitalListener);
		}

		private static void _InterstitalListener(string state, string tag)
		{
			AdState adState = ConvertAdState(state);
			if (InterstitialListener != null)
				InterstitialListener(adState);
		}

		private static void _IncentivisedListener(string state, string tag)
		{
			AdState adState = ConvertAdState(state);
			// A new rewarded video is fetched on every state event, so one is requested again
			// after each show, failure or other notification.
			Heyzap.HZIncentivizedAd.Fetch();
			if (IncentivisedListener != null)
				IncentivisedListener(adState);

			if (_cachedCallback != null)
			{
				// Only complete, incomplete and failed end a show. The callback runs once and is
				// then cleared, while shown, hidden or click events leave it pending.
				if (adState == AdState.IncentiviedComplete || adState == AdState.IncentivisedIncomplete || adState == AdState.Failed)
				{
					_cachedCallback(adState);
					_cachedCallback = null;
				}
			}
		}

		public static bool InterstitialAvailable()
		{
			return Heyzap.HZInterstitialAd.IsAvailable();
		}

		public static void ShowInterstitial()
		{
			Heyzap.HZInterstitialAd.Show();
		}

		public static bool IncentivisedAvailable()
		{
			return Heyzap.HZIncentivizedAd.IsAvailable();
		}

		public static void ShowIncentivised(Action<AdState> callback = null)
		{
			// Replaces any callback still pending from an earlier call.
			_cachedCallback = callback;
			Heyzap.HZIncentivizedAd.Show();
		}

		private static AdState ConvertAdState(string state)
		{
			switch (state)
			{
				case "show":
					return AdState.Shown;
				case "hide":
					return AdState.Hiden;
				case "click":
					return AdState.Click;
				case "failed":
					return AdState.Failed;
				case "available":
					return AdState.Available;
				case "fetch_failed":
					return AdState.Fetch_Failed;
				case "incentivized_result_complete":
					return AdState.IncentiviedComplete;
				case "incentivized_result_incomplete":
					return AdState.IncentivisedIncomplete;
				case "audio_starting":
					return AdState.AudioStarting;
				case "audio_finished":
					return AdState.AudioStopping;
				// Any unrecognised SDK string, including null, maps to None.
				default:
					return AdState.None;
			}
		}

		public static void UpdateAutoIntAndPlay()
		{
			if (!UseAutoAds)
				return;

			_adOpportunities++;
			// Calls are counted 1, 2, 3, 4, and the fourth shows an ad if one is available. If
			// none is ready, the count keeps growing and the next call that finds an ad shows it.
			if (_adOpportunities >= 4 && InterstitialAvailable())
			{
				_adOpportunities = 0;
				ShowInterstitial();
			}
		}
	}
}
