// One test a job, each through the host's scenes as the game runs from its start.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using CodeStage.AntiCheat.ObscuredTypes;
using GooglePlayGames;
using Xunit;

/// <summary>
/// Each test runs the game through Harness.Play, which gives every run fresh statics in its own
/// load context, so state passes between runs only through the data folder or an object a setup
/// callback hands to both runs; tests run one at a time because Play sets a process-wide
/// environment variable and replaces Console.Out.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Each command string ends in a newline so it can be joined in front of more commands; tests
    /// put this first to let the start-up scenes finish before clicking the main menu.
    /// </summary>
    const string ToMenu = "wait 4\n";
    /// <summary>
    /// Starts a game and gives no input for 45 seconds; tests that follow it with end-screen clicks
    /// count on the game being over by then.
    /// </summary>
    const string LoseAGame = "click MainMenu Play\nwait 45\n";
    /// <summary>
    /// Unlike the constants above it has no trailing newline, as it is split into lines and joined
    /// with Concat rather than by string addition.
    /// </summary>
    const string Tutorial = "wait 4\nclick MainMenu Play\nwait 4.2\npress\nwait 1.15\nrelease";

    /// <summary>
    /// Escaping makes brackets and dots in names such as Cart(Clone) match literally; the count is
    /// of non-overlapping matches.
    /// </summary>
    static int Count(string text, string part) { return Regex.Matches(text, Regex.Escape(part)).Count; }

    [Fact]
    public void StartCreatesThePlayerThenFindsItAgain()
    {
        // A fresh empty folder, so this first run must create the player and write localUserData
        // there.
        string data = Harness.NewDataFolder();
        string first = Harness.Play(data, ToMenu + "show\n");
        Assert.Contains("ServerAssistant - CreateUser()", first);
        Assert.Contains("Scene: Game  State: Home", first);
        Assert.Contains("Bombs: 10  Slow-mo: 10", first);
        Assert.True(File.Exists(Path.Combine(data, "localUserData")));

        // Same folder but a new run with fresh statics, so the player can only be found through
        // the file the first run wrote.
        string second = Harness.Play(data, ToMenu + "show\n");
        Assert.Contains("ServerAssistant - Load()", second);
        Assert.DoesNotContain("CreateUser", second);
        Assert.Contains("State: Home", second);
    }

    [Fact]
    public void SigningInMergesTheCloudSave()
    {
        var cloud = new Dictionary<string, byte[]>();
        // Setting the static SavedGames field of each run's own copy to this one dictionary lets
        // the second run read what the first committed, though each run's other statics are new.
        System.Action<System.Func<string, System.Type>> sameCloud = types => types("GooglePlayGames.PlayGamesPlatform").GetField("SavedGames").SetValue(null, cloud);
        // The first player has 70 coins, a best of 12 and hammer 5 besides the default hammer 0,
        // so each can be seen after the merge.
        string played = Harness.Returning(user =>
        {
            user.currency = 70;
            user.highScore = 12;
            user.hammersOwned.Add(5);
        });
        Assert.Contains("saved game serverUserData committed", Harness.Play(played, ToMenu, null, sameCloud));

        string later = Harness.Returning();
        // Written by the test's own PlayerPrefs into the later folder's PlayerPrefs.json, since
        // Returning pointed PERSISTENT_DATA_PATH there; the run's fresh copy reads that file, so
        // the game starts signed out.
        UnityEngine.PlayerPrefs.SetInt("GameServiceAuthenticated", 0);
        string output = Harness.Play(later, ToMenu + "show\nclick MainMenu ViewAchievemnts\nwait 8\nshow\n", null, sameCloud);
        Assert.Contains("Text CoinIndicator/Coins: 0", output);
        // IndexOf finds the first sign-in, so the merge must come after it; if the sign-in is
        // never printed, Substring gets -1 and throws, failing the test.
        Assert.Contains("ServerAssistant - Merge()", output.Substring(output.IndexOf("player signed in")));
        Assert.Contains("Coins: 70", output);
        Assert.Contains("Text CoinIndicator/Coins: 70", output);
        Assert.Contains("Highscore: 12", output);
        // Read back from the later folder's file, so the merged hammer was saved and not only
        // shown.
        Assert.Contains((ObscuredInt)5, Harness.SavedUser(later).hammersOwned);
    }

    [Fact]
    public void MainMenuOpensItsScreensAndQuits()
    {
        string output = Harness.Play(Harness.Returning(), ToMenu +
            "click MainMenu ViewAchievemnts\nclick MainMenu ViewLeaderboards\n" +
            "click MainMenu Options\nwait 1\nshow\nclick Options Back\nwait 1\n" +
            "click MainMenu HammerStore\nwait 3\nshow\nclick HammerStore Exit\nwait 3\n" +
            "key A\nwait 1\nshow\nkey Escape\nwait 1\nkey B\nwait 1\nshow\nclick QuitPopup Quit\nshow\n");
        Assert.Contains("Google Play Games: achievements screen", output);
        Assert.Contains("Google Play Games: leaderboard screen", output);
        Assert.Contains("State: Options", output);
        Assert.Contains("State: Store", output);
        // The start and the returns from Options and from the store each enter Home, making three.
        Assert.Equal(3, Count(output, "Entering state: Home"));
        Assert.Equal(2, Count(output, "Popups: QuitPopup"));
        // Nothing may be printed after the quit message, not even by the last show command.
        Assert.EndsWith("Application.Quit", output.Trim());
    }

    [Fact]
    public void TheMapScrollsThenCentresForPlay()
    {
        // Each show names a hill in one of three worlds; only the world the run loaded is expected
        // to answer with a Hill0 line.
        string shows = "show World1/Hill0\nshow World2/Hill0\nshow World3/Hill0\n";
        string output = Harness.Play(Harness.Returning(), ToMenu + shows + "wait 1\n" + shows +
            "click MainMenu Play\nwait 3\n" + shows + "wait 1\n" + shows + "show Hammer\nshow Castle\n");
        // The world picked at load, such as World2, must match the hill slope loaded with it, as
        // in HillSlope1-World2.
        string world = Regex.Match(output, @"Loading (World\d)").Groups[1].Value;
        Assert.Matches(@"Loading HillSlope\d-" + world, output);
        // Multiline with ^ takes only lines that begin with Hill0, and the group is the x
        // coordinate; the four hold two readings before Play and two after, in that order.
        var hill = Regex.Matches(output, @"^Hill0  position \(([-\d.]+),", RegexOptions.Multiline).Select(m => m.Groups[1].Value).ToList();
        Assert.Equal(4, hill.Count);
        // Before Play the map still moves between readings one second apart; after Play it has
        // settled, so the last two match.
        Assert.NotEqual(hill[0], hill[1]);
        Assert.Equal(hill[2], hill[3]);
        Assert.Matches(@"Top\d  position", output);
        Assert.Contains("Hammer  position (-3.50, -0.90, 0.00)", output);
        Assert.Contains("Castle  position (-9.50, -3.00, 0.00)", output);
    }

    [Fact]
    public void HitBallsScoreAndLostLivesEndTheGameOnANewBest()
    {
        // Filled by the setup callback with the run's type lookup, so the run's TimeKeeper can be
        // read after Play returns.
        System.Func<string, System.Type> game = null;
        // Enumerated lazily: each TakeWhile check calls seen() only when the host asks for the
        // next line, so it sees output up to the previous command; at most 200 waits of 0.2
        // seconds, 40 seconds of play, ending once the high-score state is entered.
        string output = Harness.Play(Harness.NewDataFolder(), seen => Tutorial.Split('\n')
            .Concat(new[] { "wait 3", "show" })
            .Concat(Enumerable.Range(0, 200).TakeWhile(i => !seen().Contains("Entering state: Highscore")).Select(i => "wait 0.2"))
            .Concat(new[] { "show" }), null, types => game = types);
        Assert.Contains("Score: 1  Lives: 3", output);
        Assert.Contains("state: 2", output);
        Assert.Contains("state: 0", output);
        Assert.Contains("Score: 1  Lives: 0", output);
        // A new player's first score of 1 beats no earlier best, so the high-score screen shows it
        // and the new-best sound plays instead of the game-over one.
        Assert.Contains("Text HighscoreScreen/Best: TOP 1", output);
        Assert.Matches("Sounds: .*NewHighscore", output);
        Assert.DoesNotMatch("Sounds: .*GameOver", output);
        // Assert.Equal compares the boxed float from reflection with 1f; time scale must be back
        // to normal once the game has ended.
        Assert.Equal(1f, game("TimeKeeper").GetProperty("Scale").GetValue(null));
    }

    /// <summary>
    /// Counting both end states lets a caller notice a game ending whichever end screen it reached.
    /// </summary>
    static int Ends(string output) { return Count(output, "Entering state: GameOver") + Count(output, "Entering state: Highscore"); }

    /// <summary>Swings a while (holding 1.5 s charges fully), then lets the balls end the game; stops early once stop holds.</summary>
    static IEnumerable<string> SwingThenLose(System.Func<string> seen, int swings, double hold = 0.6, System.Func<string, bool> stop = null)
    {
        int ends = Ends(seen());
        System.Func<bool> going = () => Ends(seen()) == ends && (stop == null || !stop(seen()));
        for (int i = 0; i < swings && going(); i++)
        {
            yield return "press";
            // Invariant culture keeps the decimal point, so a comma locale still sends wait 1.5
            // and not wait 1,5.
            yield return "wait " + hold.ToString(System.Globalization.CultureInfo.InvariantCulture);
            yield return "release";
            yield return hold > 1 ? "wait 1.3" : "wait 0.5";
        }
        for (int i = 0; i < 120 && going(); i++) yield return "wait 1";
    }

    [Fact]
    public void TheCoinCartIsSmashedForCoins()
    {
        string output = Harness.Play(Harness.Returning(), seen => CartGames(seen));
        // This line comes from show Cart after the first reset: the clone exists but is inactive
        // at the origin.
        Assert.Contains("Cart(Clone)  position (0.00, 0.00, 0.00)  rotation (0.00, 0.00, 0.00)  active False", output);
        Assert.Contains("achievement ACHIEVEMENT_ID_OKAY at 100%", output);
        // Two spaces on each side keep this to whole tens from 10 to 90.
        Assert.Matches("  Coins: [1-9]0  ", output);
        Assert.Contains("Left  position", output);
        // Only text after the last echoed show Coins/Left is checked, so the coin particles must
        // have emitted by then.
        Assert.DoesNotContain("ParticleSystem(0 emitted)", output.Substring(output.LastIndexOf("> show Coins/Left")));
    }

    /// <summary>
    /// Whichever end state was entered last picks the screen to click; if neither was printed both
    /// indices are -1 and EndScreen is chosen.
    /// </summary>
    static string EndScreenOf(string seen) { return seen.LastIndexOf("state: Highscore") > seen.LastIndexOf("state: GameOver") ? "click HighscoreScreen" : "click EndScreen"; }

    /// <summary>Loses a game, plays again (no cart comes at once), then plays games with full swings until a flung cart is smashed.</summary>
    static IEnumerable<string> CartGames(System.Func<string> seen)
    {
        // The first game is lost without swinging, and the reset then show Cart check that no cart
        // is in play at once.
        foreach (string line in (ToMenu + LoseAGame + "click EndScreen Reset\nwait 4\nshow Cart").Split('\n')) yield return line;
        const string smashed = "ACHIEVEMENT_ID_OKAY";
        // At most six games, ended early once the smash achievement has been reported.
        for (int game = 0; game < 6 && !seen().Contains(smashed); game++)
        {
            // stop ends swinging mid-game once the achievement appears, so no reset is sent after
            // a smash.
            foreach (string line in SwingThenLose(seen, 40, 1.5, s => s.Contains(smashed))) yield return line;
            if (!seen().Contains(smashed))
            {
                yield return EndScreenOf(seen()) + " Reset";
                yield return "wait 4";
            }
        }
        // The closing show lines let the coin total and the coin object be read after the smash.
        yield return "wait 3";
        yield return "show";
        yield return "show Coins/Left";
    }

    [Fact]
    public void TheFirstPlayTeachesWithTimeHeldUntilThePlayerActs()
    {
        string output = Harness.Play(Harness.NewDataFolder(), ToMenu +
            "click MainMenu Play\nwait 6\nshow MediumBall\nwait 2\nshow MediumBall\nshow TutorialHand\n" +
            "press\nwait 1.2\nshow TutorialHand\nrelease\nwait 3\nshow\n");
        var ball = Regex.Matches(output, @"MediumBall\(Clone\)  position (\S+ \S+)").Select(m => m.Groups[1].Value).ToList();
        // Two readings two seconds apart must match, as time stays held until the player presses.
        Assert.Equal(ball[0], ball[1]);
        Assert.Contains("TutorialHand(Clone)  position", output);
        Assert.Contains("Animator(Release)", output);
        Assert.Contains("Progression:Tutorial:Completed Tutorial", output);
        Assert.Contains("Score: 1", output);

        // A second run pauses and resumes during the tutorial; showing the doubled clone name
        // checks that no second hand was spawned.
        string paused = Harness.Play(Harness.NewDataFolder(), ToMenu +
            "click MainMenu Play\nwait 3\nclick InGameUI Pause\nwait 1\nclick Pause Play\nwait 2\nshow TutorialHand(Clone)(Clone)\n");
        Assert.Contains("No object TutorialHand(Clone)(Clone)", paused);
        Assert.DoesNotContain("Tutorial Plays", paused);
    }

    [Fact]
    public void PauseResumesGoesHomeAndToSettings()
    {
        // Filled by setup so the run's TimeKeeper can be read after Play returns.
        System.Func<string, System.Type> game = null;
        string output = Harness.Play(Harness.Returning(), ToMenu + "click MainMenu Play\nwait 3\n" +
            "click InGameUI Pause\nwait 1\nshow\nclick Pause Play\nwait 2\nshow\n" +
            "pause\nwait 1\nshow\nclick Pause Settings\nwait 1\nshow\nclick Options Back\nwait 1\nshow\n" +
            "click Pause Home\nwait 3\nshow\nclick MainMenu Play\nwait 3\nclick PausePopup Enter\nwait 1\nkey Escape\nwait 1\n", null, types => game = types);
        Assert.Equal(3, Count(output, "Entering state: Pause"));
        Assert.Contains("Text Pause/Top: TOP 0", output);
        Assert.Contains("Entering state: Options", output);
        Assert.Equal(3, Count(output, "Entering state: InGame"));
        // LastIndexOf finds the last show, which follows Pause Home, so the output just before it
        // must end by entering Home.
        Assert.EndsWith("Entering state: Home", output.Substring(0, output.LastIndexOf("> show")).Trim());
        // After the last Play, the pause popup and Escape, time must not be left paused.
        Assert.Equal(false, game("TimeKeeper").GetProperty("Paused").GetValue(null));
    }

    [Fact]
    public void GameOverShowsScoresSlidesAndItsButtons()
    {
        // A best of 5 shows as TOP 5 on the end screen, and one earlier game is expected to bring
        // the quest slide, printed under the name ovelray as the game writes it.
        string output = Harness.Play(Harness.Returning(user => { user.highScore = 5; user.gamesPlayed = 1; }), ToMenu + LoseAGame + "show\n" +
            "click EndScreen ViewLeaderboards\nclick EndScreen ViewAchievements\n" +
            "click EndScreen Settings\nwait 1\nclick Options Back\nwait 1\n" +
            "click EndScreen Store\nwait 4\nclick HammerStore Exit\nwait 3\nshow\nclick EndScreen Reset\nwait 4\nshow\n");
        Assert.Contains("Entering state: GameOver", output);
        Assert.Contains("Text EndScreen/Best: TOP 5", output);
        Assert.Contains("ovelray: QuestSlide", output);
        Assert.Contains("Opened Leaderboards:From Level End", output);
        Assert.Contains("Opened Achievements:From Level End", output);
        Assert.Contains("Entering state: Options", output);
        Assert.Contains("Entering state: Store", output);
        // Losing and the returns from Options and from the store each enter GameOver, making
        // three.
        Assert.Equal(3, Count(output, "Entering state: GameOver"));
        Assert.Contains("Started Game:From Level End", output);
        // RightToLeft takes the last scene-and-state line, which follows the reset and must show
        // InGame.
        Assert.EndsWith("State: InGame", Regex.Match(output, @"Scene: Game  State: \w+", RegexOptions.RightToLeft).Value);
    }

    /// <summary>
    /// A moment offset from now in UTC; negative minutes give a time already past, as in
    /// Minutes(-10).
    /// </summary>
    static System.DateTime Minutes(double minutes) { return System.DateTime.UtcNow.AddMinutes(minutes); }

    [Fact]
    public void APrizeCrateIsBrokenForAHammerThatIsEquipped()
    {
        // Enough coins and two earlier games are expected to put the prize-won slide on the end
        // screen.
        string data = Harness.Returning(user => { user.currency = 600; user.gamesPlayed = 2; });
        // Four clicks on one crate break it; press and release then equip the won hammer.
        string output = Harness.Play(data, ToMenu + LoseAGame + "click PrizeWonSlide Collect\nwait 1\nshow\n" +
            "click Crate2 OnMouseDown\nwait 1\nclick Crate2 OnMouseDown\nclick Crate2 OnMouseDown\nclick Crate2 OnMouseDown\nwait 1\nshow\n" +
            "press\nrelease\nwait 2\nshow Hammer\n");
        Assert.Contains("Coins: 100", output);
        Assert.Contains("Text PrizeScreen/Tap: CHOOSE A PRIZE", output);
        Assert.Contains("Text PrizeScreen/Tap: TAP TO EQUIP", output);
        // The won hammer's id after hammer., such as gavel, is capitalised to Gavel to build the
        // object and sound names checked next.
        string won = Regex.Match(output, @"Gift Reward:Hammer:Hammer hammer\.(\w+)").Groups[1].Value;
        string name = char.ToUpper(won[0]) + won.Substring(1);
        Assert.Contains("  " + name + "Hammer(Clone)", output);
        Assert.Matches("Sounds: .*flourish" + name + ".*hit" + name, output);
        // Default hammer 0 plus the won one gives two saved hammers.
        Assert.Equal(2, Harness.SavedUser(data).hammersOwned.Count);
    }

    [Fact]
    public void TheGiftWaitingOnReturnIsCollectedAndARemindersOfferFollows()
    {
        // NextGift ten minutes in the past means a gift is due on this start.
        string data = Harness.Returning(user => { user.freeGiftIndex = 1; user.savedTimes["NextGift"] = Minutes(-10); });
        string output = Harness.Play(data, ToMenu + "show\nclick FreeGiftPopup Collect\nwait 1\nclick Present OnMouseDown\nwait 3\nkey Space\nwait 2\nshow\n" +
            "press\nrelease\nwait 1\nshow\nclick RemindersPopup Yes\nwait 2\nshow\n" + LoseAGame + "show\n");
        Assert.Contains("Popups: FreeGiftPopup", output);
        Assert.Contains("Coins: 500", output);
        // 500 must appear but 515 must not, so no further 15 coins are added.
        Assert.DoesNotContain("Coins: 515", output);
        Assert.Contains("Popups: RemindersPopup", output);
        Assert.Contains("Notification scheduled in 35", output);
        // Once the reminders popup is answered, the game must go back to Home.
        Assert.Contains("Entering state: Home", output.Substring(output.IndexOf("Reminders:PopupShown")));
        // The next-gift countdown must read 5M or 6M.
        Assert.Matches(@"Text NotAvailable/NextGiftIn: [56]M", output);
    }

    [Fact]
    public void TheQuestShownOnTheSlideIsDoneInTheNextGamesAndCollectedForCoins()
    {
        // The quest set is drawn at random; the test takes the first, the charge quest, which full swings complete.
        string output = Harness.Play(Harness.Returning(user => user.gamesPlayed = 1), QuestGames, null,
            types => types("QuestAssistant").GetField("index", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0));
        // The first quest line from the slide, trimmed, is the objective the in-game text must
        // repeat.
        string quest = Regex.Match(output, @"Text MultiLine/QuestLine1: (.+)").Groups[1].Value.Trim();
        Assert.StartsWith("0/10", quest);
        Assert.Contains("Text Quest/Objective: " + quest, output);
        Assert.Contains("Text MultiLine/QuestLine1: 10/10", output);
        Assert.Contains("Gift Reward:Coins: 50", output);
        Assert.Contains("Coins: 50", output);
    }

    static IEnumerable<string> QuestGames(System.Func<string> seen)
    {
        foreach (string line in (ToMenu + LoseAGame + "show\nclick EndScreen Reset\nwait 4\nshow").Split('\n')) yield return line;
        // At most four games, stopping once a shown quest line reaches 10/10; no reset is sent
        // then, so the slide stays to be collected.
        for (int game = 0; game < 4 && !seen().Contains("QuestLine1: 10/10"); game++)
        {
            foreach (string line in SwingThenLose(seen, 30, 1.5)) yield return line;
            yield return "wait 1";
            yield return "show";
            if (!seen().Contains("QuestLine1: 10/10")) yield return EndScreenOf(seen()) + " Reset";
            yield return "wait 4";
        }
        // Collecting opens a present that is clicked for the 50-coin reward.
        foreach (string line in "click QuestSlide Collect\nwait 1\nclick Present OnMouseDown\nwait 3\nshow".Split('\n')) yield return line;
    }

    [Fact]
    public void AnAdWatchedToTheEndEarnsCoins()
    {
        // Three earlier games are expected to deal the earn-coins slide after this game.
        string output = Harness.Play(Harness.Returning(user => user.gamesPlayed = 3), ToMenu + LoseAGame +
            "click EarnCoinsSlide EarnCoins\nwait 3\nclick Present OnMouseDown\nwait 3\nshow\n");
        Assert.Contains("Heyzap: incentivized incentivized_result_complete", output);
        Assert.Contains("Gift Reward:Coins: 100", output);
        Assert.Contains("Coins: 100", output);
    }

    [Fact]
    public void APreviewedHammerIsPlayedWith()
    {
        // With four earlier games the hammer-preview slide comes up; Preview 0 plays the offered
        // hammer.
        string output = Harness.Play(Harness.Returning(user => user.gamesPlayed = 4), ToMenu + LoseAGame +
            "click HammerPreviewSlide Preview 0\nwait 4\nshow Hammer\n");
        Assert.Contains("Selected : hammer.gavel", output);
        Assert.Contains("Entering state: InGame", output.Substring(output.IndexOf("Selected")));
        Assert.Contains("  GavelHammer(Clone)", output);
    }

    [Fact]
    public void TheOfferedHammerCannotBeBoughtUnpaid()
    {
        string output = Harness.Play(Harness.Returning(user => user.gamesPlayed = 4), ToMenu + LoseAGame +
            "click HammerPreviewSlide Preview 0\nwait 4\nwait 45\nshow\nclick OfferSlide Buy\nwait 1\nshow\n");
        Assert.Contains("Text OfferSlide/Bonus: 1500", output);
        Assert.Contains("Text OfferSlide/Price: $1.99", output);
        // No setup sets Unibiller.Paid, so the purchase is refused.
        Assert.Contains("Billing: purchase of hammer.gavel failed (unpaid)", output);
        Assert.Contains("Purchasing:Loan:Purchase Fail", output);
        Assert.Contains("Purchasing:Fails:Purchase Fail - Biller Initialised", output);
    }

    [Fact]
    public void ARatingOfferFollowsAWonHammerAndTheRemoveAdsSlideReports()
    {
        // Hammers 1 to 3 are owned besides 0, and coins and games bring a prize crate; a rating
        // slide is expected after the won hammer.
        string output = Harness.Play(Harness.Returning(user => { user.currency = 600; user.gamesPlayed = 2; user.hammersOwned.AddRange(new ObscuredInt[] { 1, 2, 3 }); }),
            RateThenRemoveAds);
        Assert.Contains("ovelray: RateUsSlide", output);
        Assert.Contains("Slides:RateApp:Shown", output);
        Assert.Contains("Application.OpenURL: https://play.google.com/store/apps/details?id=YOUR_APP_ID", output);
        Assert.Contains("Slides:RemoveAds:Clicked", output);
    }

    /// <summary>Rates after a won hammer, then deals the end screen's slides again (its Space key) until the remove-ads slide is dealt.</summary>
    static IEnumerable<string> RateThenRemoveAds(System.Func<string> seen)
    {
        foreach (string line in (ToMenu + LoseAGame + "click PrizeWonSlide Collect\nwait 1\nclick Crate0 OnMouseDown\nwait 1\nclick Crate0 OnMouseDown\n" +
            "click Crate0 OnMouseDown\nclick Crate0 OnMouseDown\nwait 1\npress\nrelease\nwait 2\nclick RateUsSlide Rate").Split('\n')) yield return line;
        // Only output after the last rate click is searched, so an earlier RemoveAdsSlide does not
        // count; up to 150 presses of Space redeal the slides.
        for (int i = 0; i < 150 && !seen().Substring(seen().LastIndexOf("> click RateUsSlide")).Contains("ovelray: RemoveAdsSlide"); i++) yield return "key Space";
        yield return "click RemoveAdsSlide GoToStore";
    }

    [Fact]
    public void TheStoreSwipesPreviewsRefusesUnpaidAndPlaysTheChosenHammer()
    {
        // Hammer 1 is owned so it can be played. A press at x 1400 released at 1150 is a 250-pixel
        // swipe left to the next place, and the reverse swipe goes back.
        string output = Harness.Play(Harness.Returning(user => user.hammersOwned.Add(1)), ToMenu + "click MainMenu HammerStore\nwait 4\nshow\n" +
            "press 1400 500\nrelease 1150 500\nwait 2\nshow\npress\nwait 1.5\nrelease\nwait 0.2\nshow LightBall\n" +
            "press 1400 500\nrelease 1150 500\nwait 2\nshow\nclick HammerSelect Buy\nwait 0.5\nshow\n" +
            "press 1150 500\nrelease 1400 500\nwait 2\nclick HammerStore Play\nwait 3\nshow Hammer\nshow AnchorHammer\n");
        Assert.Contains("Text HammerStore/Place: 1/12", output);
        Assert.Contains("Text HammerStore/Place: 2/12", output);
        Assert.Contains("LightBall(Clone)  position", output);
        Assert.Contains("Text HammerStore/Place: 3/12", output);
        // Place 3 has a price and unpaid buying fails, so the failure popup shows; swiping back to
        // place 2 plays the owned MalletHammer.
        Assert.Contains("Text BuyButton/Price: $3.99", output);
        Assert.Contains("Popups: PurchaseFailed", output);
        Assert.Contains("Entering state: InGame", output);
        Assert.Contains("  MalletHammer(Clone)", output);
        Assert.Contains("No object AnchorHammer", output);
    }

    [Fact]
    public void OptionsSetVolumesRemindersAndRestore()
    {
        // The next gift is 30 minutes ahead, so turning reminders on has a gift time to schedule.
        string data = Harness.Returning(user => user.savedTimes["NextGift"] = Minutes(30));
        string output = Harness.Play(data, ToMenu + "click MainMenu Options\nwait 1\nclick Options MusicVolume 0.25\nclick Options SoundFxVolume 0\n" +
            "click Options Flourishes 0.5\nclick Options ToggleReminders\nshow\nclick Options ToggleReminders\nclick Options ToggleReminders\n" +
            "click Options RestorePurchases\nclick Options Back\nwait 1\nshow BackgroundAudio\n");
        Assert.Contains("Notification scheduled in 17", output);
        Assert.Contains("Notifications cancelled: 1", output);
        Assert.Contains("Text Reminders/RemindersState: ON", output);
        Assert.Contains("Billing: restored 0 purchases", output);
        Assert.Contains("Buttons:Music Setting: = 0.25", output);
        Assert.Contains("Buttons:SFX Setting: = 0", output);
        Assert.Contains("Buttons:Flourishes Setting: = 0.5", output);
        Assert.Contains("Entering state: Home", output.Substring(output.IndexOf("Restored Purchases")));

        // A new run on the same folder must read back the slider values and reminder state, so
        // they were saved there.
        string again = Harness.Play(data, ToMenu + "click MainMenu Options\nwait 1\nshow Options/Music\nshow Options/Effects\nshow\n");
        Assert.Contains("Slider(0.25)", again);
        Assert.Contains("Slider(0)", again);
        Assert.Contains("Text Reminders/RemindersState: ON", again);
    }

    [Fact]
    public void PowerUpShopsListPricesAndRefuseUnpaid()
    {
        // Each popup lists prices and an unpaid buy fails; the power-up counts stay at 10.
        string output = Harness.Play(Harness.Returning(), ToMenu + "click BombPopup Enter\nshow\nclick BombPopup Buy 1\nclick BombPopup Dismiss\nwait 1\n" +
            "click SlowMoPopup Enter\nshow\nclick SlowMoPopup Buy 2\nkey Escape\nwait 1\nshow\n");
        Assert.Contains("Text BombPopup/Price1: $1.99", output);
        Assert.Contains("Text SlowMoPopup/Price2: $3.99", output);
        Assert.Contains("Billing: purchase of powerup.bombs.15 failed (unpaid)", output);
        Assert.Contains("Purchasing:Slowmo:Purchase Fail", output);
        Assert.Contains("Bombs: 10  Slow-mo: 10", output);
        // RightToLeft finds the last popup listing, which must show none after Escape.
        Assert.EndsWith("Popups: none", Regex.Match(output, "Popups: .*", RegexOptions.RightToLeft).Value.Trim());
    }

    [Fact]
    public void PurchaseResultPopupsCloseByThemselves()
    {
        // One left swipe to place 2 and a buy; the shows 0.5 and 2 seconds later must list the
        // result popup, then none.
        const string buyNext = "click MainMenu HammerStore\nwait 4\npress 1400 500\nrelease 1150 500\nwait 2\nclick HammerSelect Buy\nwait 0.5\nshow\nwait 1.5\nshow\n";
        string unpaid = Harness.Play(Harness.Returning(), ToMenu + buyNext);
        Assert.Contains("Popups: PurchaseFailed", unpaid);
        Assert.EndsWith("Popups: none", Regex.Match(unpaid, "Popups: .*", RegexOptions.RightToLeft).Value.Trim());

        // Harness.Paid is the setup, so this run's billing accepts the purchase.
        string paid = Harness.Play(Harness.Returning(), ToMenu + buyNext, null, Harness.Paid);
        Assert.Contains("Billing: purchased hammer.mallet", paid);
        Assert.Contains("Popups: PurchaseSuccess", paid);
        Assert.EndsWith("Popups: none", Regex.Match(paid, "Popups: .*", RegexOptions.RightToLeft).Value.Trim());
    }

    [Fact]
    public void AnAchievementEarnedSignedOutIsReportedOnceOnSignInAndListed()
    {
        string data = Harness.Returning();
        // Signed out in the folder's preferences, so the achievement is earned before sign-in.
        UnityEngine.PlayerPrefs.SetInt("GameServiceAuthenticated", 0);
        string output = Harness.Play(data, AchievementsAfterAGame);
        // The AllScores value is rewritten as Score: N and must be at least 2.
        Assert.Matches(@"Score: [2-9]|Score: \d\d", Regex.Match(output, @"Gameplay:Score:AllScores = \d+").Value.Replace("Gameplay:Score:AllScores = ", "Score: "));
        // Exactly one report, and it comes after sign-in.
        Assert.Equal(1, Count(output, "Reported progress on achievement ACHIEVEMENT_ID_FIRST_CLEAR"));
        Assert.Contains("Reported progress on achievement ACHIEVEMENT_ID_FIRST_CLEAR", output.Substring(output.IndexOf("player signed in")));
        Assert.Matches(@"achievements screen: .*ACHIEVEMENT_ID_FIRST_CLEAR 100%", output);
    }

    static IEnumerable<string> AchievementsAfterAGame(System.Func<string> seen)
    {
        yield return "wait 4";
        yield return "click MainMenu Play";
        // 20 short swings of 0.6 seconds, then the balls end the game.
        foreach (string line in SwingThenLose(seen, 20)) yield return line;
        yield return "wait 1";
        yield return EndScreenOf(seen()) + " ViewAchievements";
    }

    [Fact]
    public void AnalyticsEventsPrintAndCountersLastAcrossRuns()
    {
        string data = Harness.Returning();
        // Each run starts with fresh statics, yet the game counter goes from 1 to 2 because it is
        // kept in the folder's AnalyticCache-Int file.
        Assert.Contains("GameAnalytics: design General:Game 1 Played", Harness.Play(data, ToMenu + LoseAGame));
        Assert.Contains("GameAnalytics: design General:Game 2 Played", Harness.Play(data, ToMenu + LoseAGame));
        Assert.True(File.Exists(Path.Combine(data, "AnalyticCache-Int")));
    }

    /// <summary>Four games, then the frames just after the interstitial starts and after it ends.</summary>
    static IEnumerable<string> FourGames(System.Func<string> seen)
    {
        yield return "wait 4";
        yield return "click MainMenu Play";
        yield return "wait 45";
        // Three resets after the first game make four games, each given 45 seconds.
        for (int game = 1; game < 4; game++)
        {
            yield return "click EndScreen Reset";
            yield return "wait 45";
        }
        // Up to 30 waits of 0.1 seconds for the interstitial to start, so the first show falls
        // just after it.
        for (int i = 0; i < 30 && !seen().Contains("Heyzap: interstitial show"); i++) yield return "wait 0.1";
        yield return "show";
        yield return "wait 2.5";
        yield return "show";
    }

    [Fact]
    public void AnInterstitialFollowsEveryFourthGameUntilAdsAreRemoved()
    {
        string output = Harness.Play(Harness.Returning(), FourGames);
        Assert.Equal(4, Count(output, "Entering state: GameOver"));
        string during = output.Substring(output.IndexOf("Heyzap: interstitial show"));
        // Between the interstitial's show and hide no music may play; after the hide it must start
        // again.
        Assert.DoesNotContain("Sounds: music", during.Substring(0, during.IndexOf("Heyzap: interstitial hide")));
        Assert.Contains("Sounds: music", during.Substring(during.IndexOf("Heyzap: interstitial hide")));

        string noAds = Harness.Play(Harness.Returning(user => user.showAds = false), FourGames);
        Assert.Equal(4, Count(noAds, "Entering state: GameOver"));
        Assert.DoesNotContain("Heyzap: interstitial show", noAds);
    }

    [Fact]
    public void CrossPromotionShowsOpensItsLinkAndCloses()
    {
        string data = Harness.Returning();
        // The first start on the folder must not show the promotion; the second must.
        Assert.DoesNotContain("CrossPromo:ShownPromo", Harness.Play(data, ToMenu));
        string second = Harness.Play(data, ToMenu + "show CrossPromo\nclick CrossPromo TapPromo\nwait 1.5\nshow CrossPromo\n");
        Assert.Contains("CrossPromo:ShownPromo", second);
        Assert.Contains("CrossPromo  position (0.00, 0.00, 0.00)  rotation (0.00, 0.00, 0.00)  active True", second);
        Assert.Matches(@"Application.OpenURL: https://play.google.com/store/apps/details\?id=com.lanvavia.\w+", second);
        Assert.Contains("CrossPromo  position (0.00, 0.00, 0.00)  rotation (0.00, 0.00, 0.00)  active False", second);
        string later = "";
        // Up to four more starts until one shows the promotion, which is then closed.
        for (int start = 0; start < 4 && !later.Contains("ShownPromo"); start++) later = Harness.Play(data, ToMenu + "click CrossPromo TapClose\n");
        Assert.Contains("CrossPromo:ClosedPromo - ", later);
    }

    [Fact]
    public void TheHouseAdShowsOnThreeOfFourStartsClosesAndLinks()
    {
        string data = Harness.Returning();
        // Six starts on one folder, which alone carries state between them; the expected pattern
        // is off, off, on, on, on, off.
        var shown = Enumerable.Range(0, 6).Select(start => Harness.Play(data, ToMenu + "show FullScreenAd/Ad\n").Contains("Image(HouseAd")).ToList();
        Assert.Equal(new[] { false, false, true, true, true, false }, shown);
        // A seventh start: going to the ad prints its link, and closing turns the image off.
        string output = Harness.Play(data, ToMenu + "click FullScreenAd GoTo\nclick FullScreenAd Close\nshow FullScreenAd/Ad\n");
        Assert.Contains("Application.OpenURL: https://play.google.com/store/apps/details?id=com.lanvavia.", output);
        Assert.Contains("Image(off)", output);
    }

    [Fact]
    public void TheTestScreensDriveTheAdsAndTheMusic()
    {
        // Each Play names a start scene, the ad test scene first and then Demo; gui presses the
        // on-screen button with that label.
        string output = Harness.Play(Harness.NewDataFolder(), "wait 1\ngui Mediation\ngui Interstitial\nwait 3\ngui Banner\ngui VideoInterstitial\nwait 3\n", "HeyzapTest") +
            Harness.Play(Harness.NewDataFolder(), "wait 1\ngui VideoIncentivised\nwait 3\ngui Track2\nshow BgAudioTest\n", "Demo");
        Assert.Contains("Heyzap: mediation test suite shown", output);
        Assert.Contains("Heyzap: interstitial hide", output);
        Assert.Contains("Heyzap: banner shown at the bottom", output);
        Assert.Contains("Heyzap: video hide", output);
        Assert.Contains("Heyzap: incentivized incentivized_result_complete", output);
        Assert.Contains("AudioSource(track2)", output);
    }

    [Fact]
    public void ShakesZoomsAndTheCrateCamera()
    {
        string output = Harness.Play(Harness.Returning(user => { user.currency = 600; user.gamesPlayed = 2; }), ToMenu +
            "show Birds\n" + LoseAGame + "show Birds\nshow Palm\nclick PrizeWonSlide Collect\nwait 1\nshow Cam3D\n" +
            "click Crate1 OnMouseDown\nwait 1\nshow Cam3D\nclick Crate1 OnMouseDown\nclick Crate1 OnMouseDown\nclick Crate1 OnMouseDown\nwait 1\npress\nrelease\nwait 2\n" +
            "show Cam3D\nclick EndScreen Store\nwait 4\nshow MainCamera\n");
        // The birds are expected inactive on the menu and active after the game.
        Assert.Contains("  FlyingBirds  position (7.00, 5.00, 0.00)  rotation (0.00, 0.00, 0.00)  active False", output);
        Assert.Contains("  FlyingBirds  position (7.00, 5.00, 0.00)  rotation (0.00, 0.00, 0.00)  active True", output);
        Assert.Matches(@"  Coconut  position \([\d.]+, -[\d.]+, 0.00\)  rotation \(0.00, 0.00, 0.00\)  active True", output);
        var cam3D = Regex.Matches(output, @"Camera\((on|off), fov ([\d.]+)\)").Select(m => m.Value).ToList();
        // The crate camera reads fov 60 when the prize screen opens, 45 after the first click,
        // then off with fov 60 after the prize.
        Assert.Equal(new[] { "Camera(on, fov 60)", "Camera(on, fov 45)", "Camera(off, fov 60)" }, cam3D);
        Assert.Contains("MainCamera  position (0.00, -0.95, -10.00)", output);
        Assert.Contains("Camera(on, size 5.4)", output);
    }

    [Fact]
    public void TheScenePiecesRun()
    {
        // Two readings half a second apart must differ for the rotator and for the spline
        // follower.
        string demo = Harness.Play(Harness.NewDataFolder(), "wait 0.5\nshow Rotator\nshow SplineDebug\nwait 0.5\nshow Rotator\nshow SplineDebug\nshow PathLine\n", "Demo");
        var rotations = Regex.Matches(demo, @"Rotator  position \S+ \S+ \S+  rotation (\S+ \S+ \S+)").Select(m => m.Groups[1].Value).ToList();
        Assert.NotEqual(rotations[0], rotations[1]);
        var follower = Regex.Matches(demo, @"SplineDebug  position (\S+ \S+ \S+)").Select(m => m.Groups[1].Value).ToList();
        Assert.NotEqual(follower[0], follower[1]);
        Assert.Contains("LineRenderer(80 points)", demo);

        string data = Harness.NewDataFolder();
        // Started from LoadGame, the run must still create the player and reach the Game scene's
        // Home state.
        string loaded = Harness.Play(data, "wait 6\nshow\nshow KeptOnLoad\nshow Glow\nshow Castle/Keep\n", "LoadGame");
        Assert.Contains("ServerAssistant - CreateUser()", loaded);
        Assert.Contains("Scene: Game  State: Home", loaded);
        Assert.Contains("KeptOnLoad  position", loaded);
        Assert.Contains("DeactivateOnPerformance(disabled)", loaded);
    }
}
