// The game's scenes in build order (Splash, Loader, Game, then the Demo, LoadGame and HeyzapTest test scenes), the
// resources the game loads by name and the billing catalogue, built from the game's own classes.
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    /// <summary>
    /// Records a builder delegate for each scene name, plus named resources and billing products,
    /// with Engine; Register passes the scene methods as delegates and does not call them. Each
    /// builder creates that scene's objects through the Build helpers and wires component fields,
    /// either directly or through Set by field name. Within Game, objects are created in a set
    /// order, so their components are added in that order. The castle, coin indicator, store and
    /// prize screen are built before the objects that keep references to them. The shared constants
    /// keep world count, slope names and pack sizes and prices consistent across the resources, the
    /// map, the popups and the catalogue.
    /// </summary>
    static class Scenes
    {
        /// <summary>
        /// Register adds one World and two hill resources for each world from 1 to 3, the overlay
        /// gets one map sprite per world, and Map.worlds is set to this value.
        /// </summary>
        const int Worlds = 3;
        /// <summary>
        /// Used both in hill resource names, such as HillSlope1-World2, and for Map's two slope
        /// prefabs, so the two always name the same slopes.
        /// </summary>
        static readonly string[] SlopeNames = { "Slope1", "Slope2" };
        /// <summary>
        /// Used for both power-up kinds: index i pairs with PackPrices[i] in the catalogue and with
        /// the popups' product ids, price labels and amounts. For example, index 1 gives
        /// powerup.bombs.15 at $1.99.
        /// </summary>
        static readonly int[] PackSizes = { 5, 15, 40 };
        /// <summary>
        /// Each price must be "$" followed by a number, because Product parses everything after the
        /// first character as the decimal price.
        /// </summary>
        static readonly string[] PackPrices = { "$0.99", "$1.99", "$3.99" };

        public static void Register()
        {
            Engine.AddScene("Splash", Splash);
            Engine.AddScene("Loader", Loader);
            Engine.AddScene("Game", Game);
            Engine.AddScene("Demo", Demo);
            Engine.AddScene("LoadGame", () => Obj("LoadGame").Add<LoadGame>());
            Engine.AddScene("HeyzapTest", () => Obj("HeyzapTest").Add<HeyzapTest>());

            for (int w = 1; w <= Worlds; w++)
            {
                // For w = 2 this adds World2, HillSlope1-World2 and HillSlope2-World2, which makes
                // nine resources over the three worlds.
                Engine.AddResource("World" + w, Prefabs.World(w));
                foreach (string slope in SlopeNames) Engine.AddResource("Hill" + slope + "-World" + w, Prefabs.HillTops(slope, w));
            }

            // Each of the four clips is registered under the same name it is built with.
            foreach (string longSound in new[] { "GameOver", "NewHighscore", "fanfare", "choir" }) Engine.AddResource(longSound, Clip(longSound, 3f));

            // Hammers are non-consumable and priced in a cycle of three, because i % 3 adds 0, 1
            // or 2 to 1.99. For example, hammer 4 gives 4 % 3 = 1 and costs $2.99.
            for (int i = 0; i < Prefabs.HammerCount; i++)
                Product(Prefabs.HammerId(i), "$" + (1.99m + i % 3).ToString("0.00"), false);
            // This makes six consumable packs: bombs and slowmo, each in sizes 5, 15 and 40 at
            // $0.99, $1.99 and $3.99.
            foreach (string kind in new[] { "bombs", "slowmo" })
                for (int i = 0; i < PackSizes.Length; i++) Product(PackId(kind, i), PackPrices[i], true);
        }

        /// <summary>
        /// For example, PackId("slowmo", 2) gives powerup.slowmo.40. Popups builds its ids with
        /// this same method, so its entries match the catalogue.
        /// </summary>
        static string PackId(string kind, int pack) { return "powerup." + kind + "." + PackSizes[pack]; }

        static void Product(string id, string price, bool consumable)
        {
            // Title and description repeat the id. PriceDecimal parses the price without its first
            // character, so "$2.99" gives 2.99.
            Unibiller.Catalogue.Add(new unibill.Dummy.Product
            {
                Id = id, Title = id, Description = id, Price = price, Consumable = consumable,
                IsoCurrencyCode = "USD", PriceDecimal = decimal.Parse(price.Substring(1))
            });
        }

        /// <summary>
        /// Both platform splash objects are created with the active flag false, as children of the
        /// IosSplashFix object, and are handed to it.
        /// </summary>
        static void Splash()
        {
            IosSplashFix fix = Obj("IosSplashFix").Add<IosSplashFix>();
            fix.androidSplash = Obj("AndroidSplash", fix.gameObject, 0f, 0f, false);
            fix.iosSplash = Obj("IosSplash", fix.gameObject, 0f, 0f, false);
        }

        static void Loader()
        {
            Obj("AudioManager").Add<AudioManager>();
            Obj("InitialiseAdvertisements").Add<InitialiseAdvertisements>();
            Obj("PlayTimeTracker").Add<PlayTimeTracker>();
            Obj("ServerInitialization").Add<ServerInitialization>();
            Obj("KeptOnLoad").Add<DontDestroy>();
            HammerList list = Obj("HammerList").Add<HammerList>();
            // Many(n, f) collects the results of f for the indices 0 to n-1. Here that gives one
            // prefab for each hammer index.
            list.hammers = Many(Prefabs.HammerCount, Prefabs.Hammer);
            // These are hammer indices, so 3 and 7 must be below Prefabs.HammerCount to name
            // existing hammers.
            list.popularHammers = new List<int> { 3, 7 };
        }

        /// <summary>
        /// Builds the play scene in dependency order: the cameras, the hammer, the castle, the
        /// canvas with its states and popups, then the spawner, tutorial, coin vacuum, hammer
        /// selection, audio and scenery. Map is added last and receives the hammer and castle.
        /// </summary>
        static void Game()
        {
            GameObject camera = Obj("MainCamera");
            camera.tag = "MainCamera";
            // In Unity an orthographic camera at z -10 looks along +z, so the 2D scene at z 0 is
            // in view.
            camera.transform.position = new Vector3(0f, 0f, -10f);
            Camera mainCamera = camera.Add<Camera>();
            // Unity's orthographicSize is half the view height, so 6 shows 12 world units
            // vertically.
            mainCamera.orthographicSize = 6f;
            camera.Add<MainCamera>().motion = Ease();

            // The perspective camera sits at x 100, away from the 2D play area around the origin.
            GameObject camera3D = Obj("Cam3D", null, 100f, 0f);
            camera3D.Add<Camera>().orthographic = false;
            camera3D.Add<Cam3D>().motion = Ease();

            // The hammer wakes before the map, which hides it and the castle until play starts.
            GameObject pivot = Obj("Hammer", null, -3.5f, -0.9f);
            // The pivot is rotated to 290 degrees about z before HammerLogic is added.
            pivot.transform.rotation = Quaternion.Euler(0f, 0f, 290f);
            HammerLogic logic = pivot.Add<HammerLogic>();
            logic.powerCurve = Line(0f, 0f, 1f, 1f);
            logic.swingMotion = Ease();
            logic.hammerSpeedBalance = Line(0f, 0.9f, 2f, 1.1f);
            logic.anim = Anim(pivot);

            // The castle is built before the UI because both end screens and Map keep a reference
            // to it.
            Castle castle = Castle();

            GameObject ui = Obj("UI");
            ui.Add<Canvas>();
            ScreenOverlay overlay = Ui("ScreenOverlay", ui).Add<ScreenOverlay>();
            // This Image and the Transition image are both added disabled, so neither covers the
            // screen at start.
            overlay.gameObject.Add<Image>().enabled = false;
            // Creates one 19.2 by 10.8 sprite per world, named Map1 to Map3 from the zero-based
            // index.
            overlay.maps = Many(Worlds, i => new Sprite("Map" + (i + 1), new Vector2(19.2f, 10.8f)));
            overlay.uiOverlay = Ui("Transition", ui).Add<Image>();
            overlay.uiOverlay.enabled = false;
            overlay.title = Ui("Title", ui, false);
            Anim(overlay.title);

            GameObject coinsShown = Ui("CoinIndicator", ui);
            ((RectTransform)coinsShown.transform).anchoredPosition = new Vector2(192f, -108f);
            CoinIndicator indicator = coinsShown.Add<CoinIndicator>();
            indicator.coins = Label(coinsShown, "Coins");
            indicator.indicator = coinsShown.Add<Animation>();

            // These three are built before the state list because other objects need them. The
            // store goes to HammerSelect, the prize screen goes to Popups, and this end screen's
            // free-gift slide also goes to Popups.
            EndScreen endScreen = EndScreen<EndScreen>(ui, castle);
            HammerStore store = Store(ui, pivot.transform, mainCamera);
            PrizeScreen prize = Prize(ui);
            // StateMachine receives the states in this order through its _uiSets field.
            // HighscoreScreen is a second EndScreen, built the same way with its own set of
            // slides.
            var states = new List<UIState>
            {
                MainMenu(ui), InGame(ui), endScreen, EndScreen<HighscoreScreen>(ui, castle), Pause(ui), Options(ui), store, prize
            };
            // Popups builds its register in Start, before the state machine's first state may open one.
            Popups(ui, prize, endScreen.overlayVendor.freeGiftSlide.GetComponent<FreeGiftSlide>());
            Set(Obj("StateMachine").Add<StateMachine>(), "_uiSets", states);

            // The cross-promo panel starts inactive. Its animator, image and close group are set
            // by field name, and a separate assigner object receives the panel.
            CrossPromoUi promo = Ui("CrossPromo", ui, false).Add<CrossPromoUi>();
            Set(promo, "_animator", Anim(promo.gameObject));
            Set(promo, "_promo", Ui("Promo", promo.gameObject).Add<Image>());
            Set(promo, "_closeGroup", Ui("Close", promo.gameObject).Add<CanvasGroup>());
            Set(Obj("CrossPromoAssigner").Add<CrossPromoStaticAssigner>(), "_assignee", promo);

            FullScreenAd ad = Ui("FullScreenAd", ui).Add<FullScreenAd>();
            ad.ad = Ui("Ad", ad.gameObject).Add<Image>();
            ad.ad.enabled = false;
            // ads[i] pairs with links[i], so both arrays must keep the same length. Both sprites
            // are 19.2 by 10.8, like the maps.
            ad.ads = new[] { new Sprite("HouseAd1", new Vector2(19.2f, 10.8f)), new Sprite("HouseAd2", new Vector2(19.2f, 10.8f)) };
            ad.links = new[] { "https://play.google.com/store/apps/details?id=com.lanvavia.skyhoppers", "https://play.google.com/store/apps/details?id=com.lanvavia.foresthome" };

            // The light and medium balls are kept in variables because hammer selection uses the
            // light one and the tutorial uses the medium one. The heavy ball only goes to the
            // spawner.
            GameObject lightBall = Prefabs.Ball(BallType.Light), mediumBall = Prefabs.Ball(BallType.Medium);
            Spawner spawner = Obj("Spawner").Add<Spawner>();
            spawner.leftEdge = Obj("SpawnLeft", spawner.gameObject, 3f, 7f).transform;
            spawner.rightEdge = Obj("SpawnRight", spawner.gameObject, 9f, 8f).transform;
            spawner.balls = new[] { lightBall, mediumBall, Prefabs.Ball(BallType.Heavy) };
            spawner.powerups = new[] { Prefabs.Powerup("BombPowerup"), Prefabs.Powerup("SlowMoPowerup") };
            spawner.cart = Prefabs.Cart();

            // The tutorial shares the spawner, the medium ball and the hammer logic with the
            // scene. Its overlay sprite is sized 40 by 20 and starts disabled.
            TutorialHandler tutorial = Obj("TutorialHandler").Add<TutorialHandler>();
            tutorial.Hand = Prefabs.Hand();
            tutorial.spawner = spawner;
            tutorial.ball = mediumBall;
            tutorial.hammer = logic;
            tutorial.spawnPos = Obj("TutorialBallStart", tutorial.gameObject, -1.5f, 6f).transform;
            tutorial.overlay = Sprite(Obj("TutorialOverlay", tutorial.gameObject), "Overlay", 40f, 20f);
            tutorial.overlay.enabled = false;

            // This needs the CoinIndicator built above, because its coinTarget is that indicator's
            // RectTransform.
            CartCoinVacuum vacuum = Obj("CartCoinVacuum").Add<CartCoinVacuum>();
            vacuum.coin = Prefabs.Coin();
            vacuum.vacuum = Ease();
            vacuum.curve = Ease();
            vacuum.coinTarget = (RectTransform)coinsShown.transform;

            // HammerSelect shares the hammer logic, main camera and store built above. It also
            // gets its own ball spawn point as a child object.
            HammerSelect select = Obj("HammerSelect").Add<HammerSelect>();
            select.hammer = logic;
            select.cam = mainCamera;
            select.dropCurve = Ease();
            select.flingCurve = Ease();
            select.ballPrefab = lightBall;
            select.ballSpawnPos = Obj("DemoBallStart", select.gameObject, 0f, 6f).transform;
            select.store = store;

            GameObject music = Obj("BackgroundAudio");
            // The AudioSource is added and given its looping clip before BackgroundAudio is added
            // to the same object.
            AudioSource source = music.Add<AudioSource>();
            source.clip = Clip("music", 120f);
            source.loop = true;
            music.Add<BackgroundAudio>();

            Scenery();
            Obj("QuestAssistant").Add<QuestAssistant>();
            Obj("GameLoader").Add<loader>();

            // Map gets two slope prefabs, the second passed 1.5, and the same world count used for
            // the overlay's maps.
            Map map = Obj("Map").Add<Map>();
            map.slopes = new[] { Prefabs.Slope(SlopeNames[0], 0f), Prefabs.Slope(SlopeNames[1], 1.5f) };
            map.worlds = Worlds;
            map.hammer = pivot;
            map.castle = castle.gameObject;
        }

        /// <summary>
        /// Creates three inactive ruin states, and only the first is passed to Anim. Three
        /// kinematic flags are placed at x -0.8, 0 and 0.8 (from -0.8 + 0.8 * i). Each flag gets
        /// cloth and pole sprites, plus an inactive dust object at the same offset.
        /// </summary>
        static Castle Castle()
        {
            GameObject go = Obj("Castle", null, -9.5f, -3f);
            Castle castle = go.Add<Castle>();
            castle.castle = Obj("Keep", go);
            Sprite(castle.castle, "Castle", 2.5f, 3f);
            castle.castle.Add<SetSortingLayer>().layer = "Castle";
            castle.castleStates = Many(3, i => Obj("Ruin" + i, go, 0f, 0f, false));
            Anim(castle.castleStates[0]);
            castle.flags = Many(3, i =>
            {
                GameObject flag = Obj("Flag" + i, go, -0.8f + 0.8f * i, 2f);
                flag.Add<Rigidbody2D>().isKinematic = true;
                return flag;
            });
            castle.flagSprites = Many(3, i => Sprite(Obj("Cloth", castle.flags[i]), "Flag"));
            castle.flagPoleSprites = Many(3, i => Sprite(Obj("Pole", castle.flags[i]), "FlagPole"));
            castle.flagParticles = Many(3, i => Obj("FlagDust" + i, go, -0.8f + 0.8f * i, 2f, false));
            castle.rubbleDrop = Particles(go, "RubbleDrop");
            castle.rubbleFling = Particles(go, "RubbleFling");
            castle.doorAnimator = Anim(Obj("Door", go));
            return castle;
        }

        /// <summary>
        /// Shared setup for every UI state built here: an inactive object under the canvas with
        /// Anim, a transition time of 0.3 and an exit time of 0.5.
        /// </summary>
        static T State<T>(GameObject ui, string name) where T : UIState
        {
            GameObject go = Ui(name, ui, false);
            T state = go.Add<T>();
            state.animator = Anim(go);
            state.transitionTime = 0.3f;
            state.exitTime = 0.5f;
            return state;
        }

        static MainMenu MainMenu(GameObject ui)
        {
            MainMenu menu = State<MainMenu>(ui, "MainMenu");
            menu.gameServiceBtn = Ui("GameServiceButton", menu.gameObject, false);
            menu.gameObject.Add<UIAnimator>();
            return menu;
        }

        static InGameUI InGame(GameObject ui)
        {
            InGameUI game = State<InGameUI>(ui, "InGameUI");
            game.score = Label(game.gameObject, "Score");
            game.highscore = Label(game.gameObject, "Top");
            game.newRecord = Ui("NewRecord", game.gameObject, false);
            game.quest = Anim(Ui("Quest", game.gameObject, false));
            game.questObjective = Label(game.quest.gameObject, "Objective");
            return game;
        }

        /// <summary>
        /// The method is generic so that EndScreen and HighscoreScreen get identical slide sets,
        /// each named after its type. Slides are created under Bench and handed to the
        /// OverlayVendor as game objects, while the Slides object is the vendor's overlay parent.
        /// </summary>
        static EndScreen EndScreen<T>(GameObject ui, Castle castle) where T : EndScreen
        {
            T end = State<T>(ui, typeof(T).Name);
            end.score = Label(end.gameObject, "Score");
            end.highScore = Label(end.gameObject, "Best");
            end.castle = castle;
            GameObject slides = Ui("Slides", end.gameObject);
            OverlayVendor vendor = slides.Add<OverlayVendor>();
            vendor.overlayParent = slides.transform;
            GameObject bench = Ui("Bench", end.gameObject);
            vendor.bench = bench.transform;

            PrizeWonSlide prizeWon = Slide<PrizeWonSlide>(bench);
            prizeWon.available = Ui("Available", prizeWon.gameObject);
            prizeWon.notAvailable = Ui("NotAvailable", prizeWon.gameObject);
            prizeWon.notAvailableText = Label(prizeWon.notAvailable, "CoinsToGo");
            prizeWon.button = Ui("CollectButton", prizeWon.gameObject);
            prizeWon.buttonOff = Ui("CollectButtonOff", prizeWon.gameObject);
            vendor.prizeWonSlide = prizeWon.gameObject;

            // The rate and remove-ads slides set no extra fields, so only their objects are passed
            // on.
            vendor.rateAppSlide = Slide<RateUsSlide>(bench).gameObject;

            OfferSlide offer = Slide<OfferSlide>(bench);
            offer.hammerParent = Ui("HammerSpot", offer.gameObject);
            offer.subText = Label(offer.gameObject, "Offer");
            offer.bonusText = Label(offer.gameObject, "Bonus");
            offer.priceText = Label(offer.gameObject, "Price");
            // The offer text has two colours: plain white and an urgent red of (1, 0.3, 0.2).
            offer.defaultText = Color.white;
            offer.urgentText = new Color(1f, 0.3f, 0.2f);
            offer.textWobble = Anim(offer.bonusText.gameObject);
            vendor.offerSlide = offer.gameObject;

            HammerPreviewSlide preview = Slide<HammerPreviewSlide>(bench);
            preview.slots = Many(3, i => Ui("Slot" + i, preview.gameObject).transform);
            vendor.hammerPreviewSlide = preview.gameObject;

            FreeGiftSlide gift = Slide<FreeGiftSlide>(bench);
            gift.available = Ui("Available", gift.gameObject);
            gift.notAvailable = Ui("NotAvailable", gift.gameObject);
            gift.timeLeft = Label(gift.notAvailable, "NextGiftIn");
            gift.button = Ui("CollectButton", gift.gameObject).Add<Button>();
            gift.buttonCenter = gift.button.gameObject.Add<Image>();
            gift.btnAnim = Anim(gift.button.gameObject);
            vendor.freeGiftSlide = gift.gameObject;

            EarnCoinsSlide earn = Slide<EarnCoinsSlide>(bench);
            earn.button = Ui("WatchButton", earn.gameObject).Add<Button>();
            earn.buttonCenter = earn.button.gameObject.Add<Image>();
            earn.btnAnim = Anim(earn.button.gameObject);
            vendor.earnCoinsSlide = earn.gameObject;

            QuestSlide quest = Slide<QuestSlide>(bench);
            quest.singleLine = Ui("SingleLine", quest.gameObject);
            quest.singleText = Label(quest.singleLine, "Quest");
            quest.multiLine = Ui("MultiLine", quest.gameObject);
            quest.multiText1 = Label(quest.multiLine, "QuestLine1");
            quest.multiText2 = Label(quest.multiLine, "QuestLine2");
            quest.nextQuest = Ui("NextQuest", quest.gameObject);
            quest.timeRemaining = Label(quest.nextQuest, "NextQuestIn");
            quest.buttonOn = Ui("CollectButton", quest.gameObject);
            quest.buttonOff = Ui("CollectButtonOff", quest.gameObject);
            vendor.questSlide = quest.gameObject;

            vendor.removeAdsSlide = Slide<RemoveAdsSlide>(bench).gameObject;
            // The vendor is assigned to the end screen only after every slide field is set.
            end.overlayVendor = vendor;
            return end;
        }

        /// <summary>
        /// Each slide starts inactive and is named after its type. Anim is added before the slide
        /// component.
        /// </summary>
        static T Slide<T>(GameObject bench) where T : MonoBehaviour
        {
            GameObject go = Ui(typeof(T).Name, bench, false);
            Anim(go);
            return go.Add<T>();
        }

        static Pause Pause(GameObject ui)
        {
            Pause pause = State<Pause>(ui, "Pause");
            pause.score = Label(pause.gameObject, "Score");
            pause.topScore = Label(pause.gameObject, "Top");
            // Pause keeps the animator set by State under a second field, anim.
            pause.anim = pause.animator;
            pause.powerupPanel = Ui("PowerupShop", pause.gameObject, false);
            return pause;
        }

        static Options Options(GameObject ui)
        {
            Options options = State<Options>(ui, "Options");
            GameObject reminders = Ui("Reminders", options.gameObject);
            options.remindersCover = reminders.Add<Image>();
            options.remindersText = Label(reminders, "RemindersState");
            options.removeAds = Ui("RemoveAds", options.gameObject);
            options.music = Ui("Music", options.gameObject).Add<Slider>();
            options.soundFX = Ui("Effects", options.gameObject).Add<Slider>();
            options.flourishes = Ui("Flourishes", options.gameObject).Add<Slider>();
            return options;
        }

        static HammerStore Store(GameObject ui, Transform hammer, Camera camera)
        {
            HammerStore store = State<HammerStore>(ui, "HammerStore");
            store.playBtn = Anim(Ui("PlayButton", store.gameObject));
            GameObject buy = Ui("BuyButton", store.gameObject);
            store.buyButton = Anim(buy);
            // The buy button's positioner is given the hammer pivot, the main camera and the
            // canvas.
            BuyButtonPositioner place = buy.Add<BuyButtonPositioner>();
            place.worldPos = hammer;
            place.cam = camera;
            place.canvas = ui.GetComponent<Canvas>();
            store.price = Label(buy, "Price");
            store.placementTxt = Label(store.gameObject, "Place");
            store.placementAnim = Anim(store.placementTxt.gameObject);
            // The third Label argument supplies fixed text for this label.
            store.removeAdTxt = Label(store.gameObject, "RemoveAdsNote", "PURCHASES REMOVE ADS");
            return store;
        }

        static PrizeScreen Prize(GameObject ui)
        {
            PrizeScreen prize = State<PrizeScreen>(ui, "PrizeScreen");
            prize.present = Prefabs.Present();
            prize.crate = Prefabs.Crates();
            prize.tapText = Label(prize.gameObject, "Tap");
            GameObject band = Ui("Band", prize.gameObject);
            prize.bandAnim = Anim(band);
            prize.band = band.Add<Image>();
            // There is one band colour per prize source: green for the gift, blue for earned
            // coins, gold for the quest, purple for the hammer and orange for the offer.
            prize.giftBand = new Color(0.2f, 0.8f, 0.3f);
            prize.earnBand = new Color(0.2f, 0.5f, 1f);
            prize.questBand = new Color(1f, 0.85f, 0.24f);
            prize.hammerBand = new Color(0.8f, 0.3f, 1f);
            prize.offerBand = new Color(1f, 0.4f, 0.2f);
            prize.hammer = Obj("PrizeHammer", prize.gameObject, 0f, 0f, false);
            prize.hammer.Add<PrizeHammer>();
            // Two named events are added to the prize hammer's Anim: PlayFlourish at 0.3 and
            // PlayHit at 0.9.
            Anim(prize.hammer).events.AddRange(new[] { (0.3f, "PlayFlourish"), (0.9f, "PlayHit") });
            prize.hammerParent = Obj("HammerSpot", prize.hammer);
            prize.coinText = Label(prize.gameObject, "CoinsWon", "", false);
            prize.lightEffect = Ui("Light", prize.gameObject, false);
            prize.backButton = Ui("BackButton", prize.gameObject, false);
            prize.coins = Obj("CoinRain", prize.gameObject, 0f, 1f).Add<CoinRain>();
            prize.coins.coin = Prefabs.Coin();
            prize.coins.vacuum = Ease();
            // CoinTarget has no parent, so its position (-9, 5) does not depend on the prize
            // screen.
            prize.coins.coinTarget = Obj("CoinTarget", null, -9f, 5f).transform;
            return prize;
        }

        /// <summary>
        /// Six popups need only the shared setup. Four more need fields, so they are built
        /// separately and appended, which gives ten in the register. The bomb and slow-motion
        /// popups build their product ids, Price0 to Price2 labels and amounts from the same
        /// PackSizes index as the catalogue, so popup entry i sells pack i.
        /// </summary>
        static void Popups(GameObject ui, PrizeScreen prize, FreeGiftSlide slide)
        {
            var popups = new List<Popup>
            {
                Popup<QuitPopup>(ui, "QuitPopup"), Popup<GameServicePopup>(ui, "GameServicePopup"), Popup<ICloudPopup>(ui, "ICloudPopup"),
                Popup<PurchaseSucess>(ui, "PurchaseSuccess"), Popup<PurchaseFailed>(ui, "PurchaseFailed"), Popup<PausePopup>(ui, "PausePopup")
            };
            RemindersPopup reminders = Popup<RemindersPopup>(ui, "RemindersPopup");
            reminders.timeRemaining = Label(reminders.gameObject, "NextGiftIn");
            FreeGiftPopup gift = Popup<FreeGiftPopup>(ui, "FreeGiftPopup");
            gift.prize = prize;
            gift.slide = slide;
            BombPopup bombs = Popup<BombPopup>(ui, "BombPopup");
            bombs.productIds = Many(PackSizes.Length, i => PackId("bombs", i));
            bombs.priceTags = Many(PackSizes.Length, i => Label(bombs.gameObject, "Price" + i));
            // Amounts are stored as ObscuredInt, converted from the plain sizes 5, 15 and 40.
            bombs.amounts = Many(PackSizes.Length, i => (ObscuredInt)PackSizes[i]);
            SlowMoPopup slowMo = Popup<SlowMoPopup>(ui, "SlowMoPopup");
            slowMo.productIds = Many(PackSizes.Length, i => PackId("slowmo", i));
            slowMo.priceTags = Many(PackSizes.Length, i => Label(slowMo.gameObject, "Price" + i));
            slowMo.amounts = Many(PackSizes.Length, i => (ObscuredInt)PackSizes[i]);
            popups.AddRange(new Popup[] { reminders, gift, bombs, slowMo });
            Obj("Popups").Add<Popups>()._popups = popups;
        }

        /// <summary>
        /// Each popup starts inactive, and the Anim on its object is set as its anim.
        /// </summary>
        static T Popup<T>(GameObject ui, string name) where T : Popup
        {
            GameObject go = Ui(name, ui, false);
            T popup = go.Add<T>();
            popup.anim = Anim(go);
            return popup;
        }

        /// <summary>Birds and a palm that react to the camera shaking, the stability achievements and a performance-checked glow.</summary>
        static void Scenery()
        {
            GameObject birds = Obj("Birds", null, 7f, 4f);
            GameObject flying = Obj("FlyingBirds", birds, 0f, 1f, false);
            // On shake, the flying birds (which start inactive) are activated and the sitting
            // birds are deactivated. GetComponent fetches the component added on the line above so
            // its second field can be set.
            Set(birds.Add<OnShakeChangeActive>(), "_activateOnShake", new[] { flying });
            Set(birds.GetComponent<OnShakeChangeActive>(), "_deactivateOnShake", new[] { Obj("SittingBirds", birds) });
            birds.Add<StabilityAchievement>().type = StabilityAchievements.BirdWatching;

            GameObject palm = Obj("Palm", null, 4f, 3f);
            // The falling coconut starts inactive and the one on the tree starts active, so a
            // shake swaps them. Only the palm sets _onlyActivateOnce.
            Coconut coconut = Obj("Coconut", palm, 0.5f, 1f, false).Add<Coconut>();
            coconut.fallDirection = global::Coconut.FallDir.Right;
            coconut.yCurve = Ease();
            OnShakeChangeActive shake = palm.Add<OnShakeChangeActive>();
            Set(shake, "_activateOnShake", new[] { coconut.gameObject });
            Set(shake, "_deactivateOnShake", new[] { Obj("CoconutOnTree", palm, 0.5f, 1f) });
            Set(shake, "_onlyActivateOnce", true);
            palm.Add<StabilityAchievement>().type = StabilityAchievements.Coconuts;

            Obj("Glow", null, 0f, 2f).Add<MeshRenderer>().gameObject.Add<DeactivateOnPerformance>();
        }

        /// <summary>
        /// Builds a test scene of separate samples: background tracks, a rotator, a slope follower,
        /// and one seven-point Bezier path shared by the debug view, the even-speed follower, the
        /// runner and the line renderer.
        /// </summary>
        static void Demo()
        {
            Obj("Demo").Add<Demo>();
            BgAudioTest tracks = Obj("BgAudioTest").Add<BgAudioTest>();
            tracks.tracks = Many(3, i => Clip("track" + (i + 1), 90f));
            tracks.source = tracks.gameObject.Add<AudioSource>();
            Obj("Rotator").Add<ActRotatorExample>().speed = 45f;

            // The slope prefab is instantiated directly here, unlike Game, which hands its slope
            // prefabs to Map.
            Object.Instantiate(Prefabs.Slope("Slope", 0f));
            Obj("SlopeFollower").Add<slopeTst>();

            GameObject path = Obj("FlyPath");
            BezierSpline fly = path.Add<BezierSpline>();
            // The seven points run from (-8, 0) to (8, 0) and are point-symmetric about the
            // origin. For example, (-6, 4) mirrors (6, -4).
            fly.points = new[]
            {
                new Vector3(-8f, 0f), new Vector3(-6f, 4f), new Vector3(-2f, 4f), new Vector3(0f, 0f),
                new Vector3(2f, -4f), new Vector3(6f, -4f), new Vector3(8f, 0f)
            };
            path.Add<FlyPath>();
            Obj("SplineDebug").Add<BezierDebug>().spline = fly;
            bezTest even = Obj("EvenSpeedFollower").Add<bezTest>();
            even.spline = fly;
            // The runner's Begin is given the path, 3 and a callback that logs one line.
            Obj("Flyer").Add<RunSpline>().Begin(fly, 3f, () => Debug.Log("Flyer reached the end of the path"));
            BezierRenderer line = Obj("PathLine").Add<BezierRenderer>();
            line.spline = fly;
            line.renderer = line.gameObject.Add<LineRenderer>();
            // A separate four-point curve from (1, 0) to (4, 0), not part of the path.
            Obj("Curve").Add<BezierCurve>().points = new[] { new Vector3(1f, 0f), new Vector3(2f, 1f), new Vector3(3f, 1f), new Vector3(4f, 0f) };
        }
    }
}
