using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LanteNo;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a feature of the game, each through the start program's scenes as a player drives them.</summary>
public class FeatureTests : GameTest
{
    /// <summary>
    /// Reads the popup on top of PopupManager's stack; facts compare it with PopupId values, and
    /// NO_POPUP means nothing is open.
    /// </summary>
    static PopupId Top { get { return PopupManager.Instance.CurrentPopupId; } }
    /// <summary>
    /// Single() throws unless exactly one JumperController exists, so every fact that reads Pet
    /// also checks that only one pet is in the scene.
    /// </summary>
    static Transform Pet { get { return UnityEngine.Object.FindObjectsOfType<JumperController>().Single().transform; } }

    /// <summary>Loads the game scene and taps the menu, which starts a run.</summary>
    void Play(int seed = 1)
    {
        Load("Main");
        // Seeding after the scene has loaded and before the tap that starts the run makes the
        // run's random draws repeat for a given seed; the scoring fact relies on seed 2 reaching a
        // score above 60 in 8 seconds.
        UnityEngine.Random.InitState(seed);
        // (540, 960) is the centre of the 1080 x 1920 screen that
        // PixelPerfectCameraSizesTheViewFromTheScreen restores in its finally block.
        Tap(540, 960);
    }

    /// <summary>Holds a touch on the right until the pet falls off and the between-rounds screen shows.</summary>
    void Lose()
    {
        // x = 1000 is on the right half of the screen; the 1500-frame cap turns a pet that never
        // falls into a failed assert instead of an endless loop.
        Input.SetMouse(new Vector3(1000, 960, 0), true);
        for (int i = 0; i < 1500 && !Shown("Intergame Screen"); i++) Engine.Frame();
        // Releasing the touch and running one more frame keeps later taps and clicks from starting
        // with the mouse still held.
        Input.SetMouse(new Vector3(1000, 960, 0), false);
        Engine.Frame();
        Assert.True(Shown("Intergame Screen"));
    }

    static void Prefs(string key, object value)
    {
        // Only ints go through SetInt; anything else is stored as its ToString text, which is how
        // the date strings and the "0,5" item list are written.
        if (value is int i) PlayerPrefs.SetInt(key, i); else PlayerPrefs.SetString(key, value.ToString());
    }

    /// <summary>
    /// Round-trip "o" format, two hours back; used for LastAdsTime and LastPrizeTime so the
    /// between-rounds screen offers both the coins video and the prize.
    /// </summary>
    static string LongAgo { get { return DateTime.Now.AddHours(-2).ToString("o"); } }

    [Fact]
    public void SplashKeyLoadsTheMenuWithItsHudAndMusic()
    {
        Prefs("Coins", 120);
        Prefs("SFXEnabled", 0);
        Load("Splash");
        // The key is ignored before the prompt appears, as
        // BecomeVisibleInTimeAndChangeSceneOnInputWaitForTheirDelay shows, so the wait has to come
        // first.
        Seconds(1.5f);
        Assert.Equal("Press any key", TextOf("Press Any Key"));
        Key(KeyCode.Space);
        Assert.Equal("Main", Engine.CurrentScene);
        foreach (var name in new[] { "Title", "Tap To Play", "Inventory Button", "Options Button", "Ranking Button" }) Assert.True(Shown(name), name);
        Assert.False(Shown("Play Button"));
        // The coins label shows the saved count with a "c" suffix: 120 gives "120c".
        Assert.Equal("120c", TextOf("Coins Label"));
        Assert.Contains("[AudioController] PlayMusic BGM", Printed);
        Click("Options Button");
        // The trailing space matters: it excludes the PlayMusic line checked just above, so with
        // SFXEnabled 0 no sound effect is played for the click.
        Assert.DoesNotContain("[AudioController] Play ", Printed);
    }

