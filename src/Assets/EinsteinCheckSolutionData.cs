using System.Collections.Generic;
using UnityEngine;

// Data holding the check solution information at any moment during a match.
// Invalidated after modifying a match element or restarting.
public class EinsteinCheckSolutionData
{
    // INTERNAL RAW DATA.
    public List<int> wrongHintsByHint;     // Array containing the index hint of a hint only if it is currently broken by the current element placements. Wrong array indexes are copied in order. If correct hint, it will not be added to this array.
    public bool hasIncompleteSquares;    // True if the match has unfilled squares.
    public bool hasNonUniqueSquares;     // True if the match has duplicated element squares (e.g. two white N sprites).

    // EXTERNAL METHOD RES.
    public bool isSolutionCorrectByHints;  // True if the user has no unfilled, non-unique or broken-hint elements.

    public EinsteinCheckSolutionData(List<int> wrongHintsByHint, bool hasIncompleteSquares, bool hasNonUniqueSquares)
    {
        this.wrongHintsByHint = wrongHintsByHint;
        this.hasIncompleteSquares = hasIncompleteSquares;
        this.hasNonUniqueSquares = hasNonUniqueSquares;
        // The solution counts as correct only when every square is filled, no element repeats and
        // no hint is broken. An empty wrongHintsByHint list means no broken hints; the list must
        // not be null, since Count is read here.
        this.isSolutionCorrectByHints = !hasIncompleteSquares && !hasNonUniqueSquares && wrongHintsByHint.Count <= 0;
    }
}
