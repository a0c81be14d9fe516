/*
 * Reads and writes the game's persisted settings and counters through PlayerPrefs, each under its
 * own key. InitializePrefs must run before GetSelectedLanguage, because it seeds the language key
 * that the parse there needs. Counters are incremented by reading and then writing. Booleans are
 * stored as ints where only 1 means true. Moments are stored as tick strings that GetTimeSince
 * turns into spans for the day and minute getters.
 */
using System;
using UnityEngine;

/// <summary>
/// Player settings and counters kept between executions, on PlayerPrefs.
/// Moments (rate the game, rewarded video) are kept as DateTime ticks; one never stored reads as the year 1, so it is long ago.
/// </summary>
public class EinsteinPrefsManager
{
    private const string PREF_SELECTED_LANGUAGE = "selected_language";
    private const string PREF_NUM_EXECUTIONS = "num_executions";
    private const string PREF_NUM_MATCHES_FINISHED = "num_matches_finished";
    private const string PREF_HAS_RATE_FINISHED = "has_rate_finished";
    private const string PREF_NUM_TIMES_ASKED_FOR_RATE = "num_times_asked_for_rate";
    private const string PREF_LAST_ASKED_RATE_TICKS = "last_asked_rate_ticks";
    /// <summary>
    /// This and PREF_STARS_OF_DIFFICULTY are prefixes with the difficulty name appended, e.g.
    /// "stars_of_difficulty_HARD", so each difficulty gets a key of its own.
    /// </summary>
    private const string PREF_MIDDLE_BOARD_NUMBER = "middle_board_number_";
    private const string PREF_SOUND_ENABLED = "sound_enabled";
    private const string PREF_SQUARE_HIGHLIGHTS = "square_highlights";
    private const string PREF_STARS_OF_DIFFICULTY = "stars_of_difficulty_";
    private const string PREF_HAS_SEEN_HOW_TO_PLAY = "has_seen_how_to_play";
    private const string PREF_LAST_REWARDED_VIDEO_TICKS = "last_rewarded_video_ticks";
    private const string PREF_MIGRATED_OLD_DATABASE = "migrated_old_database";
    private const string PREF_UNIQUE_DEVICE_ID = "unique_device_id";
    private const string PREF_CLOUD_ACCOUNT_TOKEN = "cloud_account_token";
    private const string PREF_CLOUD_ACCOUNT_IS_GUEST = "cloud_account_is_guest";
    private const string PREF_CLOUD_LOGIN_EMAIL = "cloud_login_email";
    private const string PREF_CLOUD_LOGIN_CODE = "cloud_login_code";

    /// <summary>
    /// Used only by InitializePrefs, to get the device language on first run.
    /// </summary>
    private EinsteinGameManager einsteinGame;

    /// <summary>
    /// 
    /// </summary>
    public EinsteinPrefsManager(EinsteinGameManager einsteinGame)
    {
        this.einsteinGame = einsteinGame;
    }

    /// <summary>
    /// First execution takes the device language
    /// </summary>
    public void InitializePrefs()
    {
        // The wipe comes before the language check, so after a debug wipe the device language is
        // taken again.
        if (EinsteinDebugOptions.IsDebugForceDeletePrefs())
        {
            Debug.Log("Debug: force delete prefs ON");
            PlayerPrefs.DeleteAll();
        }

        if (!PlayerPrefs.HasKey(PREF_SELECTED_LANGUAGE))
        {
            // The text must be an exact, case-sensitive EinsteinLanguageType name such as "PT",
            // since GetSelectedLanguage parses it back with Enum.Parse.
            SetSelectedLanguage(einsteinGame.GetDeviceLanguage().ToString());
        }
    }

    public EinsteinLanguageType GetSelectedLanguage()
    {
        // Enum.Parse throws when the key is missing (the empty default names no member) or holds
        // an unknown name, so InitializePrefs has to run first.
        return (EinsteinLanguageType)Enum.Parse(typeof(EinsteinLanguageType), PlayerPrefs.GetString(PREF_SELECTED_LANGUAGE));
    }

