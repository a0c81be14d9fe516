using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using GoogleMobileAds.Api;
using System.Collections.Generic;

public class EinsteinAdsManager {

	private float lastLoadedInterstitialTime;
	private float lastShownInterstitialTime;
	private EinsteinGameManager einsteinGame;
	private InterstitialAd loadedInterstitial;
	private BannerView bannerView;
	private InterstitialAd lastShownInterstitial;
	private bool hasCalledOnInterstitialFailedToLoad = false;
	public int currentBannerPadding = 0;
	private bool isPendingApplyRewardFromVideo = false;
	private RewardBasedVideoAd rewardBasedVideo;
	private bool isInitialized = false;
	private float lastCheckShowHideBannerTime = 0;
	private EinsteinAdsBannerViewState bannerViewState = EinsteinAdsBannerViewState.NOT_CREATED;
	private float lastStartBuildingBannerTime = 0;

	// True when the screen flow want a banner (i.e. practice puzzle screen is visible).
	// False when the screen flow does not want a banner (such as when practice start menu is visible) -
	// In that case, banner is not allowed to be visible and an existing banner will be hidden.
	public bool bannerVisibleByScreenFlow = false;
	private AdSize currentBannerSize = AdSize.Banner;

	// Special temporary flags that can hide the banner even when screen flow wants it.
	private bool bannerHiddenByCloseBannerButton = false;
	private bool bannerHiddenByAdsRemoved = false;
	private bool bannerHiddenByWatchedVideo = false;

	// Checks
	private float lastClickedHideBannerButtonTime = -999.0f;
	private readonly float BANNER_HIDDEN_TIME_SECONDS = 42.0f;
	private readonly float TIME_BETWEEN_BANNER_HIDE_CLICKS_SECONDS = 150.0f;
	private float lastBannerShownTime = -999.0f;
	private readonly float TIME_SECONDS_PER_INTERSTITIAL = 660.0f;
	private float lastVideoLoadTryTime = -99.0f;
	private float lastValidBannerHeight = 0.07f;

	// Ad IDs
	private readonly string ADMOB_ANDROID_INTERSTITIAL_ID_ANDROID		= "YOUR_ADMOB_INTERSTITIAL_ID_ANDROID";
	private readonly string ADMOB_ANDROID_BANNER_ID_ANDROID 			= "YOUR_ADMOB_BANNER_ID_ANDROID";
	private readonly string ADMOB_ANDROID_REWARDEDVIDEO_ID_ANDROID		= "YOUR_ADMOB_REWARDEDVIDEO_ID_ANDROID";
	private readonly string ADMOB_ANDROID_INTERSTITIAL_ID_IOS		 	= "YOUR_ADMOB_INTERSTITIAL_ID_IOS";
	private readonly string ADMOB_ANDROID_BANNER_ID_IOS  				= "YOUR_ADMOB_BANNER_ID_IOS";
	// Special test IDs used when running with test mode
	private readonly string ADMOB_ANDROID_DEBUG_ADUNIT_REWARDED_VIDEO  	= "ca-app-pub-3940256099942544/5224354917";
	private readonly string ADMOB_ANDROID_DEBUG_ADUNIT_BANNER  			= "ca-app-pub-3940256099942544/6300978111";
	private readonly string ADMOB_ANDROID_DEBUG_ADUNIT_INTERSTITIAL		= "ca-app-pub-3940256099942544/1033173712";

	public EinsteinAdsManager(EinsteinGameManager einsteinGameParam) {
		this.einsteinGame = einsteinGameParam;
		// Make sure the first interstitial will not be shown immediately. Force it to wait 60% of the time-limit after game start.
		this.lastShownInterstitialTime = Time.realtimeSinceStartup - TIME_SECONDS_PER_INTERSTITIAL * 0.6f;
	}

	public void InitializeOnScreenStart() {
		// The video ad is a shared instance, so handlers are attached only once to avoid repeated
		// callbacks.
		if (this.isInitialized) {
			return;
		}

		this.isInitialized = true;

		rewardBasedVideo = RewardBasedVideoAd.Instance;
		
		rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
		rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
		rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
		rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
		rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
		rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
		rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;

		this.PreloadRewardedVideoIfPossible ();
	}
	
	public IEnumerator EditorCallFakeHandleOnBannerLoaded()
	{
		yield return new WaitForSeconds (1.2f);

		this.HandleOnBannerLoaded (null, null);
	}

