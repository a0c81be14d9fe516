/*
 * Tests of what lasts between starts: prefs, saved matches, medals, stars, and the SQLite save
 * database through its version upgrades and corruption handling. Tests write state, call Restart,
 * and check that the new start reads it back. WinBoard plays a board to its end through the UI.
 * FinishWithoutPlaying records a win straight through the save manager. WriteOldDatabase creates
 * an older-format database with SQL, and QueryInt reads one value back. Database paths are taken
 * under DataDir.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Prefs kept between starts, the shipped boards, saved matches, medals, stars and the save database's versions.</summary>
public class SavesAndBoardsTests : GameTest
{
    // ---- prefs

    [Fact]
    public void LanguageChosenInMenuIsKeptForNextStart()
    {
        Assert.Contains("\"English\"", Run("show TextSelectedLanguage"));
        // One step right from English selects Portuguese.
        Run("click ButtonLanguageRight");

        Restart();

        Assert.Equal(EinsteinLanguageType.PT, Game.SelectedLanguage);
        Assert.Contains("\"Portuguese\"", Run("show TextSelectedLanguage"));
    }

    public class OnPortugueseDevice : GameTest
    {
        /// <summary>
        /// A LANG of pt_BR with no saved language makes the first start pick Portuguese.
        /// </summary>
        public OnPortugueseDevice() : base(new Dictionary<string, string> { { "LANG", "pt_BR.UTF-8" } }) { }

        [Fact]
        public void FirstStartTakesTheDeviceLanguage()
        {
            Assert.Equal(EinsteinLanguageType.PT, Game.SelectedLanguage);
            Assert.Contains("\"Portuguese\"", Run("show TextSelectedLanguage"));
        }
    }

    [Fact]
    public void SoundSwitchedOffStaysOffAfterRestart()
    {
        Run("click ButtonEasy", "click BoardElem_1", "click ButtonSettings");
        Assert.Contains("ButtonSoundOn", Run("show ButtonSound"));
        // The button's dump shows its on or off child, and the restart must keep the off one.
        Run("click ButtonSound");
        Assert.Contains("ButtonSoundOff", Run("show ButtonSound"));

        Restart();
        Run("click ButtonEasy", "click BoardElem_1", "click ButtonSettings");

        string sound = Run("show ButtonSound");
        Assert.Contains("ButtonSoundOff", sound);
        Assert.DoesNotContain("ButtonSoundOn", sound);
        Assert.False(Game.prefsManager.IsSoundEnabled());
    }

    [Fact]
    public void RateTheGameIsAskedAfterFourWinsThenThreeDaysAfterLater()
    {
        // three matches already finished before
        for (int i = 0; i < 3; i++) Game.prefsManager.IncrementNumberOfMatchesFinished();

        WinBoard("ButtonEasy", 1);
        // A "show" with no name dumps the whole screen.
        Assert.Contains("PanelRateTheGame", Run("show"));
        Run("click ButtonRateLater");

        // The fifth win comes soon after "later" was chosen, so the panel is not asked again.
        WinBoard(null, 2);
        Assert.DoesNotContain("PanelRateTheGame", Run("show"));

        // three days pass since it was asked
        Assert.Equal(0, Game.prefsManager.GetDaysSinceLastRateTheGame());
        // Backdates last_asked_rate_ticks in PlayerPrefs by three days, stored as a tick count in
        // text. After the restart, the next win asks again, making two asks.
        PlayerPrefs.SetString("last_asked_rate_ticks", DateTime.UtcNow.AddDays(-3).Ticks.ToString());
        Restart();

        WinBoard("ButtonEasy", 3);
        Assert.Contains("PanelRateTheGame", Run("show"));
        Assert.Equal(2, Game.prefsManager.GetNumTimesAskedForRate());
    }

    [Fact]
    public void BannerFreeTimeOfARewardedVideoSurvivesRestart()
    {
        Run("click ButtonEasy", "click BoardElem_1", "wait 2");
        Assert.True(Game.adsManager.GetCurrentBannerHeightFactor() > 0f);
        // Watching the rewarded video removes the banner. After a restart, the minutes since the
        // video still read 0 and the banner height stays 0.
        Run("click ButtonWatchVideo", "click ButtonWatchVideoNow", "wait 2");

        Restart();
        Run("click ButtonEasy", "click BoardElem_1", "wait 2");

        Assert.Equal(0, Game.prefsManager.GetMinutesSinceLastWatchedRewardedVideo());
        Assert.Equal(0f, Game.adsManager.GetCurrentBannerHeightFactor());
    }

    // ---- boards and saved matches

    [Fact]
    public void PickedBoardOpensWithItsSizeAndHints()
    {
        // Index 11 is the twelfth line of MEDIUM.txt, board 12. Fields split on ';', and the third
        // field holds the hints separated by spaces.
        string[] board = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "Boards", "MEDIUM.txt"))[11].Split(';');
        string[] hints = board[2].Split(' ');
        Run("click ButtonLanguageRight", "click ButtonMedium");
        Assert.Contains("\"4 x 6\"", Run("show BoardElem_12/TextBoardSize"));

        Run("click BoardElem_12");
        string screen = Run("show");
        Assert.Contains("WorldSquare_Line3_Col5", screen);
        Assert.DoesNotContain("WorldSquare_Line4_", screen);
        Assert.DoesNotContain("_Col6", screen);
        Assert.Equal(hints.Length, Game.currentMatch.GetTotalNumberOfHints());

        // the first hint of the board, in the language chosen (Portuguese)
        int sign = hints[0].IndexOfAny(new[] { '+', '-' });
        string[] from = hints[0].Substring(0, sign).Split('.');
        string[] to = hints[0].Substring(sign + 1).Split('.');
        string text = Game.hintsManager.BuildHintText(int.Parse(from[1]), int.Parse(to[1]),
            (EinsteinVariableType)int.Parse(from[0]), (EinsteinVariableType)int.Parse(to[0]), hints[0][sign] == '+');
        // "#1<" matches the hint number just before its closing colour tag.
        Assert.Contains("#1<", screen);
        Assert.Contains("\"" + text + "\"", Run("show TextHintBody"));
    }

    [Fact]
    public void TypedAnswerWinsTheMatch()
    {
        WinBoard("ButtonHard", 4);

        string board = Run("show BoardElem_4");
        Assert.Contains("ImageOneMedal", board);
        // The best time shown must be the finished match's time, in whole seconds, formatted as
        // minutes and seconds.
        Assert.Contains("\"" + EinsteinUtil.FormatMinutesSecondsString((int)Game.currentMatch.currentTimeSeconds) + "\"", Run("show BoardElem_4/TextBestTime"));
        Assert.DoesNotContain("TextUnsolved", board);
    }

    [Fact]
    public void SavedMatchResumesAfterRestart()
    {
        Run("click ButtonEasy", "click BoardElem_3", "click WorldSquare_Line1_Col2", "click Keypad_1", "wait 3");
        Assert.False(Game.currentMatch.isPossible[1, 2, 1]);
        Run("click ButtonSettings", "click ButtonExitMatch");
        // The time is read after the exit, when the match has been saved.
        int savedTime = (int)Game.currentMatch.currentTimeSeconds;
        Assert.Contains("TextUnsolved", Run("show BoardElem_3"));

        Restart();
        Run("click ButtonEasy");
        Assert.Contains("TextUnsolved", Run("show BoardElem_3"));
        Run("click BoardElem_3");

        Assert.Equal(3, Game.currentMatch.boardNumber);
        Assert.False(Game.currentMatch.isPossible[1, 2, 1]);
        Assert.True(Game.currentMatch.isPossible[1, 2, 0]);
        Assert.True(Game.currentMatch.currentTimeSeconds >= savedTime);
        // After reloading, the element stays impossible and its small icon stays disabled.
        Assert.Contains("enabled=false", Run("show WorldSquare_Line1_Col2/SmallElement_1"));
    }

    [Fact]
    public void LaterWinsAddMedalsAndKeepTheBestTime()
    {
        WinBoard("ButtonEasy", 2);
        int firstTime = (int)Game.currentMatch.currentTimeSeconds;

        // The second win waits 20 seconds and is slower, so the best time shown stays the first
        // one.
        WinBoard(null, 2, 20);
        string board = Run("show BoardElem_2");
        Assert.Contains("ImageTwoMedals", board);
        Assert.DoesNotContain("ImageOneMedal", board);
        Assert.Contains("\"" + EinsteinUtil.FormatMinutesSecondsString(firstTime) + "\"", Run("show BoardElem_2/TextBestTime"));

        WinBoard(null, 2);
        WinBoard(null, 2);
        board = Run("show BoardElem_2");
        Assert.Contains("ImageThreeMedals", board);
        Assert.DoesNotContain("ImageTwoMedals", board);
        // Four wins show three medals, and the save holds 2 extra trophies.
        Assert.Equal(2, Game.databaseManager.LoadMatchSaveRawData(2, EinsteinDifficultyType.EASY).saveExtraTrophies);
    }

    [Fact]
    public void StarsFollowTheMedalsOfEveryBoard()
    {
        // every EASY board but the first won once, as the debug "finish all boards" does
        for (int board = 2; board <= 20; board++) FinishWithoutPlaying(board);
        // Opening and leaving board selection returns to the menu. With board 1 never won, easy
        // has no first star.
        Run("click ButtonEasy", "click ButtonBack");
        Assert.DoesNotContain("ImageStarFirst", Run("show ButtonEasy"));

        // Winning board 1 gives every easy board one medal, and the first star appears.
        WinBoard("ButtonEasy", 1);
        Run("click ButtonBack");
        string easy = Run("show ButtonEasy");
        Assert.Contains("ImageStarFirst", easy);
        Assert.DoesNotContain("ImageStarSecond", easy);
        Assert.DoesNotContain("ImageStarFirst", Run("show ButtonMedium"));

        // all won a second time: two medals each
        for (int board = 1; board <= 20; board++) FinishWithoutPlaying(board);
        Restart();
        Assert.Contains("ImageStarSecond", Run("show ButtonEasy"));
        Assert.Equal(2, Game.prefsManager.GetNumberOfStarsOfDifficulty(EinsteinDifficultyType.EASY));
    }

    // ---- the save database's versions

    [Fact]
    public void Version3DatabaseIsUpgradedKeepingItsBoards()
    {
        // The old file is written before Restart, so it is there when the game starts.
        WriteOldDatabase(3);

        Restart();

        // The upgrade raises the version to 4 and keeps board 2's win and 80-second best time.
        // Extra trophies read 0, a column the old schema lacked.
        Assert.Equal(4, QueryInt("SELECT db_version FROM dynamic_db_ver"));
        Run("click ButtonEasy");
        Assert.Contains("ImageOneMedal", Run("show BoardElem_2"));
        Assert.Contains("\"" + EinsteinUtil.FormatMinutesSecondsString(80) + "\"", Run("show BoardElem_2/TextBestTime"));
        Assert.Equal(0, Game.databaseManager.LoadMatchSaveRawData(2, EinsteinDifficultyType.EASY).saveExtraTrophies);
    }

    [Fact]
    public void Version2DatabaseIsDeletedAndRecreated()
    {
        // A version 2 database is too old to upgrade. It is deleted and a fresh version 4 one with
        // no saves is created.
        WriteOldDatabase(2);

        Restart();

        Assert.True(Logged("DELETED_DATABASE_DUE_TO_OLD_VERSION"));
        Assert.Equal(4, QueryInt("SELECT db_version FROM dynamic_db_ver"));
        Assert.Equal(0, QueryInt("SELECT COUNT(*) FROM save_match"));
        Run("click ButtonEasy");
        Assert.DoesNotContain("ImageOneMedal", Run("show BoardElem_2"));
    }

    [Fact]
    public void CorruptDatabaseWithACorruptOldCopyIsDeletedAndRecreated()
    {
        // Both the main file and the old copy hold text, not SQLite data.
        File.WriteAllText(DatabasePath, "not a database");
        File.WriteAllText(OldAndroidDatabasePath, "not a database either");

        Restart();

        // The game tries a restore from the old copy, then deletes the corrupt database when that
        // copy is corrupt too. A match can still be played, exited and saved as unsolved.
        Assert.True(Logged("WILL_TRY_TO_RESTORE_DB_DUE_TO_CORRUPT"));
        Assert.True(Logged("WILL_DELETE_CORRUPT_DB"));
        Assert.Equal(4, QueryInt("SELECT db_version FROM dynamic_db_ver"));
        Run("click ButtonEasy", "click BoardElem_1", "wait 2", "click ButtonSettings", "click ButtonExitMatch");
        Assert.Contains("UNSOLVED", Run("show BoardElem_1"));
    }

    [Fact]
    public void CorruptDatabaseIsRestoredFromTheOldAndroidCopyAfterItsMigration()
    {
        // A valid version 3 old copy, a migration flag already set and a corrupt main file. The
        // restore must come from the old copy, so nothing is deleted and the 80-second time
        // returns.
        WriteOldDatabase(3, OldAndroidDatabasePath);
        Game.prefsManager.SetHasMigratedOldDatabase();
        File.WriteAllText(DatabasePath, "not a database");

        Restart();

        Assert.True(Logged("WILL_TRY_TO_RESTORE_DB_DUE_TO_CORRUPT"));
        Assert.False(Logged("WILL_DELETE_CORRUPT_DB"));
        Run("click ButtonEasy");
        Assert.Contains("\"" + EinsteinUtil.FormatMinutesSecondsString(80) + "\"", Run("show BoardElem_2/TextBestTime"));
    }

    [Fact]
    public void OldAndroidDatabaseIsCopiedOnce()
    {
        // Placing only an old Android copy makes the first start copy it in.
        WriteOldDatabase(3, OldAndroidDatabasePath);

        Restart();

        Assert.True(Logged("COPYING_OLD_ANDROID_DB"));
        Run("click ButtonEasy");
        Assert.Contains("ImageOneMedal", Run("show BoardElem_2"));

        FinishWithoutPlaying(3);
        // Clearing the log lets Logged see only the next start. Board 3's win, saved after the
        // copy, survives the restart, and no copy is logged.
        Log.Clear();
        Restart();

        Assert.False(Logged("COPYING_OLD_ANDROID_DB"));
        Run("click ButtonEasy");
        Assert.Contains("ImageOneMedal", Run("show BoardElem_3"));
    }

    // ---- helpers

    /// <summary>Opens the board (clicking first the given button when not null), waits, types its answer; ends on board selection.</summary>
    private void WinBoard(string button, int boardNum, int thinkSeconds = 1)
    {
        // With a null button, the caller must already be on board selection.
        if (button != null) Run("click " + button);
        Run("click BoardElem_" + boardNum, "wait " + thinkSeconds);
        TypeTheAnswer();
        Run("wait 6");
        // After the six-second wait, the match must be finished and the screen back on board
        // selection.
        Assert.True(Game.currentMatch.finished);
        Assert.NotNull(GameObject.Find("EinsteinUISelectBoard"));
    }

    private void FinishWithoutPlaying(int boardNum)
    {
        // Creates an easy match, marks it finished after 60 seconds and saves it, recording a win
        // without the UI.
        Game.saveLoadManager.CreateMatch(boardNum, EinsteinDifficultyType.EASY);
        Game.currentMatch.currentTimeSeconds = 60;
        Game.currentMatch.finished = true;
        Game.saveLoadManager.SaveFinishedCurrentMatch();
    }

    private string DatabasePath => Path.Combine(DataDir, "matchsave.db");

    private string OldAndroidDatabasePath => Path.Combine(DataDir, "files", "nonodynamics");

    private IDbConnection Open(string path = null)
    {
        // Loads SqliteConnection by name through reflection, so no compile-time reference is
        // needed; the assembly must load at run time.
        var type = Type.GetType("Mono.Data.Sqlite.SqliteConnection, Mono.Data.Sqlite");
        // The path defaults to the main save database when none is given.
        var conn = (IDbConnection)Activator.CreateInstance(type, "URI=file:" + (path ?? DatabasePath));
        conn.Open();
        return conn;
    }

    /// <summary>A database of an older app version, with EASY board 2 won in 80 s (version 3 had no extra_trophies).</summary>
    private void WriteOldDatabase(int version, string path = null)
    {
        // Removing any existing file first makes the CREATE TABLE statements start on an empty
        // database.
        File.Delete(path ?? DatabasePath);
        using var conn = Open(path);
        using var cmd = conn.CreateCommand();
        // One version row, and one save_match row for easy board 2 with empty possibilities and
        // hints, time played 0 and best time 80 seconds.
        cmd.CommandText = "CREATE TABLE dynamic_db_ver (_id INTEGER PRIMARY KEY, db_version INTEGER);"
            + "INSERT INTO dynamic_db_ver (db_version) VALUES (" + version + ");"
            + "CREATE TABLE save_match (_id INTEGER PRIMARY KEY, board_num INTEGER, board_difficulty TEXT, player_elems_possible TEXT, hints_used TEXT, time_played INTEGER, best_time INTEGER);"
            + "INSERT INTO save_match (board_num, board_difficulty, player_elems_possible, hints_used, time_played, best_time) VALUES (2, 'EASY', '', '', 0, 80);";
        cmd.ExecuteNonQuery();
    }

    private int QueryInt(string sql)
    {
        using var conn = Open();
        using var cmd = conn.CreateCommand();
        cmd.CommandText = sql;
        // ExecuteScalar gives the first column of the first row, and Convert.ToInt32 turns
        // SQLite's integer into an int.
        return Convert.ToInt32(cmd.ExecuteScalar());
    }
}
