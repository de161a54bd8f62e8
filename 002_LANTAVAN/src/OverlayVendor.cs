/*
 * Chooses which slides appear in the overlay area and animates them in and out. Each slide is
 * wrapped in a nested Overlay subclass that reports a priority from 0 to 3 and how many of three
 * rows it fills; the wrappers are built lazily on first access. Selection fills at most three rows
 * by random draws: priority 3 first, then 2, then 1 up to a random cap. Types listed by
 * Progression count as priority 3. Chosen slides move under overlayParent with staggered Enter
 * triggers, and unchosen ones are deactivated and parked under bench.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class OverlayVendor : MonoBehaviour
{

    public GameObject prizeWonSlide;
    public GameObject rateAppSlide;
    public GameObject offerSlide;
    public GameObject hammerPreviewSlide;
    public GameObject freeGiftSlide;
    public GameObject earnCoinsSlide;
    public GameObject questSlide;
    public GameObject removeAdsSlide;

    /// <summary>
    /// Positions in this list are the indices stored in _activeOverlays and in every selection
    /// list.
    /// </summary>
    private List<Overlay> _overlays;
    /// <summary>
    /// Keyed by each wrapper's Type; Dictionary.Add throws if two wrappers report the same type.
    /// </summary>
    private Dictionary<OverlayType, Overlay> _overlayRegister;
    public Transform bench;
    public Transform overlayParent;
    private PrizeWon _prize;
    /// <summary>
    /// Indices of the slides currently active under overlayParent, in spawn order.
    /// </summary>
    private List<int> _activeOverlays = new List<int>();

    /// <summary>
    /// Both lazy properties call CreateOverlays, so whichever is read first builds the list and the
    /// register together.
    /// </summary>
    private List<Overlay> _Overlays
    {
        get
        {
            if (_overlays == null)
            {
                CreateOverlays();
            }
            return _overlays;
        }
    }

    private Dictionary<OverlayType, Overlay> OverlayRegister
    {
        get
        {
            if (_overlayRegister == null)
            {
                CreateOverlays();
            }
            return _overlayRegister;
        }
    }

    private void CreateOverlays()
    {
        _prize = new PrizeWon(prizeWonSlide);
        FreeGiftOverlay freegift = new FreeGiftOverlay(freeGiftSlide);
        OfferOverlay offer = new OfferOverlay(offerSlide);
        HammerPreviewOverlay hammerPreview = new HammerPreviewOverlay(hammerPreviewSlide);
        EarnCoinsOverlay earnCoins = new EarnCoinsOverlay(earnCoinsSlide);
        QuestSlide quest = new QuestSlide(questSlide);
        RemoveAds removeAds = new RemoveAds(removeAdsSlide);
        // The rate-app wrapper receives the prize and free-gift wrappers; GetGiftOverlay returns
        // the gift one.
        RateAppOverlay appRate = new RateAppOverlay(rateAppSlide, _prize, freegift);

        _overlays = new List<Overlay>
        {_prize, freegift, offer, hammerPreview, earnCoins,
         quest, removeAds, appRate};
        _overlayRegister = new Dictionary<OverlayType, Overlay>();

        for (int i = 0; i < _overlays.Count; i++)
        {
            _overlayRegister.Add(_overlays[i].Type, _overlays[i]);
        }
    }

    /// <summary>
    /// Exit triggers are staggered by 0.15 s per slide in _activeOverlays order; the list itself is
    /// left as it is.
    /// </summary>
    public void SlideOutOverlays()
    {

        float delay = 0;
        for (int i = 0; i < _activeOverlays.Count; i++)
        {
            // A fresh local on each iteration, so each delayed action animates its own slide
            // rather than the last one.
            Overlay currentOverlay = _Overlays[_activeOverlays[i]];
            Coroutiner.WaitTimeThenAction(() =>
            {
                currentOverlay.anim.SetTrigger("Exit");
                AudioManager.PlaySound(SoundFX.WhooshOut, 1);
            }, delay);
            delay += 0.15f;
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            Progression.GamesPlayed++;
            SetOverlays();
        }
    }

    private void OnEnable()
    {
        Setup();
    }

    /// <summary>
    /// Unity passes false on resume, and Setup then runs again so time-based priorities, such as
    /// the gift timer, are re-evaluated.
    /// </summary>
    public void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
            FocusGained();
        }
    }

    private void FocusGained()
    {
        Setup();
    }

  
    /// <summary>
    /// If slides are already active, BringInOverlays keeps those that still fit; otherwise a fresh
    /// selection is made.
    /// </summary>
    private void Setup()
    {
        if (_activeOverlays.Count > 0)
        {
            BringInOverlays();
        }
        else
        {
            SetOverlays();
        }
    }


    private void BringInOverlays()
    {
        Debug.Log("Activeoverlays: " + _activeOverlays.Count);
        List<int> currentOverlays = new List<int>();
        List<int> deferredOverlay = new List<int>();
        List<OverlayType> types = Progression.GetCurrentOverlays();

        for (int i = 0; i < _Overlays.Count; i++)
        {
            int p = _Overlays[i].GetPriority();
            // Only priority-3 slides, or Progression-listed types with priority above 0, are
            // redrawn here; lower ones can only survive from the previous set.
            if (types.Contains(_Overlays[i].Type) && p > 0)
            {
                deferredOverlay.Add(i);
            }
            else if (p == 3)
            {
                deferredOverlay.Add(i);
            }

        }

        // Three rows of space. A drawn slide is taken only if its rows fit, and it is removed from
        // the pool either way. Example: with 3 rows free, drawing the offer (2 rows) leaves 1, so
        // a later 3-row preview is skipped.
        int rows = 3;
        while (deferredOverlay.Count > 0 && rows > 0)
        {
            int rng = UnityEngine.Random.Range(0, deferredOverlay.Count);
            int r = _Overlays[deferredOverlay[rng]].GetRowAmount();
            if (rows - r >= 0)
            {
                currentOverlays.Add(deferredOverlay[rng]);
                rows -= r;
            }
            deferredOverlay.RemoveAt(rng);
        }

        // Drains _activeOverlays from the front. Previous slides still above priority 0 and not
        // already chosen are kept if rows remain, after the forced ones.
        while (_activeOverlays.Count > 0)
        {
            int i = _activeOverlays[0];
            if (_Overlays[i].GetPriority() > 0 && !currentOverlays.Contains(i))
            {

                int amount = _Overlays[i].GetRowAmount();
                if (rows - amount >= 0)
                {
                    currentOverlays.Add(i);
                    rows -= amount;
                }
            }
            // Every previous slide is deactivated and benched, so SpawnOverlay re-adds the kept
            // ones to _activeOverlays without duplicates.
            _Overlays[i].Obj.SetActive(false);
            _Overlays[i].Obj.transform.SetParent(bench);
            _activeOverlays.RemoveAt(0);
        }

        float delay = 0;
        for (int i = 0; i < currentOverlays.Count; i++)
        {
            int index = currentOverlays[i];
            SpawnOverlay(index, delay);
            delay += 0.25f;
        }
    }

    /// <summary>
    /// Replaces the current overlays with a fresh selection and spawns them 0.25 s apart.
    /// </summary>
    public void SetOverlays()
    {
        List<int> currentOverlays = GetOverlays();

        float delay = 0;
        for (int i = 0; i < currentOverlays.Count; i++)
        {
            int index = currentOverlays[i];
            SpawnOverlay(index, delay);
            delay += 0.25f;
        }
    }

    /// <summary>
    /// The slide is activated at once, but its Enter trigger and sound wait for delay.
    /// </summary>
    private void SpawnOverlay(int index, float delay)
    {

        Overlay overlay = _Overlays[index];

        GameObject obj = overlay.Obj;
        obj.transform.SetParent(overlayParent);
        Debug.Log("ovelray: " + obj.name);
        obj.SetActive(true);
        _activeOverlays.Add(index);

        Coroutiner.WaitTimeThenAction(() =>
        {
            overlay.anim.SetTrigger("Enter");
            AudioManager.PlaySound(SoundFX.WhooshIn, 1);
        }, delay);

    }



    public List<int> GetOverlays()
    {

        if (_activeOverlays.Count > 0)
        {
            // Walks backwards so RemoveAt(i) never shifts entries not yet visited.
            for (int i = _activeOverlays.Count - 1; i >= 0; i--)
            {
                _Overlays[_activeOverlays[i]].Obj.SetActive(false);
                _Overlays[_activeOverlays[i]].Obj.transform.parent = bench;
                _activeOverlays.RemoveAt(i);
            }
        }

        List<OverlayType> types = Progression.GetCurrentOverlays();
        List<int> priority3 = new List<int>();
        List<int> priority2 = new List<int>();
        List<int> priority1 = new List<int>();

        for (int i = 0; i < _Overlays.Count; i++)
        {
            int p = _Overlays[i].GetPriority();
            if (types.Contains(_Overlays[i].Type) && p > 0)
            {
                priority3.Add(i);
            }
            else if (p == 3)
            {
                priority3.Add(i);
            }
            else if (p == 2)
            {
                priority2.Add(i);
            }
            else if (p == 1)
            {
                priority1.Add(i);
            }
        }


        // Integer Random.Range excludes 4, so this gives 0 to 3. It caps the total slide count
        // only for the priority-1 stage; 0 means no priority-1 slides.
        int ammount = UnityEngine.Random.Range(0, 4);

        List<int> chosenIndexes = new List<int>();
        int rows = 3;
        while (priority3.Count > 0 && rows > 0)
        {
            int rng = UnityEngine.Random.Range(0, priority3.Count);
            int r = _Overlays[priority3[rng]].GetRowAmount();
            if (rows - r >= 0)
            {
                chosenIndexes.Add(priority3[rng]);
                rows -= r;
            }
            priority3.RemoveAt(rng);
        }


        // When Progression has fixed the overlays, only the forced set is returned and any
        // leftover rows stay empty.
        if (Progression.HasDeterminedOverlays)
        {
            return chosenIndexes;
        }

        while (priority2.Count > 0 && rows > 0)
        {
            int rng = UnityEngine.Random.Range(0, priority2.Count);
            int r = _Overlays[priority2[rng]].GetRowAmount();
            if (rows - r >= 0)
            {
                chosenIndexes.Add(priority2[rng]);
                rows -= r;
            }
            priority2.RemoveAt(rng);

        }



        // The cap counts slides already chosen. For example, with two forced slides and ammount 2,
        // no priority-1 slide is added.
        while (priority1.Count > 0 && rows > 0 && chosenIndexes.Count < ammount)
        {
            int rng = UnityEngine.Random.Range(0, priority1.Count);
            int r = _Overlays[priority1[rng]].GetRowAmount();
            if (rows - r >= 0)
            {
                chosenIndexes.Add(priority1[rng]);
                rows -= r;
            }
            priority1.RemoveAt(rng);
        }


        return chosenIndexes;
    }





    /// <summary>
    /// Wraps one slide GameObject and caches its Animator for the Enter and Exit triggers.
    /// Subclasses compute priority and row count from game state at call time. A priority of 0 is
    /// never selected.
    /// </summary>
    private abstract class Overlay
    {

        public Overlay(GameObject obj)
        {
            Obj = obj;
            anim = obj.GetComponent<Animator>();
        }

        public Animator anim;
        public GameObject Obj { get; private set; }

        public abstract int GetPriority();
        /// <summary>
        /// By default a slide fills one of the three rows.
        /// </summary>
        public virtual int GetRowAmount() { return 1; }

        public abstract OverlayType Type { get; }
    }

    private class PrizeWon : Overlay
    {

        public PrizeWon(GameObject obj) : base(obj)
        {

        }

        /// <summary>
        /// Forced once the player can afford a prize; otherwise optional.
        /// </summary>
        public override int GetPriority()
        {
            if (ScoreKeeper.Coins < Constants.PRIZE_COST)
            {
                return 1;
            }
            return 3;
        }

        public override OverlayType Type
        {
            get
            {
                return OverlayType.PrizeWon;
            }
        }
    }

    private class RateAppOverlay : Overlay
    {
        private PrizeWon prizeWon;
        private FreeGiftOverlay freeGift;
        public RateAppOverlay(GameObject obj, PrizeWon prizeWon, FreeGiftOverlay freeGift) : base(obj)
        {
            this.prizeWon = prizeWon;
            this.freeGift = freeGift;
        }

        /// <summary>
        /// Hidden once a RatedGame preference key exists; otherwise forced only after winning a
        /// hammer while owning more than three.
        /// </summary>
        public override int GetPriority()
        {
            if (PlayerPrefs.HasKey("RatedGame"))
            {
                return 0;
            }
            else
            {
                if (HammerList.WonHammer && LANTAVAN.Server.UserAssistant.LocalUser.hammersOwned.Count > 3)
                {
                    return 3;
                }
                else
                {
                    return 0;
                }
            }
        }

        public FreeGiftOverlay GetGiftOverlay()
        {
            return freeGift;
        }
        public override OverlayType Type
        {
            get
            {
                return OverlayType.RateApp;
            }
        }
    }

    private class OfferOverlay : Overlay
    {
        public OfferOverlay(GameObject obj) : base(obj)
        {

        }

        /// <summary>
        /// Forced while a hammer is being previewed, hidden when the user owns as many hammers as
        /// exist, and optional otherwise.
        /// </summary>
        public override int GetPriority()
        {
            if (HammerList.PreviewingHammer)
            {
                return 3;
            }
            else
            {
                if (LANTAVAN.Server.UserAssistant.LocalUser.hammersOwned.Count >= HammerList.Instance.hammers.Length)
                {
                    return 0;
                }
                else
                {
                    return 1;
                }

            }


        }

        /// <summary>
        /// Two rows, so the offer can pair with at most one single-row slide.
        /// </summary>
        public override int GetRowAmount()
        {
            return 2;
        }

        public override OverlayType Type
        {
            get
            {
                return OverlayType.OfferOverlay;
            }
        }
    }

    private class HammerPreviewOverlay : Overlay
    {
        public HammerPreviewOverlay(GameObject obj) : base(obj)
        {

        }

        /// <summary>
        /// Hidden when fewer than three hammers remain unowned, matching the three preview slots,
        /// or while a preview is running.
        /// </summary>
        public override int GetPriority()
        {

            if (HammerList.Instance.hammers.Length - LANTAVAN.Server.UserAssistant.LocalUser.hammersOwned.Count < 3 ||
            HammerList.PreviewingHammer)
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }

        /// <summary>
        /// Fills all three rows, so once chosen no other slide fits beside it.
        /// </summary>
        public override int GetRowAmount()
        {
            return 3;
        }
        public override OverlayType Type
        {
            get
            {
                return OverlayType.HammerPreviewOverlay;
            }
        }


    }

    private class FreeGiftOverlay : Overlay
    {
        public FreeGiftOverlay(GameObject obj) : base(obj)
        {

        }

        public override int GetPriority()
        {
            // Preferred once the saved next-gift time has passed; before that it is optional and
            // shows the countdown.
            if (TimeKeeper.PastSavedDate("NextGift"))
            {
                return 2;
            }

            return 1;
        }

        public override OverlayType Type
        {
            get
            {
                return OverlayType.FreeGift;
            }
        }

    }

    private class EarnCoinsOverlay : Overlay
    {
        public EarnCoinsOverlay(GameObject obj) : base(obj)
        {

        }

        /// <summary>
        /// Logs ad availability on every priority check, and each selection pass checks it. Hidden
        /// when no rewarded ad is available, or after the earn button was pressed.
        /// </summary>
        public override int GetPriority()
        {

            if (!Ads.AdVendor.IncentivisedAvailable())
            {
                NorleBex.Analytics.Event("Ads:NoneAvaliable");
                return 0;
            }

            NorleBex.Analytics.Event("Ads:AdAvaliable");

            if (StateMachine.WatchedAd)
            {
                return 0;
            }
            else
            {
                return 1;
            }

        }

        public override OverlayType Type
        {
            get
            {
                return OverlayType.EarnCoins;
            }
        }
    }

    private class QuestSlide : Overlay
    {
        public QuestSlide(GameObject obj) : base(obj)
        {

        }

        public override int GetPriority()
        {
            // A missing quest and an unachieved quest are both optional; only an achieved quest is
            // forced.
            if (QuestAssistant.CurrentQuest == null)
            {
                return 1;
            }
            if (QuestAssistant.CurrentQuest.IsAchieved())
            {
                return 3;
            }
            else
            {
                return 1;
            }
        }

        public override OverlayType Type
        {
            get
            {
                return OverlayType.Quest;
            }
        }
    }

    private class RemoveAds : Overlay
    {

        public RemoveAds(GameObject obj) : base(obj)
        {

        }

        public override int GetPriority()
        {
            // Optional while ads are being displayed, hidden otherwise.
            if (!LANTAVAN.Server.UserAssistant.DisplayAds())
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }

        public override OverlayType Type
        {
            get
            {
                return OverlayType.RemoveAds;
            }
        }
    }
}
