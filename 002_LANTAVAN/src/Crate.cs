/*
 * Drives one crate in a choose-and-open prize sequence. While the crate is locked, the first tap
 * reports the choice to the handler and unlocks it. Each later tap plays the next hit animation
 * and emits chips. The third hit asks the handler to open the prize, disables the collider and
 * deactivates the crate after five seconds. ToggleModel steps through the damage models, plays a
 * hit sound and stops the animator after the last model.
 */
using UnityEngine;
using System.Collections;

public class Crate : MonoBehaviour {
	private int taps;
	public Animator anim;
    public CrateHandler handler;
    public GameObject[] states;
    public ParticleSystem chips;
	private string[] animations = new string[]
	{
		"Hit1",
		"Hit2",
		"Hit3"
	};

    private SoundFX[] clips = new SoundFX[]
    {
        SoundFX.CrateHit1,
        SoundFX.CrateHit2,
        SoundFX.CrateHit3,
    };
    private int damageState;
    public int crateNum;

    public bool Locked { get; set; }
    void OnEnable()
    {
        // Each enable relocks the crate, resets taps and damage and turns the collider back on, so it can be reused.
        Locked = true;
        taps = 0;
        // With -1, the first ToggleModel only moves to 0 and plays the first sound. The second
        // call hides states[0] and shows states[1].
        damageState = -1;
        GetComponent<Collider>().enabled = true;
        Debug.Log("looked: " + Locked);
        StartCoroutine(Shake());
    }

    public void OnMouseDown()
	{
        if (Locked)
        {
            handler.ChoseCrate(crateNum);
            Locked = false;
        }
		else
		{
			

			// Taps after the third hit are ignored.
			if (taps >= animations.Length)
				return;

			anim.SetTrigger(animations[taps]);
			taps ++;
			chips.Emit(15);
			if(taps == animations.Length)
			{
                handler.Open();
                StartCoroutine(TurnOff());
                GetComponent<Collider>().enabled = false;
			}
		}
	}

    public void ToggleModel()
    {
        if (damageState == states.Length)
            return;

        if(damageState >= 0)
        {
            states[damageState].SetActive(false);
            if(damageState +1 < states.Length)
            {
                states[damageState + 1].SetActive(true);
            }
        }

        damageState++;
        // The clamp keeps the sound index in range when there are more damage states than clips.
        AudioManager.PlaySound(clips[Mathf.Clamp(damageState,0,clips.Length-1)],1);

        if (damageState == states.Length)
            anim.enabled = false;

    }

    private IEnumerator TurnOff()
    {
        yield return new WaitForSeconds(5);
        gameObject.SetActive(false);
    }

    IEnumerator Shake()
    {
        yield return new WaitForSeconds(Random.Range(0.1f, 0.8f));
        anim.enabled = true;
    }

    private void OnDisable()
    {
        for (int i = 0; i < states.Length; i++)
            states[i].SetActive(i == 0);
    }
}