	private void HandleOnBannerLoaded(object sender, EventArgs e)
	{
		if (bannerViewState != EinsteinAdsBannerViewState.BUILDING_BANNER) {
			// should not happen, but just in case...
			return;
		}

		this.bannerViewState = EinsteinAdsBannerViewState.BANNER_BUILT_BUT_HIDDEN;
		// Resetting the check time lets the next UpdateShowOrHideBanner run at once instead of
		// waiting up to 0.5 s, so a loaded banner shows on the following frame.
		this.lastCheckShowHideBannerTime = -99.0f;
	}

	private void HandleOnBannerFailedToLoad(object sender, AdFailedToLoadEventArgs e)
	{
		if (bannerViewState != EinsteinAdsBannerViewState.BUILDING_BANNER) {
			// should not happen, but just in case...
			return;
		}

		// Forces the 20-second build timeout to trip on the next check. If the banner is still
		// wanted, it is then destroyed and rebuilt on the check after that.
		this.lastStartBuildingBannerTime = -99.0f;
	}

	private bool ShouldBannerBeVisibleNow()
	{
		// We want a banner to be visible if screen flow wants it.
		// But it should not be visible if it is hidden by something
		if (!this.bannerVisibleByScreenFlow) {
			return false;
		}

		if (bannerHiddenByAdsRemoved) {
			return false;
		}
		
		if (bannerHiddenByCloseBannerButton) {
			return false;
		}

		if (bannerHiddenByWatchedVideo) {
			return false;
		}

		return true;
	}

	private void MakeExistingBannerVisible()
	{
		lastBannerShownTime = Time.realtimeSinceStartup;

		bannerView.Show ();
		bannerViewState = EinsteinAdsBannerViewState.BANNER_BUILT_AND_VISIBLE;
	}

	private void DestroyBannerAndCancelBuilding()
	{
		Debug.Log ("DestroyBannerAndCancelBuilding");
		if (bannerView == null) {
			// bannerView must be non-null exactly when the state is not NOT_CREATED. These throws
			// enforce that pairing.
			throw new Exception ("Banner state invalid on destroy");
		}

		bannerViewState = EinsteinAdsBannerViewState.NOT_CREATED;
		// Handlers are detached before destroying so callbacks from the old view do not reach this
		// manager.
		bannerView.OnAdFailedToLoad -= HandleOnBannerFailedToLoad;
		bannerView.OnAdLoaded -= HandleOnBannerLoaded;
		bannerView.Hide ();
		bannerView.Destroy();
		bannerView = null;
	}

	private void BuildBannerNow()
	{
		if (bannerView != null) {
			throw new Exception ("Banner state invalid on build");
		}
		bannerViewState = EinsteinAdsBannerViewState.BUILDING_BANNER;
		lastStartBuildingBannerTime = Time.realtimeSinceStartup;

		string adUnitId = ADMOB_ANDROID_BANNER_ID_ANDROID;
		if (EinsteinDebugOptions.IsDebugModeActive()) {
			adUnitId = ADMOB_ANDROID_DEBUG_ADUNIT_BANNER;
		}
		
		// Caps the banner at 12% of screen height, truncated to whole pixels, e.g. 1920 px gives
		// 230.
		float maxBannerHeightPixels = (int)(UnityEngine.Screen.height * 0.12f);

		float screenWidthPixels = UnityEngine.Screen.width;
		// Without a known dpi, 160 makes one dp equal one pixel.
		float screenDpi = UnityEngine.Screen.dpi > 0 ? UnityEngine.Screen.dpi : 160.0f; // 0 when the platform does not know it
		currentBannerSize = AdSize.Banner;
		// Leaderboard is used only if the width is at least 728 dp and the 12% height cap is at
		// least 90 dp. At 320 dpi (factor 2) that needs 1456 px of width and a screen at least
		// 1500 px tall.
		if (screenWidthPixels >= 728 * (screenDpi / 160.0f) && maxBannerHeightPixels >= 90.0f * (screenDpi / 160.0f)) {
			currentBannerSize = AdSize.Leaderboard;
		}

		bannerView = new BannerView (adUnitId, currentBannerSize, AdPosition.Bottom);
		
		bannerView.LoadAd (new AdRequest.Builder().AddTestDevice ("YOUR_TEST_DEVICE_ID").Build ());
		bannerView.OnAdFailedToLoad += this.HandleOnBannerFailedToLoad;
		bannerView.OnAdLoaded += this.HandleOnBannerLoaded;
	}

