/*
 * Plays the hammer's flourish and hit effects. It finds the child Hammer on each enable and does
 * nothing when there is none.
 */
using UnityEngine;

public class PrizeHammer : MonoBehaviour {

    private Hammer hammer;

    void OnEnable()
    {
        hammer = GetComponentInChildren<Hammer>();
    }

    public void PlayFlourish()
    {
        if (hammer == null) return;
        AudioManager.PlaySound(hammer.flourishSound);
    }

    public void PlayHit()
    {
        if (hammer == null) return;
        AudioManager.PlaySound(hammer.hitSound);
        hammer.PlayHitParticles();
    }
}
