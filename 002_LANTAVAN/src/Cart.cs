/*
 * Moves a cart down the slope toward the castle, takes two hits before breaking, and pays out
 * coins when destroyed. A normalized slope position, time, starts at 1 and counts down each
 * physics step; reaching 0 costs the player a life. Deploy resets and places the cart, and
 * ApplyVelocity, Smash and Explode end or divert the roll. Credit is the shared payout path that
 * pays the coins and deactivates the cart. The static Alive flag lets other code see whether a
 * cart is currently enabled.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class Cart : MonoBehaviour
{
    /// <summary>
    /// Signed speed term added to the per-step progress; hits can make it negative, which sends the
    /// cart back up the slope.
    /// </summary>
    public float velocity;
    private float height;
    private float baseSpeed = .001f;

    /// <summary>
    /// Time.time of the last hit or smash.
    /// </summary>
    public float lastHitTime { get; private set; }

    private float velocityStrength = .00005f;

    public GameObject coins;
    public GameObject smoke;
    public GameObject chips;
    public GameObject cart;
    public GameObject damage;
    public Animator cartAnimator;

    /// <summary>
    /// Position along the slope: 1 is the top, 0 is the castle.
    /// </summary>
    private float time = 1;
    private bool move = true;
    /// <summary>
    /// True once Smash has stopped the rolling, so a second Smash pays out instead.
    /// </summary>
    public bool Flung => !move;
    public bool deployed;
    private int lives = 2;

    private AudioSource cartSource;

    [FormerlySerializedAs("collider")]
    public Collider mainCollider;

    private float displacementFactor = .35f;

    public AnimationCurve addheight;
    private Vector3 worldFlyPos = new Vector3(-1.1f ,-2 , 0);

    public static bool Alive;

    void Start()
    {
        // Paired with the unsubscribe in OnDestroy so a destroyed cart is not called on game over.
        StateMachine.OnGameOver += TurnOff;
    }

    void OnDestroy()
    {
        StateMachine.OnGameOver -= TurnOff;
    }

    void OnEnable()
    {
        // Starts the looping roll sound only if one isn't already held, so re-enabling doesn't
        // stack loops.
        if (!cartSource)
            cartSource = AudioManager.PlaySound(SoundFX.CartRoll, true);
        mainCollider.enabled = true;
        // Every enable restores two hits of health.
        lives = 2;
        Alive = true;
    }

    void OnDisable()
    {
        if (cartSource == null)
        {
            return;
        }
        // Stops the loop and drops the reference so the next OnEnable starts a fresh one.
        cartSource.Stop();
        cartSource = null;
        Alive = false;
    }

    private void TurnOff()
    {
        gameObject.SetActive(false);
    }

    void FixedUpdate()
    {
        if (!move || TimeKeeper.Paused) return;
        Move();
    }

    private void Move()
    {
        // Only an upward slope velocity adds speed; a flat or downward slope leaves velocity
        // unchanged.
        float velY = Slope.GetVel(time, height).y;
        if (velY > 0)
        {
            velocity += velY * Slope.VelocityScale;
        }

        // With velocity 0 and scale 1 this removes 0.001 per step, about 1000 steps from top to
        // castle; at velocity -150 the term is 0.001 - 0.0075 = -0.0065, so time rises and the
        // cart rolls back.
        time -= (baseSpeed + velocityStrength * velocity) * RollableObject.Scale;
        time = Mathf.Clamp(time, 0, 1);
        Vector3 dir = Slope.GetDir(time, height);

        // Same visual offset as MaxTime, keeping both placements consistent.
        Vector3 pos = Slope.GetPos(time, height) + new Vector3(-0.4f, 1f, 0);
        transform.position = pos;
        transform.rotation = Quaternion.LookRotation(dir, Vector3.up)
                             * Quaternion.Euler(0, 90, 0);

        // The clamp makes an exact 0 reachable, so this fires on arrival at the castle.
        if (time == 0)
        {
            ScoreKeeper.Lives--;
            QuestAssistant.ReportCartCastleHit();
            gameObject.SetActive(false);
        }
    }

    private void EndGame()
    {
        if (ScoreKeeper.Score > ScoreKeeper.Highscore)
        {
            System.Action<System.Action> delay = (action) => Coroutiner.WaitTimeThenAction(action, .6f);
            StateMachine.LoadState(State.Highscore, null, delay);
        }
        else
        {
            System.Action<System.Action> delay = (action) => Coroutiner.WaitTimeThenAction(action, .6f);
            StateMachine.LoadState(State.GameOver, null, delay);
        }
    }

    public void ApplyVelocity(float addVel, float normPower)
    {
        // With two lives, the first hit pushes the cart back and the second destroys it.
        lives--;
        if (lives == 0)
        {
            DestroyCart();
            return;
        }

        AudioManager.PlaySound(SoundFX.CrateHit1, 1);
        if (chips != null)
            chips.SetActive(true);
        if (damage != null)
            damage.SetActive(true);
        if (cartAnimator != null)
            cartAnimator.SetTrigger("Damage");


        addVel *= displacementFactor;

        // Lerp clamps its fraction, so diff goes from -20 at velocity 20 or less to 20 at 120 or
        // more; for example addVel 100 becomes 35, and at velocity 20 the result is 35 + 20 = 55.
        float diff = Mathf.Lerp(-20, 20, (velocity - 20) / 100);

        // Floors the new velocity at -150 so a hit cannot fling the cart back without bound.
        velocity = Mathf.Max(addVel - diff, -150);
        Debug.Log("Vel: " + velocity);
        lastHitTime = Time.time;
    }

    public void DestroyCart()
    {
        Credit();
        AudioManager.PlaySound(SoundFX.CartDestroy, 1f);
    }

    public void MaxTime(float xPos)
    {
        // Keeps the cart no further down the slope than the point one unit right of xPos.
        float maxTime = Slope.DetermineOffset(xPos + 1, height);
        time = Mathf.Max(maxTime, time);
        transform.position = Slope.GetPos(time, height) + new Vector3(-0.4f, 1f, 0);
    }

    public void Smash()
    {
        if (move)
        {
            StartCoroutine(Mash());
            move = false;
            lastHitTime = Time.time;
            AudioManager.PlaySound(SoundFX.CrateHit1, 1f);
        }
        else
        {
            Credit();
            Achievements.UnlockAchievement(GameCenterAchievement.okay);
            AudioManager.PlaySound(SoundFX.CartDestroy, 1f);
        }
    }

    System.Collections.IEnumerator Mash()
    {
        float startTime = Time.time;
        float p = 0;
        float totalTime = 0.45f;
        Vector3 startpos = transform.position;
        while (p < 1)
        {
            p = (Time.time - startTime) / totalTime;
            // Moves from the current spot toward worldFlyPos over 0.45 s, lifting by the curve for
            // an arc and spinning 400 degrees per second.
            transform.position = Vector3.Lerp(startpos, worldFlyPos, p);
            transform.position += new Vector3(0,addheight.Evaluate(p) * 2,0);
            transform.Rotate(0,0,Time.deltaTime * 400);
            yield return null;
        }
    }

    public void Deploy()
    {
        cart.SetActive(true);
        if (damage != null)
            damage.SetActive(false);
        gameObject.SetActive(true);
        velocity = 0;
        time = 1;
        move = true;
        deployed = true;
        // Runs one step right away so the cart appears at the top before the next physics tick.
        Move();
    }

    private void Credit()
    {
        // Every payout path goes through here, so coins, spawn, deactivation and the quest report
        // always happen together.
        ScoreKeeper.CartCoinsCollected += Constants.COINS_FOR_CART;
        SpawnCoins();
        gameObject.SetActive(false);
        QuestAssistant.ReportCartDestroyed();
    }

    private void SpawnCoins()
    {
        // Clones the coins template and leaves the original untouched for later payouts.
        GameObject coinsref = Instantiate(coins.gameObject);
        coinsref.transform.position = coins.transform.position;
        coinsref.SetActive(true);
        CartCoinVacuum.Spawn(Constants.COINS_FOR_CART, transform.position);
    }

    public void Explode()
    {
        StartCoroutine(ExplodeCart());
        AudioManager.PlaySound(SoundFX.CartDestroy, 1f);
        mainCollider.enabled = false;
    }

    System.Collections.IEnumerator ExplodeCart()
    {
        // Stops FixedUpdate from moving the cart while the smoke plays.
        move = false;
        smoke.gameObject.SetActive(true);
        MainCamera.Shake(0.2f);
        yield return new WaitForSeconds(0.5f);
        // Hides the cart model after 0.5 s, then deactivates the whole object 1.5 s later and
        // clears deployed.
        cart.SetActive(false);
        yield return new WaitForSeconds(1.5f);
        gameObject.SetActive(false);
        deployed = false;
    }
}