    [Fact]
    public void RunClimbsScoresCollectsAndEndsOnTheBetweenRoundsScreen()
    {
        // A stored best of 20 sits well under the score above 60 that this run reaches, so the run
        // must replace it.
        Prefs("HiScore", 20);
        Play(2);
        Assert.True(Shown("Gameplay Screen") && Shown("Tutorial 0") && Shown("Pause Button"));
        // Colours are compared with Color's ==, which tests each channel with Mathf.Approximately;
        // Assert.Equal would use the struct's exact field-by-field Equals.
        Assert.True(Find("Score Label").GetComponent<Text>().color == Color.white);
        Seconds(8);
        int score = int.Parse(TextOf("Score Label"));
        Assert.True(score > 60, "score " + score);
        Assert.True(Camera.main.transform.position.y > 8);
        Assert.True(Find("Score Label").GetComponent<Text>().color == new Color(1f, 0.8f, 0f));
        Assert.Equal(1, GameManager.Instance.Difficulty);
        int coins = PlayerStatus.GetCoins();
        Assert.True(coins > 0);
        Assert.Equal(coins + "c", TextOf("Coins Label"));
        // The coins label's Animator must have received the "Animate" trigger when coins were
        // collected.
        Assert.Contains("Animate", Find("Coins Label").GetComponent<Animator>().Triggers);
        // x = 900 is right of the 540 centre, so after two frames only the right feedback shows
        // and the pet is mirrored to localScale.x = -1.
        Input.SetMouse(new Vector3(900, 960, 0), true);
        Engine.Frames(2);
        Assert.True(Shown("Right Feedback") && !Shown("Left Feedback"));
        Assert.Equal(-1, Pet.localScale.x);
        Lose();
        Assert.True(PlayerStatus.GetHiScore() >= score);
        Assert.Equal(PlayerStatus.GetHiScore().ToString(), TextOf("Best Label"));
        // Both the analytics event and the leaderboard report carry the stored best, not
        // necessarily this run's distance.
        Assert.Contains("[Analytics] DistancePerRun {Distance=" + PlayerStatus.GetHiScore(), Printed);
        // The report ends in false here because sign-in has not been made to succeed; the ranking
        // fact sets Social.SignInSucceeds and then sees true.
        Assert.Contains("[Social] ReportScore " + PlayerStatus.GetHiScore() + " to LEADERBOARD_ID_PLACEHOLDER -> false", Printed);
        Assert.True(Shown("Play Button") && Shown("Share Button"));
    }

    [Fact]
    public void BackKeyAndAppPausePauseTheRunAndATapResumesAfterTheCount()
    {
        Play();
        Seconds(1);
        // Escape during a run opens the pause popup and sets timeScale to 0, and the pet's height
        // must then stay fixed for a whole second.
        Key(KeyCode.Escape);
        Assert.Equal(PopupId.PAUSE_POPUP, Top);
        Assert.Equal(0, Time.timeScale);
        var y = Pet.position.y;
        Seconds(1);
        Assert.Equal(y, Pet.position.y);
        // A tap on the pause popup does not resume at once: it opens the counting popup, which
        // closes itself after about three seconds, hence 3.1.
        Tap(540, 960);
        Assert.Equal(PopupId.COUNTING_POPUP, Top);
        Seconds(3.1f);
        Assert.Equal(PopupId.NO_POPUP, Top);
        Assert.Equal(1, Time.timeScale);
        // Five frames after the count the pet's height must have changed, proving the run moves
        // again.
        Engine.Frames(5);
        Assert.NotEqual(y, Pet.position.y);
        // The app losing focus (OnApplicationPause true) pauses the run the same way as the back
        // key.
        Engine.Broadcast("OnApplicationPause", true);
        Engine.Frame();
        Assert.Equal(PopupId.PAUSE_POPUP, Top);
    }

    [Fact]
    public void BetweenRoundsBannersGiveVideoCoinsAGiftAndThePrizePopup()
    {
        Prefs("Coins", 200);
        Prefs("LastAdsTime", LongAgo);
        Prefs("LastPrizeTime", LongAgo);
        Play();
        Lose();
        int coins = PlayerStatus.GetCoins();
        foreach (var name in new[] { "Get Coins Available", "Get Prize Available", "Get Item Banner", "Share Button", "Ranking Button" }) Assert.True(Shown(name), name);
        // The video reward is only added once the message popup's button is pressed, so the coin
        // check follows that click.
        Click("Watch Video Button");
        Assert.Contains("[UnityAds] Show rewardedVideo -> Finished", Printed);
        Assert.Equal(PopupId.MESSAGE_POPUP, Top);
        Click("Message Button One");
        Assert.Equal(coins + 40, PlayerStatus.GetCoins());
        Click("Get Prize Button");
        Assert.Equal(PopupId.GIFT_POPUP, Top);
        Click("Gift Ok Button");
        // Worked sum: the video adds 40 and the gift 50, so coins end at the post-run count plus
        // 90, and the label shows that total with "c".
        Assert.Equal(coins + 90, PlayerStatus.GetCoins());
        Assert.Equal(coins + 90 + "c", TextOf("Coins Label"));
        Assert.Equal("0:30", TextOf("Prize Time Label"));
        // The item banner leads to the prize draw popup that
        // PrizeDrawChargesGivesANewPetSharesAndPlaysIt goes on to use.
        Click("Get Item Button");
        Assert.Equal(PopupId.PRIZE_POPUP, Top);
    }

