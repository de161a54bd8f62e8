/*
 * After 0.2 s, plays the flag-remove sound at its position, then destroys itself five seconds
 * later.
 */
using UnityEngine;
using System.Collections;

public class slowmoPrize : MonoBehaviour 
{

    void Start()
    {
        StartCoroutine(Await());
    }

    IEnumerator Await()
    {
        yield return new WaitForSeconds(0.2f);

        AudioManager.Play3DSound(SoundFX.FlagRemove, transform.position, 1f, group: "prize");
        Destroy(gameObject, 5f);
    }
}
