/*
 * Drives the game's rules end to end through a test base class. Each test loads the Main scene or
 * builds entities, acts through clicks, keys, frame steps and waits, then checks visible screens,
 * saved player values and the log text gathered in Printed. The helpers at the top build on each
 * other: Between runs Run, two frames and Fall to reach the between-rounds screen. Many tests note
 * Printed.Length before an action and search only the text after it, so lines from earlier steps
 * don't count. Saved values are set through PlayerPrefs or PlayerStatus before Load or Between,
 * where the tests expect them to take effect.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LanteNo;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules the features rest on, each case through the start program's Main scene (LanteNo on its own).</summary>
public class RuleTests : GameTest
{
    // ------------------------------------------------------------ helpers

    static string Ago(double minutes) { return DateTime.Now.AddMinutes(-minutes).ToString("o", CultureInfo.InvariantCulture); }
    /// <summary>
    /// Looks the pet up anew on every access, so after a reload or restart it returns the newly
    /// spawned one; it throws if no JumperController exists.
    /// </summary>
    static GameObject Pet { get { return UnityEngine.Object.FindObjectOfType<JumperController>().gameObject; } }
    static Rigidbody2D Body { get { return Pet.GetComponent<Rigidbody2D>(); } }
    static void Esc() { Key(KeyCode.Escape); }
    static bool Interactable(string name) { return Find(name).GetComponent<Button>().interactable; }
    /// <summary>
    /// Counts occurrences of s in the whole log: splitting yields one more piece than there are
    /// matches, e.g. "a|b|c" split on "|" gives 3 pieces, so 2 matches.
    /// </summary>
    int Count(string s) { return Printed.Split(new[] { s }, StringSplitOptions.None).Length - 1; }
    /// <summary>
    /// Covers everything logged so far, not only the current step.
    /// </summary>
    void NoErrors() { Assert.DoesNotContain("[Error]", Printed); }

    /// <summary>Main scene, a tap on the menu starts a run.</summary>
    void Run() { Load("Main"); Click("Menu Screen"); }

    /// <summary>The pet drops below the view; a second later the between-rounds screen shows.</summary>
    void Fall()
    {
        // The drop is relative to the camera's current height, so it leaves the view however high
        // the run climbed.
        Pet.transform.position = new Vector3(0, Camera.main.transform.position.y - 30, 0);
        // Waits a little longer than the one-second delay, so the check below doesn't race the
        // screen change.
        Seconds(1.3f);
        Assert.True(Shown("Intergame Screen"));
    }

    /// <summary>
    /// Two frames after the tap let the run begin before the pet is dropped.
    /// </summary>
    void Between() { Run(); Engine.Frames(2); Fall(); }

    /// <summary>The scene's platform of that kind ('B' broken, 'O' one jump), in a chunk of its own.</summary>
    static BasePlatform Platform(char kind, float x, float y) { return Scenes.Platform(Scenes.Obj("Test Chunk"), kind, x, y); }

    /// <summary>The scene's ghost, in a chunk of its own.</summary>
    static BaseEnemy Enemy(float x, float y) { return Scenes.Enemy(Scenes.Obj("Test Chunk"), x, y); }

    /// <summary>Runs frames until the condition holds (at most max frames).</summary>
    static void Until(Func<bool> condition, int max = 60)
    {
        // The condition is checked before each frame, so one that already holds costs no frame;
        // the assert fails the test if max frames pass without it.
        for (int i = 0; i < max && !condition(); i++) Engine.Frame();
        Assert.True(condition());
    }

    // ------------------------------------------------------------ back key

    [Theory]
    [InlineData("loading")]
    [InlineData("shop")]
    [InlineData("prize")]
    public void BackKeyFollowsHudOrder(string c)
    {
        // Each case puts a different layer over the HUD and presses back once, checking that only
        // the top layer reacts.
        switch (c)
        {
            case "loading":
                // With a loading popup over the shop, back is ignored: both stay shown.
                Load("Main"); Click("Inventory Button"); PopupManager.Instance.ShowLoadingPopup(); Esc();
                Assert.True(Shown("Loading Popup") && Shown("Inventory Screen"));
                break;
            case "shop":
                // Back from a shop opened between rounds returns to that screen with its play
                // button.
                Between(); Click("Inventory Button"); Assert.True(Shown("Inventory Screen")); Esc();
                Assert.False(Shown("Inventory Screen"));
                Assert.True(Shown("Intergame Screen") && Shown("Play Button"));
                break;
            case "prize":
                // 300 coins are enough for a 200-coin draw; back closes the prize popup and no
                // rate-me popup takes its place.
                PlayerPrefs.SetInt("Coins", 300); Between(); Click("Get Item Button"); Esc();
                Assert.False(Shown("Prize Popup") || Shown("Rate Me Popup"));
                Assert.True(Shown("Play Button"));
                break;
        }
        NoErrors();
    }

    [Fact]
    public void BackDuringADrawLeavesTheBetweenRoundsHudAndTheNextDrawStartsClean()
    {
        // 400 coins cover two draws at 200 each.
        PlayerPrefs.SetInt("Coins", 400);
        Between();
        Click("Get Item Button");
        Click("Draw Button", 10);
        // Back while the draw is still running closes the prize popup at once, and the rate-me
        // popup shows over the between-rounds screen.
        Esc();
        Assert.True(Shown("Rate Me Popup"));
        // 2.2 seconds outlasts the 2.1 seconds after which PrizeDrawChargesAndNeverDrawsPetZero
        // reads a result, proving the abandoned draw doesn't reopen its popup.
        Seconds(2.2f);
        Assert.False(Shown("Prize Popup"));
        Assert.True(Shown("Play Button") && Shown("Get Item Button"));
        Click("No Button");
        Click("Get Item Button");
        // The next draw starts with no prize left under Prize Position and with its back button
        // usable again.
        Assert.Equal(0, Find("Prize Position").transform.childCount);
        Assert.True(Interactable("Prize Back Button"));
        NoErrors();
    }

    // ------------------------------------------------------------ ads

    [Theory]
    [InlineData(0, "C", "[Chartboost] showRewardedVideo", 1)]
    [InlineData(0, "AV", "[AdColony] ShowV4VC", 2)]
    [InlineData(1, "CV", "[Vungle] playAd", 3)]
    [InlineData(2, "CA", "[UnityAds] Show", 0)]
    [InlineData(3, "CAV", "[UnityAds] Show", 0)]
    public void AdNetworksRotateFromSavedTurn(int saved, string ready, string shown, int next)
    {
        // Letters in ready mark which networks have a video; the saved turn picks where the search
        // starts. The first ready network from that turn is shown, and the saved turn becomes its
        // index plus one, wrapping after 3. Turn 3's network is shown even when no flag is set.
        // Example: saved 1 with C and V ready: turn 1 isn't ready, turn 2 is, so it shows and 3 is
        // saved.
        Load("Main");
        ChartboostSDK.Chartboost.VideoReady = ready.Contains('C');
        AdColony.VideoReady = ready.Contains('A');
        Vungle.VideoReady = ready.Contains('V');
        PlayerStatus.SaveCurrentAdNetwork(saved);
        var results = new List<ShowResult>();
        int from = Printed.Length;
        UnityAdsIntegration.Instance.ShowAd(results.Add);
        // Keeps only lines after from that name one of the four show calls, so Assert.Single
        // proves exactly one network was asked.
        var lines = Printed.Substring(from).Split('\n').Where(l => l.Contains("showRewardedVideo") || l.Contains("ShowV4VC") || l.Contains("playAd") || l.Contains("[UnityAds] Show")).ToList();
        Assert.Single(lines);
        Assert.StartsWith(shown, lines[0]);
        // Whichever network plays, the callback must run once with Finished.
        Assert.Equal(new[] { ShowResult.Finished }, results);
        Assert.Equal(next, PlayerStatus.GetCurrentAdNetwork());
    }

    [Fact]
    public void RewardedVideoPaysOnlyWhenFinishedAndOk()
    {
        // The last ad is placed four minutes back before the round, so the watch-video button is
        // there to be clicked.
        PlayerPrefs.SetString("LastAdsTime", Ago(4));
        Between();
        int coins = PlayerStatus.GetCoins();
        // A skipped video must give the explanatory message and leave the coins unchanged.
        Advertisement.NextResult = ShowResult.Skipped;
        Click("Watch Video Button");
        Assert.Equal("Watch the whole video to earn coins.", TextOf("Message Text"));
        Click("Message Button One");
        Assert.False(Shown("Message Popup"));
        Assert.Equal(coins, PlayerStatus.GetCoins());
        NoErrors();
    }

    // ------------------------------------------------------------ gift and ad intervals

    [Theory]
    [InlineData(-1, 0, -1, 0, "0:05")]  // nothing saved yet: the first intervals start now
    [InlineData(45, 99, 5, 99, "0:15")] // indices past the lists: their last intervals (60, 10)
    public void GiftAndAdIntervals(double giftAgo, int giftIndex, double adsAgo, int adsIndex, string label)
    {
        // A negative ago leaves the key unset, as on a first launch; the indices below are saved
        // either way.
        if (giftAgo >= 0) PlayerPrefs.SetString("LastPrizeTime", Ago(giftAgo));
        if (adsAgo >= 0) PlayerPrefs.SetString("LastAdsTime", Ago(adsAgo));
        PlayerStatus.SaveLastPrizeTimeIndex(giftIndex);
        PlayerStatus.SaveLastAdsTimeIndex(adsIndex);
        Between();
        // With time still left on both waits, neither reward button shows, only the countdown
        // label.
        Assert.False(Shown("Watch Video Button") || Shown("Get Prize Button"));
        // In the second case the gift's last interval of 60 minus 45 elapsed leaves 15, read as
        // 0:15, while the ad's 10 minus 5 leaves 5.
        Assert.Equal(label, TextOf("Prize Time Label"));
        NoErrors();
    }

    // ------------------------------------------------------------ prize draw

    [Fact]
    public void PrizeDrawChargesAndNeverDrawsPetZero()
    {
        // A seed whose first draw over all 15 pets would be pet 0.
        int seed = Enumerable.Range(0, 1000).First(s => new System.Random(s).Next(0, 15) == 0);
        // 400 coins pay for the two 200-coin draws below.
        PlayerPrefs.SetInt("Coins", 400);
        Between();
        int coins = PlayerStatus.GetCoins();
        Click("Get Item Button");
        // Seeding just before each draw makes both draws pick the same way.
        UnityEngine.Random.InitState(seed);
        Click("Draw Button");
        // The charge is taken on the click, before the result appears.
        Assert.Equal(coins - 200, PlayerStatus.GetCoins());
        Seconds(2.1f);
        Assert.Equal("New pet!", TextOf("Status Phrase"));
        var owned = PlayerStatus.GetPurchasedItemsIds();
        // The two owned ids are the starting pet and the drawn one, which must not be pet 0.
        Assert.Equal(2, owned.Count);
        Assert.NotEqual(0, owned[1]);
        Assert.True(Interactable("Try Again Button"));

        // Marks pets 1 to 14 owned, so with the starting pet every one of the 15 is owned and the
        // same seed must give "already yours".
        for (int i = 1; i < 15; i++) PlayerStatus.SavePurchasedItemId(i);
        Click("Try Again Button");
        UnityEngine.Random.InitState(seed);
        Click("Draw Button");
        Seconds(2.1f);
        // The second draw is charged too: 200 twice makes 400.
        Assert.Equal(coins - 400, PlayerStatus.GetCoins());
        Assert.Equal("Already yours! Try again?", TextOf("Status Phrase"));
        // With nothing left to win, Try Again is disabled and its label dimmed to a red channel of
        // 0.5.
        Assert.False(Interactable("Try Again Button"));
        Assert.Equal(0.5f, Find("Try Again Button").GetComponentInChildren<Text>().color.r);
        // Both draws log JumperCollected, and none logs pet 0.
        Assert.Equal(2, Count("[Analytics] JumperCollected"));
        Assert.Equal(0, Count("Jumper=ITEM_0,"));
        NoErrors();
    }

    // ------------------------------------------------------------ shop

    [Fact]
    public void ShopFocusesNearestItemWithItsOwnHudAndButtons()
    {
        Load("Main");
        Click("Inventory Button");
        // The shop hides the menu's title, options, coins and tap prompt and shows its own back
        // button.
        Assert.False(Shown("Options Button") || Shown("Title") || Shown("Coins Label") || Shown("Tap To Play"));
        Assert.True(Shown("Back Button"));
        Assert.Equal("Pet 1", TextOf("Character Name"));
        Assert.True(Shown("Shop Play Button"));
        Assert.False(Shown("Purchase Button"));
        var scroll = Find("Scroll Area").GetComponent<ScrollRect>();
        // 15 pets span 14 scroll steps, so position k/14 centres item index k, named Pet k+1:
        // 2.4/14 is nearest index 2 (Pet 3), 2.6/14 nearest index 3 (Pet 4).
        scroll.horizontalNormalizedPosition = 2.4f / 14;
        Assert.Equal("Pet 3", TextOf("Character Name"));
        scroll.horizontalNormalizedPosition = 2.6f / 14;
        Assert.Equal("Pet 4", TextOf("Character Name"));
        // Pet 4 isn't owned, so Purchase replaces Play and Info.
        Assert.True(Shown("Purchase Button"));
        Assert.False(Shown("Shop Play Button") || Shown("Info Button"));
        NoErrors();
    }

    [Fact]
    public void StoreAnswerDecidesOwnership()
    {
        Load("Main");
        Click("Inventory Button");
        Find("Scroll Area").GetComponent<ScrollRect>().horizontalNormalizedPosition = 3f / 14;
        // The store answers paid here; ownership follows that answer, not the click.
        IAPManager.TestPurchasesSucceed = true;
        Click("Purchase Button");
        // Item index 3 is logged as paid, the loading popup is gone and a message names Pet 4.
        Assert.Contains("[IAPManager] Purchase 3 -> paid", Printed);
        Assert.False(Shown("Loading Popup"));
        Assert.Equal("Pet 4 is yours!", TextOf("Message Text"));
        Click("Message Button One");
        Assert.Null(PopupManager.Instance.CurrentPopup);
        Assert.Contains(3, PlayerStatus.GetPurchasedItemsIds());
        // Closing the message leaves no popup, and the item now offers Play instead of Purchase.
        Assert.True(Shown("Shop Play Button") && !Shown("Purchase Button"));
        NoErrors();
    }

    // ------------------------------------------------------------ difficulty

    [Fact]
    public void DifficultyRisesOneLevelPerFrameUpToTheLast()
    {
        Load("Main");
        // Set replaces the distance thresholds for this run before the tap starts it.
        var game = GameManager.Instance.Set("distancePerDifficulty", new[] { 60f, 200f, 300f });
        Click("Menu Screen");
        Engine.Frames(2);
        Assert.Equal(0, game.Difficulty);
        Pet.transform.position = new Vector3(0, 96, 0); // distance 400, past every threshold
        var seen = new List<int>();
        // Difficulty rises at most one level per frame and stops at 2, the index of the last
        // threshold, so four frames read 1, 2, 2, 2 though distance 400 is past all three.
        for (int i = 0; i < 4; i++) { Engine.Frame(); seen.Add(game.Difficulty); }
        Assert.Equal(new[] { 1, 2, 2, 2 }, seen);
        NoErrors();
    }

    // ------------------------------------------------------------ pet and platforms

    [Fact]
    public void BounceNeedsStillVerticalSpeedUnlessForced()
    {
        Run();
        var jumper = Pet.GetComponent<JumperController>();
        // A vertical speed of -0.1 is still enough: y becomes the force 13 and x stays 1.
        Body.velocity = new Vector2(1, -0.1f);
        Assert.True(jumper.OnCollidedWithPlatform(13f));
        Assert.Equal(13f, Body.velocity.y);
        Assert.Equal(1f, Body.velocity.x);
        // At -0.5 the bounce is refused and velocity left as it was, unless the second argument
        // forces it.
        Body.velocity = new Vector2(1, -0.5f);
        Assert.False(jumper.OnCollidedWithPlatform(13f));
        Assert.Equal(-0.5f, Body.velocity.y);
        Assert.True(jumper.OnCollidedWithPlatform(13f, true));
        Assert.Equal(13f, Body.velocity.y);
    }

    [Fact]
    public void BrokenPlatformBreaksAndPetFallsThrough()
    {
        Run();
        // The platform sits just under the pet's start, so the pet meets it within Until's frame
        // budget.
        var platform = Platform('B', 0, -4.9f); // just under the pet's feet, above the first row
        // Breaking turns the collider off; then the pet must be moving down, the split halves must
        // replace the whole sprite, and within 20 frames the pet must sink below -4.3.
        Until(() => !platform.GetComponent<Collider2D>().enabled);
        Assert.True(Body.velocity.y < 0);
        Assert.True(Shown("Left Part") && Shown("Right Part"));
        Assert.False(Shown("Entire"));
        float lowest = float.MaxValue;
        for (int i = 0; i < 20; i++) { Engine.Frame(); lowest = Mathf.Min(lowest, Pet.transform.position.y); }
        Assert.True(lowest < -4.3f, "the pet stayed on the broken platform at " + lowest);
        // The break sound plays exactly once.
        Assert.Equal(1, Count("Play PlatformBreaking"));
    }

    [Fact]
    public void OneJumpPlatformBouncesOnceThenFalls()
    {
        Run();
        var platform = Platform('O', 0, -4.9f);
        // Upward speed above 5 marks the one bounce; by then the collider is off and the body is
        // dynamic, so the platform drops below -5.2 within 20 frames.
        Until(() => Body.velocity.y > 5);
        Assert.True(Pet.transform.position.y > -4.4f);
        Assert.False(platform.GetComponent<Collider2D>().enabled);
        Assert.False(platform.GetComponent<Rigidbody2D>().isKinematic);
        Engine.Frames(20);
        Assert.True(platform.transform.position.y < -5.2f);
        // Two more seconds check that the fall sound isn't played again.
        Seconds(2);
        Assert.Equal(1, Count("Play PlatformFalling"));
    }

    [Fact]
    public void EnemyHitFromAboveDiesAndBouncesPet()
    {
        Run();
        // Landing on a ghost just below counts a kill, bounces the pet above 10 and disables the
        // ghost's collider at once.
        var enemy = Enemy(0, -5.2f);
        Until(() => Body.velocity.y > 10);
        Assert.Equal(1, RunStatus.KilledEnemies);
        Assert.False(enemy.GetComponent<Collider2D>().enabled);
        // A Unity object reads true until destroyed: the ghost must still exist now and be gone
        // 0.6 seconds later, with no loss logged and play going on.
        Assert.True(enemy);
        Seconds(0.6f);
        Assert.False(enemy);
        Assert.Equal(0, Count("LosingReason"));
        Assert.True(Shown("Gameplay Screen"));
    }

    [Fact]
    public void CoinTouchedByBothPetCollidersCountsOnceAndGoesWhenItsClipEnds()
    {
        UnityEngine.Random.InitState(2); // no coin of the first chunk is within the pet's reach
        Run();
        int coins = PlayerStatus.GetCoins();
        // The coin is spawned 0.3 under the pet, in reach of both its colliders; one frame later
        // exactly one pickup sound and one coin must be counted.
        var coin = (GameObject)UnityEngine.Object.Instantiate(GameManager.Instance.CurrentCollectablePrefab, Pet.transform.position + Vector3.down * 0.3f, Quaternion.identity);
        Engine.Frame();
        Assert.Equal(1, Count("Play PickupCoin"));
        Assert.Equal(coins + 1, PlayerStatus.GetCoins());
        // The coin lingers while its clip plays and is destroyed within 0.4 seconds.
        Assert.True(coin);
        Seconds(0.4f);
        Assert.False(coin);
    }

    [Theory]
    [InlineData(true, "KilledByEnemy=True, Chunk=Test Chunk}")]
    [InlineData(false, "KilledByEnemy=False, Chunk=Chunk 0-")]
    public void LoseFiresOnceWithItsChunk(bool byEnemy, string reason)
    {
        UnityEngine.Random.InitState(2);
        Run();
        if (byEnemy)
        {
            Engine.Frames(1);
            // The ghost is 1.5 above the pet and the pet is pushed up at 10, so it hits from
            // below: no kill, and the pet is stopped.
            Enemy(Pet.transform.position.x, Pet.transform.position.y + 1.5f);
            Body.velocity = new Vector2(0, 10);
            Until(() => Count("LosingReason") > 0, 20);
            Assert.Equal(0, RunStatus.KilledEnemies);
            Assert.Equal(Vector2.zero, Body.velocity);
            Seconds(2.5f);
        }
        else
        {
            Seconds(1);
            Pet.transform.position += Vector3.down * 30;
        }
        Seconds(3);
        Assert.True(Shown("Intergame Screen"));
        // Only lines that begin with the LosingReason tag count, and there must be one; the chunk
        // it names is the test chunk when the ghost killed the pet, a generated chunk otherwise.
        var reasons = Printed.Split('\n').Where(l => l.StartsWith("[Analytics] LosingReason")).ToList();
        Assert.Single(reasons);
        Assert.StartsWith("[Analytics] LosingReason {" + reason, reasons[0]);
        Assert.Equal(1, Count("[Analytics] DistancePerRun"));
        NoErrors();
    }

    // ------------------------------------------------------------ saved state

    [Fact]
    public void CoinsBestScoreAndPetSurviveRestart()
    {
        Load("Main");
        Click("Inventory Button");
        // 2/14 centres item index 2, which the paid purchase adds and Shop Play then uses for the
        // run.
        Find("Scroll Area").GetComponent<ScrollRect>().horizontalNormalizedPosition = 2f / 14;
        IAPManager.TestPurchasesSucceed = true;
        Click("Purchase Button");
        Click("Message Button One");
        UnityEngine.Random.InitState(2);
        Click("Shop Play Button");
        // Four seconds of play give a first score above 0, so this fall sets a best.
        Seconds(4);
        Fall();
        Assert.True(RunStatus.BrokeHiScore);
        string coins = TextOf("Coins Label"), best = TextOf("Best Label");
        Assert.NotEqual("0c", coins);
        Assert.NotEqual("0", best);

        // Engine.Reset clears everything; keeping persistentDataPath and registering the scenes
        // again makes the reload read the same saves, as after a restart.
        string path = Application.persistentDataPath;
        Engine.Reset();
        Application.SetPersistentDataPath(path);
        Scenes.Register();
        int from = Printed.Length;
        Load("Main");
        Assert.Equal(coins, TextOf("Coins Label"));
        UnityEngine.Random.InitState(2);
        Click("Menu Screen");
        // The bought pet is spawned and logged again after the restart.
        Assert.NotNull(GameObject.Find("Pet 2(Clone)"));
        Assert.Contains("JumperUsedPerRun {Jumper=ITEM_2}", Printed.Substring(from));
        Seconds(1);
        Assert.NotEqual("0", TextOf("Score Label"));
        // This run lasted one second against four before, so the best stays and BrokeHiScore is
        // false.
        Fall();
        Assert.Equal(best, TextOf("Best Label"));
        Assert.False(RunStatus.BrokeHiScore);
    }

    // ------------------------------------------------------------ app pause and screen changes

    [Fact]
    public void AppPauseOpensOnePausePopupThatHoldsEvenDuringTheCount()
    {
        Run();
        Engine.Frames(2);
        int from = Printed.Length;
        // A pause and resume of the app mid-run must leave one pause popup with time stopped, and
        // one logged click after from.
        Engine.Broadcast("OnApplicationPause", true);
        Engine.Frames(2);
        Engine.Broadcast("OnApplicationPause", false);
        Engine.Frames(2);
        Assert.Equal(0f, Time.timeScale);
        Assert.Single(Printed.Substring(from).Split('\n'), l => l.Contains("Play ButtonClicked"));
        Click("Resume Button");
        // 1.5 seconds after Resume the count is still running; pausing the app now must still open
        // the pause popup and keep time at 0.
        Seconds(1.5f);
        Engine.Broadcast("OnApplicationPause", true);
        Seconds(3);
        Assert.Equal(PopupId.PAUSE_POPUP, PopupManager.Instance.CurrentPopupId);
        Assert.Equal(0f, Time.timeScale);
        Click("Resume Button");
        // Resuming restarts the count at 3; 3.5 seconds later no popup remains and time runs at
        // normal speed.
        Assert.Equal("3", TextOf("Count Label"));
        Seconds(3.5f);
        Assert.Null(PopupManager.Instance.CurrentPopup);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void IntergameShowsBannersOnEnterAndHidesThemOnExit()
    {
        Between();
        // The banner shows on entering the between-rounds screen and is hidden again once play
        // starts.
        Assert.True(Shown("Get Prize Banner"));
        Click("Play Button");
        Engine.Frames(2);
        Assert.True(Shown("Gameplay Screen"));
        Assert.False(Shown("Intergame Screen") || Shown("Get Prize Banner"));
    }

    // ------------------------------------------------------------ LanteNo

    static Entity[] Entities(int n)
    {
        // Each new GameObject gets an Entity; the tests below rely on it registering under an ID
        // and on the broadcast channel.
        return Enumerable.Range(0, n).Select(i => new GameObject("Entity " + i).AddComponent<Entity>()).ToArray();
    }

    [Fact]
    public void EntitiesRegisterAndUnregisterByIdAndChannel()
    {
        var e = Entities(2);
        var manager = EntityManager.Instance();
        // Removing e[1] from the broadcast channel also drops its ID lookup, leaving e[0];
        // destroying e[0] and running a frame empties the list.
        manager.UnregisterEntity(MessageChannel.BROADCAST_CHANNEL, e[1]);
        Assert.Null(manager.GetEntityFromID(e[1].ID));
        Assert.Equal(new BaseGameEntity[] { e[0] }, manager.GetListOfEntities(MessageChannel.BROADCAST_CHANNEL));
        UnityEngine.Object.Destroy(e[0].gameObject);
        Engine.Frame();
        Assert.Empty(manager.GetListOfEntities());
    }

    [Fact]
    public void StateMachinePassesUnhandledTelegramsToGlobalChangesWithExitThenEnterAndKeepsItsStateWhenGivenNone()
    {
        var entity = Entities(1)[0];
        var log = new List<string>();
        Logged global = new Logged("G", log), a = new Logged("A", log), b = new Logged("B", log);
        entity.FSM.GlobalState = global;
        entity.ChangeState(a);
        // A null state keeps A and calls neither exit nor enter.
        entity.ChangeState(null);
        // A logs the telegram without handling it, so it passes on to the global state, as the
        // expected log shows.
        MessageDispatcher.Instance().DispatchMessage(entity.ID, MessageType.NO_MESSAGE, "m");
        entity.ChangeState(b);
        // Reverting runs B exit then A enter, after which A is current and B previous.
        entity.RevertToPreviousState();
        int id = entity.ID;
        Assert.Equal(new[] { "A enter", "A got " + id + " m", "G got " + id + " m", "A exit", "B enter", "B exit", "A enter" }, log);
        Assert.Same(a, entity.FSM.CurrentState);
        Assert.Same(b, entity.FSM.PreviousState);
    }

    [Fact]
    public void DispatcherDeliversToATypeAndAChannelAndDropsDelayedTelegramsToAGoneEntity()
    {
        var e = Entities(3);
        var dispatcher = MessageDispatcher.Instance();
        // With delay 0 all three entities get "all" at once.
        dispatcher.DispatchMessage(0, e[0].ID, EntityType.DEFAULT_ENTITY_TYPE, MessageType.NO_MESSAGE, "all", true);
        Assert.All(e, entity => Assert.Equal(new object[] { "all" }, entity.Got));
        foreach (var entity in e) entity.Got.Clear();

        // Four telegrams due at the same time, two of them to the same entity, and one due sooner
        // to an entity that is gone by then.
        dispatcher.DispatchMessage(0.5, e[0].ID, EntityType.DEFAULT_ENTITY_TYPE, MessageType.NO_MESSAGE, "later", true);
        dispatcher.DispatchMessage(0.5, -1, e[1].ID, MessageType.NO_MESSAGE, "also");
        dispatcher.DispatchMessage(0.2, -1, e[2].ID, MessageType.NO_MESSAGE, "gone");
        UnityEngine.Object.Destroy(e[2].gameObject);
        // Runs one frame per fixed step in the span and dispatches due telegrams after each; 0.4
        // seconds is 20 frames if the step is 0.02.
        void Tick(float seconds) { for (int i = 0; i < (int)(seconds / Time.fixedDeltaTime); i++) { Engine.Frame(); dispatcher.DispatchDelayedMessages(); } }
        // At 0.4 nothing has arrived: the 0.2 telegram is dropped because e[2] is gone, and the
        // 0.5 ones aren't due.
        Tick(0.4f);
        Assert.All(e, entity => Assert.Empty(entity.Got));
        // By 0.6 both 0.5 telegrams have arrived: e[1] gets both, in either order, e[0] only the
        // typed one.
        Tick(0.2f);
        Assert.Equal(new object[] { "later" }, e[0].Got);
        Assert.Equal(new[] { "also", "later" }, e[1].Got.Cast<string>().OrderBy(s => s));
        // A further second brings nothing new: three in all.
        Tick(1);
        Assert.Equal(3, e.Sum(entity => entity.Got.Count));

        // An entity only on another channel gets what is sent to that channel, now and later.
        var channel = (MessageChannel)1;
        // e[1] is now only on channel 1.
        EntityManager.Instance().UnregisterEntity(MessageChannel.BROADCAST_CHANNEL, e[1]);
        EntityManager.Instance().RegisterEntity(channel, e[1]);
        e[1].Got.Clear();
        dispatcher.DispatchMessage(MessageType.NO_MESSAGE, "channel", channel);
        dispatcher.DispatchMessage(0.5, -1, MessageType.NO_MESSAGE, "channel later", true, channel);
        Tick(0.6f);
        // Both the immediate and the delayed channel telegram arrive, in that order.
        Assert.Equal(new object[] { "channel", "channel later" }, e[1].Got);
    }
}
