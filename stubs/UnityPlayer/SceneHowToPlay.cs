// Part of the stand-in for the Unity player: the how-to-play scene (SceneHowToPlay), in place of its scene file.
using UnityEngine;
using static SceneKit;

public static class SceneHowToPlay
{
    private static readonly string[] Languages = { "EN", "PT", "ES", "FR", "NL", "RU", "DE" };

    public static void Build()
    {
        var canvas = Obj("Canvas");
        var howTo = Obj("EinsteinUIHowToPlay").AddComponent<EinsteinUIHowToPlayScript>();

        var title = Txt("TextTitleHowToPlay", canvas);
        Btn("ButtonBack", canvas, howTo.HandleClickedReturnToMainMenu);
        howTo.linkButtonPagePrev = Btn("ButtonPagePrev", canvas, howTo.HandleClickedPagePrev).gameObject;
        howTo.linkButtonPageNext = Btn("ButtonPageNext", canvas, howTo.HandleClickedPageNext).gameObject;

        howTo.linkPages = new GameObject[7];
        for (int p = 0; p < howTo.linkPages.Length; p++)
        {
            var page = howTo.linkPages[p] = Obj("Page" + (p + 1), canvas);
            foreach (var lang in Languages) { Txt("TextTop_" + lang, page, "Page " + (p + 1) + " top text (" + lang + ")"); }
            var grid = Obj("ContainerForGrid", page);
            for (int s = 1; s <= 9; s++) { Square("Square" + s, grid); }
        }

        TranslationPool(title.gameObject);
    }

    /// <summary>A square of the example grid: its background, three small elements (children 0-2) and the big one (3).</summary>
    private static void Square(string name, GameObject grid)
    {
        var square = Img(name, grid).gameObject;
        square.AddComponent<EinsteinHowToPlaySquare>();
        Img("ElementSmall1", square);
        Img("ElementSmall2", square);
        Img("ElementSmall3", square);
        Img("ElementBig", square).gameObject.SetActive(false);
    }
}