    [Fact]
    public void PrizeDrawChargesGivesANewPetSharesAndPlaysIt()
    {
        // 200 coins before the run covers the draw's price, which the next assert shows is exactly
        // 200.
        Prefs("Coins", 200);
        Play();
        Lose();
        int coins = PlayerStatus.GetCoins();
        Click("Get Item Button");
        Click("Draw Button");
        Assert.Equal(coins - 200, PlayerStatus.GetCoins());
        // The draw takes about two seconds before the status phrase is set, hence the 2.1-second
        // wait.
        Seconds(2.1f);
        Assert.Equal("New pet!", TextOf("Status Phrase"));
        // Item 0 is the starting pet, so exactly one other id must be owned after a single draw;
        // Single throws otherwise.
        int pet = PlayerStatus.GetPurchasedItemsIds().Single(id => id != 0);
        Assert.False(Find("Try Again Button").GetComponent<Button>().interactable);
        Click("Prize Share Button");
        // Shown pet numbers are one above the id: id 3 is "Pet 4", matching the shop fact, while
        // the spawned clone uses the bare id.
        Assert.Contains("[AndroidShare] ShareImage \"Share your pet\" \"I got Pet " + (pet + 1) + " in Jumper!", Printed);
        Click("Continue Button");
        Assert.True(Shown("Gameplay Screen") && Shown("Pet " + pet + "(Clone)"));
        Assert.Equal(pet, (int)PlayerStatus.GetCurrentItem());
        Lose();
        // After this second lost run the rate-me popup is on top.
        Assert.Equal(PopupId.RATE_ME_POPUP, Top);
    }

    [Fact]
    public void ShopFocusesTheCentrePetFailsToBuyGoesBackAndPlaysAnOwnedPet()
    {
        // Owned items are saved as a comma-separated id list; 0 and 5 are owned, so 3 is not.
        Prefs("PurchasedItems", "0,5");
        Load("Main");
        Click("Inventory Button");
        Assert.True(Shown("Inventory Screen") && !Shown("Menu Screen"));
        // Position k/14 centres item k: 3/14 brings the pet named "Pet 4" (id 3) to the middle,
        // and the 0.6-second wait lets the focus settle.
        Scroll(3 / 14f);
        Seconds(0.6f);
        Assert.Equal("Pet 4", TextOf("Character Name"));
        // The centred child is scaled up to 1.5, checked to two decimal places.
        Assert.Equal(1.5f, Find("Scroll Content").transform.GetChild(3).localScale.x, 2);
        Assert.True(Shown("Purchase Button") && !Shown("Shop Play Button"));
        Click("Purchase Button");
        // The purchase of id 3 is not paid, which must lead to the "Purchase failed" message.
        Assert.Contains("[IAPManager] Purchase 3 -> not paid", Printed);
        Assert.Equal("Purchase failed", TextOf("Message Title"));
        Click("Message Button One");
        Click("Shop Back Button");
        Assert.True(Shown("Menu Screen") && !Shown("Inventory Screen"));
        Click("Inventory Button");
        // 5/14 centres id 5, which is owned, so the play button replaces the purchase button and
        // plays that pet.
        Scroll(5 / 14f);
        Click("Shop Play Button");
        Assert.True(Shown("Gameplay Screen") && Shown("Pet 5(Clone)"));
        Assert.Equal(5, (int)PlayerStatus.GetCurrentItem());
    }

    /// <summary>
    /// Setting the stub ScrollRect's position moves the content and fires onValueChanged at once
    /// with (p, 0).
    /// </summary>
    static void Scroll(float p) { Find("Scroll Area").GetComponent<ScrollRect>().horizontalNormalizedPosition = p; }

    [Fact]
    public void ShareScoreWritesTheImageAndSharesThisRunsDistance()
    {
        // A best of 99 with a distance asserted in 1 to 98 proves the shared text uses this run's
        // distance, not the stored best.
        Prefs("HiScore", 99);
        Play();
        Lose();
        Click("Share Button");
        string path = Application.persistentDataPath + "/DefaultScoreShareImage.png";
        // The share image must be written under persistentDataPath before the share call, which
        // names that same path.
        Assert.True(File.Exists(path));
        int distance = GameManager.Instance.CurrentDistance;
        Assert.InRange(distance, 1, 98);
        Assert.Contains("[AndroidShare] ShareImage \"Share to\" \"I scored " + distance + " in Jumper! Can you beat me?\n"
            + "https://play.google.com/store/apps/details?id=YOUR_ANDROID_PACKAGE_ID\nhttps://itunes.apple.com/app/idYOUR_APP_STORE_ID\" " + path, Printed);
        // The SharedScore event carries no data, so its printed pair list is empty.
        Assert.Contains("[Analytics] SharedScore {}", Printed);
    }

