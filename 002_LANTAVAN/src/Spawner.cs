/*
 * Spawns gameplay objects while the game runs. Each frame, while the state machine reports InGame
 * and no tutorial pause is set, it counts down separate timers for balls, the cart and powerups,
 * and spawns each one when its timer drops below zero. StartClock runs on OnGameBegin and resets
 * the game clock and the cart and powerup delays. OnGameOver sends analytics, counts the game and
 * updates the high score. One cart is created in Start and reused, and every spawn lands at a
 * random point in the rectangle between leftEdge and rightEdge.
 */
using System;
using UnityEngine;

public class Spawner : MonoBehaviour {
    const float minSpawnTime = 2;
    const float maxSpawnTime = 3.5f;

    /// <summary>
    /// This starts at zero and StartClock doesn't reset it, so the first counted frame spawns a
    /// ball at once.
    /// </summary>
    float nextSpawnTimer;

    public Transform leftEdge, rightEdge;
    public Transform ball;
    public GameObject[] balls;
    public GameObject[] powerups;
    public bool PauseForTutorial { get; set; }

    Cart _cart;
    public GameObject cart;

    float cartSpawnTimer;

    float minCartSpawnTime = 15;
    float maxCartSpawnTime = 30;

    float minPUSpawnTime = 20;
    float maxPUSpawnTime = 40;
    float PUSpawnTimer = 10f;

    float gameTime;

    private void Start()
    {
        StateMachine.OnGameBegin += StartClock;
        StateMachine.OnGameOver += OnGameOver;

        // The cart is created once and hidden here. Update only calls Deploy on this same
        // instance.
        _cart = Instantiate(cart).GetComponent<Cart>();
        _cart.gameObject.SetActive(false);
    }

    /// <summary>
    /// Brief function that calls analytics events when the game ends, and saves off some information for enlightenment.
    /// </summary>
    void OnGameOver()
    {
        string hammerId = HammerList.Instance.GetProductId(HammerList.Index);
        NorleBex.Analytics.Event("Gameplay:GameTime:AllTimes", gameTime);
        NorleBex.Analytics.Event("Gameplay:Score:AllScores", ScoreKeeper.Score);
        NorleBex.Analytics.Event("Gameplay:Coins:AllCoinsCollected", ScoreKeeper.CartCoinsCollected);
        NorleBex.Analytics.Event("Gameplay:Coins:CoinsPerSecond", ScoreKeeper.CartCoinsCollected / gameTime);
        NorleBex.Analytics.Event("Gameplay:Hammers:HammerWielded - " + hammerId);
        NorleBex.Analytics.Event("Gameplay:Hammers:Score with Hammer " + hammerId, ScoreKeeper.Score);
        NorleBex.Analytics.Event("Gameplay:Hammers:GameTime with Hammer " + hammerId, gameTime);
        // This is read before Progression.GamesPlayed is incremented further down.
        int timesPlayed = AnalyticCache.SavedInts.Get("GamesPlayed");
        //Track specific events for the first 30, and thenceafter every 10 games.
        if (timesPlayed <= 30)
        {
            NorleBex.Analytics.Event("Gameplay:GameTime:Game " + timesPlayed, gameTime);
            NorleBex.Analytics.Event("Gameplay:Score:Game " + timesPlayed, ScoreKeeper.Score);
            NorleBex.Analytics.Event("Gameplay:Coins:Game " + timesPlayed, ScoreKeeper.CartCoinsCollected);
        }

        // Games 1 to 30 are reported every time, and after that only multiples of ten, such as 40
        // and 50.
        if (timesPlayed <= 30 || timesPlayed % 10 == 0)
        {
            NorleBex.Analytics.Event("General:Game " + timesPlayed + " Played");
            NorleBex.Analytics.Event("General:Hammers owned at Game " + timesPlayed, LANTAVAN.Server.UserAssistant.LocalUser.hammersOwned.Count);
        }

        //Add a short delay so that the event is sent before it quits.
        Coroutiner.WaitTimeThenAction(() => Ads.AdVendor.UpdateAutoIntAndPlay(), 1.65f);

        Progression.GamesPlayed++;

        if (ScoreKeeper.Score > ScoreKeeper.Highscore)
        {
            ScoreKeeper.Highscore = ScoreKeeper.Score;
        }

        //Show off your hammer.
        RollableObject.Scale = 1f;
    }