	public void RefreshSoundState()
	{
	} 

	public int GetBannerFreeMinutes()
	{
		int minuteVal = EinsteinGameManager.REMOTECONFIG_PARAM_VIDEO_BANNER_MINUTES_VALUE;
		return minuteVal;
	}

	// Should be called once per Update for the current screen, while active.
	public void UpdateAds()
	{

		// Banner Code

		UpdateShowOrHideBanner ();
		UpdateLoadInterstitialIfNeeded();
		UpdateCheckInterstitialFailedToLoadCallback ();
		UpdateCheckIfNeedToGiveRewardFromVideo ();
	}

	private void UpdateShowOrHideBanner()
	{
		// Throttles visibility checks, including purchase and prefs queries, to at most once per
		// 0.5 s.
		if (lastCheckShowHideBannerTime + 0.5f > Time.realtimeSinceStartup) {
			return;
		}

		lastCheckShowHideBannerTime = Time.realtimeSinceStartup;

		// The close button hides the banner for 42 s, but the hide button only becomes usable
		// again after 150 s.
		bannerHiddenByCloseBannerButton = lastClickedHideBannerButtonTime + BANNER_HIDDEN_TIME_SECONDS > Time.realtimeSinceStartup;
		bannerHiddenByAdsRemoved = einsteinGame.purchaseManager.IsAdsRemovedPurchased ();
		bannerHiddenByWatchedVideo = einsteinGame.prefsManager.GetMinutesSinceLastWatchedRewardedVideo () <= this.GetBannerFreeMinutes ();

		if (ShouldBannerBeVisibleNow ()) { 
			switch (bannerViewState) {
			case EinsteinAdsBannerViewState.NOT_CREATED:
				BuildBannerNow ();
				break;

			case EinsteinAdsBannerViewState.BUILDING_BANNER:
				// A banner still building after 20 s is treated as failed and destroyed.
				if (lastStartBuildingBannerTime + 20.0f < Time.realtimeSinceStartup) {
					// Failed loading - take it down
					DestroyBannerAndCancelBuilding ();
				}
				break;

			case EinsteinAdsBannerViewState.BANNER_BUILT_BUT_HIDDEN:
				// Make Visible
				MakeExistingBannerVisible ();
				break;

			case EinsteinAdsBannerViewState.BANNER_BUILT_AND_VISIBLE:
				// Already visible - do nothing
				break;
			}
		} else {
			// Do not want banner - hide existing or cancel building banner
			switch (bannerViewState) {
			case EinsteinAdsBannerViewState.NOT_CREATED:
				// Nothing to hide
				break;

			case EinsteinAdsBannerViewState.BUILDING_BANNER:
				// Cancel building and destroy
				DestroyBannerAndCancelBuilding ();
				break;

			case EinsteinAdsBannerViewState.BANNER_BUILT_BUT_HIDDEN:
				// Remove
				DestroyBannerAndCancelBuilding ();
				break;

			case EinsteinAdsBannerViewState.BANNER_BUILT_AND_VISIBLE:
				// Remove
				DestroyBannerAndCancelBuilding ();
				break;
			}
		}
	}

	private void UpdateCheckIfNeedToGiveRewardFromVideo()
	{
		if (!isPendingApplyRewardFromVideo) {
			return;
		}

		// The flag is cleared first so each rewarded callback is applied once. It is handled here
		// in Update, like the interstitial failure, rather than in the ad callback.
		this.isPendingApplyRewardFromVideo = false;
		this.einsteinGame.InvokeDelayedPreloadRewardedVideo ();
		this.einsteinGame.prefsManager.SetHasWatchedRewardedVideoNow ();
	}

	private void UpdateCheckInterstitialFailedToLoadCallback()
	{
		if (!hasCalledOnInterstitialFailedToLoad) {
			return;
		}

		hasCalledOnInterstitialFailedToLoad = false;
		this.DestroyInterstitial ();
	}

