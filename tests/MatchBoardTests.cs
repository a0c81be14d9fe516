/*
 * Tests of the match board, each starting on easy board 1, which the constructor opens. Small
 * helpers find scene objects by name: squares by line and column, their small and big element
 * renderers, keypad and hint icons, the main camera and the zoom component whose limits the camera
 * tests compare against. Each test passes command strings to Run in order, then reads positions,
 * sprites, colours and enabled flags straight from the scene. An assertion therefore sees the
 * state left by every command in the Run calls before it.
 */
using UnityEngine;
using Xunit;

/// <summary>The match board: squares, their icons and highlights, taps, drag and zoom.</summary>
public class MatchBoardTests : GameTest
{
    public MatchBoardTests()
    {
        // xUnit builds a new instance for each fact, so every test starts on a freshly opened easy
        // board 1 after a one-second wait.
        Run("click ButtonEasy", "click BoardElem_1", "wait 1");
    }

    /// <summary>
    /// Square(2, 3) looks up "WorldSquare_Line2_Col3". GameObject.Find returns null for a missing
    /// or inactive name, and reading .transform on that null fails the test.
    /// </summary>
    private static Transform Square(int line, int col) => GameObject.Find("WorldSquare_Line" + line + "_Col" + col).transform;

    /// <summary>
    /// Small icons are children named by element index, so elem must name a child the square really
    /// has.
    /// </summary>
    private static SpriteRenderer Small(Transform square, int elem) => square.Find("SmallElement_" + elem).GetComponent<SpriteRenderer>();

    private static SpriteRenderer Big(Transform square) => square.Find("BigElement").GetComponent<SpriteRenderer>();

    private static Sprite KeypadIcon(int elem) => GameObject.Find("Keypad_" + elem).transform.Find("ImageElem").GetComponent<UnityEngine.UI.Image>().sprite;

    private static Sprite HintIcon(string name) => GameObject.Find(name).GetComponent<UnityEngine.UI.Image>().sprite;

    private static Camera Cam => Camera.main;

    private static EinsteinUIMatchCameraZoom Zoom => GameObject.Find("EinsteinUIMatch").GetComponent<EinsteinUIMatchCameraZoom>();

    [Fact]
    public void TappingASquareSelectsIt()
    {
        var square = Square(2, 3);
        // Before the tap, the keypad shows icons other than this square's. The loop below
        // therefore proves that the tap is what switched the keypad to this square.
        Assert.NotEqual(Small(square, 0).sprite, KeypadIcon(0));

        Run("click WorldSquare_Line2_Col3", "wait 1");

        var selector = GameObject.Find("GridSelector").transform.position;
        // Precision 3 compares to three decimal places, so the selector must sit on the square's
        // centre in x and y; z is not checked.
        Assert.Equal(square.position.x, selector.x, 3);
        Assert.Equal(square.position.y, selector.y, 3);
        // Each keypad slot must show the same sprite as the square's small icon with the same
        // index, for all numColsElements elements.
        for (int elem = 0; elem < Game.currentMatch.numColsElements; elem++) Assert.Equal(Small(square, elem).sprite, KeypadIcon(elem));
    }

    [Fact]
    public void KeypadClickChangesWhatTheSquareShows()
    {
        var square = Square(1, 0);
        // With the square selected, keypad 0 hides only small icon 0. The big icon stays off while
        // more than one element remains.
        Run("click WorldSquare_Line1_Col0", "click Keypad_0");

        Assert.False(Small(square, 0).enabled);
        Assert.True(Small(square, 1).enabled);
        Assert.False(Big(square).enabled);

        // After elements 0, 1 and 2 are removed from a four-column board, only element 3 is left.
        Run("click Keypad_1", "click Keypad_2");

        // One element left: one big icon, no small ones
        Assert.True(Big(square).enabled);
        // The lone remaining element moves to the big icon, so its sprite must equal keypad icon
        // 3.
        Assert.Equal(KeypadIcon(3), Big(square).sprite);
        // All nine small slots are checked, not only four, so every square must carry nine such
        // children even on a four-column board.
        for (int elem = 0; elem < 9; elem++) Assert.False(Small(square, elem).enabled);
    }