    [Fact]
    public void RankingFailsToSignInWithAMessageThenOpensTheBoardSignedIn()
    {
        Load("Main");
        // With sign-in failing, the ranking button leaves a "Connection failed" message open
        // instead of the board.
        Click("Ranking Button");
        Assert.Contains("[Social] Authenticate -> false", Printed);
        Assert.Equal(PopupId.MESSAGE_POPUP, Top);
        Assert.Equal("Connection failed", TextOf("Message Title"));
        Click("Message Button One");
        Assert.Equal(PopupId.NO_POPUP, Top);
        var results = new List<bool>();
        // Progress reported while signed out reaches the callback as false; after sign-in the same
        // call gives true, so results must read false then true.
        SocialPlatformManager.Instance.ReportProgress("ach", 50, results.Add);
        Social.SignInSucceeds = true;
        Click("Ranking Button");
        Assert.Contains("[Social] ShowLeaderboardUI", Printed);
        Assert.Equal(PopupId.NO_POPUP, Top);
        // Once signed in, a score update is reported to the leaderboard and succeeds.
        SocialPlatformManager.Instance.UpdateScore(42);
        SocialPlatformManager.Instance.ReportProgress("ach", 100, results.Add);
        Assert.Contains("[Social] ReportScore 42 to LEADERBOARD_ID_PLACEHOLDER -> true", Printed);
        Assert.Contains("[Social] ReportProgress ach 100", Printed);
        Assert.Equal(new[] { false, true }, results);
    }

    [Fact]
    public void BackKeyClosesFormsLeavesTheShopThenFallsToScreenAndPopupHandlers()
    {
        Load("Main");
        Click("Options Button");
        Click("Forms Button");
        // Escape closes the topmost layer first: from the forms view it returns to the options
        // popup rather than closing everything.
        Key(KeyCode.Escape);
        Assert.Equal(PopupId.OPTIONS_POPUP, Top);
        Click("Options Close Button");
        Click("Inventory Button");
        // In the shop, Escape returns to the menu screen.
        Key(KeyCode.Escape);
        Assert.True(Shown("Menu Screen") && !Shown("Inventory Screen"));
        Tap(540, 960);
        Key(KeyCode.Escape);
        Assert.Equal(PopupId.PAUSE_POPUP, Top);
        // Escape on the pause popup resumes, which goes through the counting popup.
        Key(KeyCode.Escape);
        Assert.Equal(PopupId.COUNTING_POPUP, Top);
    }

    [Fact]
    public void RateMeStarsYesOpensTheStoreNoClosesNeverAfterThreeShows()
    {
        Load("PopupTests");
        Click("ShowRateMePopup");
        Assert.True(Shown("Yes No Group") && !Shown("Never Group"));
        // Choosing star 4 lights stars 1 to 4 and leaves star 5 off.
        Click("Star 4");
        Assert.True(Shown("Star 4 On") && !Shown("Star 5 On") && Shown("Star 5 Off"));
        Click("Yes Button");
        Assert.Contains("[Application] OpenURL market://details?id=YOUR_ANDROID_PACKAGE_ID", Printed);
        Assert.Equal(PopupId.NO_POPUP, Top);
        // A Yes answer stops the game asking on its own; the PopupTests button still opens the
        // popup directly.
        Assert.False(PlayerStatus.ShouldShowRateMePopup());
        for (int i = 0; i < 2; i++)
        {
            Click("ShowRateMePopup");
            Click("No Button");
            Assert.Equal(PopupId.NO_POPUP, Top);
        }
        // One Yes and two No answers make three shows, so this fourth show swaps the yes/no
        // buttons for the Never group.
        Click("ShowRateMePopup");
        Assert.True(Shown("Never Group") && !Shown("Yes No Group"));
        // The Yes Button found at this point sits under Never Group.
        Assert.Equal("Never Group", Find("Yes Button").transform.parent.name);
        Click("Never Button");
        Assert.Equal(PopupId.NO_POPUP, Top);
    }