	public float GetCurrentBannerHeightFactor()
	{
		// Returns 0 as soon as the banner is unwanted, even though destruction can lag by up to
		// 0.5 s.
		if (!this.ShouldBannerBeVisibleNow ()) {
			return 0;
		}

		if (bannerViewState == EinsteinAdsBannerViewState.NOT_CREATED || bannerView == null) {
			// Before a banner exists this returns the last measured factor, initially 0.07, so
			// layout reserves space before the load finishes.
			return this.lastValidBannerHeight;
		}

		float testHeightMarginPx = 0;
		if (EinsteinDebugOptions.IsDebugRandomBannerHeight ()) {
			testHeightMarginPx = UnityEngine.Random.Range (-0.05f, 0.05f);
		}

		float heightInPixels = bannerView.GetHeightInPixels ();

		// Height is returned as a fraction of screen height, e.g. (100 px + 20 padding) / 1920 =
		// 0.0625.
		float heightPixelsWithPadding = (heightInPixels + this.currentBannerPadding) / (1.0f * UnityEngine.Screen.height);

		float minHeightFactor = 0.05f;
		// A zero or negative height falls back to the last positive measurement, which is only
		// updated when the height is positive. Otherwise the floor is 0.05.
		if (heightInPixels <= 0) {
			// Not sure, but this can happen sometimes
			minHeightFactor = this.lastValidBannerHeight;
		}
		else {
			this.lastValidBannerHeight = heightPixelsWithPadding;
		}

		if (heightPixelsWithPadding < minHeightFactor) {
			heightPixelsWithPadding = minHeightFactor;
		}
		// The debug offset (±0.05) is added after the floor, so the result can drop below it.
		return testHeightMarginPx + heightPixelsWithPadding;
	}

	public void HandleClickedHideBanner()
	{
		if (!this.CanClickHideBannerRightNow()) {
			return;
		}

		this.lastClickedHideBannerButtonTime = Time.realtimeSinceStartup;
	}

	public bool CanClickHideBannerRightNow()
	{
		// Strictly after 150 s. The initial -999 allows the first click at startup.
		return this.lastClickedHideBannerButtonTime + TIME_BETWEEN_BANNER_HIDE_CLICKS_SECONDS < Time.realtimeSinceStartup;
	}

	public bool ShouldShowWatchVideoButton()
	{
		switch (bannerViewState) {
		case EinsteinAdsBannerViewState.NOT_CREATED:
		case EinsteinAdsBannerViewState.BUILDING_BANNER:
		case EinsteinAdsBannerViewState.BANNER_BUILT_BUT_HIDDEN:
			return false;

		case EinsteinAdsBannerViewState.BANNER_BUILT_AND_VISIBLE:
			break;
		}
		// True only when the banner is built and visible.
		return true;
	}

	public bool ShouldShowHideBannerButton()
	{
		switch (bannerViewState) {
		case EinsteinAdsBannerViewState.NOT_CREATED:
		case EinsteinAdsBannerViewState.BUILDING_BANNER:
		case EinsteinAdsBannerViewState.BANNER_BUILT_BUT_HIDDEN:
			return false;

		case EinsteinAdsBannerViewState.BANNER_BUILT_AND_VISIBLE:
			break;
		}

		if (!this.CanClickHideBannerRightNow ()) {
			return false;
		}

		return true;
	}

	// Should be called regularly since we are reloading ads regularly.
	// This is why we do not need to handle tricky things like all failed loads, my app stays paused for a long time (we do not load than we
	// will load as soon as possible then)
	public void UpdateLoadInterstitialIfNeeded()
	{
		// lastLoadedInterstitialTime starts at 0, so the first load attempt waits until 23.21 s
		// after app start, then repeats at most every 23.21 s.
		if (this.lastLoadedInterstitialTime + 23.21f > Time.realtimeSinceStartup) {
			// Not time yet
			return;
		}
		this.lastLoadedInterstitialTime = Time.realtimeSinceStartup;

		// A shown interstitial is kept alive until this tick, which can be up to 23.21 s after it
		// was shown, and is destroyed here.
		if (this.lastShownInterstitial != null) {
			this.DestroyInterstitial ();
		}
		if (einsteinGame.purchaseManager.IsAdsRemovedPurchased()) {
			this.DestroyInterstitial ();
			return;
		}
		if (loadedInterstitial != null) {
			// Already valid
			return;
		}

		string adUnitId = ADMOB_ANDROID_INTERSTITIAL_ID_ANDROID;
		if (EinsteinDebugOptions.IsDebugModeActive()) {
			adUnitId = ADMOB_ANDROID_DEBUG_ADUNIT_INTERSTITIAL;
		}

		loadedInterstitial = new InterstitialAd(adUnitId);
		loadedInterstitial.LoadAd(new AdRequest.Builder().AddTestDevice("YOUR_TEST_DEVICE_ID").Build());
		loadedInterstitial.OnAdFailedToLoad += HandleOnInterstitialFailedToLoad;
	}

