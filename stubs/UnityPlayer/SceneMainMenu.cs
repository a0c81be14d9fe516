// Part of the stand-in for the Unity player: the main menu scene (SceneMainMenu), in place of its scene file.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static class SceneMainMenu
{
    public static void Build()
    {
        var canvas = Obj("Canvas");
        var menu = Obj("EinsteinUIMainMenu").AddComponent<EinsteinUIMainMenuScript>();
        var translated = new List<GameObject>();
        GameObject T(string name, GameObject parent) { var t = Txt(name, parent).gameObject; translated.Add(t); return t; }

        Btn("ButtonLogo", canvas, menu.HandleClickLogoBuyRemoveAds);
        Btn("ButtonLanguageLeft", canvas, menu.HandleClickChangeLanguageLeft);
        menu.linkSelectedLanguageText = Txt("TextSelectedLanguage", canvas);
        Btn("ButtonLanguageRight", canvas, menu.HandleClickChangeLanguageRight);

        T("TextButtonHowToPlay", Btn("ButtonHowToPlay", canvas, menu.HandleClickHowToPlay).gameObject);
        Difficulty(canvas, "Easy", menu.HandleClickDifficultyEasy, T);
        Difficulty(canvas, "Medium", menu.HandleClickDifficultyMedium, T);
        Difficulty(canvas, "Hard", menu.HandleClickDifficultyHard, T);
        Difficulty(canvas, "Extreme", menu.HandleClickDifficultyExtreme, T);
        Difficulty(canvas, "Insane", menu.HandleClickDifficultyInsane, T);
        menu.linkButtonCloudSave = Btn("ButtonCloudSave", canvas, menu.HandleClickCloudSave).gameObject;

        var panels = menu.linkPanelsContainer = Obj("PanelsContainer", canvas);

        var loggedIn = menu.linkPanelCloudSaveLoggedIn = Obj("PanelCloudSaveLoggedIn", panels);
        menu.linkCloudSaveLoggedInText = Txt("TextCloudSaveLoggedIn", loggedIn);
        Btn("ButtonCloudLogout", loggedIn, menu.HandleClickCloudLogout);
        Btn("ButtonLoggedInClose", loggedIn, menu.HandleClickCloudCloseAllPanels);

        var email = menu.linkPanelCloudSaveLoginEmail = Obj("PanelCloudSaveLoginEmail", panels);
        T("TextMiddleCloudLoginEmail", email);
        menu.linkCloudSaveEmailInput = SceneKit.Input("InputEmail", email);
        Btn("ButtonEmailConfirm", email, menu.HandleClickLoginEmailConfirm);
        T("TextButtonCloudCancel", Btn("ButtonEmailCancel", email, menu.HandleClickCloudCloseAllPanels).gameObject);

        var code = menu.linkPanelCloudSaveLoginCode = Obj("PanelCloudSaveLoginCode", panels);
        T("TextMiddleCloudLoginCode", code);
        menu.linkCloudSaveCodeInput = SceneKit.Input("InputCode", code);
        Btn("ButtonCodeConfirm", code, menu.HandleClickLoginCodeConfirm);
        T("TextButtonCloudCancel", Btn("ButtonCodeReset", code, menu.HandleClickLoginCodeReset).gameObject);

        var error = menu.linkPanelCloudSaveLoginError = Obj("PanelCloudSaveLoginError", panels);
        menu.linkPanelCloudSaveLoginErrorReasonText = Txt("TextLoginErrorReason", error);
        Btn("ButtonErrorClose", error, menu.HandleClickCloudCloseAllPanels);

        menu.linkPanelCloudLoadingProgress = Obj("PanelCloudLoadingProgress", panels);

        var purchases = menu.linkPanelManagePurchases = Obj("PanelManagePurchases", panels);
        Btn("ButtonPurchaseRemoveAds", purchases, menu.HandleClickPurchaseRemoveAds);
        Btn("ButtonDeletePurchase", purchases, menu.HandleClickDeletePurchase);
        Btn("ButtonPurchasesClose", purchases, menu.HandleClickCloseManagePurchasesPanel);

        TranslationPool(translated.ToArray());
    }

    /// <summary>"ButtonEasy"...: the difficulty's button, its translated text and its three star images.</summary>
    private static void Difficulty(GameObject canvas, string name, System.Action onClick, System.Func<string, GameObject, GameObject> translatedText)
    {
        var button = Btn("Button" + name, canvas, onClick).gameObject;
        translatedText("TextButtonPlay" + name, button);
        Img("ImageStarFirst", button);
        Img("ImageStarSecond", button);
        Img("ImageStarThird", button);
    }
}
