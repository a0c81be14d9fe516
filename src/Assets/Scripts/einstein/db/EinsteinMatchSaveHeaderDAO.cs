/*
 * Persists per-board match progress in a table keyed by board number and difficulty name.
 * SaveMatch keeps one row per pair by deleting that pair's row and inserting a fresh one, and
 * AddOrUpdateBoardBestTimeAndExtraTrophies reads the current row through LoadMatchHeader, merges
 * best time and trophies, then writes through SaveMatch. A best_time of at least 5 marks a board
 * as finished for the listing and counting queries. Every method works on an open connection
 * supplied by the caller; the query and save methods report exceptions to the game manager and
 * fall back to null, zero or an empty list, while CreateTable lets them propagate.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using UnityEngine;

public class EinsteinMatchSaveHeaderDAO
{
    public static readonly string TABLE_NAME = "save_match";

    private readonly EinsteinGameManager einsteinGame;

    public EinsteinMatchSaveHeaderDAO(EinsteinGameManager einsteinGame)
    {
        this.einsteinGame = einsteinGame;
    }

    /// <summary>
    /// The schema already includes extra_trophies, so tables built here do not need
    /// MigrateCreateColumnExtraTrophies; exceptions are not caught and reach the caller.
    /// </summary>
    public void CreateTable(IDbConnection conn)
    {
        string createTableStr = "CREATE TABLE " + TABLE_NAME + " (" + "_id INTEGER PRIMARY KEY, " + "board_num INTEGER, "
                + "board_difficulty TEXT, "
                + "player_elems_possible TEXT, hints_used TEXT, "
                + "time_played INTEGER, " + "best_time INTEGER, "
                + "extra_trophies INTEGER "
                + " ); ";
        IDbCommand cmd = conn.CreateCommand();
        cmd.CommandText = createTableStr;
        cmd.ExecuteNonQuery();

        cmd.Dispose();
        cmd = null;
    }


    /// <summary>
    /// Writes one row per board number and difficulty by deleting any existing row for that pair
    /// and inserting the new one; exceptions from either statement are reported rather than thrown,
    /// so a failed insert after a successful delete leaves no row for that board.
    /// </summary>
    public void SaveMatch(IDbConnection conn, EinsteinRawBoardDynamicSave saveRawData)
    {
        IDbCommand cmd = null;
        try
        {
            string isPossibleString = string.Empty;
            string hintsUsedString = string.Empty;
            // Progress strings are kept only when at least one second has been played; with
            // saveCurrentTime 0 both columns are stored empty and BuildHintsUsedString is not
            // called, so a null hints array is accepted in that case.
            if (saveRawData.saveCurrentTime >= 1)
            {
                isPossibleString = saveRawData.isPossibleString;
                hintsUsedString = saveRawData.BuildHintsUsedString();
            }

            // Empezamos siempre por eliminar el que hubiese
            cmd = conn.CreateCommand();
            // The difficulty is stored and matched by its enum member name, so renaming an enum
            // member would stop existing rows from matching.
            cmd.CommandText = "DELETE FROM " + TABLE_NAME + " WHERE board_num = " + saveRawData.boardNumber
                + " AND board_difficulty = '"
                + saveRawData.boardDiffType.ToString() + "' ; ";
            cmd.ExecuteNonQuery();

            DatabaseValuePair valuesToInsert = new DatabaseValuePair();
            valuesToInsert.put("board_num", saveRawData.boardNumber);
            valuesToInsert.put("board_difficulty", saveRawData.boardDiffType.ToString());
            valuesToInsert.put("player_elems_possible", isPossibleString);
            valuesToInsert.put("hints_used", hintsUsedString);
            valuesToInsert.put("time_played", saveRawData.saveCurrentTime);
            valuesToInsert.put("best_time", saveRawData.saveBestTime);
            valuesToInsert.put("extra_trophies", saveRawData.saveExtraTrophies);
            cmd.CommandText = "INSERT INTO " + TABLE_NAME + " (" + valuesToInsert.getColumns() + ") VALUES (" + valuesToInsert.getValues() + ") ";
            cmd.ExecuteNonQuery();

        }
        catch (Exception e)
        {

            einsteinGame.ReportError("DB_DYN_ERR_SAVE_BOARD_HEADER", e);

        }
        finally
        {
            try
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                    cmd = null;
                }
            }
            catch (Exception) { }
        }
    }

    /// <summary>
    /// Returns the save for one board and difficulty, or null when no row matches or the read
    /// fails; only the first matching row is read.
    /// </summary>
    public EinsteinRawBoardDynamicSave LoadMatchHeader(IDbConnection conn, int boardNum, EinsteinDifficultyType boardDiff)
    {
        EinsteinRawBoardDynamicSave saveData = null;

        IDbCommand cmd = null;
        IDataReader rs = null;
        try
        {
            cmd = conn.CreateCommand();
            // Column order here must match the indexes 0 to 4 that ReadHeaderFromRs reads.
            cmd.CommandText = "SELECT player_elems_possible, hints_used, time_played, best_time, extra_trophies "
                            + " FROM " + TABLE_NAME
                            + " WHERE board_num = " + boardNum + " AND board_difficulty = '" + boardDiff.ToString()
                            + "' ; ";
            rs = cmd.ExecuteReader();

            if (rs.Read())
            {
                saveData = ReadHeaderFromRs(rs, boardDiff, boardNum);
            }

        }
        catch (Exception e)
        {

            einsteinGame.ReportError("DB_READ_MATCH_HEADER", e);

        }
        finally
        {
            // The reader is closed before its command is disposed, each inside its own try so that
            // a failure releasing one still lets the other be released, and neither failure
            // escapes the method.
            try
            {
                if (rs != null)
                {
                    rs.Close();
                    rs = null;
                }
            }
            catch (Exception) { }
            try
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                    cmd = null;
                }
            }
            catch (Exception) { }
        }

        return saveData;
    }

    /// <summary>
    /// Lists board number, best time and extra trophies for each finished board of one difficulty;
    /// returns an empty list when nothing matches, and after an error partway through reading it
    /// keeps the rows already added.
    /// </summary>
    public List<EinsteinCloudUploadBoardShortInfo> GetFinishedBoardsShortInfo(IDbConnection conn, EinsteinDifficultyType diffType)
    {
        List<EinsteinCloudUploadBoardShortInfo> shortInfoList = new List<EinsteinCloudUploadBoardShortInfo>();

        IDbCommand cmd = null;
        IDataReader rs = null;

        try
        {
            String boardDiffString = diffType.ToString();

            cmd = conn.CreateCommand();
            // best_time of 5 or more is the finished test shared by the count queries and
            // AddOrUpdateBoardBestTimeAndExtraTrophies; a stored 0 or any value below 5 counts as
            // not finished.
            cmd.CommandText = "SELECT board_num, best_time, extra_trophies "
                            + " FROM " + TABLE_NAME + " WHERE best_time >= " + 5
                            + " AND board_difficulty = '" + boardDiffString
                            + "' ; ";
            rs = cmd.ExecuteReader();

            while (rs.Read())
            {
                int boardNum = rs.GetInt32(0);
                int bestTimeSecs = rs.GetInt32(1);
                int extraTrophies = rs.GetInt32(2);
                shortInfoList.Add(new EinsteinCloudUploadBoardShortInfo(boardNum, bestTimeSecs, extraTrophies));
            }

        }
        catch (Exception e)
        {

            einsteinGame.ReportError("DB_FINISHED_BOARDS_SHORT_INFO", e);

        }
        finally
        {
            try
            {
                if (rs != null)
                {
                    rs.Close();
                    rs = null;
                }
            }
            catch (Exception) { }
            try
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                    cmd = null;
                }
            }
            catch (Exception) { }
        }

        return shortInfoList;
    }

    /// <summary>
    /// Applies the same finished filter as GetFinishedBoardsShortInfo but only counts rows,
    /// yielding 0 when nothing matches or after a reported error.
    /// </summary>
    public int GetCountOfBoardsFinished(IDbConnection conn, EinsteinDifficultyType diffType)
    {
        int numBoardsFinished = 0;

        IDbCommand cmd = null;
        IDataReader rs = null;

        try
        {
            String boardDiffString = diffType.ToString();

            cmd = conn.CreateCommand();
            cmd.CommandText = "SELECT COUNT(*) "
                            + " FROM " + TABLE_NAME + " WHERE best_time >= " + 5
                            + " AND board_difficulty = '" + boardDiffString
                            + "' ; ";
            rs = cmd.ExecuteReader();

            if (rs.Read())
            {
                numBoardsFinished = rs.GetInt32(0);
            }

        }
        catch (Exception e)
        {

            einsteinGame.ReportError("DB_COUNT_BOARDS_FINISHED", e);

        }
        finally
        {
            try
            {
                if (rs != null)
                {
                    rs.Close();
                    rs = null;
                }
            }
            catch (Exception) { }
            try
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                    cmd = null;
                }
            }
            catch (Exception) { }
        }

        return numBoardsFinished;
    }


    /// <summary>
    /// Builds the save object from the current row of LoadMatchHeader's query, turning the
    /// hints_used text back into a bool array.
    /// </summary>
    private EinsteinRawBoardDynamicSave ReadHeaderFromRs(IDataReader rs, EinsteinDifficultyType boardDiffType, int boardNum)
    {
        string playersElemsPossibleString = rs.GetString(0);
        string hintsUsedString = rs.GetString(1);
        int saveCurrentTime = rs.GetInt32(2);
        int saveBestTime = rs.GetInt32(3);
        int saveExtraTrophies = rs.GetInt32(4);

        EinsteinRawBoardDynamicSave saveRawObj = new EinsteinRawBoardDynamicSave(boardDiffType, boardNum,
                saveCurrentTime, saveBestTime,
                saveExtraTrophies,
                playersElemsPossibleString, BuildHintsDeletedArray(hintsUsedString));
        return saveRawObj;
    }

    /// <summary>
    /// Maps each character to true only when it is '1', so "101" gives [true, false, true] and any
    /// other character reads as false; an empty string gives an empty array.
    /// </summary>
    private bool[] BuildHintsDeletedArray(string hintsUsedString)
    {
        bool[] hintsDeletedArray = new bool[hintsUsedString.Length];

        for (int i = 0; i < hintsUsedString.Length; i++)
        {

            if (i >= hintsUsedString.Length)
                break;

            hintsDeletedArray[i] = hintsUsedString[i] == '1';
        }
        return hintsDeletedArray;
    }

    /// <summary>
    /// Records a finish without losing progress or a better result: it loads the existing row,
    /// keeps its possibility string, hints and current time, keeps the lower of the stored and new
    /// best times when the stored one counts as finished, keeps the larger trophy count, and writes
    /// the merged row through SaveMatch.
    /// </summary>
    public void AddOrUpdateBoardBestTimeAndExtraTrophies(IDbConnection conn, EinsteinDifficultyType boardDiff, int boardNum, int bestTimeSecs, int extraTrophies)
    {
        string playersElemsString = null;
        bool[] hintsDeleted = null;

        int currentSaveTime = 0;

        // Primero recuperamos la info existente
        EinsteinRawBoardDynamicSave existingRow = this.LoadMatchHeader(conn, boardNum, boardDiff);
        // With no existing row the strings stay null and currentSaveTime stays 0, so SaveMatch
        // stores empty progress and never reads the null hints array.
        if (existingRow != null)
        {
            playersElemsString = existingRow.isPossibleString;
            hintsDeleted = existingRow.hintsDeletedArray;
            currentSaveTime = existingRow.saveCurrentTime;

            // Sólo cambiaremos si hemos terminado
            if (existingRow.saveBestTime >= 5 && existingRow.saveBestTime < bestTimeSecs)
            {
                // For example, stored 120 and new 150 keeps 120, stored 120 and new 90 writes 90,
                // and a stored 3 is below the finished threshold, so the new time is written
                // unchanged.
                bestTimeSecs = existingRow.saveBestTime;
            }

            // Evolucionamos los trofeos si mejoramos
            if (existingRow.saveExtraTrophies > extraTrophies)
            {
                // For example, stored 2 and new 1 keeps 2, so this method never lowers the trophy
                // count.
                extraTrophies = existingRow.saveExtraTrophies;
            }

        }

        EinsteinRawBoardDynamicSave newRow = new EinsteinRawBoardDynamicSave(boardDiff, boardNum, currentSaveTime, bestTimeSecs, extraTrophies,
                                                                                playersElemsString, hintsDeleted);
        SaveMatch(conn, newRow);
    }

    /// <summary>
    /// Adds extra_trophies with default 0 to a table that lacks it, so existing rows then read as 0
    /// extra trophies; any failure is reported and swallowed.
    /// </summary>
    public void MigrateCreateColumnExtraTrophies(IDbConnection conn)
    {
        Debug.Log("Migrating: MigrateCreateColumnExtraTrophies: " + TABLE_NAME);
        IDbCommand cmd = null;
        try
        {
            cmd = conn.CreateCommand();
            cmd.CommandText = "ALTER TABLE " + TABLE_NAME + " ADD COLUMN extra_trophies INTEGER DEFAULT 0 ;  ";
            cmd.ExecuteNonQuery();

        }
        catch (Exception e)
        {

            einsteinGame.ReportError("DB_ERR_MIG_FINISHED_ADD_EXTRA_TROPHIES", e);

        }
        finally
        {
            try
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                    cmd = null;
                }
            }
            catch (Exception) { }
        }
    }

    // Cuenta los tableros que tienen al menos {numMinimumTrophies} trofeos y que ha llegado a terminarlos
    public int GetCountOfBoardsWithTrophiesMinimum(IDbConnection conn, EinsteinDifficultyType diffType, int numMinimumTrophies)
    {
        // El ranking está en la nube es sobre los trofeos extra que se han ganado. Por tanto la lógica es aquí.
        int extraThrophiesMinimum = numMinimumTrophies - 1;
        // The threshold treats a finished board as one trophy plus its extra_trophies: asking for
        // 3 counts finished boards with at least 2 extra, and any request of 1 or less is clamped
        // to 0, which counts every finished board.
        if (extraThrophiesMinimum < 0)
        {
            extraThrophiesMinimum = 0;
        }
        int numBoardsWithTrophiesMinimum = 0;

        IDbCommand cmd = null;
        IDataReader rs = null;

        try
        {
            String boardDiffString = diffType.ToString();

            cmd = conn.CreateCommand();
            cmd.CommandText = "SELECT COUNT(*) "
                            + " FROM " + TABLE_NAME + " WHERE best_time >= " + 5
                            + " AND extra_trophies >= " + extraThrophiesMinimum
                            + " AND board_difficulty = '" + boardDiffString
                            + "' ; ";
            rs = cmd.ExecuteReader();

            if (rs.Read())
            {
                numBoardsWithTrophiesMinimum = rs.GetInt32(0);
            }

        }
        catch (Exception e)
        {

            einsteinGame.ReportError("DB_COUNT_TROPHIES_MINIMUM", e);

        }
        finally
        {
            try
            {
                if (rs != null)
                {
                    rs.Close();
                    rs = null;
                }
            }
            catch (Exception) { }
            try
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                    cmd = null;
                }
            }
            catch (Exception) { }
        }

        return numBoardsWithTrophiesMinimum;
    }

}