	private void DestroyInterstitial()
	{
		if (this.lastShownInterstitial != null) {
			// Last was an interstitial that was displayed to the user - destroy it now.
			this.loadedInterstitial = this.lastShownInterstitial;
			this.lastShownInterstitial = null;
		}
		if (loadedInterstitial == null) {
			// Nothing to destroy
			return;
		}

		loadedInterstitial.OnAdFailedToLoad -= HandleOnInterstitialFailedToLoad;
		loadedInterstitial.Destroy();
		loadedInterstitial = null;
	}

	void HandleOnInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs e)
	{
		// We can not call DestroyInterstitial syncronously here in unity, so remember it for next update instead...
		this.hasCalledOnInterstitialFailedToLoad = true;
	}

	public void OnPointThatCanShowInterstitial()
	{
		if (EinsteinDebugOptions.IsDebugAlwaysShowInterstitial ()) {
			// The debug flag makes the 660 s gap always pass and also bypasses the ads-removed
			// check below.
			this.lastShownInterstitialTime = -9999.0f;
		}

		if (einsteinGame.purchaseManager.IsAdsRemovedPurchased() && !EinsteinDebugOptions.IsDebugAlwaysShowInterstitial()) {
			this.DestroyInterstitial ();
			return;
		}

		// At most one interstitial per 660 s.
		if (this.lastShownInterstitialTime + TIME_SECONDS_PER_INTERSTITIAL > Time.realtimeSinceStartup) {
			return;
		}

		if (loadedInterstitial == null || !loadedInterstitial.IsLoaded()) {
			return;
		}

		this.einsteinGame.analyticsEventManager.SendEvent (EinsteinAnalyticsEventType.SELBOARD_SHOW_INTERSTITIAL);

		this.lastShownInterstitialTime = Time.realtimeSinceStartup;
		loadedInterstitial.Show();
		// The shown ad is moved out of the loaded slot so the next load tick destroys it and loads
		// a fresh one.
		this.lastShownInterstitial = this.loadedInterstitial;	// We can not destroy it directly - need to keep it open for a while
		this.loadedInterstitial = null;
	}

	public void PreloadRewardedVideoIfPossible()
	{
		if (einsteinGame.purchaseManager.IsAdsRemovedPurchased()) {
			return;
		}

		string adUnitId = ADMOB_ANDROID_REWARDEDVIDEO_ID_ANDROID;
		// Handle possibility of many calls to this function within a short time.
		if (lastVideoLoadTryTime + 15.0f > Time.realtimeSinceStartup) {
			return;
		}

		if (EinsteinDebugOptions.IsDebugModeActive()) {
			adUnitId = ADMOB_ANDROID_DEBUG_ADUNIT_REWARDED_VIDEO;
		}

		this.lastVideoLoadTryTime = Time.realtimeSinceStartup;
		AdRequest request = new AdRequest.Builder().Build();
        rewardBasedVideo.LoadAd(request, adUnitId);
	}

	public bool ShowRewardedVideoNow()
	{
		if (!rewardBasedVideo.IsLoaded()) {
			Debug.Log("ERROR - ShowRewardedVideoNow - video not loaded??");
			// The retry is still subject to the 15 s throttle.
			this.PreloadRewardedVideoIfPossible();
			return false;
		}

		Debug.Log("ShowRewardedVideoNow - video loaded, will show video now");

		rewardBasedVideo.Show ();
		return true;
	}

	public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
	{
	}

	public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
	}
	
	public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
	{
	}
	
	public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
	{
	}
	
	public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
	{
	}
	
	public void HandleRewardBasedVideoRewarded(object sender, Reward args)
	{
		// Only sets a flag. The reward is applied on the next UpdateAds.
		this.isPendingApplyRewardFromVideo = true;
	}

	public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
	{
	}

	public bool HasRewardedVideoLoaded()
	{
		// ShowRewardedVideoNow still checks the real load state.
		if (EinsteinDebugOptions.IsDebugForceFakeWatchedVideo ()) {
			return true;
		}

		return rewardBasedVideo.IsLoaded();
	}
}
