/*
 * Drives the gun-selection scene through the example's Scenes. Open seeds the coin count and the
 * sniper's lock in PlayerPrefs before loading, so the first frame's Start reads them. The tests
 * then click the scene's public methods and check the two guns, the three buttons, the texts, the
 * banners and which scene is loaded. Click runs one frame after each call, so that what the script
 * refreshes per frame can be checked; GoBack is clicked without that frame so its immediate state
 * can be seen.
 */
using UnityEngine;
using admob;
using Xunit;

/// <summary>
/// The gun-selection scene, built and run by the example's Scenes as the game's host does.
/// </summary>
public class GunSelectionTests {
    static Admob ads { get { return Admob.Instance(); } }

    static GunSelection Open(int coins = 0, int unlocked = 0)
    {
        PlayerPrefs.SetInt("Coins", coins);
        PlayerPrefs.SetInt("UnlockSniper", unlocked);
        Scenes.Guns();
        return (GunSelection)Scenes.script;
    }

    static void Click(string method, string argument = null)
    {
        Scenes.Click(method, argument);
        Scenes.Wait(Scenes.frameStep);
    }

    /// <summary>
    /// The index is 0 or 1 for the two guns; every button listed must be active, and any of Lock,
    /// Select and buy not listed must be inactive.
    /// </summary>
    static void Shows(GunSelection guns, int index, params GameObject[] buttons)
    {
        Assert.Equal(index, guns.gunIndex);
        Assert.True(guns.Guns[index].activeSelf);
        Assert.False(guns.Guns[1 - index].activeSelf);
        Assert.Equal(index == 1, guns.rifle2Panel.activeSelf);
        Assert.Equal(index != 1, guns.rifle1Panel.activeSelf);
        foreach (GameObject button in new[] { guns.LockBtn, guns.SelectBtn, guns.buyBtn })
            Assert.Equal(System.Array.IndexOf(buttons, button) >= 0, button.activeSelf);
    }

    [Fact]
    public void OpeningShowsTheFirstGunAndTheBanner()
    {
        // A zero scale left behind shows that opening the scene restores it to 1.
        Time.timeScale = 0;
        GunSelection guns = Open();
        Shows(guns, 0, guns.SelectBtn);
        Assert.False(guns.LoadingPanel.activeSelf);
        Assert.True(guns.falseNow.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(AdPosition.BOTTOM_CENTER, ads.banners["GunSelectAd1"]);
    }

    [Fact]
    public void NextWrapsAndPreviousStopsAtTheFirstGun()
    {
        GunSelection guns = Open();
        // From the first gun, Next shows the locked sniper with Lock and buy; Previous at 0 stays
        // at 0, and two Nexts from 0 wrap back to 0.
        Click("Next");
        Shows(guns, 1, guns.LockBtn, guns.buyBtn);
        Click("Previous");
        Shows(guns, 0, guns.SelectBtn);
        Click("Previous");
        Shows(guns, 0, guns.SelectBtn);
        Click("Next");
        Click("Next");
        Shows(guns, 0, guns.SelectBtn);
    }

    [Fact]
    public void CoinsAndLockStateFollowEveryFrame()
    {
        GunSelection guns = Open(42);
        Assert.Equal("42", guns.coinsText.text);
        Assert.Equal(string.Empty, guns.buyText.text);
        Click("Next");
        Assert.Equal("You Need 500 Coins To Unlock!", guns.buyText.text);
        // Prefs changed from outside show after one frame with no click: the sniper becomes
        // selectable and the coins read 7.
        PlayerPrefs.SetInt("UnlockSniper", 1);
        PlayerPrefs.SetInt("Coins", 7);
        Scenes.Wait(Scenes.frameStep);
        Shows(guns, 1, guns.SelectBtn);
        Assert.Equal("7", guns.coinsText.text);
    }

    [Fact]
    public void BuyingTheSniperTakes500CoinsOnlyWhenThereAreEnough()
    {
        GunSelection guns = Open(499);
        Click("Next");
        // 499 is one short of 500, so nothing is taken; on the first gun even 600 buys nothing; on
        // the sniper, 600 - 500 leaves 100.
        Click("BuyGun");
        Assert.Equal(499, PlayerPrefs.GetInt("Coins"));
        PlayerPrefs.SetInt("Coins", 600);
        Click("Previous");
        Click("BuyGun");
        Assert.Equal(600, PlayerPrefs.GetInt("Coins"));
        Click("Next");
        Click("BuyGun");
        Assert.Equal(100, PlayerPrefs.GetInt("Coins"));
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockSniper"));
        Shows(guns, 1, guns.SelectBtn);
    }

    [Fact]
    public void SelectSavesTheGunAndLoadsLevelSelection()
    {
        Open(0, 1);
        // A menu banner planted beforehand must also be removed by the selection.
        ads.banners["MenuAd"] = AdPosition.TOP_CENTER;
        Click("Next");
        Click("SelectSniper");
        Assert.Equal(1, PlayerPrefs.GetInt("SniperSelected"));
        Assert.DoesNotContain("MenuAd", ads.banners.Keys);
        Assert.DoesNotContain("GunSelectAd1", ads.banners.Keys);
        Assert.Equal("LevelSelection", Application.loadedLevelName);
    }

    [Fact]
    public void GoBackFillsTheLoadingBarThenLoadsSelectionScene()
    {
        GunSelection guns = Open();
        // No frame is run, so the panels and the banner are checked as the click itself leaves
        // them.
        Scenes.Click("GoBack", null);
        Assert.False(guns.falseNow.activeSelf);
        Assert.True(guns.LoadingPanel.activeSelf);
        Assert.DoesNotContain("GunSelectAd1", ads.banners.Keys);
        Scenes.Wait(1);
        // After 30 frames about a fifth of the bar is filled and the scene is unchanged; by 3.1
        // seconds in all, the selection scene is loaded.
        Assert.InRange(guns.fillBar.fillAmount, 0.19f, 0.21f);
        Assert.Equal("GunSelection", Application.loadedLevelName);
        Scenes.Wait(2.1f);
        Assert.Equal("SelectionScene", Application.loadedLevelName);
    }

    [Fact]
    public void SocialLinksOpenTheirPageAndOtherNamesNothing()
    {
        Open();
        Click("SocialLinks", "fb");
        Assert.Equal("https://www.facebook.com/ExampleGameStudio/", Application.openedURL);
        Click("SocialLinks", "instagram");
        Assert.Equal("https://www.instagram.com/examplegamestudio/", Application.openedURL);
        // One assertion comes after both clicks: the last address kept must still be the twiter
        // page's, so youtube opened no other page.
        Click("SocialLinks", "twiter");
        Click("SocialLinks", "youtube");
        Assert.Equal("https://twitter.com/ExampleGameStudio", Application.openedURL);
    }
}
