using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Everything for hammer movement and smashing during the game
/// </summary>
public class HammerLogic : MonoBehaviour
{
    const float maxRotation = 200f;//the deepest rotation the hammer can go before smashing
    const float retractSpeed = 80f;
    const float swingTime = 0.8f;//how long it takes to swing.

    public AnimationCurve powerCurve;//maps the progression of the hammer smash to its power (0 to 1)
    bool swinging = false;
    public AnimationCurve swingMotion;

    float swingPower;//0 to 1, how strong the smash was
    Transform centerPoint;
    float initialRot;
    
    AudioSource hammerLiftSFX;

    bool _maxPowerSwing;

	public static Hammer hammer;

    float progression;

    public Animator anim;
    Vector3 initPos;

	float SwingProgression
	{
		get { return (initialRot - transform.eulerAngles.z) / (initialRot - maxRotation); }
	}

    public bool PreviewSwing { get; set; }
    public GameObject hammerObj { get; private set;}

    public AnimationCurve hammerSpeedBalance;//flips the smash X value to determine how long the hammer takes to smash
    float _hammerSpeed;

    public bool LockHammer { get; set; }

    public bool ForceChargeHammer { get; set; }

    bool _charging;

    void Awake()
    {
        HammerList.OnHammerUpdated += SwitchHammer;
        initPos = transform.position;
    }

    void Start()
    {
        initialRot = transform.eulerAngles.z;

        PreviewSwing = false;
        StateMachine.OnGameOver += OnGameOver;
        StateMachine.OnStateExit += OnStateExited;
        
        _btnHeight = Screen.height * 0.22f;
        _btnWidth = _btnHeight * 1.8f;
    }

    void OnStateExited(State state)
    {
        if (state == State.InGame)
        {
            StopSoundFX();
        }
    }

    void OnGameOver()
    {
        anim.enabled = true;
        AudioManager.PlaySound(SoundFX.Whoosh, 1f);
    }

    void StopSoundFX()
    {
        if (hammerLiftSFX)
        {
            hammerLiftSFX.Stop();
        }
    }

    public void ResetPos()
    {
        anim.enabled = false;
        transform.position = initPos;
        transform.eulerAngles = new Vector3(0, 0, initialRot);
    }

    void OnDestroy()
    {
		HammerList.OnHammerUpdated -= SwitchHammer;
        StateMachine.OnGameOver -= OnGameOver;
        StateMachine.OnStateExit -= OnStateExited;
    }

    System.Collections.IEnumerator InitialLift()
    {
        swinging = true;
        float startTime = 0f;
        float t = 0;

        Vector3 rot = Vector3.zero;
        while (t < 1)
        {
            t = (Time.time - startTime)/ 0.6f;

            rot.y = Mathf.Lerp(0, 360f - initialRot, t);
            transform.eulerAngles = rot;
            yield return null;
        }
    }

	public void SwitchHammer()
	{
		SwitchHammer(HammerList.Index);
    }

    public void SwitchHammer(int index)
    {
        GameObject prefab = HammerList.Instance.hammers[index];

        //remove previous hammer
        if (hammerObj != null)
            Destroy(hammerObj);
        
        //create new instance of the full hammer
        SetActiveHammer(Instantiate(prefab, transform.position, transform.rotation));

    }