    [Fact]
    public void OptionsAndLanguagePopupsOpenAndCloseThroughTheHudAndBackKey()
    {
        Load("Main");
        Click("Options Button");
        Assert.Equal(PopupId.OPTIONS_POPUP, Top);
        Assert.Equal("Options", TextOf("Options Title"));
        // While the options popup is open the menu's inventory and ranking buttons are hidden, and
        // they come back once it closes.
        Assert.False(Shown("Inventory Button") || Shown("Ranking Button"));
        Click("Language Button");
        Assert.Equal(PopupId.LANGUAGE_POPUP, Top);
        // Escape closes only the language popup and leaves options on top.
        Key(KeyCode.Escape);
        Assert.Equal(PopupId.OPTIONS_POPUP, Top);
        Assert.False(Shown("Language Popup"));
        Click("Language Button");
        Click("Language Back Button");
        Assert.Equal(PopupId.OPTIONS_POPUP, Top);
        Key(KeyCode.Escape);
        Assert.Equal(PopupId.NO_POPUP, Top);
        Assert.True(Shown("Inventory Button") && Shown("Ranking Button"));
        // With no popup open, the centre tap starts a run.
        Tap(540, 960);
        Assert.True(Shown("Gameplay Screen"));
    }

    [Fact]
    public void LeavingTheAppSchedulesPrizeRemindersAndComingBackCancelsThem()
    {
        Play();
        Lose();
        Engine.Broadcast("OnApplicationPause", true);
        var first = LocalNotifications.Scheduled.Select(n => n.delayMillis).ToList();
        // Three reminders are scheduled: the first within the last ten seconds before 300000 ms
        // (five minutes), the other two exactly 3600000 ms (one hour) and 86400000 ms (one day)
        // after it.
        Assert.Equal(3, first.Count);
        Assert.InRange(first[0], 290000, 300000);
        Assert.Equal(new[] { 3600000, 86400000 }, first.Skip(1).Select(d => d - first[0]));
        Assert.Equal("Your gift is ready", LocalNotifications.Scheduled[0].title);
        // Coming back cancels every scheduled reminder, and quitting schedules all three again.
        Engine.Broadcast("OnApplicationPause", false);
        Assert.Empty(LocalNotifications.Scheduled);
        Engine.Broadcast("OnApplicationQuit");
        Assert.Equal(3, LocalNotifications.Scheduled.Count);
    }

    [Fact]
    public void PopupTestsSceneOpensEachPopupAndAdNetworkAndZeroOrEscapeCloses()
    {
        Load("PopupTests");
        var popups = new[] { ("ShowMessagePopupOneButton", PopupId.MESSAGE_POPUP), ("ShowMessagePopupTwoButtons", PopupId.MESSAGE_POPUP),
            ("ShowCountingPopup", PopupId.COUNTING_POPUP), ("ShowLanguagesPopup", PopupId.LANGUAGE_POPUP), ("ShowLoadingPopup", PopupId.LOADING_POPUP),
            ("ShowRateMePopup", PopupId.RATE_ME_POPUP), ("ShowGiftPopup", PopupId.GIFT_POPUP), ("ShowPrizePopup", PopupId.PRIZE_POPUP), ("ShowPausePopup", PopupId.PAUSE_POPUP) };
        int n = 0;
        foreach (var (button, id) in popups)
        {
            Click(button);
            Assert.Equal(id, Top);
            // Even n presses Alpha0 and odd n presses Escape, so the popups are closed alternately
            // by each key.
            Key(n++ % 2 == 0 ? KeyCode.Alpha0 : KeyCode.Escape);
            Assert.Equal(PopupId.NO_POPUP, Top);
        }
        Click("ShowMessagePopupTwoButtons");
        Assert.Equal("cancelar", Find("Message Button Two").GetComponentInChildren<Text>().text);
        Click("Message Button Two");
        Assert.Equal(PopupId.NO_POPUP, Top);
        // With no video ready, AdColony, Chartboost and Vungle only print that nothing is
        // available, while UnityAds finishes its video.
        foreach (var network in new[] { "AdColony", "Chartboost", "UnityAds", "Vungle" }) Click(network);
        Assert.Contains("[AdColony] ShowV4VC vz0 (no video)", Printed);
        Assert.Contains("[Chartboost] showRewardedVideo Game Over (no video)", Printed);
        Assert.Contains("[UnityAds] Show rewardedVideo -> Finished", Printed);
        Assert.Contains("[Vungle] playAd incentivized (no ad)", Printed);
        // With videos ready, the networks' results have no caller to report to.
        AdColony.VideoReady = ChartboostSDK.Chartboost.VideoReady = Vungle.VideoReady = true;
        foreach (var network in new[] { "AdColony", "Chartboost", "Vungle" }) Click(network);
    }

    // ---------------------------------------------------------------- scene components

