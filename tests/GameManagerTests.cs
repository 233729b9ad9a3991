/*
 * Drives the level scene through the example's Scenes: each test loads a level, which builds a
 * GameManager and runs the frame in which it starts, then clicks, waits or shoots and checks the
 * panels, time scale, saved prefs, reported achievements, the ad singleton's banners and the
 * interstitial lines captured from the console. The engine lists, PlayerPrefs, Time.timeScale, the
 * ad flags and the banner dictionary all last for the whole run, so each test first sets the
 * values it checks. The helper Interstitial clears the captured log after loading, so only the
 * outcome's lines are counted.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using admob;
using Heyzap;
using StartApp;
using Xunit;

// The engine stand-in is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The level scene, built and run frame by frame by the example's Scenes as the game's host does.
/// </summary>
public class GameManagerTests {
    /// <summary>
    /// xUnit builds a new instance for each test, so each test writes to its own writer, and the
    /// constructor points the console at it.
    /// </summary>
    readonly StringWriter log = new StringWriter();
    static Admob ads { get { return Admob.Instance(); } }

    public GameManagerTests()
    {
        Console.SetOut(log);
    }

    /// <summary>
    /// Scenes.Level records the time under the name, loads the scene and runs its first frame, so
    /// the manager returned has already run Start.
    /// </summary>
    static GameManager Level(string name = "Level1", float minutes = 5, float seconds = 0)
    {
        Scenes.Level(name, minutes, seconds);
        return (GameManager)Scenes.script;
    }

    /// <summary>
    /// Clicks GameActions with the given word and runs no frame, so only what the action does at
    /// once can be checked straight after.
    /// </summary>
    static void Pause(string action = "Pause")
    {
        Scenes.Click("GameActions", action);
    }

    /// <summary>
    /// Shoot hides the Finish-tagged target, and 1.6 seconds are 48 frames of 1/30, after which the
    /// tests expect the completion to show; the freeze comes 1.5 seconds later.
    /// </summary>
    static void Complete()
    {
        Scenes.Shoot();
        Scenes.Wait(1.6f);
    }

    /// <summary>
    /// Zeroes the countdown on the running manager, then waits the same 48 frames for the failure
    /// to show.
    /// </summary>
    static void TimeOver()
    {
        GameManager game = (GameManager)Scenes.script;
        game.minutes = 0;
        game.seconds = 0;
        Scenes.Wait(1.6f);
    }

    /// <summary>
    /// The scale must still be 1 on entry, so the freeze is shown to come only after the given
    /// wait, together with the camera's flag.
    /// </summary>
    static void FreezesAfter(float seconds, GameManager game)
    {
        Assert.Equal(1, Time.timeScale);
        Scenes.Wait(seconds);
        Assert.Equal(0, Time.timeScale);
        Assert.True(game.action_Cam.HaveAnotherTimeSytem);
    }

    static void NoBanners(params string[] names)
    {
        foreach (string name in names)
            Assert.DoesNotContain(name, ads.banners.Keys);
    }

    string[] Interstitials()
    {
        // Each match is one console line, because a dot does not cross a newline, and the group
        // holds the network's name, such as AdMob or Unity Ads.
        return Regex.Matches(log.ToString(), "(.+) interstitial shown").Select(match => match.Groups[1].Value).ToArray();
    }

    // Loads a level with only the networks asked for ready, runs the outcome and names the one
    // network whose interstitial it showed.
    string Interstitial(Action outcome, bool admob, bool unityAds, bool heyzap)
    {
        // Loading first lets Start ready the networks before their flags are overwritten; StartApp
        // keeps what Start left, and the log is cleared so that nothing printed during the load is
        // counted.
        Level();
        ads.interstitialReady = admob;
        Advertisement.ready = unityAds;
        HZInterstitialAd.ready = heyzap;
        log.GetStringBuilder().Clear();
        outcome();
        // Fails unless exactly one interstitial showed, and returns its network's name.
        return Assert.Single(Interstitials());
    }

    [Fact]
    public void StartRemovesEarlierBannersShowsGamePlayAndStartsTheAdNetworks()
    {
        string[] earlier = { "LoadingAd", "LoadingAd1", "PauseAd", "CompleteAd", "FailAd" };
        foreach (string banner in earlier)
            ads.banners[banner] = AdPosition.TOP_CENTER;
        // Planted banners, a zero time scale and the networks' flags turned off show that Start
        // clears, restores and readies them.
        Time.timeScale = 0;
        Advertisement.ready = HZInterstitialAd.ready = StartAppWrapper.ready = false;
        GameManager game = Level();
        NoBanners(earlier);
        Assert.Equal(AdPosition.BOTTOM_CENTER, ads.banners["GamePlay"]);
        Assert.Equal(1, Time.timeScale);
        Assert.NotNull(game.action_Cam);
        Assert.True(Advertisement.ready && HZInterstitialAd.ready && StartAppWrapper.ready);
    }

    [Fact]
    public void CountdownShowsMinutesAndSecondsAndBorrowsAMinute()
    {
        // Load runs one frame, leaving about 62.22 seconds, shown as 1:02; three more seconds
        // leave about 59.22, so the test expects a minute borrowed and 0:59.
        GameManager game = Level("Level1", 1, 2.25f);
        Assert.Equal("1:02", game.timeText.text);
        Scenes.Wait(3);
        Assert.Equal("0:59", game.timeText.text);
    }

    [Fact]
    public void TimeOverShowsFailedPanelAndAnInterstitialThenFreezes()
    {
        GameManager game = Level("Level1", 0, 1);
        // 2.6 seconds are 78 frames, well past the one second left plus the 48 frames the failure
        // takes to show.
        Scenes.Wait(2.6f);
        Assert.True(game.FailedPanel.activeSelf);
        Assert.False(game.CompletePanel.activeSelf);
        Assert.Equal(AdPosition.TOP_CENTER, ads.banners["FailAd"]);
        NoBanners("GamePlay");
        Assert.Single(Interstitials());
        FreezesAfter(1.5f, game);
    }

    [Fact]
    public void CompletionShowsCompletePanelSavesTheLevelAndPaysThenFreezes()
    {
        // Zeroing the coins and the level's flag first makes the expected 100 and 1 come from this
        // completion alone.
        PlayerPrefs.SetInt("Coins", 0);
        PlayerPrefs.SetInt("Level2", 0);
        Social.reported.Clear();
        GameManager game = Level("Level2");
        Complete();
        Assert.True(game.CompletePanel.activeSelf);
        Assert.False(game.FailedPanel.activeSelf);
        Assert.Equal(AdPosition.TOP_CENTER, ads.banners["CompleteAd"]);
        NoBanners("GamePlay");
        Assert.Single(Interstitials());
        Assert.Equal("100", game.coinsText.text);
        Assert.Equal(1, PlayerPrefs.GetInt("Level2"));
        Assert.Equal(100, PlayerPrefs.GetInt("Coins"));
        Assert.Equal(100, Social.reported["YOUR_ACHIEVEMENT_ID_1"]);
        FreezesAfter(1.5f, game);
    }

    [Fact]
    public void PauseShowsPausePanelAndBannerAndFreezes()
    {
        GameManager game = Level();
        Pause();
        Assert.True(game.PausePanel.activeSelf);
        NoBanners("GamePlay");
        Assert.Equal(AdPosition.TOP_CENTER, ads.banners["PauseAd"]);
        Assert.Single(Interstitials());
        Assert.True(game.action_Cam.HaveAnotherTimeSytem);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void ResumeReversesThePause()
    {
        GameManager game = Level();
        Pause();
        Pause("Resume");
        Assert.False(game.PausePanel.activeSelf);
        Assert.Equal(AdPosition.BOTTOM_CENTER, ads.banners["GamePlay"]);
        NoBanners("PauseAd");
        Assert.False(game.action_Cam.HaveAnotherTimeSytem);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void HomeLoadsTheMenu()
    {
        Level();
        Pause();
        Pause("Home");
        // Index 0 is Menu, because the static constructor of Scenes loads it first.
        Assert.Equal(0, Application.loadedLevel);
        Assert.Equal(1, Time.timeScale);
        NoBanners("PauseAd", "CompleteAd", "FailAd", "GamePlay");
    }

    [Fact]
    public void ReStartReloadsTheLevel()
    {
        GameManager game = Level("Level3");
        Pause();
        Pause("ReStart");
        Assert.Equal("Level3", Application.loadedLevelName);
        // Reloading builds a new manager, so a different object shows that the scene was rebuilt.
        Assert.NotSame(game, Scenes.script);
        Assert.Equal(1, Time.timeScale);
        NoBanners("PauseAd");
    }

    [Fact]
    public void NextLoadsLevelSelection()
    {
        Level();
        Complete();
        // Completion leaves the freeze 1.5 seconds away, so the test sets the scale to zero itself
        // in order to see Next restore it.
        Time.timeScale = 0;
        Pause("Next");
        Assert.True(GameManager.nextPress);
        Assert.Equal(1, Time.timeScale);
        NoBanners("CompleteAd");
        Assert.Equal("LevelSelection", Application.loadedLevelName);
    }

    [Fact]
    public void CivilianKilledFailsAtOnceAndFreezesASecondLater()
    {
        GameManager game = Level();
        // Only AdMob is readied here, and failure tries AdMob first, so it is the network
        // expected.
        ads.interstitialReady = true;
        Scenes.Click("CivilianGotKilled", null);
        Assert.True(game.FailedPanel.activeSelf);
        Assert.Equal(AdPosition.TOP_CENTER, ads.banners["FailAd"]);
        Assert.Equal(new[] { "AdMob" }, Interstitials());
        FreezesAfter(1.1f, game);
    }

    [Fact]
    public void PauseTriesUnityAdsThenHeyzapThenStartAppAndLoadsTheNext()
    {
        // Each case leaves AdMob ready, so a pause never picks it; after StartApp shows, its flag
        // is true again, so another ad has been loaded.
        Action pause = () => Pause();
        Assert.Equal("Unity Ads", Interstitial(pause, true, true, true));
        Assert.Equal("Heyzap", Interstitial(pause, true, false, true));
        Assert.Equal("StartApp", Interstitial(pause, true, false, false));
        Assert.True(StartAppWrapper.ready);
    }

    [Fact]
    public void CompletionTriesUnityAdsThenAdMobThenHeyzapThenStartApp()
    {
        Assert.Equal("Unity Ads", Interstitial(Complete, true, true, true));
        Assert.Equal("AdMob", Interstitial(Complete, true, false, true));
        Assert.Equal("Heyzap", Interstitial(Complete, false, false, true));
        Assert.Equal("StartApp", Interstitial(Complete, false, false, false));
    }

    [Fact]
    public void FailureTriesAdMobThenUnityAdsThenHeyzapThenStartApp()
    {
        // Both kinds of failure go through all four cases, each on a freshly loaded level.
        foreach (Action fail in new Action[] { TimeOver, () => Scenes.Click("CivilianGotKilled", null) })
        {
            Assert.Equal("AdMob", Interstitial(fail, true, true, true));
            Assert.Equal("Unity Ads", Interstitial(fail, false, true, true));
            Assert.Equal("Heyzap", Interstitial(fail, false, false, true));
            Assert.Equal("StartApp", Interstitial(fail, false, false, false));
        }
    }

    [Fact]
    public void PauseInterstitialStopsAfterHeyzapButNotAfterUnityAds()
    {
        Assert.Equal("Unity Ads", Interstitial(() => Pause(), false, true, true));
        Pause("Resume");
        // After a Unity Ads pause, a later pause in the same scene shows a second interstitial
        // once Unity Ads is ready again.
        Advertisement.ready = true;
        Pause();
        Assert.Equal(2, Interstitials().Length);
        Assert.Equal("Heyzap", Interstitial(() => Pause(), false, false, true));
        Pause("Resume");
        // After a Heyzap pause, the next pause in that scene shows none, although StartApp may
        // still be ready.
        Pause();
        Assert.Single(Interstitials());
    }

    [Fact]
    public void OnlyTheFirstOutcomeShowsAnInterstitial()
    {
        GameManager game = Level();
        // Completion has already shown its interstitial, so killing a civilian afterwards opens
        // the failed panel but adds no ad, even with AdMob ready.
        Complete();
        ads.interstitialReady = true;
        Scenes.Click("CivilianGotKilled", null);
        Assert.True(game.FailedPanel.activeSelf);
        Assert.Single(Interstitials());
    }

    [Fact]
    public void CoinsArePaidOncePerSceneLoad()
    {
        PlayerPrefs.SetInt("Coins", 0);
        Level();
        Complete();
        // One more second after completion shows that nothing is paid a second time within the
        // scene.
        Scenes.Wait(1);
        Assert.Equal(100, PlayerPrefs.GetInt("Coins"));
        // ReStart loads the level inside the click; the one-frame wait runs its first frame, in
        // which the new manager starts, as Scenes.Load would.
        Pause("ReStart");
        Scenes.Wait(Scenes.frameStep);
        Complete();
        Assert.Equal(200, PlayerPrefs.GetInt("Coins"));
    }

    [Fact]
    public void EvenLevelsReportTheirOwnAchievement()
    {
        Social.reported.Clear();
        // The test expects Level8 to report id 4 and Level14 id 7, half the level number, and
        // Level1 to report nothing.
        foreach (string level in new[] { "Level1", "Level8", "Level14" })
        {
            Level(level);
            Complete();
        }
        Assert.Equal(new[] { "YOUR_ACHIEVEMENT_ID_4", "YOUR_ACHIEVEMENT_ID_7" }, Social.reported.Keys.OrderBy(id => id));
        // Two more seconds pass, after which the log must hold exactly one unlock line for the
        // seventh.
        Scenes.Wait(2);
        Assert.Single(Regex.Matches(log.ToString(), "7th Achievement Unlocked!"));
    }

    [Fact]
    public void ActionsThatDoNotApplyDoNothing()
    {
        GameManager game = Level();
        // Resume without a pause and the word Quit must both leave the panel, scale, scene and
        // nextPress as they were.
        Pause("Resume");
        Pause("Quit");
        Assert.False(game.PausePanel.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("Level1", Application.loadedLevelName);
        Assert.False(GameManager.nextPress);
        // Readying Unity Ads before each of two pauses still yields one interstitial, so a pause
        // while already paused shows nothing more.
        Advertisement.ready = true;
        Pause();
        Advertisement.ready = true;
        Pause();
        Assert.Single(Interstitials());
        Assert.Equal(AdPosition.TOP_CENTER, ads.banners["PauseAd"]);
    }
}
