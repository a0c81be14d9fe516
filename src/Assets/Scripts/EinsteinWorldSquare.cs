/*
 * Draws one board square. InitializeSquare stores its line, column and variable type and gives the
 * four board corners their own background sprite. It then sets a pending flag, so the element
 * sprites are drawn on the next Update rather than at once. Each redraw shows either every element
 * still possible in the square as a small icon, or only the single selected element as the big
 * icon.
 */
using UnityEngine;

// One square of the match board: shows the elements still possible in it (or the single one left), tinted by the current hint.
public class EinsteinWorldSquare : MonoBehaviour
{
    // Inspector data.
    public SpriteRenderer linkSquareBackground;
    public SpriteRenderer[] linkSmallElements;
    public SpriteRenderer linkBigElement;

    // Internal data.
    private EinsteinGameManager einsteinGame;
    private EinsteinUIMatchScript linkUIMatchScript;
    private int squareLine;
    private int squareCol;
    private EinsteinVariableType varType;
    private bool isPendingRefreshSquare;

    void Awake()
    {
        einsteinGame = EinsteinGameManager.INSTANCE;
        linkUIMatchScript = GameObject.Find("EinsteinUIMatch").GetComponent<EinsteinUIMatchScript>();
    }

    void Update()
    {
        if (isPendingRefreshSquare)
        {
            // The flag is cleared before reloading, so any number of SetPendingRefreshSquare calls
            // within one frame cause one reload.
            isPendingRefreshSquare = false;
            ReloadSpriteElements();
        }

        // Nothing tells the squares when the hint or the highlight option changes, so the tint is read every frame.
        linkSquareBackground.color = linkUIMatchScript.GetColorDueToHintHighlight(squareLine, squareCol);
    }

    public void InitializeSquare(int line, int col, EinsteinVariableType varType)
    {
        squareLine = line;
        squareCol = col;
        this.varType = varType;

        bool isTop = line == 0;
        bool isBottom = line == einsteinGame.currentMatch.numLinesVars - 1;
        bool isLeft = col == 0;
        bool isRight = col == einsteinGame.currentMatch.numColsElements - 1;
        // Only the four corner squares get a sprite here; edge and inner squares keep the
        // background they already have. On a one-line, one-column board all four tests hold, and
        // the last one, bottom-right, is the sprite that stays.
        if (isTop && isLeft) { linkSquareBackground.sprite = linkUIMatchScript.linkMatchGridSpriteTopLeft; }
        if (isTop && isRight) { linkSquareBackground.sprite = linkUIMatchScript.linkMatchGridSpriteTopRight; }
        if (isBottom && isLeft) { linkSquareBackground.sprite = linkUIMatchScript.linkMatchGridSpriteBottomLeft; }
        if (isBottom && isRight) { linkSquareBackground.sprite = linkUIMatchScript.linkMatchGridSpriteBottomRight; }

        // Elements are drawn by Update, so InitializeSquare does not depend on the match data
        // being ready for icons at this exact moment.
        isPendingRefreshSquare = true;
    }

    public void SetPendingRefreshSquare()
    {
        isPendingRefreshSquare = true;
    }

    public void ReloadSpriteElements()
    {
        var match = einsteinGame.currentMatch;
        int singleElement = match.GetSingleSelectedElement(squareLine, squareCol);

        for (int elem = 0; elem < linkSmallElements.Length; elem++)
        {
            // A negative singleElement means no single element is chosen, and only then do small
            // icons show. The check elem < numColsElements keeps the isPossible index in range
            // when there are more small renderers than board columns. For example, with six
            // renderers on a four-column board, renderers 4 and 5 always stay hidden.
            bool isShown = singleElement < 0 && elem < match.numColsElements && match.isPossible[squareLine, squareCol, elem];
            linkSmallElements[elem].sprite = isShown ? GetIconOfMatchElement(elem) : null;
            linkSmallElements[elem].enabled = isShown;
        }

        linkBigElement.sprite = singleElement >= 0 ? GetIconOfMatchElement(singleElement) : null;
        linkBigElement.enabled = singleElement >= 0;
    }

    private Sprite GetIconOfMatchElement(int matchElementIndex)
    {
        // The element's index in the match is shifted for this line into a sprite index, and the
        // icon is then looked up by the line's variable type.
        int spriteIndex = einsteinGame.currentMatch.ShiftElementFromMatchToSprite(squareLine, matchElementIndex);
        return linkUIMatchScript.GetElementIcon(varType, spriteIndex);
    }
}
