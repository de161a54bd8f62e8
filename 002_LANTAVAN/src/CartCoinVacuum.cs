/*
 * Plays a burst of ten pooled coins that fly out under 2D physics and are then pulled to a UI coin
 * counter. Start builds the pool and, one frame later, turns the counter's anchored position into
 * a world target. Spawn, through the last woken instance, launches every coin and starts one
 * Vacuum coroutine per coin. A separate coroutine credits the cart reward after one second,
 * whatever the coins are doing. Vacuum makes a coin kinematic and moves it along a blend of its
 * projected flight and a straight line to the target.
 */
using UnityEngine;
using System.Collections;
using System;

public class CartCoinVacuum : MonoBehaviour
{
    private static CartCoinVacuum Instance;
    public GameObject coin;
    private Transform[] coins;
    private int amount = 10;
    public float spawnRadius = 1;
    private Rigidbody2D[] rBodies;
    private Coroutine[] vacuums;
    public AnimationCurve vacuum;
    public AnimationCurve curve;
    public RectTransform coinTarget;
    public Vector3 coinTargetPos;
	int particlesRemaining;

    private void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        coins = new Transform[amount];
        rBodies = new Rigidbody2D[amount];
        vacuums = new Coroutine[amount];
        for (int i = 0; i < amount; i++)
        {
            GameObject spawn = GameObject.Instantiate(coin);
            coins[i] = spawn.transform;
            rBodies[i] = spawn.GetComponent<Rigidbody2D>();
            rBodies[i].isKinematic = true;
            coins[i].parent = transform;
            coins[i].gameObject.SetActive(false);
        }

		// FindPos runs a frame later, so a Spawn before then aims at the serialized coinTargetPos.
		Coroutiner.WaitFrameThenAction(FindPos);
    }

    void FindPos()
    {
		// Maps the anchored position to a viewport point: an anchored position of (960, -540)
		// gives (0.5, 0.5), the centre of the screen.
		var downRatio = new Vector2(coinTarget.anchoredPosition.x/1920, 1 + (coinTarget.anchoredPosition.y / 1080));
        coinTargetPos = MainCamera.Cam().ViewportToWorldPoint(downRatio);
    }

    public static void Spawn(int coinAmount, Vector3 pos)
    {
        Instance._Spawn(coinAmount, pos);
    }

    private void _Spawn(int coinAmount,Vector3 basePos)
    {
		// The counter is set to the pool size and goes down as each coin reaches the target.
		particlesRemaining = amount;

        for (int i = 0; i < amount; i++)
        {
            
            Vector3 dir = UnityEngine.Random.insideUnitCircle;
           

            Vector3 pos = basePos + dir * spawnRadius;
            coins[i].position = pos;
            coins[i].gameObject.SetActive(true);
            // The horizontal push is shifted right by 0.2, and the vertical push is always upward,
            // clamped to 0.5..2. A direction of (-0.5, 0.1) gives (-0.3, 0.5), which is then
            // scaled by 400.
            Vector2 force = new Vector2((dir.x+0.2f) * 1f, Mathf.Clamp(Mathf.Abs(dir.y) * 1.5f,0.5f,2));
            rBodies[i].isKinematic = false;
            rBodies[i].AddForce(force * 400f);
            // Each coin spends 0.7 to 0.9 s under physics before it is pulled in, so the coins
            // arrive staggered.
            // A coin still flying from the last burst stops that flight first.
            if (vacuums[i] != null) StopCoroutine(vacuums[i]);
            vacuums[i] = StartCoroutine(Vacuum(rBodies[i], coins[i], UnityEngine.Random.Range(0.7f, 0.9f)));
        }

        StartCoroutine(CreditCoins());
    }

    IEnumerator CreditCoins()
    {
        yield return new WaitForSeconds(1);
        ScoreKeeper.CreditCoins(Constants.COINS_FOR_CART);
    }

    IEnumerator Vacuum(Rigidbody2D rBody, Transform coin, float delay)
    {
        yield return new WaitForSeconds(delay);

        Vector3 vel = rBody.velocity;
        // Travel time is distance divided by 15, capped at 0.8 s; a coin 6 units away takes 0.4 s.
        float vacTime = Mathf.Min(Vector3.Distance(coin.position, coinTargetPos) / 15,0.8f);
        rBody.isKinematic = true;
        float startTime = Time.time;
        Vector3 startPos = coin.position;
        Vector3 projectedPos = startPos + vel * 5;
        float t = 0;
        while(t < 1)
        {
            t = (Time.time - startTime) / vacTime;
            t = vacuum.Evaluate(t);
            Vector3 straight = Vector3.Lerp(startPos, coinTargetPos, t);
            Vector3 predicted = Vector3.Lerp(startPos, projectedPos, t);
            // Blends with weight 2t, so the coin follows its projected path at first and is fully
            // on the straight line from t = 0.5 onward, because Lerp clamps its weight to 1.
            Vector3 pos = Vector3.Lerp(predicted, straight, t * 2);
            coin.position = pos;
            yield return null;
        }
        coin.gameObject.SetActive(false);
		particlesRemaining--;
    }

	void OnDisable()
	{
		// When every coin has arrived, nothing is done; otherwise every pooled coin still present
		// is destroyed.
		if(particlesRemaining == 0)
			return;
		
		for(int i = 0; i < coins.Length; i++)
		{
			if (coins[i] == null)
				continue;

			Destroy(coins[i].gameObject);
		}
	}
}
