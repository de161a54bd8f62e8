/*
 * Runs the first-play hammer tutorial. When InGame is entered and the tutorial is unfinished, it
 * spawns a hand prompt and repeats a scripted ball drop, at most four times, until one drop passes
 * with no early release during the hold. It then restores the time scale, releases the spawner and
 * marks the tutorial done. Each drop walks through press, hold and release; when the player is
 * late, it eases TimeKeeper.Scale to zero and darkens the overlay until they act.
 */
using UnityEngine;
using System.Collections;

public class TutorialHandler : MonoBehaviour 
{
    public GameObject Hand;
    private Animator handAnim;
    public Spawner spawner; 
    public GameObject ball;
    public HammerLogic hammer;
    public Transform spawnPos;
    public SpriteRenderer overlay;
    /// <summary>
    /// Set true as each drop begins and cleared only by letting go during the hold; the outer loop
    /// ends on a drop that finishes still true.
    /// </summary>
    private bool perfectedTutorial = false;

    public void Start()
    {
        spawner.PauseForTutorial = !Settings.CompletedTutorial;
        StateMachine.OnStateEnter += StartTute;
    }

    void OnDestroy()
    {
        StateMachine.OnStateEnter -= StartTute;
    }

    private void StartTute(State state)
    {
        // handAnim is set as a run starts, so entering InGame again mid-tutorial (after a pause)
        // starts no second run.
        if (state == State.InGame && !Settings.CompletedTutorial && handAnim == null)
            StartCoroutine(Tutorial());
    }

    IEnumerator Tutorial()
    {
        // Hand now holds the spawned instance instead of the prefab; only one run starts.
        Hand = Instantiate(Hand, new Vector3(0, -2, 0), Hand.transform.rotation);
        handAnim = Hand.GetComponent<Animator>();
        int tutes = 0;

        // tutes runs from 0 to 3 inside the loop, so there are four drops at most; a clean first
        // drop exits with tutes = 1.
        while (!perfectedTutorial && tutes <= 3)
        {
            yield return StartCoroutine(DropTutorialBall());
            NorleBex.Analytics.Event("Progression:Tutorial:Completed Tutorial");
            tutes++;
        }

        NorleBex.Analytics.Event("Progression:Tutorial:Tutorial Plays",tutes);

        TimeKeeper.Scale = 1;
        spawner.PauseForTutorial = false;
        Settings.CompletedTutorial = true;
    }


    IEnumerator DropTutorialBall()
    {
        Hand.SetActive(false);
        spawner.PauseForTutorial = true;
        hammer.LockHammer = true;
        TimeKeeper.Scale = 0.9f;
        Instantiate(ball, spawnPos.position , new Quaternion());
        yield return new WaitForSeconds(1.8f);
        hammer.LockHammer=false;
        Hand.SetActive(true);

        // Hold hammer tut
        float time = 0;
        float pauseStartTime = 0;
        var p = 0f;

        perfectedTutorial = true;
        // Press window: 0.4 s of scaled time; pressing sets ForceChargeHammer, which ends the
        // window.
        while (!hammer.ForceChargeHammer && p<1)
        {
            p = time /0.4f;
            p = Mathf.Clamp01(p);

            if (Input.GetMouseButton(0))
            {
                hammer.ForceChargeHammer = true;
            }

            yield return null;
            time += Time.deltaTime * TimeKeeper.Scale;
        }

        // Late press: over 0.4 s of Time.time, Scale falls from 1 to 0 and overlay alpha rises to
        // 0.5; for example, 0.2 s in gives Scale 0.5 and alpha 0.25.
        if (!hammer.ForceChargeHammer)
        {
            overlay.enabled = true;
            pauseStartTime = Time.time;
            while (!hammer.ForceChargeHammer)
            {
                p = (Time.time - pauseStartTime) / 0.4f;
                p = Mathf.Clamp01(p);
                TimeKeeper.Scale = 1 - p;

                if (Input.GetMouseButtonDown(0))
                {
                    hammer.ForceChargeHammer = true;
                }

                overlay.color = new Color(0, 0, 0, p / 2);
                yield return null;
                time += Time.deltaTime * TimeKeeper.Scale;
            }

            overlay.enabled = false;
            TimeKeeper.Scale = 1;
        }


        handAnim.SetTrigger("Hold");

        // time still holds the press-phase count, so a press at 0.3 s leaves a hold of 0.8 s.
        var holdDelay = (1.1f) - time;
        var freezeTime = 0.4f;

        while (holdDelay > 0)
        {
            if (!Input.GetMouseButton(0))
            {
                // An early release marks the drop imperfect and freezes time over 0.4 s or 90% of
                // the hold left, whichever is shorter: 0.3 s left gives 0.27 s.
                if (Input.GetMouseButtonUp(0))
                {
                    overlay.enabled = true;
                    perfectedTutorial = false;
                    pauseStartTime = Time.time;
                    freezeTime = Mathf.Min(0.4f, holdDelay * 0.9f);
                    Debug.Log(holdDelay + " " + freezeTime);
                }

                p = (Time.time - pauseStartTime) / freezeTime;
                p = Mathf.Clamp01(p);
                TimeKeeper.Scale = 1 - p;

                overlay.color = new Color(0, 0, 0, p / 2);
            }
            else
            {
                if (Input.GetMouseButtonDown(0))
                {
                    overlay.enabled = false;
                    TimeKeeper.Scale = 1;
                }
            }

            yield return null;
            // The countdown is scaled, so at Scale 0 the hold stops counting and a frozen player
            // must press again to finish it.
            holdDelay -= (Time.deltaTime * TimeKeeper.Scale);
        }

        handAnim.SetTrigger("Release");

        // Release hammer tut
        time = 0;
        p = 0;

        // Release window: 0.25 s of scaled time; ForceChargeHammer is cleared a frame after
        // ReleaseHammer, which ends the loop.
        while (hammer.ForceChargeHammer && p < 1)
        {
            p = time / 0.25f;
            p = Mathf.Clamp01(p);

            if (Input.GetMouseButtonUp(0))
            {
                hammer.ReleaseHammer();
                yield return null;
                hammer.ForceChargeHammer = false;
            }
            yield return null;
            time += Time.deltaTime * TimeKeeper.Scale;
         }

        // Late release: Scale eases to 0 over 0.2 s and stays there until the button comes up.
        if (hammer.ForceChargeHammer)
        {
            overlay.enabled = true;
            pauseStartTime = Time.time;

            while (hammer.ForceChargeHammer)
            {
                p = (Time.time - pauseStartTime) / 0.2f;
                p = Mathf.Clamp01(p);
                TimeKeeper.Scale = 1 - p;
                overlay.color = new Color(0, 0, 0, p / 2);

                if (Input.GetMouseButtonUp(0))
                {
                    hammer.ReleaseHammer();
                    yield return null;
                    hammer.ForceChargeHammer = false;
                }
                yield return null;
            }

            overlay.enabled = false;
            TimeKeeper.Scale = 1;
        }

        Hand.SetActive(false);
        yield return new WaitForSeconds(1);
    }
}
