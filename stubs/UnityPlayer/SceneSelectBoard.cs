// Part of the stand-in for the Unity player: the board selection scene (SceneSelectBoard), in place of its scene file.
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static class SceneSelectBoard
{
    public static void Build()
    {
        var canvas = Obj("Canvas");
        var select = Obj("EinsteinUISelectBoard").AddComponent<EinsteinUISelectBoardScript>();
        Sprite[] medals = { Blank("OneMedal"), Blank("TwoMedals"), Blank("ThreeMedals") };
        select.linkMedalSprites = medals;

        var title = select.linkDifficultyTitle = Txt("TextSelectBoardTitle", canvas);
        Btn("ButtonBack", canvas, select.HandleClickedReturnToMainMenu);
        select.linkButtonPrevPage = Btn("ButtonPrevPage", canvas, select.HandleClickedPrevPage).gameObject;
        select.linkButtonNextPage = Btn("ButtonNextPage", canvas, select.HandleClickedNextPage).gameObject;

        // 3 columns of 300x200 cells in 1000x1400: six rows fit, 18 boards a page.
        var container = select.linkContainerForBoards = SceneKit.Rect(Obj("ContainerForBoards", canvas),
            new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(0f, -40f), new Vector2(1000f, 1400f));
        var grid = container.AddComponent<GridLayoutGroup>();
        grid.cellSize = new Vector2(300f, 200f);
        grid.spacing = new Vector2(30f, 30f);
        grid.constraintCount = 3;
        select.linkPrefabForBoardElement = BoardElementPrefab(medals);

        var bigMedal = select.linkBigStarForMatchEnd = Img("ImageBigMedal", canvas, medals[0]);
        SceneKit.Rect(bigMedal.gameObject, new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), Vector2.zero, new Vector2(400f, 400f));
        bigMedal.gameObject.SetActive(false);

        var rate = select.linkPanelRateTheGame = Obj("PanelRateTheGame", canvas);
        var rateTitle = Txt("TextTitleRate", rate);
        var rateMiddle = Txt("TextMiddleRate", rate);
        var rateYes = Txt("TextButtonRateYes", Btn("ButtonRateYes", rate, select.HandleClickedRateGameAccept).gameObject);
        var rateLater = Txt("TextButtonRateLater", Btn("ButtonRateLater", rate, select.HandleClickedRateGameReject).gameObject);

        TranslationPool(title.gameObject, rateTitle.gameObject, rateMiddle.gameObject, rateYes.gameObject, rateLater.gameObject);
    }

    /// <summary>The board element template: number, size, best time, UNSOLVED, medals; clicking it picks its board.</summary>
    private static GameObject BoardElementPrefab(Sprite[] medals)
    {
        var root = Obj("BoardElement");
        root.AddComponent<Image>().sprite = Blank("BoardElement");
        var elem = root.AddComponent<EinsteinUIBoardElementScript>();
        // The listener targets the element itself, so each copy calls its own HandleClickedBoard (a persistent call).
        root.AddComponent<Button>().onClick.AddListener(elem.HandleClickedBoard);
        elem.linkBoardNumber = Txt("TextBoardNumber", root);
        elem.linkTextBoardSize = Txt("TextBoardSize", root);
        elem.linkTextBestTime = Txt("TextBestTime", root);
        elem.linkTextUnsolved = Txt("TextUnsolved", root);
        elem.linkOneMedal = Medal("ImageOneMedal", root, medals[0]);
        elem.linkTwoMedals = Medal("ImageTwoMedals", root, medals[1]);
        elem.linkThreeMedals = Medal("ImageThreeMedals", root, medals[2]);
        EngineLoop.MarkAsPrefab(root);
        return root;
    }

    private static GameObject Medal(string name, GameObject parent, Sprite sprite)
    {
        var go = Img(name, parent, sprite).gameObject;
        return SceneKit.Rect(go, new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(100f, 50f), new Vector2(80f, 80f));
    }
}
