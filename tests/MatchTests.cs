/*
 * Tests of the match screen on easy board 1, which the constructor opens again for each fact.
 * Small helpers read a named object's text and image colours, and check whether it exists; Shown
 * works because GameObject.Find returns null for objects that are missing or inactive. Tests drive
 * input through Run command strings, then check both the match model in Game.currentMatch
 * (isPossible flags, hints, time) and the widgets that mirror it. Sound checks read the Log list:
 * a test notes its length before acting and looks only at lines added after. A nested class starts
 * under a Portuguese LANG setting to check translated texts.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The match screen: board and clock, keypad long press, undo, hints, hint filter, help and
/// settings panels, a wrong complete filling, sounds and the back key. Easy board 1 has 3 lines, 4 columns, 5 hints.</summary>
public class MatchTests : GameTest
{
    public MatchTests() => Run("click ButtonEasy", "click BoardElem_1", "wait 1");

    /// <summary>
    /// Read on each access, so it always reflects whatever match Game.currentMatch holds at that
    /// moment.
    /// </summary>
    private EinsteinCurrentMatch Match => Game.currentMatch;

    private static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

    private static bool Shown(string name) => GameObject.Find(name) != null;

    private static Color ImageColor(string name) => GameObject.Find(name).GetComponent<Image>().color;

    private static Color KeypadColor(int elem) => GameObject.Find("Keypad_" + elem).transform.Find("ImageElem").GetComponent<Image>().color;

    /// <summary>
    /// Skips the first from entries, leaving only the lines logged after the count was taken.
    /// </summary>
    private IEnumerable<string> LogSince(int from) => Log.Skip(from);

    [Fact]
    public void BoardFitsBetweenTheBarsAndTheClockStopsWhileAPanelIsOpen()
    {
        var ui = GameObject.Find("EinsteinUIMatch").GetComponent<EinsteinUIMatchScript>();
        for (int line = 0; line < Match.numLinesVars; line++)
        {
            for (int col = 0; col < Match.numColsElements; col++)
            {
                // Screen y divided by screen height gives a 0 to 1 fraction, the same scale as the
                // bar factors.
                float y = Camera.main.WorldToScreenPoint(GameObject.Find($"WorldSquare_Line{line}_Col{col}").transform.position).y / Screen.height;
                // Every square centre must lie between the bottom bar and the top bar, both given
                // as fractions of screen height.
                Assert.InRange(y, ui.GetBottomBarHeightFactor(), 1f - ui.GetTopBarHeightFactor());
            }
        }
        for (int col = 0; col < Match.numColsElements; col++)
        {
            // Header sprites are numbered from 1, so column 0 shows ColumnNumber_1.
            Assert.Equal("ColumnNumber_" + (col + 1), GameObject.Find("ColHeader_" + col).transform.Find("Number").GetComponent<SpriteRenderer>().sprite.name);
        }

        Run("wait 2");
        // After about two seconds, the clock must still read under ten seconds.
        Assert.StartsWith("00:00:0", Text("TextClock"));
        float running = Match.currentTimeSeconds;
        Assert.True(running >= 2f);

        // Opening help stops the clock. Half a second of slack covers time counted before the
        // panel opened.
        Run("click ButtonHelp", "wait 3");
        float paused = Match.currentTimeSeconds;
        Assert.True(paused < running + 0.5f);
        Run("wait 3");
        // Exact equality: not one fraction of time is added while the panel stays open.
        Assert.Equal(paused, Match.currentTimeSeconds);

        Run("click ButtonCloseHelp", "wait 1");
        // Once help is closed, a one-second wait must add more than 0.9 seconds.
        Assert.True(Match.currentTimeSeconds > paused + 0.9f);
    }

    [Fact]
    public void KeypadLongPressSetsTheElementAndRemovesItFromTheLine()
    {
        // Holding keypad 2 for one second makes element 2 the square's only possibility.
        Run("click WorldSquare_Line1_Col0", "hold Keypad_2 1");

        for (int elem = 0; elem < Match.numColsElements; elem++) Assert.Equal(elem == 2, Match.isPossible[1, 0, elem]);
        // The long press also removes element 2 from every other column of the same line.
        for (int col = 1; col < Match.numColsElements; col++) Assert.False(Match.isPossible[1, col, 2]);
        // keypad icons of the selected square: dimmed where not possible
        Assert.Equal(EinsteinUIMatchScript.COLOR_ELEM_DISABLED, KeypadColor(0));
        // Possible elements keep a plain white keypad icon.
        Assert.Equal(Color.white, KeypadColor(2));
    }

    [Fact]
    public void UndoTakesBackTheLastGroupAndCountsAtMost19()
    {
        // The click and the hold make two undo steps. All of the hold's changes across the line
        // form one step.
        Run("click WorldSquare_Line1_Col0", "click Keypad_0", "hold Keypad_2 1");
        Assert.Equal("2", Text("TextUndoSteps"));

        Run("click ButtonUndo");
        Assert.Equal("1", Text("TextUndoSteps"));
        // The first undo reverses the whole hold group: element 1 at the square and element 2
        // elsewhere return. The earlier click's removal of element 0 stays.
        Assert.False(Match.isPossible[1, 0, 0]);
        Assert.True(Match.isPossible[1, 0, 1] && Match.isPossible[1, 1, 2] && Match.isPossible[1, 3, 2]);

        Run("click ButtonUndo");
        Assert.True(Match.isPossible[1, 0, 0]);
        // With nothing left to undo, the counter text is empty and the off button shows.
        Assert.Equal("", Text("TextUndoSteps"));
        Assert.True(Shown("ButtonUndoOff"));

        // Twenty-five toggles go past the cap, and the counter stops at 19.
        for (int i = 0; i < 25; i++) Run("click Keypad_0");
        Assert.Equal("19", Text("TextUndoSteps"));
        Assert.True(Shown("ButtonUndoOn"));
    }

    [Fact]
    public void HintPanelShowsTheHintAndMovesDeletesAndRestoresIt()
    {
        var ui = GameObject.Find("EinsteinUIMatch").GetComponent<EinsteinUIMatchScript>();
        var hint = Match.GetCurrentHint();
        // The number carries rich-text colour tags. The body is board 1's first hint in English.
        Assert.Equal("Hint <color=#00FF33>#1</color>", Text("TextHintNumber"));
        Assert.Equal("The person that plays with <color=#FFFFFF>Wii</color> plays the <color=#FFFFFF>Flute</color>", Text("TextHintBody"));
        // The panel icons must match the UI's icon lookup for the hint's from and to variables and
        // element indices.
        Assert.Equal(ui.GetElementIcon(hint.fromVariable, hint.fromSpriteElementIndex), GameObject.Find("ImageHintLeft").GetComponent<Image>().sprite);
        Assert.Equal(ui.GetElementIcon(hint.toVariable, hint.toSpriteElementIndex), GameObject.Find("ImageHintRight").GetComponent<Image>().sprite);
        Assert.Equal("ConnectorPositive", GameObject.Find("ImageHintConnector").GetComponent<Image>().sprite.name);

        Run("click ButtonHintNext");
        Assert.Equal("Hint <color=#00FF33>#2</color>", Text("TextHintNumber"));
        // Going back twice from hint 2 passes hint 1 and wraps to hint 5, the last of the five.
        Run("click ButtonHintPrev", "click ButtonHintPrev");
        Assert.Equal("Hint <color=#00FF33>#5</color>", Text("TextHintNumber"));

        // Delete is a toggle: the first press shelves the hint and the second restores it.
        Run("click ButtonHintDelete");
        Assert.True(Match.GetCurrentHint().isShelved);
        Assert.True(Shown("ButtonHintDeleteOn"));
        Run("click ButtonHintDelete");
        Assert.False(Match.GetCurrentHint().isShelved);
        Assert.True(Shown("ButtonHintDeleteOff"));
    }

    [Fact]
    public void GermanAndFrenchHintsReadAsSentences()
    {
        // Switches the game language, builds the hint and strips every tag in angle brackets, so
        // plain sentences can be compared. The language stays set for the rest of the test.
        string Hint(EinsteinLanguageType lang, EinsteinVariableType from, int fromElem, EinsteinVariableType to, int toElem, bool positive)
        {
            Game.SetSelectedLanguage(lang);
            return Regex.Replace(Game.hintsManager.BuildHintText(fromElem, toElem, from, to, positive), "<[^>]+>", "");
        }
        const EinsteinLanguageType DE = EinsteinLanguageType.DE, FR = EinsteinLanguageType.FR;

        // German relative clauses: "the one who drinks the water / eats the steak / likes the costume, ..."
        Assert.Equal("Derjenige, der das Wasser trinkt, ist Arzt", Hint(DE, EinsteinVariableType.DRINK, 4, EinsteinVariableType.PROFESSION, 1, true));
        // A negative German hint puts "nicht" before the profession.
        Assert.Equal("Derjenige, der das Steak isst, ist nicht Arzt", Hint(DE, EinsteinVariableType.EAT, 7, EinsteinVariableType.PROFESSION, 1, false));
        Assert.Equal("Derjenige, der das Arabische Kostüm mag, ist Arzt", Hint(DE, EinsteinVariableType.PERSON_VISUAL, 0, EinsteinVariableType.PROFESSION, 1, true));

        // French: the connector follows the game played (headphones: "avec des"), not the element it starts from
        Assert.Equal("Rayan joue avec des Écouteur", Hint(FR, EinsteinVariableType.NAME, 0, EinsteinVariableType.PLAY_GAME, 1, true));
        // A negative French hint wraps the verb in "ne ... pas".
        Assert.Equal("Florian ne joue pas à Ordinateur", Hint(FR, EinsteinVariableType.NAME, 1, EinsteinVariableType.PLAY_GAME, 0, false));
    }

    [Fact]
    public void HintFilterPanelFiltersAndResetsWhenNoHintIsLeft()
    {
        // The panel opens with all connections shown, deleted hints hidden, and five of five hints
        // visible.
        Run("click ButtonFilter");
        Assert.Equal("ALL", Text("TextConnectionFilter"));
        Assert.Equal("HIDDEN", Text("TextDeletedHints"));
        Assert.Equal("Visible Hints: 5 of 5", Text("TextVisibleHints"));

        // Each press moves the connection filter one step through ALL, POSITIVE and NEGATIVE, then
        // back to ALL.
        Run("click ButtonConnectionFilter");
        Assert.Equal("POSITIVE", Text("TextConnectionFilter"));
        Run("click ButtonConnectionFilter");
        Assert.Equal("NEGATIVE", Text("TextConnectionFilter"));
        Run("click ButtonConnectionFilter", "click ButtonDeletedHints");
        Assert.Equal("ALL", Text("TextConnectionFilter"));
        Assert.Equal("SHOWING", Text("TextDeletedHints"));

        // Tapping one element disables only that element and dims its icon.
        Run("click HintFilterElem_1_0");
        Assert.False(Match.IsHintFilterElementEnabled(1, 0));
        Assert.Equal(EinsteinUIMatchScript.COLOR_ELEM_DISABLED, ImageColor("HintFilterElem_1_0"));
        // A header tap switches every column of its line off; a second tap switches them all back
        // on.
        Run("click HintFilterHeader_2");
        for (int col = 0; col < Match.numColsElements; col++) Assert.False(Match.IsHintFilterElementEnabled(2, col));
        Run("click HintFilterHeader_2");
        for (int col = 0; col < Match.numColsElements; col++) Assert.True(Match.IsHintFilterElementEnabled(2, col));

        Run("click ButtonHideAll");
        Assert.Equal("Visible Hints: 0 of 5", Text("TextVisibleHints"));
        Run("click ButtonShowAll");
        Assert.Equal("Visible Hints: 5 of 5", Text("TextVisibleHints"));

        // Closing with no hint visible shows a "reset" toast and re-enables the filter, so all
        // five hints are visible again.
        Run("click ButtonHideAll", "click ButtonCloseHintFilter");
        Assert.True(Shown("Toast"));
        Assert.Contains("reset", Text("TextToast"));
        Assert.True(Match.IsHintFilterElementEnabled(0, 0));
        Assert.Equal(5, Match.GetCurrentVisibleHintsCount());
    }

    [Fact]
    public void HelpPanelNamesTheSelectedLinesElements()
    {
        Run("click WorldSquare_Line2_Col0", "click ButtonHelp");

        var varType = Match.GetVariableOfLine(2);
        Assert.Equal(Game.translationManager.GetVariableTitleName(varType), Text("TextHelpTitle"));
        for (int elem = 0; elem < 9; elem++)
        {
            Assert.Equal(Game.translationManager.GetElementName(varType, elem), Text("HelpText_" + elem));
            // Icon sprite names are built from the variable's integer value and the element index.
            Assert.Equal("varicons_elemtype_" + (int)varType + "_" + elem, GameObject.Find("HelpIcon_" + elem).GetComponent<Image>().sprite.name);
        }
        // One of the nine texts must read Flute, the instrument named in the first hint.
        Assert.Contains("Flute", Enumerable.Range(0, 9).Select(e => Text("HelpText_" + e)));
    }

    [Fact]
    public void SoundsPlayUntilSoundIsSwitchedOff()
    {
        // The log length before acting marks where this test's sound lines begin.
        int from = Log.Count;
        Run("click WorldSquare_Line1_Col1", "click Keypad_0", "click ButtonHintNext", "click ButtonHintDelete");
        // Each of the four actions must log its own "Sound: " line.
        foreach (var sound in new[] { "select_tile", "click_icon", "change_hint", "trash" }) Assert.Contains("Sound: " + sound, LogSince(from));

        Run("click ButtonSettings", "click ButtonSound");
        Assert.True(Shown("ButtonSoundOff"));
        from = Log.Count;
        // With sound off, none of these actions, undo included, may log any sound line.
        Run("click ButtonCloseSettings", "click WorldSquare_Line2_Col1", "click Keypad_1", "click ButtonHintNext", "click ButtonHintDelete", "click ButtonUndo");
        Assert.DoesNotContain(LogSince(from), line => line.StartsWith("Sound:"));
    }

    [Fact]
    public void CheckSolutionListsWhatIsWrongAndShowsTheFirstWrongHint()
    {
        // Board 1's game 8 (keypad 2) set beside weather 3 (column 1) breaks hint 3, "weather 2 plays game 8";
        // the hints whose other element is not placed yet are not broken
        Run("click WorldSquare_Line1_Col1", "hold Keypad_2 0.7", "click ButtonSettings", "click ButtonCheckSolution");

        // The check panel opens, and its message names the incomplete squares and ends with the
        // number of the broken hint.
        Assert.True(Shown("PanelCheckSolution"));
        string message = Text("TextCheckSolution");
        Assert.Contains("incomplete squares", message);
        Assert.EndsWith("incompatible with your solution: #3", message);
        Run("click ButtonCloseCheckSolution");
        // Closing the panel moves the hint panel to the first incompatible hint.
        Assert.Equal("Hint <color=#00FF33>#3</color>", Text("TextHintNumber"));

        // after a restart the board is checked again
        Run("click ButtonSettings", "click ButtonRestart", "click ButtonRestartYes", "click ButtonSettings", "click ButtonCheckSolution");
        // After a restart confirmed with yes, the board is empty again and no hint is reported as
        // incompatible.
        Assert.DoesNotContain("incompatible", Text("TextCheckSolution"));
    }

    [Fact]
    public void RestartClearsTheSquaresButKeepsTheTimer()
    {
        // The two-second wait lets the clock run before the restart.
        Run("click WorldSquare_Line1_Col0", "hold Keypad_2 1", "wait 2");
        float before = Match.currentTimeSeconds;

        Run("click ButtonSettings", "click ButtonRestart");
        Assert.True(Shown("PanelRestartMatch"));
        Run("click ButtonRestartYes");

        // Confirming the restart closes every panel.
        Assert.False(Shown("Panels"));
        for (int col = 0; col < Match.numColsElements; col++)
        {
            for (int elem = 0; elem < Match.numColsElements; elem++) Assert.True(Match.isPossible[1, col, elem]);
        }
        // The timer keeps running and is not reset.
        Assert.True(Match.currentTimeSeconds >= before);
    }

    [Fact]
    public void ExitSavesTheMatchAndReturnsToBoardSelection()
    {
        Run("click WorldSquare_Line1_Col0", "hold Keypad_2 1", "click ButtonSettings", "click ButtonExitMatch");

        Assert.True(Shown("EinsteinUISelectBoard"));
        // The exited board is saved as started but not won.
        Assert.Equal("UNSOLVED", GameObject.Find("BoardElem_1").transform.Find("TextUnsolved").GetComponent<Text>().text);
        Run("click BoardElem_1");
        // Reopening the board brings back the held element as the square's only possibility.
        for (int elem = 0; elem < Match.numColsElements; elem++) Assert.Equal(elem == 2, Match.isPossible[1, 0, elem]);
    }

    [Fact]
    public void WrongCompleteFillingShowsMistakesDetected()
    {
        // Element n in column n on every line: complete, but not board 1's answer
        for (int line = 1; line < Match.numLinesVars; line++)
        {
            for (int col = 0; col < Match.numColsElements; col++) Run($"click WorldSquare_Line{line}_Col{col}", $"hold Keypad_{col} 0.7");
        }

        // A complete but wrong filling leaves the match unfinished.
        Assert.False(Match.finished);
        Assert.StartsWith("Mistakes detected", Text("TextCheckError"));
        Assert.True(Logged("Sound: wrong_answer"));
        // The hint panel jumps to the first entry of wrongHintsByHint from the same check data.
        int firstWrong = Match.BuildCheckSolutionData().wrongHintsByHint[0];
        Assert.Equal($"Hint <color=#00FF33>#{firstWrong}</color>", Text("TextHintNumber"));

        // Tapping the error bar opens the full check panel.
        Run("click ButtonCheckError");
        Assert.True(Shown("PanelCheckSolution"));
    }

    [Fact]
    public void BackKeyOpensSettingsOrClosesThePanel()
    {
        // With no panel open, escape opens settings. With a panel open, such as settings or the
        // filter, escape closes it.
        Run("key escape");
        Assert.True(Shown("PanelSettings"));
        Run("key escape");
        Assert.False(Shown("Panels"));

        Run("click ButtonFilter", "key escape");
        Assert.False(Shown("Panels"));
    }

    public class InPortuguese : GameTest
    {
        /// <summary>
        /// Passes LANG=pt_BR to the base class before the game starts, so the device language is
        /// Portuguese.
        /// </summary>
        public InPortuguese() : base(new Dictionary<string, string> { { "LANG", "pt_BR.UTF-8" } }) { }

        [Fact]
        public void HintAndScreenTextsFollowTheLanguage()
        {
            // This class does not run MatchTests' constructor, so it opens board 1 itself. It
            // calls the outer class's private static Text, which a nested type may use.
            Run("click ButtonEasy", "click BoardElem_1");

            Assert.Equal("Dica <color=#00FF33>#1</color>", Text("TextHintNumber"));
            Assert.Equal("O que joga usando <color=#FFFFFF>Wii</color> toca <color=#FFFFFF>Flauta</color>", Text("TextHintBody"));
            Assert.Equal("Removida", Text("TextCheckboxDeletedTitle"));
        }
    }
}
