using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using NorleBex;
using LANTAVAN.Server;

/// <summary>
/// Responsible for controlling the hammer store, when the user
/// wants to choose a new hammer during the menu state
/// </summary>
public class HammerSelect : MonoBehaviour
{
    float spacing = 0.125f; //between each item
    float firstSpacing = 0.15f;

    public static HammerSelect Instance;

    public Transform[] hammers;
	float index; //what is the 'current' state. via float. 0 is the first hammer. Integers equal an individual hammer focused
	float firstPos; //the initial x value of the first hammer
	float hitX; //position of mouse x when they clicked

    float hitOffset; //pertains to the path offset (y axis)
    float focused; //a clamped vesion of index
    public HammerLogic hammer; //the main hammer visuals
    public Camera cam; //main camera

    float _inertia;
    float _lastDif; //when focus ends on a floating number, inertia goes to push it to a even number
    float[] _speedSamples = new float[5]; //represntative of the velocity of the dragging, averaged out
    float _tapBeginTime;

    public AnimationCurve dropCurve;
    bool _sliding;
    bool _previewingSwing;
    float _dropHeight = 11f; //how high above its hammer attach point the hammers will be when they pop in
    Transform _hammerObj;
    Vector2 _hammerSlopeOffset = new Vector2(-1.25f, 4f); //when the slope is closed, these replace the offets when not in menu

    public AnimationCurve flingCurve; //during inertia, the motion of the hammer carousel
    float _hammerAttachHeight; //disatnce between hammer attach point and hammer - used to 'lock' hammers to slope while switching
    bool _centering; //if player is forced to swing the hammer during the store

    HammerDarken[] hammerVis;

    public GameObject ballPrefab;
    public Transform ballSpawnPos;
    bool _isFocused;

    public HammerStore store;

    bool _lockSwipe;

