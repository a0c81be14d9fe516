using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reads the shipped boards and keeps the player's matches of them in the save database.
/// Boards: Resources/Boards/{difficulty}.txt, one board per line, three parts split by ';':
///   header       "boardNum numLines numCols isPositional isCyclic" (flags 0 or 1)
///   lines        "varType:correctElems" per line, one sprite index per column (e.g. "4:5786")
///   hints        "fromVar.fromElem+toVar.toElem" (same column) or "fromVar.fromElem-toVar.toElem" (other columns)
/// </summary>
public class EinsteinSaveLoadManager
{
    /// <summary>
    /// Cap on extra trophies per board, the same for every difficulty. Stars run from 0 to this
    /// value plus one.
    /// </summary>
    private static readonly int MAX_EXTRA_TROPHIES = 2;

    private EinsteinGameManager einsteinGame;
    /// <summary>
    /// Filled on the first read of each difficulty and never cleared.
    /// </summary>
    private readonly Dictionary<EinsteinDifficultyType, string[]> boardLinesOfDifficulty = new Dictionary<EinsteinDifficultyType, string[]>();

    /// <summary>
    /// 
    /// </summary>
    public EinsteinSaveLoadManager(EinsteinGameManager einsteinGame)
    {
        this.einsteinGame = einsteinGame;
    }

    /// <summary>
    /// The shipped boards of a difficulty, read once
    /// </summary>
    private string[] ReadBoardLines(EinsteinDifficultyType diff)
    {
        if (!boardLinesOfDifficulty.ContainsKey(diff))
        {
            // Resources.Load gives null for a missing file, so .text then throws.
            TextAsset boardsFile = Resources.Load<TextAsset>("Boards/" + diff.ToString());
            // RemoveEmptyEntries drops blank lines, so a trailing newline adds no board to the
            // count.
            boardLinesOfDifficulty[diff] = boardsFile.text.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }
        return boardLinesOfDifficulty[diff];
    }

    /// <summary>
    /// The three parts of the board's line, or null when the board does not exist
    /// </summary>
    private string[] ReadBoardPartsWithKey(EinsteinDifficultyType diff, int boardNum)
    {
        string[] boardLines = ReadBoardLines(diff);
        for (int i = 0; i < boardLines.Length; i++)
        {
            string[] boardParts = boardLines[i].Split(';');
            // The board number is the header's first field. With duplicate numbers, the first line
            // wins.
            if (int.Parse(boardParts[0].Split(' ')[0]) == boardNum) { return boardParts; }
        }
        return null;
    }

    /// <summary>
    /// 
    /// </summary>
    public int ReadCountOfBoards(EinsteinDifficultyType diff)
    {
        return ReadBoardLines(diff).Length;
    }

    /// <summary>
    /// 
    /// </summary>
    public EinsteinRawBoardStaticHeader ReadBoardHeaderLineWithKey(EinsteinDifficultyType diff, int boardNum)
    {
        string[] boardParts = ReadBoardPartsWithKey(diff, boardNum);
        if (boardParts == null) { return null; }

        return BuildBoardHeader(diff, boardNum, boardParts[0]);
    }

    /// <summary>
    /// 
    /// </summary>
    private EinsteinRawBoardStaticHeader BuildBoardHeader(EinsteinDifficultyType diff, int boardNum, string headerPart)
    {
        string[] headerFields = headerPart.Split(' ');
        // Flags are true only for exactly "1". Example: "12 4 5 1 0" is 4 lines, 5 columns,
        // positional, not cyclic.
        return new EinsteinRawBoardStaticHeader(diff, boardNum, int.Parse(headerFields[1]), int.Parse(headerFields[2]), headerFields[3] == "1", headerFields[4] == "1");
    }

    /// <summary>
    /// 
    /// </summary>
    private List<EinsteinRawBoardStaticVariableLine> ReadBoardVariableLines(EinsteinDifficultyType diff, int boardNum, string linesPart)
    {
        List<EinsteinRawBoardStaticVariableLine> variableLines = new List<EinsteinRawBoardStaticVariableLine>();
        string[] lineFields = linesPart.Split(' ');
        for (int l = 0; l < lineFields.Length; l++)
        {
            string[] varAndElems = lineFields[l].Split(':');
            variableLines.Add(new EinsteinRawBoardStaticVariableLine(boardNum, diff, l, (EinsteinVariableType)int.Parse(varAndElems[0]), varAndElems[1]));
        }
        return variableLines;
    }

    /// <summary>
    /// Hints are numbered from 1 and take their text in the selected language
    /// </summary>
    private List<EinsteinHint> ReadBoardHints(string hintsPart)
    {
        List<EinsteinHint> hints = new List<EinsteinHint>();
        string[] hintFields = hintsPart.Split(' ');
        for (int i = 0; i < hintFields.Length; i++)
        {
            // The first sign splits the hint, since the index fields hold no sign. Example:
            // "3.2-7.0" is var 3 element 2 to var 7 element 0, negative.
            int signIndex = hintFields[i].IndexOfAny(new char[] { '+', '-' });
            string[] from = hintFields[i].Substring(0, signIndex).Split('.');
            string[] to = hintFields[i].Substring(signIndex + 1).Split('.');
            hints.Add(new EinsteinHint(i + 1, int.Parse(from[1]), int.Parse(to[1]), (EinsteinVariableType)int.Parse(from[0]), (EinsteinVariableType)int.Parse(to[0]), hintFields[i][signIndex] == '+'));
        }
        return hints;
    }