    /// <summary>
    /// The events are static and outlive this object, so without this a destroyed spawner would
    /// still receive OnGameOver and OnGameBegin.
    /// </summary>
    private void OnDestroy()
    {
        StateMachine.OnGameOver -= OnGameOver;
        StateMachine.OnGameBegin -= StartClock;
    }

    void StartClock()
    {
        gameTime = 0;
        // Each game draws fresh delays, so the initial PUSpawnTimer value of 10 only matters
        // before the first StartClock.
        cartSpawnTimer = UnityEngine.Random.Range(minCartSpawnTime, maxCartSpawnTime);
        PUSpawnTimer = UnityEngine.Random.Range(minPUSpawnTime, maxPUSpawnTime);
    }

    private void Update() {
        if (StateMachine.State != State.InGame) return;

        if (PauseForTutorial) return;

        nextSpawnTimer -= Time.deltaTime;
        // The cart timer only counts down while no cart is alive, so the next delay starts once
        // the previous cart is gone.
        if (!Cart.Alive)
        {
            cartSpawnTimer -= Time.deltaTime;
        }
        gameTime += Time.deltaTime;

        PUSpawnTimer -= Time.deltaTime;

        if (nextSpawnTimer < 0)
        {
            // After 55 seconds, the integer Range(0, 4) gives 0 to 3, so there is a one-in-four
            // chance of a second ball in the same frame.
            SpawnBall();

            //Say we exceed N seconds, it gets a little faster.
            if (gameTime > 55 && UnityEngine.Random.Range(0, 4) == 0)
            {
                SpawnBall();
            }
        }

        if (cartSpawnTimer < 0)
        {
            _cart.Deploy();
            cartSpawnTimer = UnityEngine.Random.Range(minCartSpawnTime, maxCartSpawnTime);
        }

        if (PUSpawnTimer < 0)
        {
            PUSpawnTimer = UnityEngine.Random.Range(minPUSpawnTime, maxPUSpawnTime);
            // The integer Range(0, 3) gives 0, 1 or 2, so powerup 0 spawns a third of the time and
            // powerup 1 otherwise. The powerups array needs at least two entries.
            int index = UnityEngine.Random.Range(0, 3) == 0 ? 0 : 1;
            Instantiate(powerups[index], GetSpawnPos(), new Quaternion());
        }

        //A possible debug feature, for spawning PUs faster.
        if (Input.GetMouseButtonDown(2))
        {
            Instantiate(powerups[0], GetSpawnPos(), new Quaternion());
        }
    }

    void SpawnBall()
    {
        // Mathf.Lerp clamps its factor, so the delay shrinks with game time. At 0s it is 2 to
        // 3.5s, at 20s it is 0.7 times that (1.4 to 2.45s), and from 40s on it is 0.8 to 1.4s.
        nextSpawnTimer = UnityEngine.Random.Range(minSpawnTime, maxSpawnTime) * Mathf.Lerp(1, .4f, gameTime / 40f);
        int ballIndex = UnityEngine.Random.Range(0, balls.Length);
        Instantiate(balls[ballIndex], GetSpawnPos(), new Quaternion());
    }

    Vector3 GetSpawnPos() {
        return new Vector3(
            UnityEngine.Random.Range(leftEdge.position.x, rightEdge.position.x), 
            UnityEngine.Random.Range(leftEdge.position.y, rightEdge.position.y), 
            0);
    }
}