    int FocusedHammer { get { return Mathf.Clamp(Mathf.RoundToInt(index), 0, hammers.Length - 1); } }
    bool StoreOpen { get { return StateMachine.State == State.Store; } }

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        _hammerObj = hammer.transform;
    }

    public void OpenStore()
    {
        //position everything so they're above the ground and ready to fall when the menu enters
        index = HammerList.Index;
        focused = index;
        hammer.ResetPos(); //stops the initial hammer animation
        SpawnHammers();

        firstPos = DetermineOffset(hammers[FocusedHammer].position.x);
        _hammerAttachHeight = hammers[FocusedHammer].position.y - Slope.GetPos(firstPos).y;
        
        PositionElements();



        StartCoroutine(DropHammers());
        FocusHammer();

        MainCamera.Zoom(true);
    }

    void SpawnHammers()
    {
        GameObject[] prefabs = HammerList.Instance.hammers;
        hammers = new Transform[prefabs.Length];
        hammerVis = new HammerDarken[prefabs.Length];
        for(int i = 0; i < hammers.Length; i ++)
        {
            if (i == FocusedHammer) //signifiies it's the hammer attached to the guy
            {
                hammers[i] = hammer.hammerObj.transform;
            }
            else
            {
                hammers[i] = Instantiate(prefabs[i]).transform;
            }

            hammerVis[i] = hammers[i].GetComponent<HammerDarken>();

            if (!OwnedHammer(i))
            {
                //only want to darken previews, not the hammer
                hammerVis[i].SetBrightness(0.35f);
            }
        }




    }

    void DestroyHammers()
    {
        for (int i = 0; i < hammers.Length; i++)
        {
            if (i == FocusedHammer) //signifiies it's the hammer attached to the guy
                continue;

            Destroy(hammers[i].gameObject);
        }
    }


    void Update()
    {
        if (!StoreOpen || _lockSwipe)
            return;
        
        if (Input.GetMouseButtonDown(0) && !_centering)
        {
            hitX = DetermineOffset(GetWorldMouseX());
            _inertia = 0;
            _speedSamples = new float[5];
            _tapBeginTime = Time.time;
            _lastDif = 0;
        }

        //on mouse down, get camera x
        if (Input.GetMouseButton(0) && !_centering)
        {
            //get dist between x now and on mouse down
            float distance = DetermineOffset(GetWorldMouseX()) - hitX;
            //divide by spacing so hammers move 1 unit per distance
            distance /= spacing;
            distance /= 2; //less sensitivity

            if (!_sliding && Mathf.Abs(distance) > .05f && !_previewingSwing)
            {
                _sliding = true;
                hammers[FocusedHammer].parent = null;
                _isFocused = false;
                store.LockExit = true;
            }

            if (_sliding)
            {
                //constrict possible distance if we're the first or last hammer
                if (index - distance < 0 || index - distance > hammers.Length - 1)
                {
                    //on first hammer, distance input is positive
                    //on last hammer, distance is negative
                    float pull = distance > 0 ? Mathf.Abs(index - distance)/1.5f : (index - distance - hammers.Length + 1)/1.5f;

                    float mod = Mathf.Lerp(1, 0, pull);

                    //reduce the hammer teeter by restricting the diff
                    //the rate between _lastDif and distance is represented by mod
                    float diff = distance - _lastDif;
                    diff *= mod;
                    distance = _lastDif + diff;
                }

                focused = index - distance;
                PositionElements();
                UpdateSamples(distance - _lastDif);//samples are used to determine the speed of the scroll w/ gravity, in update
                _lastDif = distance;//go get the differnece again from this newest hammer point
            }
            else if (Time.time - _tapBeginTime > 0.2f && !_previewingSwing && _isFocused && OwnedHammer(FocusedHammer))
            {
                _previewingSwing = true;
                hammer.PreviewSwing = true;
                SpawnDemoBall();
            }
        }

        //next snap to the nearest
        if (Input.GetMouseButtonUp(0) )
        {
            if (!Mathf.Approximately(focused % 1, 0))
            {
                index = focused;
                float combine = CombineSamples() / Time.deltaTime * 0.03f; //dividing by deltaTime = velocity
                float targetIndex = Mathf.Clamp(Mathf.RoundToInt(index - combine), 0, hammers.Length - 1);
                _inertia = combine - (targetIndex - (index - combine)); //the remainder the hammer still has to move because it needs to lock to a hammer
                _sliding = false;

                AudioManager.PlaySound(SoundFX.WhooshIn, 1.0f);
            }

            _previewingSwing = false;
            hammer.PreviewSwing = false;
        }


        if (Mathf.Abs(_inertia) > 0)
        {
            //inertia == 0 for new hammers, since focused gets clamped. the float value of index is used during the bounce
            float speed = Mathf.Abs(_inertia) > 0.01f ? _inertia * 10f * Time.deltaTime : _inertia;

            focused -= speed;
            _inertia -= speed;
            index = focused;
            PositionElements();

            if (_inertia == 0)
            {
                FocusHammer();
            }
        }
    }

    void SpawnDemoBall()
    {
        Instantiate(ballPrefab, ballSpawnPos.position, ballPrefab.transform.rotation);
    }

    bool OwnedHammer(int focusedHammer)
    {
        return UserAssistant.LocalUser.hammersOwned.Contains(focusedHammer);
    }

    public void ExitStore(System.Action callback)
    {
        MainCamera.Zoom(false);

        StartCoroutine(RaiseHammers(callback));

        if(OwnedHammer(FocusedHammer))
            HammerList.Index = FocusedHammer;
        else
            HammerList.Instance.RefreshHammer();
    }

    public void SetHammer()
    {
        if (OwnedHammer(FocusedHammer))
            HammerList.Index = FocusedHammer;
        else
            HammerList.Instance.RefreshHammer();
    }

    void FocusHammer()
    {
        hammers[FocusedHammer].transform.parent = _hammerObj;
        hammers[FocusedHammer].transform.localEulerAngles = Vector3.zero;
        hammer.SetActiveHammer(hammers[FocusedHammer].gameObject);

        SetBuyButton(!OwnedHammer(FocusedHammer));
        _isFocused = true;

        AudioManager.PlaySound(SoundFX.HammerClick, 1);

        store.SetPlace(FocusedHammer);
        store.LockExit = false;
    }

    float CombineSamples()
    {
        float total = 0;

        for (int i =0; i < _speedSamples.Length; i++)
        {
            total += _speedSamples[i];
        }

        return total;
    }

    void UpdateSamples(float diff)
    {
        for (int i = _speedSamples.Length-1; i >= 1; i --)
        {
            _speedSamples[i] = _speedSamples[i - 1];
        }

        _speedSamples[0] = diff;
    }

    float GetWorldMouseX()
    {
        return cam.ScreenToWorldPoint(Input.mousePosition).x;
    }

    void PositionElements()
    {
        for (int i =0 ; i < hammers.Length; i ++)
        {
            float distX = (i - focused); //the distance from the last focused hammer. Value at the focused hammer == 0
            //the adjusted first spacing based on the distance from the focused hammer
            float distMod = (distX + 1) / 2;
            float firstDist = Mathf.Lerp(-firstSpacing, firstSpacing, distMod);
            float hammerRot = Mathf.Lerp(-70, 0, distX);
            float hammerHeightOffset = Mathf.Lerp(-2, 0, distX + 1);
            float offset = firstPos + firstDist + (spacing * (i - focused)); //determines the other hammers' spacing. Nearby ones are tighter

            Vector3 mod = Vector2.Lerp(new Vector2(0, _hammerAttachHeight), _hammerSlopeOffset, distX);
            hammers[i].transform.position = Slope.GetPos(offset, 0) + mod + new Vector3(hammerHeightOffset, 0, 0);
            hammers[i].transform.localEulerAngles = new Vector3(0, 0, hammerRot);
        }

    }

    IEnumerator RaiseHammers(System.Action callback)
    {
        _lockSwipe = true;
        int minHammer = Mathf.Max(1, Mathf.RoundToInt(index + 1));
        int maxHammer = Mathf.Min(hammers.Length - 1, Mathf.RoundToInt(index + 4));

        for(int hammerIndex = minHammer; hammerIndex <= maxHammer; hammerIndex ++)
        {
            Vector3 start = hammers[hammerIndex].position;
            Vector3 dest = hammers[hammerIndex].position;

            dest.y = _dropHeight;

            float duration = 0.5f;

            if (hammerIndex == maxHammer)
            {
                yield return StartCoroutine(DropHammer(hammers[hammerIndex], start, dest, duration));
            }
            else
            {
                StartCoroutine(DropHammer(hammers[hammerIndex], start, dest, duration));
                yield return new WaitForSeconds(0.1f);
            }
        }

        _lockSwipe = false;
        DestroyHammers();

        if(callback != null)
            callback();
    }

    IEnumerator DropHammers()
    {
        //dictionary: list with element numbers as keys
        Dictionary<int, Vector3> cachedPositions = new Dictionary<int, Vector3>();

        int minHammer = Mathf.Clamp(Mathf.RoundToInt(index + 1), 1, hammers.Length-1);
        int maxHammer = Mathf.Min(hammers.Length - 1, Mathf.RoundToInt(index + 4));

        if (minHammer == maxHammer)
        {
            _lockSwipe = false;
            yield break;
        }

        _lockSwipe = true;

        //put them high up and cache
        for (int hammerIndex = maxHammer; hammerIndex >= minHammer; hammerIndex--)
        {
            Vector3 pos = hammers[hammerIndex].position;

            cachedPositions.Add(hammerIndex, pos);

            pos.y = _dropHeight;

            hammers[hammerIndex].position = pos;
        }

        for (int hammerIndex = maxHammer; hammerIndex >= minHammer; hammerIndex--)
        {
            Vector3 start = hammers[hammerIndex].position;
            start.y = _dropHeight;

            Vector3 dest = cachedPositions[hammerIndex];
            float duration = 0.5f;

            //make sure it ends on the last one
            if (hammerIndex == minHammer)
            {
                yield return StartCoroutine(DropHammer(hammers[hammerIndex], start, dest, duration));
            }
            else
            {
                StartCoroutine(DropHammer(hammers[hammerIndex], start, dest, duration));
                yield return new WaitForSeconds(0.1f);
            }
        }
        

        _lockSwipe = false;
        
    }

    IEnumerator DropHammer(Transform hammer, Vector3 startPos, Vector3 dest, float duration)
    {
        float startTime = Time.time;
        float t = 0f;

        while (t < 1)
        {
            t = (Time.time - startTime) / (duration);

            t = dropCurve.Evaluate(t);
            
            hammer.transform.position = Vector3.Lerp(startPos, dest, t);

            yield return null;
        }
    }

    float DetermineOffset(float targetX)
    {
        return Slope.DetermineOffset(targetX);
    }

    void SetBuyButton(bool show)
    {
        store.SetBuyButton(show);
    }

    public void Buy()
    {
        _lockSwipe = true;
        Hammer h = hammers[FocusedHammer].GetComponent<Hammer>();
        Purchasing.Purchase(h.productId, PuchaseComplete, "Store");
        NorleBex.Analytics.Event("Purchasing:Store:ClickedBuy");

        store.HideBuy();
    }

    void PuchaseComplete(bool purchaseSuccess)
    {
        if(purchaseSuccess)
        {
            StartCoroutine(LightenHammer(hammerVis[FocusedHammer]));
            UserAssistant.AddHammer(FocusedHammer);
            Coroutiner.WaitTimeThenAction(() => store.ShowPlay(), 1.2f);

            string productId = HammerList.Instance.GetProductId(FocusedHammer);       

            NorleBex.Analytics.Event("Purchasing:Store:PurchaseSuccess");
            NorleBex.Analytics.Event("Purchasing:Purchase Success");
            NorleBex.Analytics.Event("Purchasing:Hammer:" + productId);
            NorleBex.Analytics.Event("Purchasing:Store:" + productId);

            Popups.Load(PopupType.PurchaseSuccess, false);
            store.RemoveAdText();

            if (!ServerAssistant.IsAuthenticated())
            {
                store.ShowExitPopup = true;
            }

            if (UserAssistant.LocalUser.hammersOwned.Count >= 10)
            {
                Achievements.UnlockAchievement(12); //catch hammer
            }
        }
        else
        {
            NorleBex.Analytics.Event("Purchasing:Purchase Fail");
            NorleBex.Analytics.Event("Purchasing:Store:Purchase Fail");

            bool noWifi = Application.internetReachability == NetworkReachability.NotReachable;
            if (noWifi)
            {
                NorleBex.Analytics.Event("Purchasing:Fails:Purchase Fail - No Wifi");
            }
            else if (Purchasing.Initialised)
            {
                NorleBex.Analytics.Event("Purchasing:Fails:Purchase Fail - Biller Initialised");
            }
            else
            {
                NorleBex.Analytics.Event("Purchasing:Fails:Purchase Fail - Biller Not Initialised");
            }

            Popups.Load(PopupType.PurchaseFailed, false);
            Coroutiner.WaitTimeThenAction(() => store.ShowBuy(), 0.2f);
        }

        _lockSwipe = false;
    }

    IEnumerator LightenHammer(HammerDarken hammer)
    {
        float current = hammer.Brightness;
        float startTime = Time.time;

        float p = 0;

        while(p < 1)
        {
            p = (Time.time - startTime) / 0.3f;
            hammer.SetBrightness(Mathf.Lerp(current, 1, p));
            yield return null;
        }
    }
}