    [Fact]
    public void HighlightColoursFollowTheCurrentHint()
    {
        // The sign of the hint shown when the board opens decides which tint is expected.
        AssertSquaresTintedFor(Game.currentMatch.GetCurrentHint().isPositive);

        bool firstSign = Game.currentMatch.GetCurrentHint().isPositive;
        // Steps through hints until one of the other sign is current. The count limit ends the
        // loop after one full round if every hint had the same sign, and the next assertion then
        // fails.
        for (int i = 0; i < Game.currentMatch.GetTotalNumberOfHints() && Game.currentMatch.GetCurrentHint().isPositive == firstSign; i++) Run("click ButtonHintNext");
        Assert.NotEqual(firstSign, Game.currentMatch.GetCurrentHint().isPositive);
        AssertSquaresTintedFor(!firstSign);

        // With highlighting switched off in settings, every square must be white whatever the
        // current hint.
        Run("click ButtonSettings", "click ButtonHighlight", "click ButtonCloseSettings");
        for (int line = 0; line < Game.currentMatch.numLinesVars; line++)
        {
            for (int col = 0; col < Game.currentMatch.numColsElements; col++)
            {
                var color = Square(line, col).GetComponent<SpriteRenderer>().color;
                // Each channel is compared exactly with 1, so any tint at all fails; alpha is not
                // checked.
                Assert.True(color.r == 1f && color.g == 1f && color.b == 1f, "square " + line + "," + col + " should be white");
            }
        }
    }

    /// <summary>A square is tinted (green for a positive hint, red for a negative one) when it still shows one of the hint's two icons.</summary>
    private void AssertSquaresTintedFor(bool isPositive)
    {
        // The two hint-panel images give the sprites that decide which squares count as showing
        // the hint.
        var left = HintIcon("ImageHintLeft");
        var right = HintIcon("ImageHintRight");
        int tinted = 0;
        for (int line = 0; line < Game.currentMatch.numLinesVars; line++)
        {
            for (int col = 0; col < Game.currentMatch.numColsElements; col++)
            {
                var square = Square(line, col);
                // A square shows a hint icon when its enabled big icon, or any enabled small icon,
                // uses either sprite. Disabled icons do not count.
                bool showsHintIcon = (Big(square).enabled && (Big(square).sprite == left || Big(square).sprite == right));
                for (int elem = 0; elem < 9; elem++)
                {
                    showsHintIcon |= Small(square, elem).enabled && (Small(square, elem).sprite == left || Small(square, elem).sprite == right);
                }
                var color = square.GetComponent<SpriteRenderer>().color;
                if (!showsHintIcon)
                {
                    Assert.True(color.r == 1f && color.g == 1f && color.b == 1f, "square " + line + "," + col + " should be white");
                    continue;
                }
                tinted++;
                // The tint is judged only by which of green and red is larger. Any shade passes as
                // long as green leads for a positive hint and red for a negative one.
                Assert.True(isPositive ? color.g > color.r : color.r > color.g, "square " + line + "," + col + " has the wrong tint");
            }
        }
        // At least one square must be tinted, so a board on which no square shows the hint icons
        // fails instead of passing with nothing checked.
        Assert.True(tinted > 0);
    }

