// The rules the jobs rest on, tested on the game's own classes in this process (they share its statics, so
// each test sets what it reads).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using GooglePlayGames;
using LANTAVAN.Serializer;
using LANTAVAN.Server;
using LANTAVAN.Server.Local;
using UnityEngine;
using Xunit;

public class RuleTests
{
    /// <summary>
    /// One data folder is made when the class is first used and shared by every test here, since
    /// each Player call points PERSISTENT_DATA_PATH at it.
    /// </summary>
    static readonly string Data = Harness.NewDataFolder();

    /// <summary>
    /// Builds a fresh User that owns hammer 0, has ads on and empty time and quest maps, applies
    /// the test's change and installs it as the shared UserAssistant.LocalUser. The last call wins,
    /// so a test that builds two users leaves the second one as LocalUser.
    /// </summary>
    static User Player(Action<User> change = null)
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Data);
        // Play Games is initialized and activated only while no social platform is active, so
        // repeated Player calls in the process leave the first activation in place.
        if (Social.Active == null)
        {
            PlayGamesPlatform.InitializeInstance(new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder().EnableSavedGames().Build());
            PlayGamesPlatform.Activate();
        }
        var user = new User
        {
            hammersOwned = new List<ObscuredInt> { 0 }, showAds = true,
            savedTimes = new Dictionary<string, DateTime>(), questIndices = new Dictionary<string, int>()
        };
        // The change runs before the user is installed, so anything reading LocalUser sees the
        // changed values.
        change?.Invoke(user);
        UserAssistant.LocalUser = user;
        return user;
    }

    /// <summary>
    /// Replaces FileIO's private static serializer and file backends through reflection, so the
    /// field names here must match FileIO's. Tests that call this put nulls back afterwards so
    /// their choice does not carry into other tests.
    /// </summary>
    static void UseInFileIO(ISerialize serializer, IFile file)
    {
        typeof(FileIO).GetField("_serializerInterface", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, serializer);
        typeof(FileIO).GetField("_fileInterface", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, file);
    }

    /// <summary>
    /// Yields six cases: each of the three serializer wrappers once plain and once with secure set.
    /// </summary>
    public static IEnumerable<object[]> Serializers()
    {
        foreach (bool secure in new[] { false, true })
        {
            yield return new object[] { new FastPackWrapper(), secure };
            yield return new object[] { new FastJsonWrapper(), secure };
            yield return new object[] { new JsonDotNetWrapper(), secure };
        }
    }

    [Theory]
    [MemberData(nameof(Serializers))]
    public void ASavedPlayerReadsBackThroughEachSerializerAndFileWrapper(ISerialize serializer, bool secure)
    {
        // Besides the defaults, the player gets a second hammer, a UTC gift time and a quest
        // index, so lists, dictionaries and DateTime all make the round trip.
        User user = Player(u =>
        {
            u.currency = 1234;
            u.hammersOwned.Add(7);
            u.savedTimes["NextGift"] = new DateTime(2026, 12, 18, 10, 0, 0, DateTimeKind.Utc);
            u.questIndices["ScoreQuest"] = 2;
        });
        try
        {
            UseInFileIO(serializer, new SystemIoWrapper());
            // A new folder for each case keeps files written by one serializer from being read
            // back under another.
            string folder = Harness.NewDataFolder();
            FileIO.WriteToDisk(FileIO.SerializeToBytes(user, secure), "player", folder);
            User bytes = FileIO.Deserialize<User>(FileIO.ReadFromDisk<byte[]>("player", folder), secure);
            FileIO.WriteToDisk(FileIO.SerializeToString(user, secure), "player.txt", folder);
            User text = FileIO.Deserialize<User>(FileIO.ReadFromDisk<string>("player.txt", folder), secure);
            // The PlayerPrefs writes pass no folder and use the key alone, unlike the two disk
            // writes above.
            UseInFileIO(serializer, new PlayerPrefsWrapper());
            FileIO.WriteToDisk(FileIO.SerializeToString(user, secure), "player");
            User prefs = FileIO.Deserialize<User>(FileIO.ReadFromDisk<string>("player"), secure);
            FileIO.WriteToDisk(FileIO.SerializeToBytes(user, secure), "playerBytes");
            User prefBytes = FileIO.Deserialize<User>(FileIO.ReadFromDisk<byte[]>("playerBytes"), secure);

            foreach (User back in new[] { bytes, text, prefs, prefBytes })
            {
                Assert.Equal(1234, (int)back.currency);
                Assert.Equal(new[] { 0, 7 }, back.hammersOwned.Select(h => (int)h));
                // The read-back time is converted to UTC before comparing, so the check holds
                // whatever DateTimeKind the serializer hands back.
                Assert.Equal(user.savedTimes["NextGift"], back.savedTimes["NextGift"].ToUniversalTime());
                Assert.Equal(2, back.questIndices["ScoreQuest"]);
            }
            // A plain text save still shows the field name "currency" and a secure one does not,
            // so the flag must equal "currency" being absent.
            Assert.Equal(secure, !File.ReadAllText(Path.Combine(folder, "player.txt")).Contains("currency"));
        }
        finally
        {
            // Runs even when an assertion fails, so the wrappers picked for this case never stay
            // installed in FileIO.
            UseInFileIO(null, null);
        }
    }

    [Fact]
    public void TheMockAndICloudSaveServersKeepWhatTheySave()
    {
        Player();
        var saved = new byte[] { 1, 2, 3 };
        var mock = new MockSaveWrapper();
        ServerResult result = null;
        // The mock calls back before Save returns, so result is already set on the next line.
        mock.Save("mockSave", saved, r => result = r);
        Assert.True(result.isSuccessful);
        Assert.Equal(saved, mock.Load("mockSave").payload);
        Assert.False(mock.Load("missing").isSuccessful);

        var cloud = new IosSaveWrapper();
        bool ready = false;
        ServerResult<byte[]> loaded = null, missing = null;
        // The iOS wrapper reports readiness only after the engine steps, so two Engine.Step calls
        // come before checking ready and Authenticated.
        cloud.Init(() => ready = true);
        Engine.Step();
        Engine.Step();
        Assert.True(ready && cloud.Authenticated());
        // This Player call also replaces LocalUser with a player holding 42 coins, and the save is
        // written with secure set, so it must be read back with secure set too.
        cloud.Save("cloudSave", FileIO.SerializeToBytes(Player(u => u.currency = 42), true), r => result = r);
        cloud.Load("cloudSave", r => loaded = r);
        Engine.Step();
        Engine.Step();
        Assert.Equal(42, (int)FileIO.Deserialize<User>(loaded.payload, true).currency);
        // A second load of the same key must return the same payload as the first.
        cloud.Load("cloudSave", r => loaded = r);
        Engine.Step();
        Engine.Step();
        Assert.Equal(42, (int)FileIO.Deserialize<User>(loaded.payload, true).currency);
        // A load of a key that was never saved must come back unsuccessful, not empty.
        cloud.Load("nothing", r => missing = r);
        Engine.Step();
        Engine.Step();
        Assert.False(missing.isSuccessful);
    }

    [Fact]
    public void TheCloudSaveAnswersWhenItCannotOpenTheSave()
    {
        Player();
        var cloud = new GooglePlaySaveWrapper();
        ServerResult saved = null;
        ServerResult<byte[]> loaded = null;
        // No Engine.Step is run, yet both callbacks must already have fired with a failure when
        // the save cannot be opened.
        cloud.Save("serverUserData", new byte[] { 1 }, r => saved = r);
        cloud.Load("serverUserData", r => loaded = r);
        Assert.False(saved.isSuccessful);
        Assert.False(loaded.isSuccessful);
    }

    [Fact]
    public void MergeKeepsTheBestOfBothPlayers()
    {
        // Local is built first, then cloud replaces it as LocalUser. The merge takes the larger
        // value of each number: highScore 10 over 4, currency 50 over 5, gamesPlayed 9 over 0,
        // bombs 3 over 0. It also takes cloud's showAds false, the union of hammers {0, 2, 5},
        // free gift 3, quest 4 and the later gift time.
        User local = Player(u => { u.highScore = 10; u.currency = 5; u.bombs = 3; u.freeGiftIndex = 1; u.questIndex = 1; u.hammersOwned.Add(2); });
        var later = new DateTime(2030, 1, 1);
        User cloud = Player(u =>
        {
            u.highScore = 4; u.currency = 50; u.gamesPlayed = 9; u.showAds = false; u.freeGiftIndex = 3; u.questIndex = 4;
            u.hammersOwned.Add(5); u.savedTimes["NextGift"] = later;
        });
        local.Merge(cloud);
        Assert.Equal(new[] { 10, 50, 9, 3 }, new[] { local.highScore, local.currency, local.gamesPlayed, local.bombs }.Select(v => (int)v));
        Assert.False(local.showAds);
        Assert.Equal(new[] { 0, 2, 5 }, local.hammersOwned.Select(h => (int)h));
        Assert.Equal(3, (int)local.freeGiftIndex);
        Assert.Equal(4, (int)local.questIndex);
        Assert.Equal(later, local.savedTimes["NextGift"]);

        // With both free-gift indices at zero, the merged quest index stays 0 rather than taking
        // the other player's 6.
        User behind = Player(u => u.freeGiftIndex = 0);
        behind.Merge(Player(u => { u.freeGiftIndex = 0; u.questIndex = 6; }));
        Assert.Equal(0, (int)behind.questIndex);
    }

    [Fact]
    public void CoinsAreDebitedOnlyWhenThePlayerHasEnough()
    {
        // Asking for 501 of 500 coins leaves the balance unchanged and asking for exactly 500
        // takes it to 0. The callback still runs both times, so calls ends at 2.
        Player(u => u.currency = 500);
        int calls = 0;
        UserAssistant.DebitCurrency(501, () => calls++);
        Assert.Equal(500, (int)ScoreKeeper.Coins);
        UserAssistant.DebitCurrency(500, () => calls++);
        Assert.Equal(0, (int)ScoreKeeper.Coins);
        Assert.Equal(2, calls);
    }

    /// <summary>
    /// Sets QuestAssistant's private static index to choose a quest set, then reads CurrentQuest
    /// for it.
    /// </summary>
    static QuestAssistant.Quest QuestOfSet(int set)
    {
        typeof(QuestAssistant).GetField("index", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, set);
        return QuestAssistant.CurrentQuest;
    }

    [Fact]
    public void QuestsCountOnlyTheirOwnKindOnceAcquiredAndClamp()
    {
        Player();
        // Set 5 counts only destroyed carts, and only once the quest is acquired. The report
        // before Aquired is ignored, the light ball and full charge add nothing, and setting 100
        // is clamped to 3, the amount that counts as achieved.
        QuestAssistant.Quest carts = QuestOfSet(5);
        carts.Clear();
        QuestAssistant.ReportCartDestroyed();
        Assert.Equal(0, carts.Completed);
        carts.Aquired = true;
        QuestAssistant.ReportCartDestroyed();
        QuestAssistant.ClearedBall(BallType.Light);
        QuestAssistant.ReportFullCharge();
        Assert.Equal(1, carts.Completed);
        carts.Completed = 100;
        Assert.Equal(3, carts.Completed);
        Assert.True(carts.IsAchieved());

        // Set 3 counts only light balls, so a medium ball leaves it at 0.
        QuestAssistant.Quest light = QuestOfSet(3);
        light.Aquired = true;
        light.Clear();
        QuestAssistant.ClearedBall(BallType.Medium);
        Assert.Equal(0, light.Completed);
        QuestAssistant.ClearedBall(BallType.Light);
        Assert.Equal(1, light.Completed);
        // Moving on records index 1 under "ClearSpecificQuest" and makes a new Quest object
        // current.
        QuestAssistant.SelectNextQuest();
        Assert.Equal(1, UserAssistant.LocalUser.questIndices["ClearSpecificQuest"]);
        Assert.NotSame(light, QuestAssistant.CurrentQuest);

        // While the stored QuestTime is still ahead, CurrentQuest returns null.
        UserAssistant.LocalUser.savedTimes["QuestTime"] = DateTime.UtcNow.AddMinutes(5);
        Assert.Null(QuestAssistant.CurrentQuest);
    }

    [Fact]
    public void RewardsStepThroughTheirTiersAndHoldAtTheLast()
    {
        User user = Player();
        // A fresh player at gift index 0 waits 3 minutes for 550 coins, while index 40 is held at
        // the last tier of 6 hours for 300.
        Assert.Equal((TimeSpan.FromMinutes(3), 550), (Rewards.FreeGiftTimeOut, Rewards.GiftAmount));
        user.freeGiftIndex = 40;
        Assert.Equal((TimeSpan.FromHours(6), 300), (Rewards.FreeGiftTimeOut, Rewards.GiftAmount));
        // Reading QuestTimeOut also moves questIndex, so it is read twelve times in a row. The
        // third read gives zero, the fourth 5 minutes and the twelfth 2 hours, and questIndex ends
        // at 11.
        var quests = Enumerable.Range(0, 12).Select(i => Rewards.QuestTimeOut).ToList();
        Assert.Equal(TimeSpan.Zero, quests[2]);
        Assert.Equal(TimeSpan.FromMinutes(5), quests[3]);
        Assert.Equal(TimeSpan.FromHours(2), quests[11]);
        Assert.Equal(11, (int)user.questIndex);
    }

    [Theory]
    [InlineData(95, "1H 35M")]
    [InlineData(44.6, "44M")]
    [InlineData(0.5, "30S")]
    public void TimesShowInTheirLargestUnit(double minutes, string shown)
    {
        Assert.Equal(shown, Formating.FormatDateTime(TimeSpan.FromMinutes(minutes)));
    }

    [Fact]
    public void AnIncentivisedAdCallsBackOnceWithItsResult()
    {
        Player();
        var results = new List<Ads.AdState>();
        var heard = new List<Ads.AdState>();
        Ads.AdVendor.IncentivisedListener += heard.Add;
        Ads.AdVendor.Init("test");
        // Each show gets 3 seconds of engine time and must call its own callback once with
        // IncentiviedComplete. The separate listener must hear AudioStarting and Hiden along the
        // way.
        Ads.AdVendor.ShowIncentivised(results.Add);
        Engine.Run(3f);
        Ads.AdVendor.ShowIncentivised(results.Add);
        Engine.Run(3f);
        Ads.AdVendor.IncentivisedListener -= heard.Add;
        Assert.Equal(new[] { Ads.AdState.IncentiviedComplete, Ads.AdState.IncentiviedComplete }, results);
        Assert.Contains(Ads.AdState.AudioStarting, heard);
        Assert.Contains(Ads.AdState.Hiden, heard);
    }

    [Fact]
    public void BallsTakeTheLowestFreeDepthSlotOfTheirType()
    {
        MethodInfo claim = typeof(Ball).GetMethod("GetBallDepth", BindingFlags.Instance | BindingFlags.NonPublic);
        FieldInfo depth = typeof(Ball).GetField("_depth", BindingFlags.Instance | BindingFlags.NonPublic);
        var go = new GameObject("Balls");
        // The object is inactive, so Unity does not call the balls' Awake; depth slots are claimed
        // only through the reflected GetBallDepth calls.
        go.SetActive(false);
        Ball[] balls = Enumerable.Range(0, 3).Select(i => go.AddComponent<Ball>()).ToArray();
        foreach (Ball ball in balls)
        {
            ball.type = BallType.Heavy;
            // The claimed slot is stored in _depth, and three heavy balls get 0, 1 and 2.
            depth.SetValue(ball, claim.Invoke(ball, null));
        }
        Assert.Equal(new[] { 0, 1, 2 }, balls.Select(b => (int)depth.GetValue(b)));
        // Destroying the middle ball frees slot 1, so the next claim takes 1 again. With 0, 1 and
        // 2 held, the claim after that gets 3, even though neither result is stored on a ball.
        typeof(Ball).GetMethod("OnDestroy", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(balls[1], null);
        Assert.Equal(1, claim.Invoke(balls[0], null));
        Assert.Equal(3, claim.Invoke(balls[0], null));
    }

    [Fact]
    public void PreviewHammersAreThreeUnownedOnesWithAPopularOneFirst()
    {
        // The player owns hammers 0 and 1, so of the six listed only 2 to 5 can be previewed.
        Player(u => u.hammersOwned.Add(1));
        var go = new GameObject("HammerList");
        go.SetActive(false);
        HammerList list = go.AddComponent<HammerList>();
        list.hammers = Enumerable.Range(0, 6).Select(i =>
        {
            var hammer = new GameObject("Hammer" + i);
            hammer.SetActive(false);
            hammer.AddComponent<Hammer>().productId = "hammer" + i;
            return hammer;
        }).ToArray();
        // Popular hammer 1 is owned, so 4 is the only popular one left and must come first.
        list.popularHammers = new List<int> { 1, 4 };
        go.SetActive(true);
        // The selection is repeated thirty times and must give three distinct unowned hammers on
        // every call.
        for (int i = 0; i < 30; i++)
        {
            List<int> shown = list.SelectPreviewHammers();
            Assert.Equal(4, shown[0]);
            Assert.Equal(3, shown.Distinct().Count());
            Assert.DoesNotContain(0, shown);
            Assert.DoesNotContain(1, shown);
        }
    }
}

