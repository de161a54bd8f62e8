/*
 * Draws three buttons along the bottom of the screen. Each one loads one of the first three clips
 * into the audio source and plays it, replacing whatever was playing.
 */
using UnityEngine;

public class BgAudioTest : MonoBehaviour {

    public AudioClip[] tracks;
    public AudioSource source;

    void OnGUI()
    {
        if (GUI.Button(new Rect(Screen.width * 0.2f, Screen.height * 0.92f, Screen.width * 0.1f, Screen.height * 0.08f), "Track1"))
        {
            // Each button indexes tracks directly, so the array needs at least three clips.
            source.clip = tracks[0];
            source.Play();
        }
        if (GUI.Button(new Rect(Screen.width * 0.4f, Screen.height * 0.92f, Screen.width * 0.1f, Screen.height * 0.08f), "Track2"))
        {
            source.clip = tracks[1];
            source.Play();
        }
        if (GUI.Button(new Rect(Screen.width * 0.6f, Screen.height * 0.92f, Screen.width * 0.1f, Screen.height * 0.08f), "Track3"))
        {
            source.clip = tracks[2];
            source.Play();
        }
    }
}
