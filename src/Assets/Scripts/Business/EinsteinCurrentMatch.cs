/*
 * Holds one logic-grid puzzle in progress: per-square possible-element flags, the hint list with
 * its filters, undo history, timer and the correct answer. Player edits go through
 * SetElementIsPossible, which bumps a movement counter that invalidates the cached solution check
 * and raises isPendingCheckMatchEnd; AddUndoStep must snapshot a square before it changes so
 * ExecuteUndoIfPossible can restore it. Refresh work is signalled through isPending flags, of
 * which only isPendingRebuildVisibleHints is cleared here, by RebuildVisibleHintsList. Elements
 * live in two index spaces: sprite indices in hints and the answer, and match indices 0..numCols-1
 * in isPossible, related by a per-line shift modulo 9. Save and load round-trip isPossible as a
 * three-digits-per-square string plus the hints' shelved flags.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EinsteinCurrentMatch
{
    public readonly int boardNumber;
    public readonly EinsteinDifficultyType boardDiffType;

    public int bestTimeSeconds;
    public int extraTrophies;
    public readonly int numLinesVars;
    public readonly int numColsElements;
    /// <summary>
    /// Answer grid indexed [line, column], holding sprite indices rather than match indices.
    /// </summary>
    public readonly int[,] correctElement;
    public readonly EinsteinVariableType[] varTypes;
    public readonly bool isPositional;
    public readonly bool isCyclic;
    public bool finished;

    public float currentTimeSeconds;

    /// <summary>
    /// Index into visibleHints, not into hints.
    /// </summary>
    public int currentVisibleHintIndex;
    /// <summary>
    /// Indexed [line, column, match element]; a square counts as solved when exactly one of its
    /// elements is true.
    /// </summary>
    public readonly bool[,,] isPossible;
    /// <summary>
    /// Indexed [line, match element]; a hint stays visible while at least one of its two ends is
    /// enabled here.
    /// </summary>
    public readonly bool[,] hintFilterEnabledElements;
    /// <summary>
    /// Bumped by every SetElementIsPossible, undo restores included, and used as the key of the
    /// cached solution check.
    /// </summary>
    public int numMovementsAfterLoad;
    public EinsteinHintConnectionFilterType currentHintConnectionFilter;
    public bool isShowingDeletedHints;

    /// <summary>
    /// Steps are appended in order, so each group's steps sit together and the newest group is at
    /// the end.
    /// </summary>
    public readonly List<EinsteinUndoStep> undoSteps = new();

    /// <summary>
    /// Hint numbers reported as wrong are positions in this list plus one.
    /// </summary>
    readonly List<EinsteinHint> hints = new();
    readonly List<EinsteinHint> visibleHints = new();

    public bool isPendingRebuildVisibleHints = true; /* onLoad, filter panel */
    public bool isPendingRefreshAllSquares = true;
    /// <summary>
    /// Per line, the sprite index where that line's run of answer elements begins.
    /// </summary>
    int[] shiftOfVars;
    /// <summary>
    /// -1 means no check has been cached yet.
    /// </summary>
    private int lastCachedCheckSolMovements = -1;

    /// <summary>
    /// Set by every possibility change and by load; this class never clears it.
    /// </summary>
    public bool isPendingCheckMatchEnd;

    /// <summary>
    /// Set when a hint's shelved flag is toggled, so the next move rebuilds the list instead of
    /// dropping the hint at once.
    /// </summary>
    bool hasRecentlyDeletedHint;

    /// <summary>
    /// Neither counter is reset by ResetMatchStateToInitial, so ids keep growing across resets.
    /// </summary>
    public int lastUndoStepSeq;
    public int lastUndoStepGroup;
    EinsteinCheckSolutionData lastCachedCheckSolData;

    /// <summary>
    /// The hints list is stored as given, not copied. shiftOfVars and the filter array must exist
    /// before ResetMatchStateToInitial runs, because the reset rebuilds the visible hints and the
    /// hint filter reads both.
    /// </summary>
    public EinsteinCurrentMatch(int boardNumber, EinsteinDifficultyType boardDiffType, int bestTimeSeconds, int extraTrophies, int numLines, int numCols, int[,] correctElement, EinsteinVariableType[] varTypes, List<EinsteinHint> hints, bool isPositional, bool isCyclic)
    {
        this.boardNumber = boardNumber;
        this.boardDiffType = boardDiffType;
        this.bestTimeSeconds = bestTimeSeconds;
        this.extraTrophies = extraTrophies;
        this.numLinesVars = numLines;
        this.numColsElements = numCols;
        this.correctElement = correctElement;
        this.varTypes = varTypes;
        this.isPositional = isPositional;
        this.isCyclic = isCyclic;

        this.hintFilterEnabledElements = new bool[this.numLinesVars, this.numColsElements];
        this.isPossible = new bool[this.numLinesVars, this.numColsElements, this.numColsElements];
        this.hints = hints;
        shiftOfVars = BuildShiftOfVars(correctElement, numLinesVars, numColsElements);
        ResetMatchStateToInitial();
    }
    /// <summary>
    /// Returns the board to a fresh start: every element possible in every square, no undo steps,
    /// no cached check, all hints unshelved and all filters open. EASY and MEDIUM boards then get
    /// one line pre-solved. currentTimeSeconds is left unchanged except by the debug fill.
    /// </summary>
    public void ResetMatchStateToInitial()
    {

        for (int l = 0; l < numLinesVars; l++)
        {
            for (int c = 0; c < numColsElements; c++)
            {
                for (int e = 0; e < numColsElements; e++)
                {
                    isPossible[l, c, e] = true;
                }
            }
        }
        undoSteps.Clear();
        lastCachedCheckSolData = null;
        // Must follow the fill with true, because it only acts when no entry is false yet.
        OpenFirstLineOfBoardIfApplicable();
        OpenRandomSquaresAndLinesIfDebugActive();
        currentHintConnectionFilter = EinsteinHintConnectionFilterType.ALL_CONNECTIONS;
        isShowingDeletedHints = false;
        for (int i = 0; i < hints.Count; i++)
        {
            EinsteinHint hint = hints[i];
            hint.isShelved = false;
        }
        // Filters are reopened before the rebuild so the rebuilt list holds every hint.
        SetAllHintFilterElementsState(true);
        RebuildVisibleHintsList();
        this.currentVisibleHintIndex = 0;
        this.isPendingRefreshAllSquares = true;

    }

    private void OpenRandomSquaresAndLinesIfDebugActive()
    {
        if (!EinsteinDebugOptions.IsDebugForceOpenRandomElementsForScreenshot())
            return;
        int maxLinesToOpen = 1;
        for (int i = 0; i < maxLinesToOpen; i++)
        {
            for (int c = 0; c < numColsElements; c++)
            {
                for (int e = 0; e < numColsElements; e++)
                {
                    if (c == e) continue;
                    isPossible[i, c, e] = false;
                }
            }
        }
        currentTimeSeconds += 83;
        int numTries = 10;
        if (boardDiffType == EinsteinDifficultyType.EASY) numTries = 4;
        else if (boardDiffType == EinsteinDifficultyType.MEDIUM) numTries = 6;
        else if (boardDiffType == EinsteinDifficultyType.HARD) numTries = 8;
        else numTries = 10;
        for (int i = 0; i < numTries; i++)
        {
            int lineToShowInStrike = UnityEngine.Random.Range(0 + 1, this.numLinesVars);
            int elemToShowInStrike = UnityEngine.Random.Range(0, this.numColsElements);
            // Square (line, e) keeps only element e, and element e is removed from every other
            // square of the line. For example, e = 2 on four columns leaves square 2 solved and
            // columns 0, 1 and 3 without element 2.
            for (int c = 0; c < numColsElements; c++)
            {
                if (elemToShowInStrike == c) continue;
                isPossible[lineToShowInStrike, elemToShowInStrike, c] = false;
            }
            for (int c = 0; c < numColsElements; c++)
            {
                if (elemToShowInStrike == c) continue;
                isPossible[lineToShowInStrike, c, elemToShowInStrike] = false;
            }
        }
    }

    private void OpenFirstLineOfBoardIfApplicable()
    {
        if (boardDiffType != EinsteinDifficultyType.EASY && boardDiffType != EinsteinDifficultyType.MEDIUM) return;
        this.isPendingRefreshAllSquares = true;
        for (int l = 0; l < this.numLinesVars; l++)
        {
            for (int c = 0; c < this.numColsElements; c++)
            {
                for (int e = 0; e < this.numColsElements; e++)
                {
                    if (!this.isPossible[l, c, e]) return;
                }
            }
        }
        /*
         * entoa hasnt already loaded the first and sorted element.
         */
        int lineToSorted = 0;
        if (boardDiffType == EinsteinDifficultyType.MEDIUM)
            lineToSorted = UnityEngine.Random.Range(0, this.numLinesVars);
        for (int c = 0; c < this.numColsElements; c++)
        {
            for (int e = 0; e < this.numColsElements; e++)
            {
                if (c == e) continue;
                this.isPossible[lineToSorted, c, e] = false;
            }
        }
    }

    /// <summary>
    /// Cached by numMovementsAfterLoad: any edit or undo forces a rebuild, while repeated calls
    /// between edits return the same object. Reset and load write isPossible directly and clear the
    /// cache by hand.
    /// </summary>
    public EinsteinCheckSolutionData BuildCheckSolutionData()
    {
        if (this.lastCachedCheckSolData != null && lastCachedCheckSolMovements == numMovementsAfterLoad)
            return this.lastCachedCheckSolData;
        bool allSquaresComplete = true;
        bool allSquaresUnique = true;
        // Hints are only judged where both of their elements sit in exactly one resolved square.
        List<int> hintsThatAreFalse = GetWrongHintsListOfficialByHintAnalysis();
        for (int l = 0; l < this.numLinesVars; l++)
        {
            for (int c = 0; c < this.numColsElements; c++)
            {
                int se = GetSingleSelectedElement(l, c);
                if (se < 0) allSquaresComplete = false;
            }
        }
        // Two unresolved squares in a line both give -1 and compare equal, so a line with two or
        // more open squares also sets the non-unique flag.
        for (int l = 0; l < this.numLinesVars; l++)
        {
            for (int c = 0; c < this.numColsElements; c++)
            {
                for (int e = c + 1; e < this.numColsElements; e++)
                {
                    int se1 = GetSingleSelectedElement(l, c);
                    int se2 = GetSingleSelectedElement(l, e);
                    if (se1 == se2) allSquaresUnique = false;
                }
            }
        }
        lastCachedCheckSolData = new EinsteinCheckSolutionData(hintsThatAreFalse, !allSquaresComplete, !allSquaresUnique);
        lastCachedCheckSolMovements = numMovementsAfterLoad;
        return lastCachedCheckSolData;
    }
    private int[] BuildShiftOfVars(int[,] correctElement, int numLines, int numCols)
    {
        int[] shiftOfVar = new int[numLines];
        for (int l = 0; l < numLines; l++)
        {
            shiftOfVar[l] = BuildShiftOfSingleVarLine(correctElement, l, numCols);
        }
        return shiftOfVar;
    }

    /// <summary>
    /// Returns the first sprite index of this line's run of answer values. Normally that is the
    /// smallest value, but when the values contain both 0 and 8 the run wraps past 8, so the code
    /// scans down from 8 for the first gap and returns the value just above it. With {0, 1, 7, 8},
    /// 8 and 7 match and 6 is missing (1 is found), so the result is 7. A full set 0..8 has no gap
    /// and gives 0.
    /// </summary>
    private int BuildShiftOfSingleVarLine(int[,] correctElement, int varLine, int numCols)
    {
        List<int> allElArray = new();
        for (int i = 0; i < numCols; i++)
        {
            allElArray.Add(correctElement[varLine, i]);
        }
        allElArray.Sort();
        if (allElArray[0] == 0 && allElArray[allElArray.Count - 1] == 8)
        {
            for (int i = allElArray.Count - 1; i >= 0; i--)
            {
                int expectedElem = 8 - (allElArray.Count - 1 - i);
                if (allElArray[i] != expectedElem)
                    return expectedElem + 1;
            }
        }
        return allElArray[0];
    }
    /// <summary>
    /// Only marks the list for rebuild; callers that need the new list now must call
    /// RebuildVisibleHintsList.
    /// </summary>
    public void SetAllHintFilterElementsState(bool isEnabled)
    {
        for (int l = 0; l < this.numLinesVars; l++)
        {
            for (int c = 0; c < this.numColsElements; c++)
            {
                this.hintFilterEnabledElements[l, c] = isEnabled;
            }
        }
        this.isPendingRebuildVisibleHints = true;
    }
    /// <summary>
    /// Also flags the game manager's filter-panel preview for rebuild; the visible list is rebuilt
    /// later.
    /// </summary>
    public void ToggleHintFilterElementEnabled(int varLine, int elemSpriteIndex)
    {
        this.hintFilterEnabledElements[varLine, elemSpriteIndex] = !this.hintFilterEnabledElements[varLine, elemSpriteIndex];
        EinsteinGameManager.INSTANCE.isPendingRebuildHintFilterPanelPreview = true;
        this.isPendingRebuildVisibleHints = true;
    }
    public bool IsHintFilterElementEnabled(int varLine, int elemSpriteIndex)
    {
        return this.hintFilterEnabledElements[varLine, elemSpriteIndex];
    }
    /// <summary>
    /// Timer, best time and trophies are always restored, but possibilities and shelved flags only
    /// when saveCurrentTime &gt;= 1; with 0 the state from the constructor's reset stays. A
    /// malformed string yields null and leaves the board as is. Shelved flags are applied up to the
    /// shorter of the array and the hint list.
    /// </summary>
    public void LoadSaveDataIntoMatch(int saveCurrentTime, int saveBestTime, int saveExtraTrophies, string isPossibleStringParam, bool[] hintsDeletedArray)
    {
        this.currentTimeSeconds = saveCurrentTime;
        this.bestTimeSeconds = saveBestTime;
        this.extraTrophies = saveExtraTrophies;
        bool[,,] isPossibleFromSave = BuildPossibleArray(isPossibleStringParam);

        if (saveCurrentTime >= 1)
        { // se nao, eh so reset match, inclusive isPossible deixa no primeiro load.
            for (int l = 0; isPossibleFromSave != null && l < this.numLinesVars; l++)
            {
                for (int c = 0; c < this.numColsElements; c++)
                {
                    for (int e = 0; e < this.numColsElements; e++)
                    {
                        this.isPossible[l, c, e] = isPossibleFromSave[l, c, e];
                    }
                }
            }
            for (int i = 0; i < this.hints.Count && i < hintsDeletedArray.Length; i++)
            {
                hints[i].isShelved = hintsDeletedArray[i];
            }
        }
        // isPossible was written without SetElementIsPossible, so the cache is dropped here and
        // every refresh flag is raised.
        this.lastCachedCheckSolData = null;
        this.isPendingRebuildVisibleHints = true;
        this.isPendingRefreshAllSquares = true;
        this.isPendingCheckMatchEnd = true;
    }
    /// <summary>
    /// Centres the grid on the origin with unit squares: with 4 columns, column 0 gives -2 + 0 +
    /// 0.5 = -1.5 and column 3 gives 1.5.
    /// </summary>
    public float ConvertGridColToWorldX(int squareCol)
    {
        return -this.numColsElements / 2.0f + squareCol + 0.5f;
    }
    public float ConvertGridLineToWorldY(int squareLine)
    {
        return this.numLinesVars / 2.0f - squareLine - 0.5f;
    }
    /// <summary>
    /// True when this square's line holds one of the current hint's variables and that hint
    /// element, converted to a match index, is still possible in the square.
    /// </summary>
    public bool IsSquareHighlighted(int squareLine, int squareCol)
    {
        EinsteinHint curHint = this.GetCurrentHint();
        EinsteinVariableType varLine = this.GetVariableOfLine(squareLine);
        int varLineFrom = GetLineOfVariable(curHint.fromVariable);
        int varLineTo = GetLineOfVariable(curHint.toVariable);
        int elemSpriteIndexFrom = ShiftElementFromSpriteToMatch(varLineFrom, curHint.fromSpriteElementIndex);
        int elemSpriteIndexTo = ShiftElementFromSpriteToMatch(varLineTo, curHint.toSpriteElementIndex);
        if (curHint.fromVariable == varLine && this.isPossible[squareLine, squareCol, elemSpriteIndexFrom])
            return true;
        if (curHint.toVariable == varLine && this.isPossible[squareLine, squareCol, elemSpriteIndexTo])
            return true;
        return false;
    }

    /// <summary>
    /// An empty visible list is repaired by FixHintFilters before indexing.
    /// </summary>
    public EinsteinHint GetCurrentHint()
    {
        if (visibleHints.Count <= 0) FixHintFilters();
        return visibleHints[currentVisibleHintIndex];
    }
    /// <summary>
    /// Inverse of the two converters, rounded to the nearest square: with 4 columns, x = -1.4 gives
    /// round(0.1) = 0. Results are not clamped, so points off the grid give indices outside the
    /// board.
    /// </summary>
    public int ConvertWorldPosToLineCol(Vector3 refWorldPos, bool isLine)
    {
        int colResult = (int)Math.Round(refWorldPos.x + this.numColsElements / 2f - 0.5f);
        int lineResult = (int)Math.Round(-refWorldPos.y + this.numLinesVars / 2f - 0.5f);
        return isLine ? lineResult : colResult;
    }

    public EinsteinRawBoardDynamicSave BuildSaveData()
    {
        bool[] hintsDeletedArray = new bool[this.hints.Count];
        for (int i = 0; i < this.hints.Count; i++)
        {
            hintsDeletedArray[i] = this.hints[i].isShelved;
        }
        return new EinsteinRawBoardDynamicSave(this.boardDiffType, this.boardNumber, (int)this.currentTimeSeconds, this.bestTimeSeconds, this.extraTrophies, this.BuildIsPossibleString(), hintsDeletedArray);
    }
    /// <summary>
    /// Reads three decimal digits per square, in line-then-column order, as a bitmask where bit e
    /// means match element e is possible; with four columns, "005" = 0b0101 marks elements 0 and 2.
    /// A wrong length returns null, silently when the string is empty and with a reported error
    /// otherwise.
    /// </summary>
    private bool[,,] BuildPossibleArray(string isPossibleString)
    {
        bool[,,] resultIsPossible = new bool[this.numLinesVars, this.numColsElements, this.numColsElements];
        int charsPerBtn = 3;
        int expectedSize = this.numLinesVars * this.numColsElements * charsPerBtn;

        int realSize = isPossibleString.Length;
        if (realSize != expectedSize)
        {
            if (realSize > 0) // ignorando load inv state vazio, qndo by pass
                EinsteinGameManager.INSTANCE.ReportError("UPDATE_POSSIBLE_ELEMS_INVALID_SIZE", null, "ExpSize[" + expectedSize + "]_ActualSize[" + realSize + "]");
            return null;
        }
        int pos = 0;
        for (int l = 0; l < this.numLinesVars; l++)
        {
            for (int c = 0; c < this.numColsElements; c++)
            {
                string expBits = isPossibleString.Substring(pos, charsPerBtn);
                int realBits = int.Parse(expBits);
                for (int e = this.numColsElements - 1; e >= 0; e--)
                {
                    resultIsPossible[l, c, e] = ((realBits & (1 << e)) != 0);
                }
                pos += charsPerBtn;
            }
        }
        return resultIsPossible;
    }
    /// <summary>
    /// Inverse of BuildPossibleArray: each square's bitmask becomes a zero-padded three-digit
    /// number, so elements {0, 2} give 1 + 4 = 5 and then "005". A value outside 0..512 is reported
    /// and the whole string becomes null.
    /// </summary>
    private string BuildIsPossibleString()
    {
        char[] resultArray = new char[this.numLinesVars * this.numColsElements * 3];
        for (int l = 0; l < this.numLinesVars; l++)
        {
            for (int c = 0; c < this.numColsElements; c++)
            {
                int bitsValue = 0;
                for (int e = 0; e < this.numColsElements; e++)
                {
                    int isSet = (this.isPossible[l, c, e] ? 1 : 0);
                    bitsValue += (1 << e) * isSet;
                }
                if (bitsValue < 0 || bitsValue > 512)
                {
                    EinsteinGameManager.INSTANCE.ReportError("BUILD_ELEMS_POSSIBLE_STRING_INVALID_VALUE", null, "value_" + bitsValue);
                    return null;
                }
                // Prefixing "000" and keeping the last three characters pads to width three: 5
                // becomes "0005", then "005".
                string bitsText = "000" + bitsValue;
                bitsText = bitsText.Substring(bitsText.Length - 3, 3);

                int valueBase = (l * this.numColsElements + c) * 3;
                resultArray[valueBase + 0] = bitsText[bitsText.Length - 3];
                resultArray[valueBase + 1] = bitsText[bitsText.Length - 2];
                resultArray[valueBase + 2] = bitsText[bitsText.Length - 1];
            }
        }
        return new string(resultArray);
    }
    /// <summary>
    /// After a shelve toggle this only flags a rebuild; the index still moves through the current
    /// list. It wraps at both ends: with five visible hints, next from 4 goes to 0 and previous
    /// from 0 goes to 4.
    /// </summary>
    public void MoveCurrentHintToNextOrPrev(bool isNext)
    {
        if (hasRecentlyDeletedHint)
            this.isPendingRebuildVisibleHints = true;
        if (visibleHints.Count <= 0) FixHintFilters();
        if (isNext)
            this.currentVisibleHintIndex++;
        else
            this.currentVisibleHintIndex--;
        if (this.currentVisibleHintIndex >= visibleHints.Count)
            this.currentVisibleHintIndex = 0;
        if (this.currentVisibleHintIndex < 0)
            this.currentVisibleHintIndex = visibleHints.Count - 1;
    }
    /// <summary>
    /// Flips the shown hint's shelved flag and returns the new value without rebuilding, so the
    /// hint stays on screen until a later rebuild.
    /// </summary>
    public bool ToggleDeleteCurrentShownHint()
    {
        bool wasShelved = GetCurrentHint().isShelved;
        this.GetCurrentHint().isShelved = !wasShelved;
        hasRecentlyDeletedHint = true;
        return !wasShelved;
    }
    public void ToggleElementIsPossible(int refLineVar, int refColElem, int elemIndex)
    {
        if (elemIndex >= numColsElements) return;
        SetElementIsPossible(refLineVar, refColElem, elemIndex, !isPossible[refLineVar, refColElem, elemIndex]);
    }

    /// <summary>
    /// Every change raises isPendingCheckMatchEnd and bumps numMovementsAfterLoad, which
    /// invalidates the cached check. Element indices past the column count are ignored.
    /// </summary>
    public void SetElementIsPossible(int refLineVar, int refColElem, int elemIndex, bool newValue)
    {
        if (elemIndex >= numColsElements) return;
        isPossible[refLineVar, refColElem, elemIndex] = newValue;
        isPendingCheckMatchEnd = true;
        numMovementsAfterLoad++;
    }
    public EinsteinVariableType GetVariableOfLine(int refLine)
    {
        return varTypes[refLine];
    }
    /// <summary>
    /// Returns -1 when no line holds the variable.
    /// </summary>
    public int GetLineOfVariable(EinsteinVariableType refVariable)
    {
        for (int l = 0; l < this.numLinesVars; l++)
        {
            if (this.varTypes[l] == refVariable) return l;
        }
        return -1;
    }
    /// <summary>
    /// Cycles through the three filter values in enum order, wrapping from 2 back to 0.
    /// </summary>
    public void ToggleHintConnectionFilter()
    {
        int i = (int)this.currentHintConnectionFilter;
        i++;
        if (i >= 3)
        {
            i = 0;
        }
        this.currentHintConnectionFilter = (EinsteinHintConnectionFilterType)i;
        this.isPendingRebuildVisibleHints = true;
    }
    public void ToggleHintShowDeletedHints()
    {
        this.isShowingDeletedHints = !this.isShowingDeletedHints;
        this.isPendingRebuildVisibleHints = true;
    }
    /// <summary>
    /// A group of 0 or less starts a new group, evicting the oldest group if the limit is reached.
    /// The returned id lets the caller pass it back so later steps join the same group. The current
    /// possibilities of the square are copied, so this must run before the square changes for undo
    /// to restore the earlier state.
    /// </summary>
    public int AddUndoStep(int boardLine, int boardCol, int stepGroupToUse)
    {
        if (stepGroupToUse <= 0)
        {
            DeleteOldestStepGroupsIfNeeded();
            stepGroupToUse = GetNextUndoStepGroup();
        }
        int stepSequential = GetNextUndoStepSeq();
        bool[] isPossibleArrayCopy = new bool[numColsElements];
        for (int i = 0; i < numColsElements; i++)
        {
            isPossibleArrayCopy[i] = this.isPossible[boardLine, boardCol, i];
        }
        this.undoSteps.Add(new EinsteinUndoStep(stepSequential, stepGroupToUse, boardLine, boardCol, isPossibleArrayCopy));
        return stepGroupToUse;
    }
    /// <summary>
    /// Evicts the first step's group once MAX_UNDO_STEP_GROUPS groups are held, removing only the
    /// leading run of that group; with a limit of 19, the count drops to 18 and the new group
    /// brings it back to 19.
    /// </summary>
    private void DeleteOldestStepGroupsIfNeeded()
    {
        if (this.GetCountOfActiveStepGroups() < EinsteinConstants.MAX_UNDO_STEP_GROUPS)
            return;
        int stepGroupToRemove = this.undoSteps[0].stepGroup;
        while (this.undoSteps.Count > 0)
        {
            EinsteinUndoStep step = this.undoSteps[0];
            if (step.stepGroup != stepGroupToRemove)
                break;
            this.undoSteps.Remove(step);
        }
    }
    /// <summary>
    /// Counts changes of stepGroup along the list, so groups 3, 3, 4, 5, 5 count as 3; steps of one
    /// group split by another would be counted twice.
    /// </summary>
    public int GetCountOfActiveStepGroups()
    {
        int resultCount = 0;
        int lastStepGroup = -1;
        for (int i = 0; i < this.undoSteps.Count; i++)
        {
            EinsteinUndoStep step = this.undoSteps[i];
            if (step.stepGroup != lastStepGroup) resultCount++;
            lastStepGroup = step.stepGroup;
        }
        return resultCount;
    }
    private int GetNextUndoStepSeq()
    {
        lastUndoStepSeq++;
        return lastUndoStepSeq;
    }
    private int GetNextUndoStepGroup()
    {
        lastUndoStepGroup++;
        return lastUndoStepGroup;
    }
    /// <summary>
    /// Undoes the whole newest group at once and returns its last step, or null when there is
    /// nothing to undo.
    /// </summary>
    public EinsteinUndoStep ExecuteUndoIfPossible()
    {
        if (this.undoSteps.Count <= 0)
            return null;
        EinsteinUndoStep stepToExecute = undoSteps[undoSteps.Count - 1];
        int indexLastStepFromGroup = GetUndoLastIndexOfGroup(stepToExecute.stepGroup);
        // Walks back while steps stay in the group, so when a square was recorded twice the
        // earlier snapshot is applied last and wins.
        for (int i = indexLastStepFromGroup; i >= 0; i--)
        {
            EinsteinUndoStep step = undoSteps[i];
            if (step.stepGroup != stepToExecute.stepGroup)
                break;
            for (int rollback = 0; rollback < numColsElements; rollback++)
            {
                SetElementIsPossible(step.refLine, step.refCol, rollback, step.isPossibleArrayBeforeChange[rollback]);
            }

        }
        // Then removes every step of the group, wherever it sits in the list.
        for (int i = this.undoSteps.Count - 1; i >= 0; i--)
        {
            EinsteinUndoStep undoStep = this.undoSteps[i];
            if (undoStep.stepGroup != stepToExecute.stepGroup)
                continue;
            this.undoSteps.Remove(undoStep);
        }
        return stepToExecute;
    }
    private int GetUndoLastIndexOfGroup(int stepGroup)
    {
        for (int i = this.undoSteps.Count - 1; i >= 0; i--)
        {
            EinsteinUndoStep step = this.undoSteps[i];
            if (step.stepGroup == stepGroup)
                return i;
        }
        return -1;
    }
    public int GetCurrentVisibleHintsCount()
    {
        return visibleHints.Count;
    }
    public int GetTotalNumberOfHints()
    {
        return hints.Count;
    }
    public void RebuildVisibleHintsList()
    {
        this.isPendingRebuildVisibleHints = false;
        this.hasRecentlyDeletedHint = false;
        // Remembers the shown hint's number so the position can survive the filter change.
        int oldHintNumber = -1;
        if (this.currentVisibleHintIndex < visibleHints.Count)
            oldHintNumber = visibleHints[currentVisibleHintIndex].hintNumber;
        visibleHints.Clear();
        for (int i = 0; i < this.hints.Count; i++)
        {
            if (!ShouldHintBeVisibleOnCurrentFilters(i))
                continue;
            visibleHints.Add(this.hints[i]);
        }
        // default
        this.currentVisibleHintIndex = 0;
        // Keeps the same hint if it is still visible, else moves to the first hint with a higher
        // number, else stays at index 0. For example, old hint 7 with visible hints 2, 5 and 9
        // lands on 9.
        if (oldHintNumber == -1) return;
        // backup search
        for (int i = 0; i < visibleHints.Count; i++)
        {
            if (visibleHints[i].hintNumber == oldHintNumber)
            {
                this.currentVisibleHintIndex = i;
                return;
            }
        }
        // prox search
        for (int i = 0; i < visibleHints.Count; i++)
        {
            if (visibleHints[i].hintNumber < oldHintNumber)
                continue;
            this.currentVisibleHintIndex = i;
            return;
        }
    }
    /// <summary>
    /// Hidden when shelved (unless deleted hints are shown), when it fails the connection filter,
    /// or when both of its elements are disabled in the element filter.
    /// </summary>
    public bool ShouldHintBeVisibleOnCurrentFilters(int hintIndex)
    {
        EinsteinHint curHint = this.hints[hintIndex];

        if (curHint.isShelved && !this.isShowingDeletedHints) return false;
        bool resultShow = true;
        if (this.currentHintConnectionFilter == EinsteinHintConnectionFilterType.POSITIVE_CONNECTIONS && !curHint.isPositive)
            resultShow = false;
        if (this.currentHintConnectionFilter == EinsteinHintConnectionFilterType.NEGATIVE_CONNECTIONS && curHint.isPositive)
            resultShow = false;
        int varLineFrom = GetLineOfVariable(curHint.fromVariable);
        int varLineTo = GetLineOfVariable(curHint.toVariable);
        /* converting to matchElement which is enabled/disabled by user, not sprite position that changes by shift. */
        int elemMatchIndexFrom = ShiftElementFromSpriteToMatch(varLineFrom, curHint.fromSpriteElementIndex);
        int elemMatchIndexTo = ShiftElementFromSpriteToMatch(varLineTo, curHint.toSpriteElementIndex);
        if (!this.hintFilterEnabledElements[varLineFrom, elemMatchIndexFrom]
            && !this.hintFilterEnabledElements[varLineTo, elemMatchIndexTo])
            resultShow = false;
        return resultShow;
    }
    /// <summary>
    /// Maps a sprite index to this line's match index by subtracting the shift modulo 9; adding 9
    /// first keeps the operand non-negative. With shift 7, sprite 0 gives (0 + 9 - 7) % 9 = 2 and
    /// sprite 8 gives 1.
    /// </summary>
    public int ShiftElementFromSpriteToMatch(int varSquareLine, int spriteElementIndex)
    {
        return (spriteElementIndex + 9 - this.shiftOfVars[varSquareLine]) % 9;
    }
    /// <summary>
    /// Inverse mapping: match 2 with shift 7 gives 9 % 9 = 0.
    /// </summary>
    public int ShiftElementFromMatchToSprite(int varSquareLine, int matchElementIndex)
    {
        return (matchElementIndex + this.shiftOfVars[varSquareLine]) % 9;
    }
    /// <summary>
    /// Relaxes filters step by step until a hint shows: first the connection filter goes to all,
    /// then every element is enabled, then deleted hints are shown. The first two steps queue a
    /// toast message on the game manager.
    /// </summary>
    private void FixHintFilters()
    {
        if (visibleHints.Count >= 1) return;
        currentHintConnectionFilter = EinsteinHintConnectionFilterType.ALL_CONNECTIONS;
        RebuildVisibleHintsList();
        if (visibleHints.Count >= 1)
        {
            EinsteinGameManager.INSTANCE.pendingShowToastMessage = EinsteinGameManager.INSTANCE.translationManager.GetHintFilterConnectionResetToAll();
            return;
        }
        SetAllHintFilterElementsState(true);
        RebuildVisibleHintsList();
        if (visibleHints.Count >= 1)
        {
            EinsteinGameManager.INSTANCE.pendingShowToastMessage = EinsteinGameManager.INSTANCE.translationManager.GetHintFilterElementsResetToAll();
            return;
        }
        isShowingDeletedHints = true;
        RebuildVisibleHintsList();
    }
    /// <summary>
    /// Both checks read the same cached solution data, so calling both costs one build per board
    /// change.
    /// </summary>
    public bool hasMatchEnded()
    {
        bool matchEndedByAnswer = this.hasMatchEndedByAnswer();
        bool matchEndedByAllHints = this.hasMatchEndedByAllValidHints();
        return matchEndedByAnswer || matchEndedByAllHints;
    }
    private bool hasMatchEndedByAllValidHints()
    {
        EinsteinCheckSolutionData checkSolutionData = this.BuildCheckSolutionData();
        return checkSolutionData.isSolutionCorrectByHints;
    }
    /// <summary>
    /// Always true in debug cheat mode. Otherwise every square must hold exactly one element and no
    /// line may repeat one before any columns are compared.
    /// </summary>
    private bool hasMatchEndedByAnswer()
    {
        if (EinsteinDebugOptions.IsDebugCheatModeActive()) return true; /* debug cheat on */
        EinsteinCheckSolutionData checkSolutionData = this.BuildCheckSolutionData();
        if (checkSolutionData.hasIncompleteSquares || checkSolutionData.hasNonUniqueSquares) return false;

        if (!isPositional) return HasMatchEndedByAnswerNotPositional();
        return HasMatchEndedByAnswerPositional();
    }

    /// <summary>
    /// Non-positional: each player column must equal some answer column, in any order.
    /// </summary>
    private bool HasMatchEndedByAnswerNotPositional()
    {
        for (int c = 0; c < numColsElements; c++)
        {
            bool hasMatchEnded = IsColPlayerEqualToAnswer(c, -1);
            if (!hasMatchEnded) return false;
        }
        return true;
    }

    /// <summary>
    /// Tries the answer rotated by c columns, so answer column i is compared with player column (c
    /// + i) % n. Non-cyclic boards only try c = 0. The break ends only the element loop; the line
    /// loop continues, but the result stays false.
    /// </summary>
    private bool HasMatchEndedByAnswerPositional()
    {
        for (int c = 0; c < numColsElements; c++)
        {
            bool hasMatchEnded = true;
            for (int l = 0; l < numLinesVars; l++)
            {
                for (int i = 0; i < numColsElements; i++)
                {
                    int realElementsOfCorrectAnswer = correctElement[l, i];
                    int currentSelectedElemOfThatSquare = GetSingleSelectedElement(l, (c + i) % numColsElements);
                    if (currentSelectedElemOfThatSquare != realElementsOfCorrectAnswer)
                    {
                        hasMatchEnded = false;
                        break; // break if not ok
                    }
                }
            }
            if (hasMatchEnded) return true;
            if (!isCyclic) return hasMatchEnded; // se nao for ciclico, so checa a primeira.
        }
        return false;
    }

    /// <summary>
    /// Lists the 1-based numbers of hints the board contradicts: a positive hint whose two elements
    /// sit in different columns, or a negative one whose elements share a column.
    /// </summary>
    private List<int> GetWrongHintsListOfficialByHintAnalysis()
    {
        List<int> wrongHints = new();
        for (int i = 0; i < this.hints.Count; i++)
        {
            EinsteinHint hint = this.hints[i];
            int varLineFrom = GetLineOfVariable(hint.fromVariable);
            int varElemIndexFrom = hint.fromSpriteElementIndex;
            int varLineTo = GetLineOfVariable(hint.toVariable);
            int varElemIndexTo = hint.toSpriteElementIndex;
            int boardColFrom = GetBoardColWithUniqueElement(varLineFrom, varElemIndexFrom);
            int boardColTo = GetBoardColWithUniqueElement(varLineTo, varElemIndexTo);
            if (boardColFrom < 0 || boardColTo < 0)
                continue;
            bool isHintBroken = false;
            if (boardColFrom == boardColTo && !hint.isPositive) isHintBroken = true;
            if (boardColFrom != boardColTo && hint.isPositive) isHintBroken = true;
            if (!isHintBroken) continue;
            int hintNumber = i + 1;
            wrongHints.Add(hintNumber);
        }
        return wrongHints;
    }

    /// <summary>
    /// Returns the column whose single selected element, shifted back to a sprite index, equals
    /// wantedElemIndex, or -1 when there is none.
    /// </summary>
    private int GetBoardColWithUniqueElement(int wantedVarLine, int wantedElemIndex)
    {
        int shiftOfLine = shiftOfVars[wantedVarLine];
        for (int c = 0; c < numColsElements; c++)
        {
            int selectedElem = GetSingleSelectedElement(wantedVarLine, c);
            int selectedShifted = (shiftOfLine + selectedElem) % 9;
            if (selectedShifted == wantedElemIndex)
                return c;
        }
        return -1;
    }
    /// <summary>
    /// With colAnswer -1 the player column is compared with every answer column and any match
    /// returns true; a value of 0 or more limits the check to that one column. Selected match
    /// indices are shifted to sprite indices before the comparison.
    /// </summary>
    private bool IsColPlayerEqualToAnswer(int colPlayer, int colAnswer)
    {
        int startLoop = 0;
        int endLoop = numColsElements;
        if (colAnswer >= 0)
        {
            startLoop = colAnswer;
            endLoop = colAnswer + 1;
        }
        for (int c = startLoop; c < endLoop; c++)
        {
            bool allLinesAreOk = true;
            for (int l = 0; l < this.numLinesVars; l++)
            {
                int shiftOfLine = shiftOfVars[l];
                int correctColValue = correctElement[l, c];
                int selectedElem = GetSingleSelectedElement(l, colPlayer);
                int selectedShifted = (shiftOfLine + selectedElem) % 9;

                if (selectedShifted != correctColValue)
                {
                    allLinesAreOk = false;
                    break;
                }
            }
            if (allLinesAreOk)
                return true;
        }
        return false;
    }
    /// <summary>
    /// Returns the only possible match element of a square, or -1 when none or more than one is
    /// possible.
    /// </summary>
    public int GetSingleSelectedElement(int lineVar, int colElem)
    {
        int answer = -1;
        for (int e = 0; e < this.numColsElements; e++)
        {
            if (isPossible[lineVar, colElem, e])
            {
                if (answer >= 0) return -1; // tem mais de 1 selecionado
                answer = e;
            }
        }
        return answer;
    }
}