/// <summary>Rules that need the game running, through the host.</summary>
public class HostRuleTests
{
    [Fact]
    public void APaidPurchaseAddsTheHammerRemovesAdsLinksTheServiceAndRestores()
    {
        string data = Harness.Returning();
        // A first short run lets the returning player's data settle before the scripted paid
        // session.
        Harness.Play(data, "wait 4\n");
        string output = Harness.Play(data, "wait 4\nclick MainMenu Play\nwait 45\nclick EndScreen Store\nwait 4\npress 1400 500\nrelease 1150 500\nwait 2\n" +
            "click HammerSelect Buy\nwait 2\nclick HammerStore Play\nwait 2\nshow\nclick GameServicePopup Link\nwait 5\nshow\n" +
            "click InGameUI Pause\nwait 1\nclick Pause Settings\nwait 1\nshow Options\nclick Options RestorePurchases\n", null, Harness.Paid);
        Assert.Contains("Billing: purchased hammer.mallet", output);
        Assert.Contains("GameAnalytics: business USD 299 NonConsumable hammer.mallet cart Store", output);
        Assert.Contains("Popups: GameServicePopup", output);
        Assert.Contains("Google Play Games: player signed in", output);
        Assert.Contains("ServerAssistant - Restore()", output);
        Assert.Contains("State: InGame", output);
        Assert.Contains("  RemoveAds  position (0.00, 0.00, 0.00)  rotation (0.00, 0.00, 0.00)  active False", output);
        Assert.Contains("Trying to restorehammer.mallet", output);
        // The save on disk must own hammer 1 and have ads turned off.
        LANTAVAN.Server.Local.User saved = Harness.SavedUser(data);
        Assert.Contains((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)1, saved.hammersOwned);
        Assert.False(saved.showAds);
    }

