/*
 * Exercises the outdoor menu screen UIOutDoor and the start screen, the ads, the coin and the
 * pointer helpers. It uses host objects that record opened URLs, shared text, banner and promo
 * state, the active scene and the time scale. OpenOutdoorScreen builds the screen through Example
 * and steps one frame. PressBack queues Escape for a frame. The tests check pausing and resuming,
 * which panel the back key closes, the values saved to PlayerPrefs, scene loads, the ad schedule,
 * the coin floor and the rule for when the pointer counts as over the interface.
 */
using Area730.CrossPromo;
using DeadMosquito.AndroidGoodies;
using MoreMountains.CorgiEngine;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

public class ScreenTests : HostTest
{
    private static UIOutDoor OpenOutdoorScreen()
    {
        var screen = Example.BuildOutdoorScreen();
        Frames(1);
        return screen;
    }

    private static void PressBack()
    {
        // Escape is the back key that the screen reacts to.
        Input.KeysDown.Add(KeyCode.Escape);
        Frames(1);
    }

    [Fact]
    public void LandingScreenLogsNoMicrophoneAndLoadsLoadingScene()
    {
        // A single frame must both log the no-microphone message and switch the active scene to
        // LoadingScene.
        new GameObject("StartScreen").AddComponent<StartScreen>();

        var log = Log(() => Frames(1));

        Assert.Contains("No Microphone", log);
        Assert.Equal("LoadingScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void OutdoorScreenStartsRunningAndBackOpensTheExitPanel()
    {
        // Time scale is zeroed first, so the check below shows that opening the screen sets it
        // back to 1.
        Time.timeScale = 0;

        var screen = OpenOutdoorScreen();

        Assert.Equal(1, Time.timeScale);
        Assert.True(MobileAdsManager.Instance.BannerShown);
        Assert.True(screen.WalkAnimator.enabled);
        Assert.Same(Object.FindObjectOfType<PlayerAniController>(), screen.playerSet);
        Assert.Same(Object.FindObjectOfType<ScreenShotControl>(), screen.ScreenShot);
        // With no panel open, back opens the exit panel and pauses the game.
        PressBack();
        Assert.True(screen.ExitPanel.activeSelf);
        Assert.Equal(0, Time.timeScale);
    }

    [Theory]
    [InlineData(false, true, false, true, true)]
    [InlineData(true, true, true, false, false)]
    [InlineData(false, false, false, true, false)]
    public void WalkHintAndPromoShowOnlyWhenDue(bool haveEnterWalk, bool promoLoaded, bool showNetMore, bool hint, bool promo)
    {
        // Rows traced: a first visit with the promo loaded shows the hint and the promo; a repeat
        // visit with net-more set shows neither; a first visit with nothing loaded shows only the
        // hint.
        if (haveEnterWalk)
        {
            PlayerPrefs.SetInt("HaveEnterWalk", 1);
        }
        CrossPromoController.Instance.Loaded = promoLoaded;
        PlayerPrefsKey.IsShowNetMore = showNetMore;

        var screen = OpenOutdoorScreen();

        Assert.Equal(hint, screen.WalkAnimator.enabled);
        Assert.Equal(promo, CrossPromoController.Instance.WindowShown);
    }

    [Fact]
    public void ClickPlayerAniSetsThatTriggerOnTheCat()
    {
        var screen = OpenOutdoorScreen();

        screen.ClickPlayerAni("Tickle");

        Assert.Equal(true, screen.playerSet.GetComponent<Animator>().Parameters["Tickle"]);
    }

    [Fact]
    public void MoreAppsOpensUnlessAScreenshotIsUnderWay()
    {
        var screen = OpenOutdoorScreen();
        // More-apps stays shut while a screenshot is being taken and while the screenshot panel is
        // open, and the banner stays up. Only with both clear does the panel open and the banner
        // hide.
        screen.ScreenShot.IsTakeShot = true;
        screen.ShowMoreApp();
        Assert.False(screen.MoreAppPanel.activeSelf);

        screen.ScreenShot.IsTakeShot = false;
        screen.ScreenShot.ScreenShotPanel.SetActive(true);
        screen.ShowMoreApp();
        Assert.False(screen.MoreAppPanel.activeSelf);
        Assert.True(MobileAdsManager.Instance.BannerShown);

        screen.ScreenShot.ScreenShotPanel.SetActive(false);
        screen.ShowMoreApp();
        Assert.True(screen.MoreAppPanel.activeSelf);
        Assert.False(MobileAdsManager.Instance.BannerShown);
    }

    [Fact]
    public void RateAndExitPanelsPauseAndTheirActionsResume()
    {
        var screen = OpenOutdoorScreen();

        // Showing the rate or exit panel pauses the game, and Rate and Exit resume it. Rate opens
        // the store page for this app, and Share puts the same page into the shared text.
        screen.ShowRatePanel();
        Assert.Equal(0, Time.timeScale);
        screen.Rate();
        Assert.Equal(1, Time.timeScale);
        Assert.False(screen.RatePanel.activeSelf);
        Assert.Equal("market://details?id=" + Application.identifier, Application.OpenedURL);

        screen.ShowRatePanel();
        screen.Share();
        Assert.False(screen.RatePanel.activeSelf);
        Assert.Contains("market://details?id=" + Application.identifier, AGShare.SharedText);

        screen.ShowExitPanel();
        Assert.Equal(0, Time.timeScale);
        screen.Exit();
        Assert.Equal(1, Time.timeScale);
        Assert.True(Application.HasQuit);
    }

    [Fact]
    public void ScreenChangesStoreTheirStateAndLoadTheirScenes()
    {
        SceneManager.LoadScene("OutScene");
        var screen = OpenOutdoorScreen();

        // The current scene is stored as PreviousScene before Games loads.
        screen.SmallGames();
        Assert.Equal("OutScene", PlayerPrefs.GetString("PreviousScene"));
        Assert.Equal("Games", SceneManager.GetActiveScene().name);

        // GoToWalk marks HaveEnterWalk, hides the banner, adds one due ad and loads InDoorScene.
        // The fade cover goes from alpha 0 to 1 within 13 frames.
        screen.GoToWalk();
        Assert.Equal(1, PlayerPrefs.GetInt("HaveEnterWalk"));
        Assert.False(MobileAdsManager.Instance.BannerShown);
        Assert.Equal(1, MobileAdsManager.Instance.AdsDue);
        Assert.Equal("InDoorScene", SceneManager.GetActiveScene().name);
        var cover = FadeIn.Instance.GetComponent<CanvasGroup>();
        Assert.Equal(0, cover.alpha);
        Frames(13);
        Assert.Equal(1, cover.alpha);

        screen.GoToOut();
        Assert.Equal("OutScene", SceneManager.GetActiveScene().name);

        // With no ads manager, GoToWalk must still load the indoor scene.
        MobileAdsManager.Instance = null;
        screen.GoToWalk();
        Assert.Equal("InDoorScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void BackClosesTheFirstOpenPanelInOrder()
    {
        var screen = OpenOutdoorScreen();
        // The back order is the more-apps, rate, download, exit and screenshot panels. Each press
        // closes the lowest-indexed panel still open, so after press k only the panels at index k
        // and above remain open.
        var panels = new[] { screen.MoreAppPanel, screen.RatePanel, screen.DownLoadPanel, screen.ExitPanel, screen.ScreenShot.ScreenShotPanel };
        foreach (var panel in panels)
        {
            panel.SetActive(true);
        }

        for (var closed = 1; closed <= panels.Length; closed++)
        {
            PressBack();
            for (var i = 0; i < panels.Length; i++)
            {
                Assert.Equal(i >= closed, panels[i].activeSelf);
            }
        }
        // Once every panel is closed, back opens the exit panel again.
        PressBack();
        Assert.True(screen.ExitPanel.activeSelf);
    }

    [Fact]
    public void MoreAppsStoresTheChosenLinkForTheDownloadPanel()
    {
        var screen = OpenOutdoorScreen();
        var more = screen.MoreAppPanel.GetComponent<UIMore>();
        screen.ShowMoreApp();

        // The chosen index picks the link whose id ends in the index plus one, as two digits: 0
        // gives 01 and 10 gives 11. DownLoad opens that link and shows the download panel.
        more.ClickMoreApp(0);
        screen.DownLoad();
        Assert.True(screen.DownLoadPanel.activeSelf);
        Assert.Equal("market://details?id=com.example.moreapp01", Application.OpenedURL);
        more.ClickMoreApp(10);
        screen.DownLoad();
        Assert.Equal("market://details?id=com.example.moreapp11", Application.OpenedURL);

        // Closing the panel brings the banner back, and sharing from it includes this app's
        // identifier.
        more.ClosePanel();
        Assert.False(screen.MoreAppPanel.activeSelf);
        Assert.True(MobileAdsManager.Instance.BannerShown);
        more.Share();
        Assert.Contains(Application.identifier, AGShare.SharedText);
    }

    [Fact]
    public void AnAdIsDueOnSceneChangesOneFourAndNine()
    {
        var ads = new GameObject("MobileAdsManager").AddComponent<MobileAdsManager>();
        var due = new System.Collections.Generic.List<int>();

        // Ten scene changes are made, recording each one that raised AdsDue. Only changes 1, 4 and
        // 9 do.
        for (var change = 1; change <= 10; change++)
        {
            var before = ads.AdsDue;
            ads.ShowInterstitialAds("OutScene");
            if (ads.AdsDue > before)
            {
                due.Add(change);
            }
        }

        Assert.Equal(new[] { 1, 4, 9 }, due);
    }

    [Fact]
    public void CoinsStartAt200AndNeverGoBelowZero()
    {
        // Worked trace: coins start at 200; +50 gives 250; -100 gives 150; -500 would give -350,
        // which is held at 0.
        Assert.Equal(200, PlayerPrefsKey.GetGameCoins());
        PlayerPrefsKey.AddGameCoins(50);
        Assert.Equal(250, PlayerPrefsKey.GetGameCoins());
        PlayerPrefsKey.AddGameCoins(-100);
        Assert.Equal(150, PlayerPrefsKey.GetGameCoins());
        PlayerPrefsKey.AddGameCoins(-500);
        Assert.Equal(0, PlayerPrefsKey.GetGameCoins());
    }

    [Fact]
    public void PointerCountsAsOverTheInterfaceAfterAPanelClosesOrForAFirstTouchOverIt()
    {
        // At time 10, a panel closed 0.4 seconds ago still counts as the pointer being over the
        // interface, and one closed a full second ago does not.
        Time.time = 10;
        PlayerPrefsKey.MoreCloseTime = 9.6f;
        Assert.True(PlayerPrefsKey.IsMouseOverUGUI);

        PlayerPrefsKey.MoreCloseTime = 9;
        Assert.False(PlayerPrefsKey.IsMouseOverUGUI);
        // A touch counts only once the event system reports that same finger id, 3, as over the
        // interface.
        Input.Touches.Add(new Touch { fingerId = 3 });
        Assert.False(PlayerPrefsKey.IsMouseOverUGUI);
        EventSystem.current.FingersOverUI.Add(3);
        Assert.True(PlayerPrefsKey.IsMouseOverUGUI);
    }
}