    [Fact]
    public void BecomeVisibleInTimeAndChangeSceneOnInputWaitForTheirDelay()
    {
        Load("Splash");
        // The prompt is hidden at first, and a key press before it appears neither loads Main nor
        // shows it.
        Assert.False(Shown("Press Any Key"));
        Key(KeyCode.Space);
        Assert.Equal("Splash", Engine.CurrentScene);
        Seconds(1.5f);
        Assert.True(Shown("Press Any Key"));
    }

    [Fact]
    public void ChangeSceneInTimeLoadsMainAndDontDestroyOnLoadKeepsTheListener()
    {
        Load("Splash");
        // The scene changes by itself after about ten seconds: still Splash at 9.9, Main by 10.1.
        Seconds(9.9f);
        Assert.Equal("Splash", Engine.CurrentScene);
        Seconds(0.2f);
        Assert.Equal("Main", Engine.CurrentScene);
        // The audio listener carried over from the splash is still shown in Main, while
        // splash-only objects are gone.
        Assert.True(Shown("Audio Listener") && !Shown("Splash Title"));
    }

    [Fact]
    public void EnableRandomChildShowsOneBackgroundAndLockMouseConfinesTheCursor()
    {
        // Starting from None means a Confined state can only have been set by the loaded splash
        // scene.
        Cursor.lockState = CursorLockMode.None;
        Load("Splash");
        // Exactly one of the two backgrounds may be active.
        Assert.Equal(1, new[] { "Day Background", "Night Background" }.Count(Shown));
        Assert.Equal(CursorLockMode.Confined, Cursor.lockState);
    }

    [Fact]
    public void PixelPerfectCameraSizesTheViewFromTheScreen()
    {
        try
        {
            Load("Main");
            // Worked: at the default 1080 width, 1080 / 54 / 2 = 10, the same formula the 720 case
            // states (about 6.667).
            Assert.Equal(10f, Camera.main.orthographicSize, 3);
            Screen.SetResolution(720, 1280, true);
            Load("Main");
            Assert.Equal(720 / 54f / 2, Camera.main.orthographicSize, 3);
            Screen.SetResolution(2160, 3840, true);
            Load("Main");
            // At 2160 wide the size stays 10 rather than the formula's 20.
            Assert.Equal(10f, Camera.main.orthographicSize, 3);
        }
        finally { Screen.SetResolution(1080, 1920, true); }
    }

    [Fact]
    public void ParallaxBackgroundMovesWithTheCamera()
    {
        Play();
        Seconds(4);
        float y = Camera.main.transform.position.y;
        Assert.True(y > 2);
        // The sky follows 0.9 of the camera's height and the hills 0.6 below an offset of -7: with
        // the camera at 10 the sky is at 9 and the hills at -1.
        Assert.Equal(0.9f * y, Find("Sky").transform.position.y, 2);
        Assert.Equal(-7 + 0.6f * y, Find("Hills").transform.position.y, 2);
    }

    [Fact]
    public void TwoStatesButtonAnimatorShowsUpDownAndBlinks()
    {
        var button = new GameObject("Button");
        var up = Scenes.Obj("Up", button);
        var down = Scenes.Obj("Down", button);
        // Set fills the component's fields by name before its first frame: here the up and down
        // children as its sprites.
        var animator = button.AddComponent<TwoStatesButtonAnimator>().Set("sprites", new[] { up, down });
        Engine.Frame();
        Assert.True(up.activeSelf && !down.activeSelf);
        animator.OnDown();
        Assert.True(!up.activeSelf && down.activeSelf);
        animator.OnUp();
        Assert.True(up.activeSelf && !down.activeSelf);
        animator.AnimateButtonBlink();
        // Blinking shows the down state by 0.32 s and back to up by 0.67 s in total.
        Seconds(0.32f);
        Assert.True(!up.activeSelf && down.activeSelf);
        Seconds(0.35f);
        Assert.True(up.activeSelf && !down.activeSelf);
    }

    [Fact]
    public void TutorialManagerShowsOneImageATapThenHides()
    {
        Play();
        Assert.True(Shown("Tutorial 0") && !Shown("Tutorial 1"));
        // Taps on the left side advance the tutorial one image each; the second tap hides it
        // entirely.
        Tap(100, 960);
        Assert.True(!Shown("Tutorial 0") && Shown("Tutorial 1"));
        Tap(100, 960);
        Assert.False(Shown("Tutorial"));
    }

    /// <summary>
    /// Hit is private and is reached only through the "Hit" method names given to the relays; Got
    /// keeps every value in arrival order.
    /// </summary>
    class Probe : MonoBehaviour
    {
        public readonly List<object> Got = new List<object>();
        void Hit(object value) { Got.Add(value); }
    }

