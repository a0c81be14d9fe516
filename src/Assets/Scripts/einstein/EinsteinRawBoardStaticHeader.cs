/*
 * Immutable description of one puzzle board's fixed layout: its difficulty and number, how many
 * variable lines and element columns it has, and two flags marking it positional and cyclic, all
 * set once in the constructor.
 */
using UnityEngine;

public class EinsteinRawBoardStaticHeader
{
    public readonly EinsteinDifficultyType boardDiff;
    public readonly int boardNum;
    public readonly int numVarsLines;
    public readonly int numElementsCols;
    public readonly bool isPositional;
    public readonly bool isCyclic;

    public EinsteinRawBoardStaticHeader(EinsteinDifficultyType boardDiff, int boardNum, int numVarsLines, int numElementsCols, bool isPositional, bool isCyclic)
    {
        this.boardDiff = boardDiff;
        this.boardNum = boardNum;
        this.numVarsLines = numVarsLines;
        this.numElementsCols = numElementsCols;
        this.isPositional = isPositional;
        this.isCyclic = isCyclic;
    }
}
