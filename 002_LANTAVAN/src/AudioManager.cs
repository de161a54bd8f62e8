/*
 * Plays sound effects through a fixed pool of AudioSource components on one persistent object. The
 * static methods reach that object through Instance, which builds it on first use; Awake then
 * fills the clip table and the pool. Each request maps a SoundFX to its clip, scales the volume by
 * the effects setting and takes the first idle source, so at most ten effects play at once and any
 * extra request is dropped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{

    /// <summary>
    /// Size of the pool, and so the most effects that can play at once; a request made while all
    /// ten are busy is dropped.
    /// </summary>
    private const int SourceAmount = 10;
    private static AudioManager _instance;
    private Dictionary<SoundFX, AudioClip> _soundRegister;
    private List<AudioSource> _sources;


    /// <summary>
    /// Creates the object on first access if none exists; AddComponent runs Awake at once, so the
    /// clip table and the pool are ready before the getter returns.
    /// </summary>
    private static AudioManager Instance
    {
        get
        {
            if (_instance == null)
            {
                var singleton = new GameObject("AudioManager");
                _instance = singleton.AddComponent<AudioManager>();
            }
            return _instance;
        }
    }

    private void Awake()
    {
        // A manager placed in a scene makes itself the singleton here and survives scene loads, so
        // coroutines started by DelayAction keep running.
        _instance = this;
        DontDestroyOnLoad(this);
        LoadSounds();
        CreateSources();
    }

    private void CreateSources()
    {
        _sources = new List<AudioSource>();
        for (var i = 0; i < SourceAmount; i++)
        {
            _sources.Add(gameObject.AddComponent<AudioSource>());
        }
    }

    /// <summary>
    /// Loads each clip once by asset name from a Resources folder; a SoundFX left out of this table
    /// makes the lookup in PlaySound throw KeyNotFoundException.
    /// </summary>
    private void LoadSounds()
    {
        _soundRegister = new Dictionary<SoundFX, AudioClip>
        {
            {SoundFX.Button, Resources.Load<AudioClip>("button")},
            {SoundFX.BallLand, Resources.Load<AudioClip>("ballLand")},
            {SoundFX.ScoreUpdated, Resources.Load<AudioClip>("ScoreUpdated")},
            {SoundFX.Whoosh, Resources.Load<AudioClip>("whoosh")},
            {SoundFX.HammerLift, Resources.Load<AudioClip>("hammerLift")},
            {SoundFX.BallGroan, Resources.Load<AudioClip>("BallGroan")},
            {SoundFX.CartRoll, Resources.Load<AudioClip>("cartRoll")},
            {SoundFX.CoinUpdated, Resources.Load<AudioClip>("coinsUpdated")},
            {SoundFX.CastleHit1, Resources.Load<AudioClip>("castleHit1")},
            {SoundFX.CastleHit2, Resources.Load<AudioClip>("castleHit2")},
            {SoundFX.CastleHit3, Resources.Load<AudioClip>("castleHit3")},
            {SoundFX.CartDestroy, Resources.Load<AudioClip>("cartDestroy")},
            {SoundFX.CrateHit1, Resources.Load<AudioClip>("CrateHit1")},
            {SoundFX.CrateHit2, Resources.Load<AudioClip>("CrateHit2")},
            {SoundFX.CrateHit3, Resources.Load<AudioClip>("CrateHit3")},
            {SoundFX.FanFare, Resources.Load<AudioClip>("fanfare")},
            {SoundFX.GameOver, Resources.Load<AudioClip>("GameOver")},
            {SoundFX.CashRegister, Resources.Load<AudioClip>("CashRegister")},
            {SoundFX.FlagRemove, Resources.Load<AudioClip>("FlagRemoved")},
            {SoundFX.DrumRoll, Resources.Load<AudioClip>("drumRoll")},
			{SoundFX.Present, Resources.Load<AudioClip>("present")},
			{SoundFX.Choir, Resources.Load<AudioClip>("choir")},
            {SoundFX.WhooshIn, Resources.Load<AudioClip>("wooshIn")},
            {SoundFX.WhooshOut, Resources.Load<AudioClip>("WooshOut")},
            {SoundFX.Pause, Resources.Load<AudioClip>("Pause")},
            {SoundFX.UnPause, Resources.Load<AudioClip>("UnPause")},
            {SoundFX.Highscore, Resources.Load<AudioClip>("NewHighscore")},
            {SoundFX.HighscoreIG, Resources.Load<AudioClip>("highscoreIG")},
            {SoundFX.QuestComplete, Resources.Load<AudioClip>("QuestComplete")},
            {SoundFX.HammerClick, Resources.Load<AudioClip>("HammerClick")},
            {SoundFX.HammerTime1, Resources.Load<AudioClip>("hammertime1")},
            {SoundFX.HammerTime2, Resources.Load<AudioClip>("hammertime2")},
            {SoundFX.HammerTime3, Resources.Load<AudioClip>("hammertime3")},
            {SoundFX.HammerTime4, Resources.Load<AudioClip>("hammertime4")}
        };
    }

    public static void MenuBeep()
    {
        PlaySound(SoundFX.Button, 1);
    }

    public static AudioSource PlaySound(SoundFX sound, float volume = 1)
    {
        return PlaySound(sound, volume, 1, false);
    }

    public static AudioSource PlaySound(SoundFX sound, bool loop)
    {
        return PlaySound(sound, 1, 1, loop);
    }
    /// <summary>
    /// Plays the sound like PlaySound, at that volume. The pool has no 3D sources, so the position
    /// and group do not change how it sounds.
    /// </summary>
    public static AudioSource Play3DSound(SoundFX sound, Vector3 position, float volume, string group = null)
    {
        return PlaySound(sound, volume);
    }

    public static void PlaySoundWithDelay(SoundFX sound, float volume, float pitch, float delay)
    {
        // The coroutine runs on the manager, and the settings check and the pool search happen
        // only when the delay ends, so the sound can still be dropped then.
        Instance.DelayAction(delay, delegate { PlaySound(sound, volume, pitch); });
    }

   
    public static AudioSource PlaySound(SoundFX sound, float volume, float pitch, bool loop = false)
    {
        var clip = Instance._soundRegister[sound];
        return PlaySound(clip, volume, pitch,loop);
       
    }

    public static AudioSource PlaySound(AudioClip clip, float volume = 1,float pitch = 1, bool loop = false)
    {

		// When effects are muted below 0.01 this returns null without touching the pool, so
		// callers that keep the result must handle null.
		if (Settings.SoundEffects < 0.01f)
		{
			return null;
		}

		// Volume 0.8 with SoundEffects at 0.5 plays at 0.4.
		volume *= Settings.SoundEffects;

        var source = FindAvailableSource();

        // Null means every pooled source is playing; the request is logged and dropped, not
        // queued.
        if (source == null)
        {
            Debug.Log("No available audio source for sound " + clip.name);
            return null;
        }
        // All four properties are set each time because a reused source still holds the values of
        // its last sound.
        source.volume = volume;
        source.pitch = pitch;
        source.clip = clip;
        source.loop = loop;

        // A looping sound keeps its source busy and out of the pool until something stops it, such
        // as StopAll.
        source.Play();
        return source;


    }

    /// <summary>
    /// Linear scan that returns the first source whose isPlaying is false.
    /// </summary>
    private static AudioSource FindAvailableSource()
    {
        List<AudioSource> sources = Instance._sources;
        for (var i = 0; i < sources.Count; i++)
        {
            if (!sources[i].isPlaying)
            {
                return sources[i];
            }
        }
        return null;
    }

    private void DelayAction(float time, System.Action action)
    {
        StartCoroutine(WaitThenAction(time, action));
    }

    private IEnumerator WaitThenAction(float time, System.Action action)
    {
        yield return new WaitForSeconds(time);
        if (action != null)
            action();
    }

    /// <summary>
    /// Frees the whole pool, looping sources included; sounds already scheduled through
    /// PlaySoundWithDelay still play when their delay ends.
    /// </summary>
    public static void StopAll()
    {
        for (var i = 0; i < Instance._sources.Count; i++)
        {
            Instance._sources[i].Stop();
        }
    }
}
