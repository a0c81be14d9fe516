using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>Banner, interstitials, rewarded video, remove-ads purchase, analytics.</summary>
public class AdsAndPurchaseTests : GameTest
{
    /// <summary>
    /// Bar height with no banner: the tests expect BottomBarY to fall back to this value whenever
    /// the banner is destroyed.
    /// </summary>
    private const float BottomBarHeight = EinsteinUIMatchScript.BOTTOM_BOARD_BAR_HEIGHT_IN_UNITS;

    public override void Dispose()
    {
        // Reset before base.Dispose, whose assertion may throw, so a store that completes
        // purchases never carries over into the next test.
        UnityPurchasing.CompletePurchasesForTests = false;
        base.Dispose();
    }

    /// <summary>
    /// Counts matching lines, not occurrences, from index from to the end; from must lie between 0
    /// and Log.Count, or GetRange throws. With 40 lines and a mark of 30, only the last 10 are
    /// searched.
    /// </summary>
    private int Count(string fragment, int from = 0) => Log.GetRange(from, Log.Count - from).FindAll(l => l.Contains(fragment)).Count;

    private static float BottomBarY() => GameObject.Find("BottomBannerArea").GetComponent<RectTransform>().anchoredPosition.y;

    /// <summary>
    /// Starts from the main menu; the final wait lets the match open before the test goes on.
    /// </summary>
    private void EnterMatch(int board) => Run("click ButtonEasy", "click BoardElem_" + board, "wait 3");

    /// <summary>Types the answer, then waits for the medal to reach board selection.</summary>
    private void WinMatch()
    {
        TypeTheAnswer();
        // The 6 s wait lets the win play out and return to board selection, which the caller then
        // checks.
        Assert.True(Shows(Run("wait 6", "show"), "EinsteinUISelectBoard"));
    }

    /// <summary>Whether the screen text holds an active object of that name.</summary>
    private static bool Shows(string screen, string name) => Regex.IsMatch(screen, @"(?m)^\s*" + Regex.Escape(name) + @"\b");

    private void OpenPurchasePanel()
    {
        // The panel opens after seven clicks on the logo, and the assertion confirms it opened.
        for (int i = 0; i < 7; i++) Run("click ButtonLogo");
        Assert.True(Shows(Run("show"), "PanelManagePurchases"));
    }

    /// <summary>The watch time is kept on the device clock: moves it back as if that much time had passed.</summary>
    private static void SetWatchedVideoMinutesAgo(double minutes)
    {
        // Stores UtcNow minus the given minutes as ticks, so 29.5 stays inside the 30 banner-free
        // minutes and 31 falls outside them.
        PlayerPrefs.SetString("last_rewarded_video_ticks", (DateTime.UtcNow - TimeSpan.FromMinutes(minutes)).Ticks.ToString());
    }

    [Fact]
    public void BannerShowsOnlyInMatchAndMovesBottomBarUp()
    {
        Run("wait 3", "click ButtonEasy", "wait 3");
        // Board selection alone never shows a banner.
        Assert.Equal(0, Count("AdMob: banner shown"));

        Run("click BoardElem_1", "wait 3");
        Assert.Equal(1, Count("AdMob: banner shown"));
        // 50 dp at 420 dpi = 131.25 px, plus the 1.5 % padding of the 1920 px canvas
        Assert.Equal(BottomBarHeight + 131.25f + 28.8f, BottomBarY(), 1);

        // Leaving the match destroys the banner, and returning to the main menu shows none: the
        // count stays at 1.
        Run("click ButtonSettings", "click ButtonExitMatch", "wait 3");
        Assert.Equal(1, Count("AdMob: banner destroyed"));
        Run("click ButtonBack", "wait 3");
        Assert.Equal(1, Count("AdMob: banner shown"));
    }

    [Fact]
    public void HideBannerButtonAndBannerBorderPlusMinus()
    {
        EnterMatch(1);
        float shownY = BottomBarY();
        Run("click ButtonBannerBorderPlus", "wait 1");
        // Plus raises the bar by 10 units.
        Assert.Equal(shownY + 10f, BottomBarY(), 1);

        // Border 10 -> 0 -> -10 -> -20 -> -30, then the next click hides the banner
        for (int i = 0; i < 4; i++) Run("click ButtonBannerHide", "wait 1");
        // Four hide clicks after plus: +10 - 40 = -30 from the original height.
        Assert.Equal(shownY - 30f, BottomBarY(), 1);
        Run("click ButtonBannerHide", "wait 2");
        Assert.Equal(1, Count("AdMob: banner destroyed"));
        Assert.Equal(BottomBarHeight, BottomBarY(), 1);
        Assert.False(Shows(Run("show Canvas"), "ButtonBannerHide"));

        // Back after 42 s, but the hide button only 150 s after the click
        Run("wait 41");
        // 2 + 41 = 43 s since the hiding click, past the 42 s; the -30 border is kept.
        Assert.Equal(2, Count("AdMob: banner shown"));
        Assert.Equal(shownY - 30f, BottomBarY(), 1);
        Assert.False(Shows(Run("show Canvas"), "ButtonBannerHide"));
        // 2 + 41 + 110 = 153 s since the hiding click, past the 150 s for the hide button.
        Run("wait 110");
        Assert.True(Shows(Run("show Canvas"), "ButtonBannerHide"));
    }