    [Fact]
    public void AnimationEventStarAndCollisionTriggerRelaysForwardBySendMessage()
    {
        var probe = new GameObject("Probe").AddComponent<Probe>();
        var relay = new GameObject("Relay");
        relay.AddComponent<AnimationEventHandler>().Set("callbackTarget", probe, "callback", "Hit");
        relay.AddComponent<Star>().Set("callbackTarget", probe, "callback", "Hit", "index", 4);
        relay.AddComponent<OnCollisionEvent>().Set("callbackTarget", probe, "onEnterCallback", "Hit");
        relay.AddComponent<OnTriggerCollisionEvent>().Set("callbackTarget", probe, "onEnterCallback", "Hit");
        relay.SendMessage("OnAnimationEvent", "Dead");
        relay.SendMessage("OnMouseDown");
        var collision = new Collision();
        relay.SendMessage("OnCollisionEnter", collision);
        // Order matters: the animation event passes its string, the star passes its index 4 on
        // mouse down, and the 3D collision relay passes the Collision object itself.
        Assert.Equal(new object[] { "Dead", 4, collision }, probe.Got);

        var ground = Scenes.Obj("Ground", null, 0, 0);
        ground.AddComponent<BoxCollider2D>();
        ground.AddComponent<OnCollisionEvent2D>().Set("callbackTarget", probe, "onEnterCallback", "Hit");
        var zone = Scenes.Obj("Zone", null, 0, 2);
        zone.AddComponent<BoxCollider2D>().isTrigger = true;
        zone.AddComponent<OnTriggerCollision2DEvent>().Set("callbackTarget", probe, "onEnterCallback", "Hit");
        // The ball starts at 2.5, above the trigger zone at 2 and the ground at 0, so falling
        // under its Rigidbody2D it meets the trigger before the ground.
        var ball = Scenes.Obj("Ball", null, 0, 2.5f);
        ball.AddComponent<Rigidbody2D>();
        var ballCollider = ball.AddComponent<BoxCollider2D>();
        Engine.Frames(40);
        // The trigger relay passes the entering collider, while the 2D collision relay passes a
        // Collision2D whose collider is the ball's.
        Assert.Same(ballCollider, probe.Got[3]);
        Assert.Same(ballCollider, ((Collision2D)probe.Got[4]).collider);
    }

    [Fact]
    public void InventoryItemMaterialFollowsItsState()
    {
        var materials = new[] { new Material("NotAvailable"), new Material("NotPurchased"), new Material("Purchased") };
        var go = new GameObject("Item");
        var image = go.AddComponent<Image>();
        var item = go.AddComponent<InventoryItem>().Set("available", false, "notAvailableMaterial", materials[0],
            "notPurchasedMaterial", materials[1], "purchasedMaterial", materials[2]);
        Engine.Frame();
        // An unavailable item shows the not-available material from its first frame; OnAvailable
        // and OnPurchased then switch the image's material in turn.
        Assert.Same(materials[0], image.material);
        item.OnAvailable();
        Assert.Same(materials[1], image.material);
        item.OnPurchased();
        Assert.Same(materials[2], image.material);
    }

    // ---------------------------------------------------------------- LanteNo

    [Fact]
    public void LanteNoStateMachineAndDispatcherDeliverToEntitiesAndChannels()
    {
        var log = new List<string>();
        var a = new GameObject("A").AddComponent<Entity>();
        var b = new GameObject("B").AddComponent<Entity>();
        Assert.Same(b, EntityManager.Instance().GetEntityFromID(b.ID));
        // The global state runs every frame alongside a's current state; after one, two and a
        // revert, a is back in state one.
        a.FSM.GlobalState = new Logged("global", log);
        a.ChangeState(new Logged("one", log));
        a.ChangeState(new Logged("two", log));
        a.RevertToPreviousState();
        b.ChangeState(new Logged("b", log));
        log.Clear();
        Engine.Frame();
        Assert.Equal(new[] { "global execute", "one execute", "b execute" }, log);
        log.Clear();
        var d = MessageDispatcher.Instance();
        // A direct message reaches a's current state first and then its global state.
        d.DispatchMessage(a.ID, MessageType.NO_MESSAGE, "now");
        d.DispatchMessage(1.0, a.ID, b.ID, MessageType.NO_MESSAGE, "later");
        // The type-addressed message reaches b only, not a, which sent it.
        d.DispatchMessage(0, a.ID, EntityType.DEFAULT_ENTITY_TYPE, MessageType.NO_MESSAGE, "type", false);
        // The broadcast channel reaches every entity, in the same current-then-global order for a.
        d.DispatchMessage(MessageType.NO_MESSAGE, "channel", MessageChannel.BROADCAST_CHANNEL);
        Assert.Equal(new[] { "one got " + a.ID + " now", "global got " + a.ID + " now", "b got " + b.ID + " type", "one got " + a.ID + " channel",
            "global got " + a.ID + " channel", "b got " + b.ID + " channel" }, log.Where(l => l.Contains("got")));
        log.Clear();
        Seconds(1.1f);
        // The delayed message to b is delivered only once its 1.0-second delay has passed and
        // DispatchDelayedMessages is called.
        d.DispatchDelayedMessages();
        Assert.Equal(new[] { "b got " + b.ID + " later" }, log.Where(l => l.Contains("got")));
        UnityEngine.Object.Destroy(a.gameObject);
        // A frame after its GameObject is destroyed, the entity can no longer be found by its ID.
        Engine.Frame();
        Assert.Null(EntityManager.Instance().GetEntityFromID(a.ID));
    }