    [Fact]
    public void EscapeCountsOnceASecond()
    {
        // Escapes is lazy, so its steps are taken one at a time as the host asks for them. The
        // popup lines seen must alternate between QuitPopup and none.
        string output = Harness.Play(Harness.Returning(), seen => Escapes());
        Assert.Equal(new[] { "QuitPopup", "none", "QuitPopup", "none" },
            System.Text.RegularExpressions.Regex.Matches(output, "Popups: (\\w+)").Select(m => m.Groups[1].Value));
    }

    static IEnumerable<string> Escapes()
    {
        yield return "wait 4";
        yield return "key A";
        yield return "show";
        yield return "key Escape";
        yield return "wait 1";
        yield return "show";
        yield return "key A";
        yield return "key Escape";
        yield return "show";
        // Sleeps in real time between yields, so more than a second passes before the last Escape.
        System.Threading.Thread.Sleep(1100);
        yield return "key Escape";
        yield return "wait 1";
        yield return "show";
    }

    [Fact]
    public void EndScreenSlidesFillAtMostThreeRowsByPriority()
    {
        // A returning player with 600 coins and nine games plays one round, then presses Space
        // twelve times on the end screen.
        string output = Harness.Play(Harness.Returning(user => { user.currency = 600; user.gamesPlayed = 9; }),
            "wait 4\nclick MainMenu Play\nwait 45\n" + string.Concat(Enumerable.Repeat("key Space\n", 12)));
        // Splitting the output from GameOver on each Space press gives 13 batches. Every batch
        // must hold the prize and free gift slides, never the offer or hammer preview, and two or
        // three slides in all.
        string[] batches = output.Substring(output.IndexOf("Entering state: GameOver")).Split("> key Space");
        Assert.Equal(13, batches.Length);
        foreach (string batch in batches)
        {
            // The pattern matches the log's "ovelray" spelling exactly as it stands.
            var slides = System.Text.RegularExpressions.Regex.Matches(batch, @"ovelray: (\w+)").Select(m => m.Groups[1].Value).ToList();
            Assert.Contains("PrizeWonSlide", slides);
            Assert.Contains("FreeGiftSlide", slides);
            Assert.DoesNotContain("OfferSlide", slides);
            Assert.DoesNotContain("HammerPreviewSlide", slides);
            Assert.InRange(slides.Count, 2, 3);
        }
    }
}