    [Fact]
    public void DragPansAndScrollZoomsWithinBounds()
    {
        // A freshly opened board starts fully zoomed out, at boardMaxZoomOut.
        float maxZoomOut = Cam.orthographicSize;
        Assert.Equal(Zoom.boardMaxZoomOut, maxZoomOut, 3);

        // A positive zoom amount shrinks the orthographic size. "zoom 100" overshoots and must
        // clamp exactly at boardMinZoomIn.
        Run("zoom 1", "wait 0.5");
        Assert.True(Cam.orthographicSize < maxZoomOut);
        Run("zoom 100", "wait 0.5");
        Assert.Equal(Zoom.boardMinZoomIn, Cam.orthographicSize, 3);

        var keypadBefore = KeypadIcon(0);
        float startX = Cam.transform.position.x;
        // A drag from x 540 to x 440 pixels moves the finger left, and the camera moves right.
        Run("drag 540 1200 440 1200");
        Assert.True(Cam.transform.position.x > startX);

        // a long drag stops at the bounds, and is no tap
        Run("drag 900 1200 100 1200");
        // The 800-pixel drag clamps the camera at cameraMaxPosX. The unchanged keypad icon shows
        // that releasing the drag did not act as a tap on another square.
        Assert.Equal(Zoom.cameraMaxPosX, Cam.transform.position.x, 3);
        Assert.Equal(keypadBefore, KeypadIcon(0));

        // A negative amount zooms out and clamps at boardMaxZoomOut.
        Run("zoom -100", "wait 1");
        Assert.Equal(Zoom.boardMaxZoomOut, Cam.orthographicSize, 3);
    }

    [Fact]
    public void PinchZoomsWithNoPanNorTap()
    {
        // A square is selected first so there is a selector position to compare after the pinch.
        Run("click WorldSquare_Line0_Col0", "wait 1");
        var selector = GameObject.Find("GridSelector").transform.position;
        var camera = Cam.transform.position;

        // Spreading from 200 to 700 pixels zooms in by more than one unit. The camera x and the
        // selector must stay put, so the pinch neither pans nor taps.
        Run("pinch 200 700", "wait 1");
        Assert.True(Cam.orthographicSize < Zoom.boardMaxZoomOut - 1f);
        Assert.Equal(camera.x, Cam.transform.position.x, 3);
        Assert.Equal(selector.x, GameObject.Find("GridSelector").transform.position.x, 3);

        // The reverse pinch must bring the size back to the zoom-out limit.
        Run("pinch 700 200", "wait 1");
        Assert.Equal(Zoom.boardMaxZoomOut, Cam.orthographicSize, 3);
    }

    [Fact]
    public void TapOnASquareUnderTheTopBarGoesToTheBarNotTheSquare()
    {
        Run("zoom 100", "wait 1");
        var square = Square(0, 1);
        // When fully zoomed in, square 0,1 sits within 180 pixels of the screen top, under the top
        // bar.
        Assert.True(Cam.WorldToScreenPoint(square.position).y > Screen.height - 180f);

        Run("click WorldSquare_Line0_Col1", "wait 1");
        // The selector does not move to the square's height, so the bar took the tap.
        Assert.NotEqual(square.position.y, GameObject.Find("GridSelector").transform.position.y, 3);

        // dragged into view, it takes the tap
        Run("drag 540 1200 540 900", "click WorldSquare_Line0_Col1", "wait 1");
        // After the 300-pixel downward drag the square is clear of the bar, and the selector lines
        // up with it.
        Assert.Equal(square.position.y, GameObject.Find("GridSelector").transform.position.y, 3);
    }

    [Fact]
    public void NoTapReachesTheBoardWhileAPanelIsOpen()
    {
        var keypadBefore = KeypadIcon(0);
        var selectorBefore = GameObject.Find("GridSelector").transform.position;
        float zoomBefore = Cam.orthographicSize;

        // The tap and the zoom both happen while settings is open. The checks after closing show
        // that neither reached the board.
        Run("click ButtonSettings", "click WorldSquare_Line2_Col3", "zoom 100", "click ButtonCloseSettings", "wait 1");

        Assert.Equal(keypadBefore, KeypadIcon(0));
        Assert.Equal(selectorBefore.y, GameObject.Find("GridSelector").transform.position.y, 3);
        Assert.Equal(zoomBefore, Cam.orthographicSize, 3);
    }
}
