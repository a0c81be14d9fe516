/*
 * Mutable record that ties one variable line of a board, identified by board number and
 * difficulty, to its variable type and the string of its correct elements.
 */
using UnityEngine;

public class EinsteinRawBoardStaticVariableLine
{
    public int boardNum;
    public EinsteinDifficultyType diffType;
    public int varLine;
    public EinsteinVariableType varType;
    public string correctElemsString;

    public EinsteinRawBoardStaticVariableLine(int boardNum, EinsteinDifficultyType diffType, int varLine, EinsteinVariableType varType, string elemsString)
    {
        this.boardNum = boardNum;
        this.diffType = diffType;
        this.varLine = varLine;
        this.varType = varType;
        this.correctElemsString = elemsString;
    }
}
