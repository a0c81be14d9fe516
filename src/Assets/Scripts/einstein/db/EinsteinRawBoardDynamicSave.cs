/*
 * Immutable snapshot of one board's saved progress: times, extra trophies, the possibility string
 * and which hints were deleted. BuildHintsUsedString turns the hint flags into the '0'/'1' text
 * that is stored in the database.
 */
using UnityEngine;

public class EinsteinRawBoardDynamicSave
{
    public readonly EinsteinDifficultyType boardDiffType;
    public readonly int boardNumber;

    public readonly int saveCurrentTime;
    public readonly int saveBestTime;
    // Trofeos conseguidos sin pedir pistas
    public readonly int saveExtraTrophies;

    public readonly string isPossibleString;    // Cadena con 1 ó 0 por cada posibilidad
    public readonly bool[] hintsDeletedArray;

    public EinsteinRawBoardDynamicSave(EinsteinDifficultyType boardDiffType, int boardNumber,
            int saveCurrentTime, int saveBestTime,
            int saveExtraTrophies,
            string isPossibleString, bool[] hintsDeletedArray)
    {
        this.boardDiffType = boardDiffType;
        this.boardNumber = boardNumber;

        this.saveCurrentTime = saveCurrentTime;
        this.saveBestTime = saveBestTime;

        this.saveExtraTrophies = saveExtraTrophies;

        this.isPossibleString = isPossibleString;
        this.hintsDeletedArray = hintsDeletedArray;
    }

    /// <summary>
    /// Writes one character per flag, so [true, false, true] gives "101"; the array must be
    /// non-null, and SaveMatch only calls this when saveCurrentTime is at least 1.
    /// </summary>
    public string BuildHintsUsedString()
    {
        char[] hints = new char[hintsDeletedArray.Length];
        for (int i = 0; i < hintsDeletedArray.Length; i++)
        {
            hints[i] = hintsDeletedArray[i] ? '1' : '0';
        }
        return new string(hints);
    }

}