    [Fact]
    public void InterstitialAfterWinAtBoardSelectionAtMostEvery11Minutes()
    {
        // The first interstitial may come 264 s (40 % of 11 minutes) after the start
        Run("wait 270");
        EnterMatch(1);
        WinMatch();
        Assert.Equal(1, Count("AdMob: interstitial shown"));
        Assert.True(Logged("Firebase: SELBOARD_SHOW_INTERSTITIAL"));

        // A second win right after the first shows no interstitial.
        Run("click BoardElem_2", "wait 3");
        WinMatch();
        Assert.Equal(1, Count("AdMob: interstitial shown"));

        // 660 s is the 11-minute gap, so this third win gets the second interstitial.
        Run("wait 660", "click BoardElem_3", "wait 3");
        WinMatch();
        Assert.Equal(2, Count("AdMob: interstitial shown"));
    }

    [Fact]
    public void InterstitialOnPanelOpenedAfter17MinutesOfMatch()
    {
        EnterMatch(1);
        // After about 300 s of match, opening a panel only loads an interstitial; none is shown
        // yet.
        Run("wait 300", "click ButtonSettings", "wait 1", "click ButtonCloseSettings");
        Assert.True(Logged("AdMob: interstitial loaded"));
        Assert.Equal(0, Count("AdMob: interstitial shown"));

        Run("wait 730");
        // 300 + 1 + 730 s, plus the entry wait, passes 17 minutes; the assertion checks the match
        // clock directly.
        Assert.True(Game.currentMatch.currentTimeSeconds >= 17 * 60);
        Run("click ButtonSettings", "wait 1");
        Assert.Equal(1, Count("AdMob: interstitial shown"));

        // A second panel 60 s later shows no further interstitial.
        Run("click ButtonCloseSettings", "wait 60", "click ButtonHelp", "wait 1");
        Assert.Equal(1, Count("AdMob: interstitial shown"));
    }

    [Fact]
    public void WatchedVideoGives30BannerFreeMinutes()
    {
        EnterMatch(1);
        Assert.True(Shows(Run("show Canvas"), "ButtonWatchVideo"));
        string panel = Run("click ButtonWatchVideo", "show PanelWatchVideo");
        Assert.True(Shows(panel, "ButtonWatchVideoNow"));
        Assert.False(Shows(panel, "TextErrorVideoNotAvailable"));

        // The reward destroys the banner, drops the bar to its base height and hides the watch
        // button.
        Run("click ButtonWatchVideoNow", "wait 2");
        Assert.True(Logged("AdMob: rewarded video rewarded"));
        Assert.Equal(1, Count("AdMob: banner destroyed"));
        Assert.Equal(BottomBarHeight, BottomBarY(), 1);
        Assert.False(Shows(Run("show Canvas"), "ButtonWatchVideo"));

        Run("wait 60");
        // Still within the 30 free minutes, so no banner comes back.
        SetWatchedVideoMinutesAgo(29.5);
        Run("wait 2");
        Assert.Equal(1, Count("AdMob: banner shown"));

        SetWatchedVideoMinutesAgo(31);
        // Past the free time, the banner shows again and the bar rises above its base.
        Run("wait 2");
        Assert.Equal(2, Count("AdMob: banner shown"));
        Assert.True(BottomBarY() > BottomBarHeight);
    }

    [Fact]
    public void VideoNotAvailableWhenNoneIsLoaded()
    {
        EnterMatch(1);
        Run("click ButtonWatchVideo", "click ButtonWatchVideoNow", "wait 2");
        // The one loaded video was watched; the next is asked for 30 s later. Banner back after its free time:
        SetWatchedVideoMinutesAgo(31);
        Run("wait 2");

        // With no video loaded, the panel shows the error text instead of the watch-now button.
        string panel = Run("click ButtonWatchVideo", "show PanelWatchVideo");
        Assert.True(Shows(panel, "TextErrorVideoNotAvailable"));
        Assert.False(Shows(panel, "ButtonWatchVideoNow"));

        // The hidden watch button cannot be clicked by the player: its handler is called as a video gone meanwhile would
        Run("click ButtonCloseWatchVideo");
        GameObject.Find("EinsteinUIMatch").GetComponent<EinsteinUIMatchScript>().HandleClickedStartRewardedVideoNow();
        // The toast holds the translated error text in quotes; the reward count stays at the
        // single earlier video.
        Assert.Contains("\"" + Game.translationManager.GetErrorVideoNotLoaded() + "\"", Run("show Toast"));
        Assert.Equal(1, Count("AdMob: rewarded video rewarded"));
    }

