// Stand-in for the Heyzap ad service (Heyzap): Fetch makes an ad available and reports "available"; Show
// reports the states a real show goes through to the display listener, the ad playing for two seconds of game
// time; interstitials and videos fetch by themselves from Start on; banners and the mediation test suite print.
using System;
using System.Collections;
using UnityEngine;

namespace Heyzap
{
    public delegate void AdDisplayListener(string state, string tag);

    public static class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;

        public static void Start(string publisherId, int options)
        {
            Console.WriteLine("Heyzap: started for " + publisherId);
            HZInterstitialAd.Unit.Fetch();
            HZVideoAd.Unit.Fetch();
        }

        /// <summary>
        /// The test suite is only printed here, whereas Heyzap opens its mediation test suite on
        /// screen.
        /// </summary>
        public static void ShowMediationTestSuite() { Console.WriteLine("Heyzap: mediation test suite shown"); }
    }

    public class HZShowOptions { }

    public class HZIncentivizedShowOptions : HZShowOptions { }

    public class HZBannerShowOptions
    {
        public const string POSITION_BOTTOM = "bottom";
        public string Position = POSITION_BOTTOM;
    }

    internal sealed class AdUnit
    {
        readonly string _kind;
        readonly bool _incentivised;
        bool _available;
        internal AdDisplayListener listener;

        internal AdUnit(string kind, bool incentivised)
        {
            _kind = kind;
            _incentivised = incentivised;
        }

        internal bool Available { get { return _available; } }

        /// <summary>Every ad has the default tag: no caller sets one.</summary>
        void Report(string state)
        {
            Console.WriteLine("Heyzap: " + _kind + " " + state);
            if (listener != null) listener(state, "default");
        }

        internal void Fetch()
        {
            if (_available) return;
            _available = true;
            Report("available");
        }

        internal void Show()
        {
            if (!_available)
            {
                Report("failed");
                return;
            }
            _available = false;
            Report("show");
            Report("audio_starting");
            AdPlayer.Play(Finish());
        }

        IEnumerator Finish()
        {
            // A real ad stays up as long as its content and the player keep it open; here every ad
            // ends after two seconds of this engine's scaled game time.
            yield return new WaitForSeconds(AdPlayer.Length);
            if (_incentivised) Report("incentivized_result_complete");
            Report("audio_finished");
            Report("hide");
            if (!_incentivised) Fetch();
        }
    }

    /// <summary>Plays the ads on an object of its own that outlives scene loads.</summary>
    internal sealed class AdPlayer : MonoBehaviour
    {
        internal const float Length = 2f;
        static AdPlayer _player;

        internal static void Play(IEnumerator ad)
        {
            if (_player == null)
            {
                _player = new GameObject("HeyzapAdPlayer").AddComponent<AdPlayer>();
                DontDestroyOnLoad(_player);
            }
            _player.StartCoroutine(ad);
        }
    }

    public static class HZInterstitialAd
    {
        internal static readonly AdUnit Unit = new AdUnit("interstitial", false);
        public static void SetDisplayListener(AdDisplayListener listener) { Unit.listener = listener; }
        public static bool IsAvailable() { return Unit.Available; }
        public static void Show() { Unit.Show(); }
    }

    public static class HZVideoAd
    {
        internal static readonly AdUnit Unit = new AdUnit("video", false);
        public static void Fetch() { Unit.Fetch(); }
        public static bool IsAvailable() { return Unit.Available; }
        public static void ShowWithOptions(HZShowOptions options) { Unit.Show(); }
    }

    public static class HZIncentivizedAd
    {
        static readonly AdUnit Unit = new AdUnit("incentivized", true);
        public static void SetDisplayListener(AdDisplayListener listener) { Unit.listener = listener; }
        public static void Fetch() { Unit.Fetch(); }
        public static bool IsAvailable() { return Unit.Available; }
        public static void Show() { Unit.Show(); }
        public static void ShowWithOptions(HZIncentivizedShowOptions options) { Unit.Show(); }
    }

    public static class HZBannerAd
    {
        /// <summary>
        /// No banner appears here, only a printed line, whereas Heyzap displays a banner at the
        /// given position.
        /// </summary>
        public static void ShowWithOptions(HZBannerShowOptions options) { Console.WriteLine("Heyzap: banner shown at the " + options.Position); }
        public static void Destroy() { Console.WriteLine("Heyzap: banner destroyed"); }
    }
}
