/*
 * Drives the music AudioSource on this object from the music setting, stops it while ads play
 * audio, and eases its pitch toward a shared target. Start subscribes to the settings, game-over
 * and ad events, and OnDestroy removes those subscriptions. SetPitch only moves the static target;
 * Update brings the real pitch toward it each frame.
 */
using UnityEngine;
using Ads;

public class BackgroundAudio : MonoBehaviour
{
    private AudioSource source;
    private bool _audioPaused;
    /// <summary>
    /// Static so SetPitch can change it without a reference; all instances share it.
    /// </summary>
    static float targetPitch = 1f;

    private void Start()
    {
        source = GetComponent<AudioSource>();
        Settings.OnMusicToggled += SetAudio;
        StateMachine.OnGameOver += ResetPitch;
        // Both kinds of ad use one handler, which acts only on AudioStarting and AudioStopping.
        AdVendor.IncentivisedListener += ToggleAudio;
        AdVendor.InterstitialListener += ToggleAudio;

        SetAudio();
    }
    private void ToggleAudio(AdState state)
    {
        if(state == AdState.AudioStarting)
        {
            PauseAudio();
        }
       else if(state == AdState.AudioStopping)
        {
            ResumeAudio();
        }
    }
    private void ResetPitch()
    {
        source.pitch = 1;
        targetPitch = 1;
    }

    private void OnDestroy()
    {
        Settings.OnMusicToggled -= SetAudio;
        StateMachine.OnGameOver -= ResetPitch;
        AdVendor.IncentivisedListener -= ToggleAudio;
        AdVendor.InterstitialListener -= ToggleAudio;
    }


    void SetAudio()
    {
        if(Settings.Music > 0.01f)        
        {
            source.volume = Settings.Music;
            if (!source.isPlaying)
            {
                source.Play();
            }
        }
        else
        {
            if (source.isPlaying)
            {
                if (source.isPlaying)
                    source.Stop();
            }
        }

    }

    public static void SetPitch(float pitch)
    {
        targetPitch = pitch;
    }

   

    void PauseAudio()
    {
        // Records whether music was playing, so ResumeAudio does not start music that was already
        // off.
        _audioPaused = source.isPlaying;
        source.Stop();
    }

    void ResumeAudio()
    {
        if(_audioPaused)
        {
            if(!source.isPlaying)
            {
                source.Play();
            }
        }
    }

    void Update()
    {
        if(Mathf.Approximately(source.pitch, targetPitch))
        {
            return;
        }
        if(source.pitch > targetPitch)
        {
            // Pitch changes by half a unit per second: going from 1 to a target of 2 takes two
            // seconds, and Max and Min stop it from overshooting.
            source.pitch = Mathf.Max(source.pitch - Time.deltaTime / 2, targetPitch);
        }
        else
        {
            source.pitch = Mathf.Min(source.pitch + Time.deltaTime / 2,targetPitch);
        }
    }
}