    public void SetSelectedLanguage(string language)
    {
        PlayerPrefs.SetString(PREF_SELECTED_LANGUAGE, language);
    }

    public void IncrementNumberOfExecutions()
    {
        // Reads the count (0 when never set) and stores it plus one, so the first call stores 1.
        PlayerPrefs.SetInt(PREF_NUM_EXECUTIONS, GetNumOfExecutions() + 1);
    }

    public int GetNumOfExecutions()
    {
        return PlayerPrefs.GetInt(PREF_NUM_EXECUTIONS, 0);
    }

    public void IncrementNumberOfMatchesFinished()
    {
        PlayerPrefs.SetInt(PREF_NUM_MATCHES_FINISHED, GetNumMatchesFinished() + 1);
    }

    public int GetNumMatchesFinished()
    {
        return PlayerPrefs.GetInt(PREF_NUM_MATCHES_FINISHED, 0);
    }

    public void SetHasRateFinished()
    {
        PlayerPrefs.SetInt(PREF_HAS_RATE_FINISHED, 1);
    }

    public bool HasFinishedRateTheGame()
    {
        // Only a stored 1 counts as true; a missing key gives the default 0, so false.
        return PlayerPrefs.GetInt(PREF_HAS_RATE_FINISHED, 0) == 1;
    }

    public int GetNumTimesAskedForRate()
    {
        return PlayerPrefs.GetInt(PREF_NUM_TIMES_ASKED_FOR_RATE, 0);
    }

    public int GetDaysSinceLastRateTheGame()
    {
        // TotalDays is truncated toward zero, so 1 day 23 hours gives 1. If the game was never
        // asked for, the span starts at tick 0, hundreds of thousands of days, which still fits in
        // int.
        return (int)GetTimeSince(PREF_LAST_ASKED_RATE_TICKS).TotalDays;
    }

    public void SetAskedRateTheGameNow()
    {
        PlayerPrefs.SetInt(PREF_NUM_TIMES_ASKED_FOR_RATE, GetNumTimesAskedForRate() + 1);
        // Ticks are a long, too big for PlayerPrefs' 32-bit ints, so they are kept as text that
        // GetTimeSince parses back. The ask count and the moment are updated together.
        PlayerPrefs.SetString(PREF_LAST_ASKED_RATE_TICKS, DateTime.UtcNow.Ticks.ToString());
    }

    /// <summary>
    /// Board in the middle of the board selection page, per difficulty
    /// </summary>
    public int GetMiddleElementBoardNumber(EinsteinDifficultyType diff)
    {
        // Board 1 when nothing was stored for that difficulty.
        return PlayerPrefs.GetInt(PREF_MIDDLE_BOARD_NUMBER + diff.ToString(), 1);
    }

    public void SetMiddleElementBoardNumber(int boardNum, EinsteinDifficultyType diff)
    {
        PlayerPrefs.SetInt(PREF_MIDDLE_BOARD_NUMBER + diff.ToString(), boardNum);
    }

    public bool IsSoundEnabled()
    {
        // Defaults to on when never set; any stored value other than 1 reads as off, and the same
        // holds for square highlights.
        return PlayerPrefs.GetInt(PREF_SOUND_ENABLED, 1) == 1;
    }

    public void SetSoundEnabled(bool isEnabled)
    {
        PlayerPrefs.SetInt(PREF_SOUND_ENABLED, isEnabled ? 1 : 0);
    }

    public bool IsShowingSquareHighlights()
    {
        return PlayerPrefs.GetInt(PREF_SQUARE_HIGHLIGHTS, 1) == 1;
    }

    public void SetShowingSquareHighlights(bool isShowing)
    {
        PlayerPrefs.SetInt(PREF_SQUARE_HIGHLIGHTS, isShowing ? 1 : 0);
    }

