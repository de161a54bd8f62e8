/*
 * Lifecycle states an ad can report, from display and clicks to audio.
 */
namespace Ads
{
    public enum AdState
    {
        None,
        Shown,
        Hiden,
        Click,
        Failed,
        Available,
        Fetch_Failed,
        IncentiviedComplete,
        IncentivisedIncomplete,
        AudioStarting,
        AudioStopping
    }
}
