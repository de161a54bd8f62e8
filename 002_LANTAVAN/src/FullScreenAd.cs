/*
 * Shows a random full-screen ad image from Start, at most once per app run through a static flag,
 * and opens the matching link when tapped. A PlayerPrefs counter spaces the shows across launches.
 */
using UnityEngine;
using UnityEngine.UI;

public class FullScreenAd : MonoBehaviour
{
    public Image ad;
    public Sprite[] ads;
    /// <summary>
    /// Read by _index, which indexes ads, so it needs at least as many entries.
    /// </summary>
    public string[] links;

    private int _index;

    static bool shownThisrun = false;
    void Start()
    {
        if (shownThisrun)
        {
            return;
        }

        shownThisrun = true;

        // On the first launch only the counter is created and no ad shows.
        if (!PlayerPrefs.HasKey("FullScreenShows"))
        {
            PlayerPrefs.SetInt("FullScreenShows", 0);
        }
        else
        {
            int played = PlayerPrefs.GetInt("FullScreenShows");
            PlayerPrefs.SetInt("FullScreenShows", played + 1);
            // The value is read before it is incremented: played 0, 4, 8 show nothing, while 1, 2,
            // 3 and 5 show an ad.
            if (played % 4 != 0)
            {
                SetAd(Random.Range(0, ads.Length));
            }
        }
    }

    void SetAd(int index)
    {
        ad.sprite = ads[index];
        ad.enabled = true;
        _index = index;
    }

    public void Close()
    {
        ad.enabled = false;
    }

    public void GoTo()
    {
        Application.OpenURL(links[_index]);
    }
}