    /// <summary>
    /// Stars counted by EinsteinSaveLoadManager.RefreshCountOfStarsPerDifficulty
    /// </summary>
    public int GetNumberOfStarsOfDifficulty(EinsteinDifficultyType diff)
    {
        return PlayerPrefs.GetInt(PREF_STARS_OF_DIFFICULTY + diff.ToString(), 0);
    }

    public void SetNumberOfStarsOfDifficulty(int numStars, EinsteinDifficultyType diff)
    {
        PlayerPrefs.SetInt(PREF_STARS_OF_DIFFICULTY + diff.ToString(), numStars);
    }

    public void SetHasSeenHowToPlay()
    {
        PlayerPrefs.SetInt(PREF_HAS_SEEN_HOW_TO_PLAY, 1);
    }

    public void SetHasWatchedRewardedVideoNow()
    {
        PlayerPrefs.SetString(PREF_LAST_REWARDED_VIDEO_TICKS, DateTime.UtcNow.Ticks.ToString());
    }

    public int GetMinutesSinceLastWatchedRewardedVideo()
    {
        // Truncated to whole minutes; a video never watched gives roughly a billion minutes, which
        // is still inside int.
        return (int)GetTimeSince(PREF_LAST_REWARDED_VIDEO_TICKS).TotalMinutes;
    }

    private TimeSpan GetTimeSince(string prefTicks)
    {
        // The default "0" makes a never-stored moment DateTime tick 0. Stored text that is not a
        // whole number makes long.Parse throw FormatException. UtcNow matches the UTC ticks the
        // setters write.
        return DateTime.UtcNow - new DateTime(long.Parse(PlayerPrefs.GetString(prefTicks, "0")));
    }

    public bool IsMigratedOldDatabase()
    {
        return PlayerPrefs.GetInt(PREF_MIGRATED_OLD_DATABASE, 0) == 1;
    }

    public void SetHasMigratedOldDatabase()
    {
        PlayerPrefs.SetInt(PREF_MIGRATED_OLD_DATABASE, 1);
    }

    /// <summary>
    /// Made at the first call, then kept
    /// </summary>
    public string GetUniqueDeviceId()
    {
        if (!PlayerPrefs.HasKey(PREF_UNIQUE_DEVICE_ID))
        {
            // Format "N" gives 32 hex digits without hyphens; storing it at once makes every later
            // call return the same id.
            PlayerPrefs.SetString(PREF_UNIQUE_DEVICE_ID, Guid.NewGuid().ToString("N"));
        }
        return PlayerPrefs.GetString(PREF_UNIQUE_DEVICE_ID);
    }

    public string GetCloudAccountToken()
    {
        // Empty string when no token was ever stored, as for the login email and code below.
        return PlayerPrefs.GetString(PREF_CLOUD_ACCOUNT_TOKEN, string.Empty);
    }

    public void SetCloudAccountToken(string accountToken)
    {
        PlayerPrefs.SetString(PREF_CLOUD_ACCOUNT_TOKEN, accountToken);
    }

    public bool IsCloudAccountGuest()
    {
        // Counts as a guest until SetCloudAccountIsGuest(false) stores 0.
        return PlayerPrefs.GetInt(PREF_CLOUD_ACCOUNT_IS_GUEST, 1) == 1;
    }

    public void SetCloudAccountIsGuest(bool isGuest)
    {
        PlayerPrefs.SetInt(PREF_CLOUD_ACCOUNT_IS_GUEST, isGuest ? 1 : 0);
    }

    public string GetCloudLoginEmail()
    {
        return PlayerPrefs.GetString(PREF_CLOUD_LOGIN_EMAIL, string.Empty);
    }

    public void SetCloudLoginEmail(string email)
    {
        PlayerPrefs.SetString(PREF_CLOUD_LOGIN_EMAIL, email);
    }

    public string GetCloudLoginCode()
    {
        return PlayerPrefs.GetString(PREF_CLOUD_LOGIN_CODE, string.Empty);
    }

    public void SetCloudLoginCode(string code)
    {
        PlayerPrefs.SetString(PREF_CLOUD_LOGIN_CODE, code);
    }
}