    /// <summary>
    /// Builds the board's match, with its save loaded, as the current match
    /// </summary>
    public void CreateMatch(int boardNum, EinsteinDifficultyType diff)
    {
        // The board must exist. For an unknown number the parts are null and the next line throws.
        string[] boardParts = ReadBoardPartsWithKey(diff, boardNum);
        EinsteinRawBoardStaticHeader header = BuildBoardHeader(diff, boardNum, boardParts[0]);
        List<EinsteinRawBoardStaticVariableLine> variableLines = ReadBoardVariableLines(diff, boardNum, boardParts[1]);

        int[,] correctElement = new int[header.numVarsLines, header.numElementsCols];
        EinsteinVariableType[] varTypes = new EinsteinVariableType[header.numVarsLines];
        for (int l = 0; l < header.numVarsLines; l++)
        {
            varTypes[l] = variableLines[l].varType;
            for (int c = 0; c < header.numElementsCols; c++)
            {
                // Each column is one character, so element indexes are single digits from 0 to 9.
                // "5786" gives 5, 7, 8, 6, and a shorter string throws.
                correctElement[l, c] = variableLines[l].correctElemsString[c] - '0';
            }
        }

        // never won: no best time, and medals counted from -1
        EinsteinCurrentMatch match = new EinsteinCurrentMatch(boardNum, diff, 0, -1, header.numVarsLines, header.numElementsCols, correctElement, varTypes, ReadBoardHints(boardParts[2]), header.isPositional, header.isCyclic);

        EinsteinRawBoardDynamicSave saveData = einsteinGame.databaseManager.LoadMatchSaveRawData(boardNum, diff);
        // Without a save, the match keeps its fresh values.
        if (saveData != null)
        {
            match.LoadSaveDataIntoMatch(saveData.saveCurrentTime, saveData.saveBestTime, saveData.saveExtraTrophies, saveData.isPossibleString, saveData.hintsDeletedArray);
        }

        einsteinGame.currentMatch = match;
    }

    /// <summary>
    /// 
    /// </summary>
    public void SaveOngoingCurrentMatch()
    {
        // Finished matches are skipped here; their save is written by SaveFinishedCurrentMatch.
        if (einsteinGame.currentMatch.finished) { return; }

        einsteinGame.databaseManager.SaveMatchFromData(einsteinGame.currentMatch.BuildSaveData());
    }

    /// <summary>
    /// Stores the won board: better best time, one more extra trophy, no match in progress.
    /// The current match keeps its values, the match screen reads them for the medals and the cloud.
    /// </summary>
    public void SaveFinishedCurrentMatch()
    {
        EinsteinCurrentMatch match = einsteinGame.currentMatch;

        int bestTime = match.bestTimeSeconds;
        // A best time of 0 or less means never won. Example: best 80 with current 95 keeps 80;
        // best 0 takes 95.
        if (bestTime <= 0 || match.currentTimeSeconds < bestTime)
        {
            bestTime = (int)match.currentTimeSeconds;
        }
        // A fresh match starts at -1, so successive wins give 0, 1 and 2, and it then stays at 2.
        int extraTrophies = Math.Min(match.extraTrophies + 1, GetMaxExtraTrophiesForDifficulty(match.boardDiffType));

        // A current time of 0, an empty possibility string and no deleted hints mean no match in
        // progress.
        einsteinGame.databaseManager.SaveMatchFromData(new EinsteinRawBoardDynamicSave(match.boardDiffType, match.boardNumber, 0, bestTime, extraTrophies, string.Empty, new bool[0]));
    }

    /// <summary>
    /// 
    /// </summary>
    public int GetMaxExtraTrophiesForDifficulty(EinsteinDifficultyType diff)
    {
        return MAX_EXTRA_TROPHIES;
    }

    /// <summary>
    /// Stars of a difficulty: the most medals every one of its boards was won with
    /// </summary>
    public void RefreshCountOfStarsPerDifficulty()
    {
        foreach (EinsteinDifficultyType diff in Enum.GetValues(typeof(EinsteinDifficultyType)))
        {
            int countOfBoards = ReadCountOfBoards(diff);
            int numStars = 0;
            // Counts up while every board reaches numStars + 1 trophies, stopping at 3. A
            // difficulty with no boards gets 3, since any count meets 0.
            while (numStars < MAX_EXTRA_TROPHIES + 1 && einsteinGame.databaseManager.GetCountOfBoardsWithTrophiesMinimum(diff, numStars + 1) >= countOfBoards)
            {
                numStars++;
            }
            einsteinGame.prefsManager.SetNumberOfStarsOfDifficulty(numStars, diff);
        }
    }
}