    public void SetActiveHammer(GameObject obj)
    {
        hammerObj = obj;
        hammerObj.transform.parent = transform;
        hammer = hammerObj.GetComponent<Hammer>();
        hammerObj.transform.localScale = Vector3.one;
        centerPoint = hammer.centerPoint;

        _hammerSpeed = hammerSpeedBalance.Evaluate(hammer.ReturnSwingMultiplier());
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0) && IsLegalTouch())
        {
            _charging = true;
        }

        if(Input.GetMouseButtonUp(0))
        {
            _charging = false;
        }

        //exit early
        if (swinging ||(StateMachine.State != State.InGame && !PreviewSwing) || LockHammer)
            return;
        

		if ((Input.GetMouseButton(0) && _charging) || ForceChargeHammer)
		{
            //even if ForceChargeHammer is on, we want to confirm they can press
			transform.Rotate(0f, 0f, Time.deltaTime * -retractSpeed * TimeKeeper.Scale * TimeKeeper.Scale);
            hammer.SetBarAmount(SwingProgression);

            if (!hammerLiftSFX)
            {
                hammerLiftSFX = AudioManager.PlaySound (SoundFX.HammerLift, true);
            }

            if (transform.localEulerAngles.z < maxRotation && !ForceChargeHammer)
            {
                ReleaseHammer();
            }
        }

		if (Input.GetMouseButtonUp(0) && !ForceChargeHammer && SwingProgression > 0.001f)
        {
            ReleaseHammer();
        }

    }

    float _btnHeight;
    float _btnWidth;

    bool IsLegalTouch()
    {
        bool tooHigh = Input.mousePosition.y / Screen.height > 0.85f;
        bool shopButton =
            Input.mousePosition.x > Screen.width - _btnWidth &&
            Input.mousePosition.y < _btnHeight
            ; //encompases the buttons
        return !tooHigh && !shopButton;
    }

    public void ReleaseHammer()
    {
        //don't allow a swing if they didn't charge it at all
        if (SwingProgression == 0)
            return;

        //resets aiming power to 0, since they're releasing the hammer
        hammer.SetBarAmount(0);

        //end the 'hammer lift' sfx
        if (hammerLiftSFX)
        {
            hammerLiftSFX.Stop();
            hammerLiftSFX = null;
        }
        
        StartCoroutine(Swing());
    }

    List<GameObject> CheckCollisions()
    {
        Collider[] hits = Physics.OverlapSphere(centerPoint.position, 0.75f);

        List<GameObject> list = null;

        if (hits.Length == 0)
            return list;

        if (_maxPowerSwing)
            MainCamera.Shake(0.15f);

        hammer.PlayHitParticles();
        for (int i = 0; i < hits.Length; i++)
        {
            RollableObject ball = hits[i].GetComponent<RollableObject>();

            if (ball != null)
            {
                if (ball.Velocity > 0 || Time.time - ball.LastHitTime > swingTime) //don't increase speed mid-swing. Ball can cover lots of ground in 1 sec. 0.4 to 0.2
                {
                    ball.ApplyVelocity(-Mathf.Lerp(100, 1000f, swingPower), swingPower);
                }
                ball.MaxTime(centerPoint.position.x + 0.75f); //if the ball's on the ground, reset that as well. The hammer does not hit balls on the ground, only the curve

                if(list == null)
                    list = new List<GameObject>();

                if(ball is Ball)
                    list.Add(ball.gameObject);
            }
            else
            {
                Cart cart = hits[i].GetComponent<Cart>();

                //if hammer is at max depth and the advancement of the swing is faster than the time it takes the ball to reach the cart, break it
                //previously swingMotion.Evaluate(progression) was changing really quickly after max depth
                if (_maxPowerSwing && Time.time - cart.lastHitTime > 0.15f)
                {
                    if (progression < 0.5 || cart.Flung)  //swinging too fast. Prevent an impossible break. Allow flung carts to break
                    {
                        cart.Smash();
                        continue;
                    }
                }

                if (cart.velocity > 0 || Time.time - cart.lastHitTime > 0.5f) //don't increase speed mid-swing. Ball can cover lots of ground in 1 sec.
                {
                    cart.ApplyVelocity(-Mathf.Lerp(100, 1000f, swingPower), swingPower);
                }
                cart.MaxTime(centerPoint.position.x + 0.75f); //if the ball's on the ground, reset that as well. The hammer does not hit balls on the ground, only the curve
            }
        }

        return list;
    }

    System.Collections.IEnumerator Swing()
    {
        swinging = true;
        hammer.SetTrail(true);

        float timeSinceStart = 0f;
        Vector3 startAngle = transform.eulerAngles;
        Vector3 endAngle = new Vector3(0f, 0f, 360f + initialRot);

        //figures out how far it's lifted, and how long that took
        swingPower = powerCurve.Evaluate(SwingProgression);

        float duration = swingTime * Mathf.Lerp(1.5f, swingTime, swingPower);

        if (swingPower == 1f)
        {
            _maxPowerSwing = true;
            duration *= 1.8f;
            endAngle.z += 360;

            AudioManager.PlaySound(hammer.flourishSound, Settings.Flourishes, 1f, false);
        }

        duration *= _hammerSpeed;

        float pitch = Mathf.Lerp(swingTime, 1.5f, swingPower);
        float volume = Mathf.Lerp(0.6f, swingTime, swingPower);
        float delay = Mathf.Lerp(0.2f, 0.05f, swingPower);

        AudioManager.PlaySoundWithDelay(SoundFX.Whoosh, volume, pitch, delay);

        float t = 0;

        System.Collections.Generic.HashSet<GameObject> hitThisSwing = new System.Collections.Generic.HashSet<GameObject>();
        bool hitOnFirstSwing = false;

        while (t < 1)
        {
            t = Mathf.Min(timeSinceStart / duration, 1f);
            timeSinceStart += Time.deltaTime * TimeKeeper.Scale;

            progression = t;

            float p = swingMotion.Evaluate(t);

            transform.eulerAngles = Vector3.Lerp(startAngle, endAngle, p);

            var potentialHits = CheckCollisions();

            if (potentialHits != null)
            {
                for (int i = 0; i < potentialHits.Count; i++)
                {
                    if (!hitThisSwing.Contains(potentialHits[i]))
                    {
                        hitThisSwing.Add(potentialHits[i]);
                    }
                }

                if (_maxPowerSwing)
                {
                    //pre 0.4, post 0.4. Hacky Sack
                    if (!hitOnFirstSwing && progression < 0.4f)
                    {
                        hitOnFirstSwing = true;
                    }
                    if (hitOnFirstSwing && progression > 0.4f)
                    {
                        Achievements.UnlockAchievement(8);
                    }
                }

            }
            if (t < 1)
            {
                yield return new WaitForFixedUpdate();
            }
        }

        if (_maxPowerSwing && hitThisSwing.Count > 0)
            QuestAssistant.ReportFullCharge();
        if (_maxPowerSwing && hitThisSwing.Count <= 0)
            QuestAssistant.ReportNoHitFullCharge();
        if (hitThisSwing.Count > 1)
            QuestAssistant.HitMultiple(hitThisSwing.Count);

        _maxPowerSwing = false;

        swinging = false;

        hammer.SetTrail(false);
    }
}
