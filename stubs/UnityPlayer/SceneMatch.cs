// Part of the stand-in for the Unity player: the match screen (SceneMatch), built in code in place of its scene file.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static class SceneMatch
{
    public static void Build()
    {
        var match = new GameObject("EinsteinUIMatch");
        var ui = match.AddComponent<EinsteinUIMatchScript>();
        var panels = ui.linkUIPanelScript = match.AddComponent<EinsteinUIMatchPanelsScript>();
        match.AddComponent<EinsteinUIMatchCameraZoom>();
        match.AddComponent<EinsteinUIMatchTouchHandler>();

        var camera = new GameObject("Main Camera").AddComponent<Camera>();
        camera.transform.position = new Vector3(0f, 0f, -10f);
        WorldObj("WorldBkgGreen", match, Blank("BackgroundGreen")).transform.localPosition = new Vector3(0f, 0f, 1f);
        ui.linkWorldGridContainer = WorldObj("WorldGrid", match);
        var selector = WorldObj("GridSelector", match, Blank("SelectorSquare"));
        ui.linkUIMatchGridSelector = selector.AddComponent<EinsteinUIMatchGridSelectorSquare>();
        ui.linkUIMatchGridSelector.linkSelectorSquare = selector.GetComponent<SpriteRenderer>();

        ui.linkSpriteNumbers = new Sprite[9];
        for (int i = 0; i < 9; i++) ui.linkSpriteNumbers[i] = Blank("ColumnNumber_" + (i + 1));
        ui.linkMedalSprites = new[] { Blank("Medals_1"), Blank("Medals_2"), Blank("Medals_3") };
        ui.linkSpriteConnectorPositive = Blank("ConnectorPositive");
        ui.linkSpriteConnectorNegative = Blank("ConnectorNegative");
        ui.linkMatchGridSpriteTopLeft = Blank("GridCornerTopLeft");
        ui.linkMatchGridSpriteTopRight = Blank("GridCornerTopRight");
        ui.linkMatchGridSpriteBottomLeft = Blank("GridCornerBottomLeft");
        ui.linkMatchGridSpriteBottomRight = Blank("GridCornerBottomRight");

        // Prefabs
        var square = WorldObj("WorldSquare", null, Blank("SquareBackground"));
        var squareScript = square.AddComponent<EinsteinWorldSquare>();
        squareScript.linkSquareBackground = square.GetComponent<SpriteRenderer>();
        squareScript.linkSmallElements = new SpriteRenderer[9];
        for (int i = 0; i < 9; i++)
        {
            var small = WorldObj("SmallElement_" + i, square);
            small.transform.localPosition = new Vector3((i % 3 - 1) * 0.3f, (1 - i / 3) * 0.3f, -0.1f);
            small.transform.localScale = new Vector3(0.3f, 0.3f, 1f);
            squareScript.linkSmallElements[i] = small.AddComponent<SpriteRenderer>();
        }
        squareScript.linkBigElement = WorldObj("BigElement", square).AddComponent<SpriteRenderer>();
        squareScript.linkBigElement.transform.localPosition = new Vector3(0f, 0f, -0.1f);
        EngineLoop.MarkAsPrefab(square);
        ui.linkPrefabForWorldSquare = square;

        var header = WorldObj("ColumnHeader");
        header.AddComponent<EinsteinWorldColumnHeader>().linkNumberRenderer = WorldObj("Number", header).AddComponent<SpriteRenderer>();
        EngineLoop.MarkAsPrefab(header);
        ui.linkPrefabForColHeaderText = header;

        var filterElem = Img("HintFilterElem", null).gameObject;
        var filterElemScript = filterElem.AddComponent<EinsteinUIMatchHintFilterElem>();
        filterElem.AddComponent<Button>().onClick.AddListener(filterElemScript.HandleClickedElem);
        EngineLoop.MarkAsPrefab(filterElem);
        panels.linkPrefabForHintFilterElement = filterElem;

        var filterHeader = Img("HintFilterHeader", null).gameObject;
        var filterHeaderScript = filterHeader.AddComponent<EinsteinUIMatchHintFilterHeaderSelector>();
        filterHeader.AddComponent<Button>().onClick.AddListener(filterHeaderScript.HandleClickedHeader);
        EngineLoop.MarkAsPrefab(filterHeader);
        panels.linkPrefabForHintFilterHeaderButton = filterHeader;

        // Canvas: texts named for the translation manager go to the translation pool
        var translated = new List<GameObject>();
        Text Tr(string name, GameObject parent)
        {
            var text = Txt(name, parent);
            translated.Add(text.gameObject);
            return text;
        }
        GameObject Toggle(string name, GameObject parent, System.Action onClick, out GameObject on, out GameObject off)
        {
            var button = Btn(name, parent, onClick).gameObject;
            on = Img(name + "On", button).gameObject;
            off = Img(name + "Off", button).gameObject;
            return button;
        }

        var canvas = ui.linkCanvas = Obj("Canvas");

        var top = ui.linkTopPanel = Rect(Obj("TopBar", canvas), new Vector2(0f, 1f), Vector2.one, new Vector2(0.5f, 1f), Vector2.zero, new Vector2(0f, 180f));
        Btn("ButtonSettings", top, panels.HandleClickedTopSettings);
        Btn("ButtonHelp", top, panels.HandleClickedTopHelp);
        Btn("ButtonFilter", top, panels.HandleClickedTopFilter);
        var undo = Toggle("ButtonUndo", top, ui.HandleClickedTopUndo, out ui.linkTopUndoButtonOn, out ui.linkTopUndoButtonOff);
        ui.linkTopUndoStepsText = Txt("TextUndoSteps", undo);
        ui.linkTopBarClock = Txt("TextClock", top);
        ui.linkTopCheckErrorSubpanel = Btn("ButtonCheckError", top, panels.HandleClickedOptionsCheckSolution).gameObject;
        Tr("TextCheckError", ui.linkTopCheckErrorSubpanel);

        var bottom = ui.linkBottomBannerArea = Rect(Obj("BottomBannerArea", canvas), Vector2.zero, new Vector2(1f, 0f), new Vector2(0.5f, 0f),
            new Vector2(0f, EinsteinUIMatchScript.BOTTOM_BOARD_BAR_HEIGHT_IN_UNITS), new Vector2(0f, 640f));
        var hint = Obj("HintPanel", bottom);
        ui.linkHintNumberTitleText = Txt("TextHintNumber", hint);
        ui.linkHintBodyText = Txt("TextHintBody", hint);
        var hintIcons = ui.linkHintFilterContainerForIcons = Obj("HintIcons", hint);
        ui.linkHintLeftIcon = Img("ImageHintLeft", hintIcons);
        ui.linkHintConnectorIcon = Img("ImageHintConnector", hintIcons);
        ui.linkHintRightIcon = Img("ImageHintRight", hintIcons);
        Btn("ButtonHintPrev", hint, ui.HandleClickedBottomHintPanelPrevious);
        Btn("ButtonHintNext", hint, ui.HandleClickedBottomHintPanelNext);
        var delete = Toggle("ButtonHintDelete", hint, ui.HandleClickedBottomDeleteCheckbox, out ui.linkHintDeletedCheckboxOn, out ui.linkHintDeletedCheckboxOff);
        Tr("TextCheckboxDeletedTitle", delete);

        var keypad = ui.linkKeypadContainer = Obj("Keypad", bottom);
        for (int i = 0; i < 9; i++)
        {
            var key = Img("Keypad_" + i, keypad).gameObject;
            var keyScript = key.AddComponent<EinsteinUIMatchKeypadScript>();
            Trigger(key, keyScript.OnKeypadButtonStartPress, keyScript.OnKeypadButtonFinishPress);
            Img("ImageElem", key);
        }
        Img("ImageForFillKeypadAnim", bottom).fillAmount = 0f;

        ui.linkBannerHideButton = Btn("ButtonBannerHide", canvas, ui.HandleClickedReduceBannerBorderOrHide).gameObject;
        ui.linkBannerBorderIncreaseButton = Btn("ButtonBannerBorderPlus", canvas, ui.HandleClickedIncreaseBannerBorder).gameObject;
        ui.linkButtonShowVideoPanel = Btn("ButtonWatchVideo", canvas, ui.HandleClickedShowWatchVideoPanel).gameObject;
        ui.linkContainerForToast = Obj("Toast", canvas);
        ui.linkToastMessageText = Txt("TextToast", ui.linkContainerForToast);
        ui.linkBigStarForMatchEnd = Img("ImageBigMedal", canvas);
        ui.linkBigStarForMatchEnd.gameObject.SetActive(false);

        // Panels
        var container = panels.linkContainerForPanels = Obj("Panels", canvas);

        var settings = panels.linkPanelSettings = Obj("PanelSettings", container);
        Tr("TextTitlePanelSettings", settings);
        Tr("TextLineTitleSound", settings);
        Toggle("ButtonSound", settings, panels.HandleClickedOptionsSound, out panels.linkPanelOptionsButtonSoundOn, out panels.linkPanelOptionsButtonSoundOff);
        Tr("TextLineTitleHighlight", settings);
        Toggle("ButtonHighlight", settings, panels.HandleClickedOptionsHighlight, out panels.linkPanelOptionsSquareHighlightsOn, out panels.linkPanelOptionsSquareHighlightsOff);
        Tr("TextLineTitleCheckSolution", settings);
        Btn("ButtonCheckSolution", settings, panels.HandleClickedOptionsCheckSolution);
        Tr("TextLineTitleRestart", settings);
        Btn("ButtonRestart", settings, panels.HandleClickedOptionsShowPanelRestartMatch);
        Tr("TextButtonExitMatch", Btn("ButtonExitMatch", settings, panels.HandleClickedOptionsExitMatch).gameObject);
        Btn("ButtonCloseSettings", settings, panels.HandleClickedCloseAllPanels);

        var filter = panels.linkPanelHintFilter = Obj("PanelHintFilter", container);
        Tr("TextTitleHintsFilter", filter);
        Tr("TextTitleConnections", filter);
        panels.linkPanelHintsFilterButtonHintConnectionText = Txt("TextConnectionFilter", Btn("ButtonConnectionFilter", filter, panels.HandleClickedHintsFilterConnectionFilter).gameObject);
        Tr("TextTitleDeletedHints", filter);
        panels.linkPanelHintsFilterButtonDeletedHintsText = Txt("TextDeletedHints", Btn("ButtonDeletedHints", filter, panels.HandleClickedHintsFilterDeletedHints).gameObject);
        Tr("TextButtonShowAll", Btn("ButtonShowAll", filter, panels.HandleClickedHintsFilterShowAllElements).gameObject);
        Tr("TextButtonHideAll", Btn("ButtonHideAll", filter, panels.HandleClickedHintsFilterHideAllElements).gameObject);
        panels.linkPanelHintsFilterNumberOfHints = Txt("TextVisibleHints", filter);
        panels.linkPanelHintsFilterContainerForElements = Obj("HintFilterGrid", filter);
        var grid = panels.linkPanelHintsFilterContainerForElements.AddComponent<GridLayoutGroup>();
        grid.cellSize = new Vector2(90f, 90f);
        Btn("ButtonCloseHintFilter", filter, panels.HandleClickedCloseAllPanels);

        var help = panels.linkPanelHelp = Obj("PanelHelp", container);
        panels.linkPanelHelpTitleVariableName = Txt("TextHelpTitle", help);
        panels.linkPanelHelpElementIcon = new Image[9];
        panels.linkPanelHelpElementText = new Text[9];
        for (int i = 0; i < 9; i++)
        {
            panels.linkPanelHelpElementIcon[i] = Img("HelpIcon_" + i, help);
            panels.linkPanelHelpElementText[i] = Txt("HelpText_" + i, help);
        }
        Btn("ButtonCloseHelp", help, panels.HandleClickedCloseAllPanels);

        var restart = panels.linkPanelRestartMatch = Obj("PanelRestartMatch", container);
        Tr("TextTitleRestart", restart);
        Tr("TextRestartContents", restart);
        Tr("TextButtonRestartYes", Btn("ButtonRestartYes", restart, panels.HandleClickedConfirmRestartBoard).gameObject);
        Tr("TextButtonRestartNo", Btn("ButtonRestartNo", restart, panels.HandleClickedCloseAllPanels).gameObject);

        var check = panels.linkPanelCheckSolution = Obj("PanelCheckSolution", container);
        Tr("TextTitleCheckSolution", check);
        panels.linkPanelCheckSolutionText = Txt("TextCheckSolution", check);
        Btn("ButtonCloseCheckSolution", check, panels.HandleClickedCloseAllPanels);

        var video = panels.linkPanelWatchVideo = Obj("PanelWatchVideo", container);
        Tr("TextTitlePanelWatchVideo", video);
        Tr("TextWatchVideoBodyText", video);
        panels.linkPanelWatchVideoButtonWatch = Btn("ButtonWatchVideoNow", video, ui.HandleClickedStartRewardedVideoNow).gameObject;
        panels.linkPanelWatchVideoTextNoVideoLoaded = Tr("TextErrorVideoNotAvailable", video).gameObject;
        Btn("ButtonCloseWatchVideo", video, panels.HandleClickedCloseAllPanels);

        TranslationPool(translated.ToArray());
    }
}