    [Fact]
    public void BuyRemoveAdsAtTheUnpaidStoreLeavesAdsOn()
    {
        // no file in the data folder makes a purchase
        System.IO.File.WriteAllText(System.IO.Path.Combine(DataDir, "PurchaseReceipts.txt"), "remove_ads\n");
        // After the restart, the written file is expected to change nothing: the purchase is still
        // declined and ads stay on.
        Restart();
        OpenPurchasePanel();
        Run("click ButtonPurchaseRemoveAds", "wait 1");
        Assert.True(Logged("Store: purchase of remove_ads declined"));
        Assert.False(Game.purchaseManager.IsAdsRemovedPurchased());

        Run("click ButtonPurchasesClose", "wait 25");
        // An interstitial loading 25 s later shows that ads are still active.
        Assert.True(Logged("AdMob: interstitial loaded"));
        EnterMatch(1);
        Assert.Equal(1, Count("AdMob: banner shown"));
    }

    [Fact]
    public void PurchaseCompletedByTheStoreRemovesAdsAcrossRestart()
    {
        UnityPurchasing.CompletePurchasesForTests = true;
        OpenPurchasePanel();
        Run("click ButtonPurchaseRemoveAds", "wait 1");
        // Turned off at once, so only this one purchase completes.
        UnityPurchasing.CompletePurchasesForTests = false;
        Assert.True(Logged("Store: purchase of remove_ads completed"));
        Assert.True(Game.purchaseManager.IsAdsRemovedPurchased());

        Restart();
        // Counts from here cover only the restarted game.
        int mark = Log.Count;
        Run("wait 25");
        Assert.True(Game.purchaseManager.IsAdsRemovedPurchased());
        EnterMatch(1);
        // With the receipt kept across the restart, no interstitial loads, no banner shows and the
        // watch button stays hidden.
        Assert.Equal(0, Count("AdMob: interstitial loaded", mark));
        Assert.Equal(0, Count("AdMob: banner shown", mark));
        Assert.False(Shows(Run("show Canvas"), "ButtonWatchVideo"));
    }

    [Fact]
    public void DeletePurchaseBringsAdsBack()
    {
        UnityPurchasing.CompletePurchasesForTests = true;
        OpenPurchasePanel();
        Run("click ButtonPurchaseRemoveAds", "wait 1");
        Assert.True(Game.purchaseManager.IsAdsRemovedPurchased());

        // Deleting confirms the pending purchase, which drops the store receipt, so after the
        // restart the ads return.
        Run("click ButtonDeletePurchase", "wait 1");
        Assert.True(Logged("Store: purchase of remove_ads consumed"));
        Assert.False(Game.purchaseManager.IsAdsRemovedPurchased());

        Restart();
        int mark = Log.Count;
        Run("wait 25");
        Assert.False(Game.purchaseManager.IsAdsRemovedPurchased());
        Assert.Equal(1, Count("AdMob: interstitial loaded", mark));
        EnterMatch(1);
        Assert.Equal(1, Count("AdMob: banner shown", mark));
    }

    [Fact]
    public void AnalyticsEventsAreRecorded()
    {
        // The language button is expected to select Portuguese, and the cloud request error is
        // expected to be logged to both Firebase and Analytics; the GameTest constructor clears
        // UNITY_WEB_BASE_URL for these tests.
        Run("wait 15", "click ButtonLanguageRight", "click ButtonEasy", "click BoardElem_1", "wait 2", "click ButtonHelp");
        Assert.True(Logged("Firebase: FIRST_EXECUTION"));
        Assert.True(Logged("Firebase: SCREEN_MAIN_MENU"));
        Assert.True(Logged("Firebase: ERROR__CLOUD_WEB_REQUEST_ERROR extrainfo=Cannot resolve destination"));
        Assert.True(Logged("Analytics: ERROR__CLOUD_WEB_REQUEST_ERROR extrainfo=Cannot resolve destination"));
        Assert.True(Logged("Firebase: SELECT_LANGUAGE_PT"));
        Assert.True(Logged("Firebase: SCREEN_SELECT_BOARD_EASY"));
        Assert.True(Logged("Firebase: SCREEN_MATCH BOARD_NUM=1"));
        Assert.True(Logged("Firebase: PANEL_MATCH_HELP"));

        Restart();
        // FIRST_EXECUTION stays at one log line across the restart, while SCREEN_MAIN_MENU is
        // logged again.
        Assert.Equal(1, Count("Firebase: FIRST_EXECUTION"));
        Assert.Equal(2, Count("Firebase: SCREEN_MAIN_MENU"));
    }
}
