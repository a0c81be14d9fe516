/*
 * Holds the switches for debug-only behaviour. Each getter returns its flag only in a Unity debug
 * build with _DEBUG_FLAGS_ACTIVE set, so in a release build every getter returns false whatever
 * the flags say. With the values shown, every flag is off.
 */
using UnityEngine;

public class EinsteinDebugOptions
{
    public static readonly AppStoreType DEPLOY_STORE;
    /// <summary>
    /// Master switch; the per-feature flags below have no effect while it is false.
    /// </summary>
    static bool _DEBUG_FLAGS_ACTIVE = false;

    /// <summary>
    /// Each flag is read only through its getter below; enabling a feature needs both that flag and
    /// the master switch, in a debug build.
    /// </summary>
    static bool DEBUG_FORCE_DELETE_DATABASE = false;
    static bool DEBUG_FORCE_DELETE_PREFS = false;
    static bool DEBUG_FORCE_SHOW_RATING = false;
    static bool DEBUG_FORCE_CHEAT_MODE = false;
    static bool DEBUG_FORCE_REPLACE_DATABASE_FROM_OLD_ANDROID_VERSION = false;
    static bool DEBUG_FORCE_ALWAYS_SHOW_INTERSTITIAL = false;
    static bool DEBUG_FORCE_FAKE_STORE_ALWAYS = false;
    static bool DEBUG_FORCE_SHOW_BANNER = false;
    static bool DEBUG_FORCE_ADS_REMOVED = false;
    static bool DEBUG_RANDOM_BANNER_HEIGHT = false;
    static bool DEBUG_FORCE_FAKE_COMPLETED_BOARDS = false;
    static bool DEBUG_DUMP_HINTS_TO_TEXT = false;
    static bool DEBUG_FORCE_OPEN_RANDOM_ELEMENTS_INSANE = false;
    static bool DEBUG_CLICK_TO_FINISH_BOARD = false;
    static bool DEBUG_FORCE_FINISH_ALL_BOARDS_EXCEPT_FIRST_5 = false;
    static bool DEBUG_FORCE_FORCE_FAKE_WATCHED_REWARDED_VIDEO = false;

    /// <summary>
    /// Debug.isDebugBuild is checked first, so the master switch alone cannot turn on debug
    /// behaviour in a release build.
    /// </summary>
    public static bool IsDebugModeActive()
    {
        if (!Debug.isDebugBuild) return false;
        return _DEBUG_FLAGS_ACTIVE;
    }
    public static bool IsDebugForceShowRating() { if (!IsDebugModeActive()) return false; return DEBUG_FORCE_SHOW_RATING; }
    public static bool IsDebugAlwaysShowInterstitial() { if (!IsDebugModeActive()) return false; return DEBUG_FORCE_ALWAYS_SHOW_INTERSTITIAL; }
    public static bool IsDebugForceDeletePrefs() { if (!IsDebugModeActive()) return false; return DEBUG_FORCE_DELETE_PREFS; }
    public static bool IsDebugForceDeleteDatabase() { if (!IsDebugModeActive()) return false; return DEBUG_FORCE_DELETE_DATABASE; }
    /// <summary>
    /// When on, hasMatchEndedByAnswer in EinsteinCurrentMatch reports every board as finished.
    /// </summary>
    public static bool IsDebugCheatModeActive() { if (!IsDebugModeActive()) return false; return DEBUG_FORCE_CHEAT_MODE; }
    public static bool IsDebugReplaceDatabaseFromOldAndroidVersion() { if (!IsDebugModeActive()) return false; return DEBUG_FORCE_REPLACE_DATABASE_FROM_OLD_ANDROID_VERSION; }
    public static bool IsDebugForceFakeStoreAlways() { if (!IsDebugModeActive()) return false; return DEBUG_FORCE_FAKE_STORE_ALWAYS; }
    public static bool IsDebugForceShowBanner() { if (!IsDebugModeActive()) return false; return DEBUG_FORCE_SHOW_BANNER; }
    public static bool IsDebugForceAdsRemoved() { if (!IsDebugModeActive()) return false; return DEBUG_FORCE_ADS_REMOVED; }
    public static bool IsDebugRandomBannerHeight() { if (!IsDebugModeActive()) return false; return DEBUG_RANDOM_BANNER_HEIGHT; }
    public static bool IsDebugFakeCompletedBoards() { if (!IsDebugModeActive()) return false; return DEBUG_FORCE_FAKE_COMPLETED_BOARDS; }
    public static bool IsDebugDumpHintsToText() { if (!IsDebugModeActive()) return false; return DEBUG_DUMP_HINTS_TO_TEXT; }
    public static bool IsDebugForceOpenRandomElementsForScreenshot() { if (!IsDebugModeActive()) return false; return DEBUG_FORCE_OPEN_RANDOM_ELEMENTS_INSANE; }
    public static bool IsDebugForceClickToFinishBoard() { if (!IsDebugModeActive()) return false; return DEBUG_CLICK_TO_FINISH_BOARD; }
    public static bool IsDebugForceFinishAllBoardsExceptFirst5() { if (!IsDebugModeActive()) return false; return DEBUG_FORCE_FINISH_ALL_BOARDS_EXCEPT_FIRST_5; }
    public static bool IsDebugForceFakeWatchedVideo() { if (!IsDebugModeActive()) return false; return DEBUG_FORCE_FORCE_FAKE_WATCHED_REWARDED_VIDEO; }
    public static readonly string ITUNES_APP_ID = "YOUR_ITUNES_APP_ID";
}
