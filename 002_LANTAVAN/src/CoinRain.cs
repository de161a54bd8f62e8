using System.Collections;
using UnityEngine;

/// <summary>
/// Flings `amount` coin objects, freezes them, then pulls them to coinTarget. The credited amount
/// is separate from how many coins are shown.
/// </summary>
public class CoinRain : MonoBehaviour
{
    // attributes ==========================================
    public GameObject coin;
    private Transform[] coins;
    private Rigidbody2D[] rBodies;

    public int amount = 50;                         //amount to spawn
    public float spawnRadius = 1f;                  //size of circle to spawn from
    public Vector2 forceMult = new Vector2( 400f, 400f );           //multiplier to spawn force

    public float freezeMin = 1.2f;                //min delay to begin freeze from start of spawn
    public float freezeMax = 1.75f;               //max delay to begin freeze from start of spawn
    public float kinematicWaitDelay = 0.1f;        //delay multiplier for time between freeze and pull
    public AnimationCurve vacuum;                   //progress curve for coin pull
    public Transform coinTarget;                    //transform to pull coins towards

    // status vars ==========
    private int particlesRemaining;                 //amount of particles to be destroyed

    // per-frame updates ==================================
    void Update()
    {
#if UNITY_EDITOR
        if ( Input.GetKeyDown( KeyCode.Space ) )
        {
            // Only the editor responds to Space by spawning a burst that credits 15 coins.
            Spawn( 15 );
        }
#endif
    }

    // spawn coins via burst =============================
    /// <summary>
    /// Spawns and animates a number of coins.
    /// </summary>
    /// <param name="coinAmount"></param>
    public void Spawn( int coinAmount )
    {
        //init
        coins = new Transform[ amount ];
        // Arrays are sized by `amount`, not coinAmount. A new burst replaces them, so OnDisable
        // only sees the latest burst.
        rBodies = new Rigidbody2D[ amount ];

        //set total amount
        particlesRemaining = amount;

        for ( int i = 0 ; i < amount ; i++ )
        {
            Vector3 randomPos = Random.insideUnitCircle;
            Vector3 spawnPos = transform.position + randomPos * spawnRadius;
            GameObject newCoin
            = Instantiate( coin, spawnPos, new Quaternion() );
            coins[i] = newCoin.transform;

            // x is 0.7 of the spawn offset and y falls between -0.15 and 0.65, so coins mostly fly
            // upward.
            Vector2 randomForce =
            new Vector2( randomPos.x * 0.7f,
            Mathf.Clamp( Mathf.Abs( randomPos.y ) * 0.8f, 0f, 1f ) - 0.15f );

            rBodies[i] = newCoin.GetComponent<Rigidbody2D>();
            rBodies[i].AddForce( 
            new Vector2( randomForce.x * forceMult.x, randomForce.y * forceMult.y ) );

            StartCoroutine( FreezeCoin( rBodies[i], coins[i],
            Random.Range( freezeMin, freezeMax ) ) );
        }

        // Runs on Coroutiner so the credit still happens if this object is disabled. It fires at
        // 1.8 s, before most coins have arrived: a 1.5 s freeze means the pull runs from 1.65 s to
        // about 2.65 s.
        Coroutiner.WaitTimeThenAction( () => {
            ScoreKeeper.CreditCoins( coinAmount );
        }, 1.8f );
    }

    // coin freeze helper =============================
    /// <summary>
    /// Coin pull animation.
    /// </summary>
    /// <returns></returns>
    private IEnumerator FreezeCoin( Rigidbody2D rBody, Transform coin, float delay )
    {
        yield return new WaitForSeconds( delay );

        // Kinematic stops physics from fighting the manual position updates.
        rBody.isKinematic = true;
        yield return new WaitForSeconds( delay * kinematicWaitDelay );

        float startTime = Time.time;
        Vector3 startPos = coin.position;

        Vector3 posOffset = Random.insideUnitCircle * 5f;
        float t = 0f;

        // t is replaced by the curve output, so the vacuum curve must reach 1 or this loop never
        // ends.
        while ( t < 1f )
        {
            // lerp progress
            t = ( Time.time - startTime ) / 1f;

            float offsetS = 0f;

            t = vacuum.Evaluate( t );
            Vector3 offset = posOffset * offsetS;

            // Tracks the target's current position each frame, so a moving target is still
            // reached.
            Vector3 pos = Vector3.Lerp( startPos, coinTarget.position, t );

            coin.position = pos + offset;
            yield return null;
        }

        Destroy( coin.gameObject );
        particlesRemaining--;
    }

    // destructor =============================
    /// <summary>
    /// On disable, make sure all coins are destroyed.
    /// </summary>
    private void OnDisable()
    {
        // Coroutines stop on disable, so coins still in flight would be stranded. Skipping when
        // nothing remains also avoids touching arrays that Spawn never created.
        if ( particlesRemaining == 0 ) { return; }

        for ( int i = 0 ; i < coins.Length ; i++ )
        {
            // Coins that already arrived are destroyed and compare equal to null here.
            if ( coins[i] == null ) { continue; }
            Destroy( coins[i].gameObject );
        }
    }
}