    // ---------------------------------------------------------------- helpers

    int Lines { get { return Printed.Split('\n').Count(l => l.StartsWith("[DrawLine]")); } }

    [Fact]
    public void DebugXDrawsCubeRectAndPointEdges()
    {
        DebugX.DrawCube(Vector3.zero, Color.red, new Vector3(2, 4, 6));
        // A cube has 12 edges; size (2, 4, 6) gives half extents 1, 2 and 3 around the centre,
        // hence the corner (1, 2, 3).
        Assert.Equal(12, Lines);
        Assert.Contains("[DrawLine] (1.00, 2.00, 3.00) -> (-1.00, 2.00, 3.00)", Printed);
        DebugX.DrawRect(new Rect(2, 4, 6, 8), Color.red);
        // Line counts add up over the fact: the rectangle adds 4 edges for 16, with its far corner
        // at x + width = 8 and y + height = 12.
        Assert.Equal(16, Lines);
        Assert.Contains("[DrawLine] (8.00, 12.00, 0.00) -> (2.00, 12.00, 0.00)", Printed);
        DebugX.DrawPoint(Vector3.zero, Color.red, 1);
        // The point adds 15 lines, bringing the total to 31.
        Assert.Equal(31, Lines);
    }

    [Fact]
    public void CalCoolDrawsAnEquilateralTriangle()
    {
        new GameObject("CalCool").AddComponent<CalCool>().Set("length", 2f);
        Engine.Frame();
        Assert.Equal(6, Lines);
        // With length 2 the corners lie on a circle of radius 2, 120 degrees apart: 2 sin 120 is
        // about 1.73 and 2 cos 120 is -1.
        Assert.Contains("(0.00, 0.00, 2.00) -> (-1.73, 0.00, -1.00)", Printed);
        Assert.Contains("(0.00, 0.00, 2.00) -> (1.73, 0.00, -1.00)", Printed);
        Assert.Contains("(1.73, 0.00, -1.00) -> (-1.73, 0.00, -1.00)", Printed);
    }

    [Fact]
    public void ClockwiseComparerSortsPointsClockwiseAroundTheOrigin()
    {
        var points = new List<Vector2> { new Vector2(1, 0), new Vector2(2, 1), new Vector2(0, 1), new Vector2(1, 2) };
        points.Sort(new ClockwiseComparer(new Vector2(1, 1)));
        // Around (1, 1) the order runs left, top, right, bottom, which is clockwise starting from
        // the left point.
        Assert.Equal(new[] { new Vector2(0, 1), new Vector2(1, 2), new Vector2(2, 1), new Vector2(1, 0) }, points);
    }

    [Fact]
    public void ShuffleReordersAndKeepsTheElements()
    {
        // A fixed seed makes the shuffled order repeat, so the not-equal check cannot fail by
        // chance.
        UnityEngine.Random.InitState(3);
        var list = Enumerable.Range(0, 20).ToList();
        list.Shuffle();
        Assert.NotEqual(Enumerable.Range(0, 20), list);
        Assert.Equal(Enumerable.Range(0, 20), list.OrderBy(i => i));
    }

    [Fact]
    public void NullableIsTrueOnlyWhenSet()
    {
        // global:: picks the game's own Nullable type rather than System.Nullable; used as a
        // condition, a null one counts as false and an instance as true.
        global::Nullable none = null;
        Assert.False(none ? true : false);
        Assert.True(new global::Nullable() ? true : false);
    }
}
