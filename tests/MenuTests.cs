/*
 * Tests of the main menu, the how-to-play pages and board selection. Most checks read the text
 * returned by Run("show ..."), in which an object's name is followed by its quoted text. The tests
 * therefore use Contains on that text instead of finding objects. No constructor does any setup,
 * so each fact starts on the main menu. Some checks also read PlayerPrefs, Game and EngineLoop
 * directly, to confirm state the screen does not show.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The menus: main menu, how to play and board selection, played through the player's typed commands.</summary>
public class MenuTests : GameTest
{
    [Fact]
    public void StartShowsTheTranslatedMenuTheLanguageAndNoStarsYet()
    {
        string menu = Run("show Canvas");

        Assert.NotNull(GameObject.Find("EinsteinGameManager"));
        // Starting the game writes PlayerPrefs.json into the data directory.
        Assert.True(File.Exists(Path.Combine(DataDir, "PlayerPrefs.json")));
        foreach (string text in new[] { "\"HOW TO PLAY\"", "\"EASY\"", "\"MEDIUM\"", "\"HARD\"", "\"EXTREME\"", "\"INSANE\"", "TextSelectedLanguage \"English\"" })
        {
            Assert.Contains(text, menu);
        }
        // Before any board is won, no star image appears anywhere on the canvas.
        Assert.DoesNotContain("ImageStar", menu);
    }

    [Fact]
    public void LanguageLeftAndRightTranslateEveryTextOfTheScreen()
    {
        // Left of the first language is the last one.
        Run("click ButtonLanguageLeft", "click ButtonCloudSave");
        string menu = Run("show Canvas");
        Assert.Contains("TextSelectedLanguage \"German\"", menu);
        Assert.Contains("TextButtonPlayEasy \"LEICHT\"", menu);
        Assert.Contains("TextButtonCloudCancel \"Beenden\"", menu);

        // Cancelling closes the cloud panel. Two steps right from German wrap past English to
        // Portuguese.
        Run("click ButtonEmailCancel", "click ButtonLanguageRight", "click ButtonLanguageRight");
        menu = Run("show Canvas");
        Assert.Contains("TextSelectedLanguage \"Portuguese\"", menu);
        Assert.Contains("TextButtonHowToPlay \"COMO JOGAR\"", menu);
        Assert.Equal(EinsteinLanguageType.PT, Game.SelectedLanguage);
    }

    [Fact]
    public void EachDifficultyButtonOpensItsBoardSelection()
    {
        foreach (string name in new[] { "Easy", "Medium", "Hard", "Extreme", "Insane" })
        {
            Run("click Button" + name);
            // Logged searches the whole log, so from the second pass on, the first button's sound
            // already satisfies this check.
            Assert.True(Logged("Sound: button_press"), "the first click of the session plays its sound");
            Assert.Contains("TextSelectBoardTitle \"" + name + "\"", Run("show Canvas"));
            // The difficulty enum's name is the button name in upper case.
            Assert.Equal(name.ToUpper(), Game.selectedDifficulty.ToString());
            Run("click ButtonBack");
        }
    }

    [Fact]
    public void EscapeClosesAnOpenPanelElseQuits()
    {
        Run("click ButtonCloudSave");
        Assert.Contains("PanelCloudSaveLoginEmail", Run("show Canvas"));

        // The first escape closes the email panel without quitting. The second, with nothing open,
        // requests a quit.
        Run("key escape");
        Assert.DoesNotContain("PanelsContainer", Run("show Canvas"));
        Assert.False(EngineLoop.QuitRequested);

        Run("key escape");
        Assert.True(EngineLoop.QuitRequested);
    }

    [Fact]
    public void HowToPlayTurnsItsSevenPagesMarksTheTutorialSeenAndReturnsByItself()
    {
        // One step right from English selects Portuguese, so the pages show their _PT texts.
        Run("click ButtonLanguageRight", "click ButtonHowToPlay");
        Assert.Contains("TextTop_PT \"Page 1 top text (PT)\"", Run("show Page1"));
        // Page 1 has no previous button.
        Assert.DoesNotContain("ButtonPagePrev", Run("show Canvas"));

        // Next plays the page's steps: on page 2 the middle square loses its small elements and shows its big one.
        Run("click ButtonPageNext", "wait 2", "click ButtonPageNext");
        // After the second Next, the Next button is gone while page 2's steps play.
        Assert.DoesNotContain("ButtonPageNext", Run("show Canvas"));
        // 3.5 seconds on, the middle square shows its big element. Three more seconds on, the
        // screen has moved to page 3 on its own.
        Run("wait 3.5");
        string square = Run("show Page2/ContainerForGrid/Square5");
        Assert.Contains("ElementBig", square);
        Assert.DoesNotContain("ElementSmall", square);
        Run("wait 3");
        Assert.Contains("Page 3 top text (PT)", Run("show Canvas"));

        // Back on page 2, its square is as before the steps.
        Run("click ButtonPagePrev");
        square = Run("show Page2/ContainerForGrid/Square5");
        Assert.Contains("ElementSmall1", square);
        Assert.DoesNotContain("ElementBig", square);

        // Three more pages at 12 seconds each reach page 5. By then has_seen_how_to_play has been
        // set to 1.
        for (int page = 2; page <= 4; page++) Run("click ButtonPageNext", "wait 12");
        Assert.Contains("Page 5 top text", Run("show Canvas"));
        Assert.Equal(1, PlayerPrefs.GetInt("has_seen_how_to_play", 0));

        Run("click ButtonPageNext", "wait 12", "click ButtonPageNext", "wait 12");
        Assert.Contains("Page 7 top text", Run("show Canvas"));
        // Next on page 7 leaves the pages for the main menu.
        Run("click ButtonPageNext", "wait 12");
        Assert.Contains("TextButtonHowToPlay", Run("show Canvas"));
    }

    [Fact]
    public void HowToPlayBackButtonAndEscapeReturnToTheMainMenu()
    {
        Run("click ButtonHowToPlay", "click ButtonBack");
        Assert.Contains("TextButtonHowToPlay", Run("show Canvas"));

        Run("click ButtonHowToPlay", "key escape");
        Assert.Contains("TextButtonHowToPlay", Run("show Canvas"));
        // Leaving early by back or escape keeps has_seen_how_to_play at 0.
        Assert.Equal(0, PlayerPrefs.GetInt("has_seen_how_to_play", 0));
    }

    [Fact]
    public void BoardSelectionListsAPageOfBoardsTurnsPagesAndGoesBack()
    {
        Run("click ButtonEasy");
        string page = Run("show ContainerForBoards");
        // The first page of easy boards reaches board 18 but not 19.
        Assert.Contains("BoardElem_18", page);
        Assert.DoesNotContain("BoardElem_19", page);
        Assert.Contains("TextBoardNumber \"18\"", page);
        Assert.Contains("TextBoardSize \"3 x 4\"", page);
        Assert.DoesNotContain("ButtonPrevPage", Run("show Canvas"));

        Run("click ButtonNextPage");
        page = Run("show ContainerForBoards");
        Assert.Contains("TextBoardNumber \"12\"", page);
        Assert.Contains("TextBoardNumber \"20\"", page);
        Assert.DoesNotContain("BoardElem_10", page);
        // The second page ends the list, so it has no Next button.
        Assert.DoesNotContain("ButtonNextPage", Run("show Canvas"));

        Run("click ButtonPrevPage");
        Assert.Contains("TextBoardNumber \"1\"", Run("show BoardElem_1"));

        Run("click ButtonBack");
        Assert.Contains("TextButtonHowToPlay", Run("show Canvas"));
        // Escape on board selection also returns to the main menu.
        Run("click ButtonEasy", "key escape");
        Assert.Contains("TextButtonHowToPlay", Run("show Canvas"));
    }

    [Fact]
    public void PickingABoardOpensItsMatch()
    {
        Run("click ButtonHard", "click BoardElem_5");

        Assert.NotNull(GameObject.Find("EinsteinUIMatch"));
        Assert.Equal(5, Game.currentMatch.boardNumber);
        Assert.Equal(EinsteinDifficultyType.HARD, Game.currentMatch.boardDiffType);
    }

    [Fact]
    public void AfterAWinTheBigMedalFliesToItsBoard()
    {
        Run("click ButtonEasy", "click BoardElem_2", "wait 3");
        TypeTheAnswer();
        // Polls in steps of 0.1 seconds, at most 60 times, until board selection appears after the
        // win.
        for (int i = 0; i < 60 && GameObject.Find("EinsteinUISelectBoard") == null; i++) Run("wait 0.1");

        Transform medal = GameObject.Find("ImageBigMedal").transform;
        Vector3 target = GameObject.Find("BoardElem_2").transform.Find("ImageOneMedal").transform.position;
        float startDistance = Vector3.Distance(medal.position, target);
        Run("wait 0.8");
        // After 0.8 seconds the medal must have covered more than 30 percent of its starting
        // distance to the board's medal slot.
        Assert.True(Vector3.Distance(medal.position, target) < startDistance * 0.7f);

        Run("wait 1.5");
        Assert.DoesNotContain("ImageBigMedal", Run("show Canvas"));
        // After 1.5 seconds more, the big medal is gone and the board's medal is fully opaque.
        Assert.Equal(1f, GameObject.Find("BoardElem_2").transform.Find("ImageOneMedal").GetComponent<Image>().color.a);
    }
}
