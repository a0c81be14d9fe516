/*
 * Immutable record of one undo step: its sequence and group numbers, the line and column it refers
 * to, and the possibility flags from before the change.
 */
using UnityEngine;

public class EinsteinUndoStep
{
    public readonly int stepSeq;
    public readonly int stepGroup;
    public readonly int refLine;
    public readonly int refCol;
    public readonly bool[] isPossibleArrayBeforeChange;

    public EinsteinUndoStep(int stepSeq, int stepGroup, int refLine, int refCol, bool[] isPossibleArrayBeforeChange)
    {
        this.stepSeq = stepSeq;
        this.stepGroup = stepGroup;
        this.refLine = refLine;
        this.refCol = refCol;
        this.isPossibleArrayBeforeChange = isPossibleArrayBeforeChange;
    }
}
