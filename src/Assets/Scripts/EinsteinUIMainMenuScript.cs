/*
 * Drives the main menu screen: it sets up the screen through the shared game manager, shows earned
 * stars on each difficulty button, cycles the display language, and opens the difficulty board
 * scenes. It also runs the two-step cloud save login (email first, then a code) as a set of panels
 * inside one container, with only one panel meant to be active at a time. Server replies arrive
 * through callbacks handed to the cloud save manager, and these update the cloud prefs and choose
 * the next panel. Each frame, Update handles the back key and shows a loading panel while a
 * logged-in account waits for its boards to download. A grey pulse on the cloud button draws
 * attention while the account is a guest.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class EinsteinUIMainMenuScript : MonoBehaviour
{
    /// <summary>
    /// Cached in Awake from the manager singleton, so Start and every handler can use it; all
    /// prefs, sounds, analytics and server calls go through it.
    /// </summary>
    EinsteinGameManager einsteinGame;

    public Text linkSelectedLanguageText;
    public Text linkCloudSaveLoggedInText;
    public Text linkPanelCloudSaveLoginErrorReasonText;
    public InputField linkCloudSaveEmailInput;
    public InputField linkCloudSaveCodeInput;
    public GameObject linkButtonCloudSave;
    public GameObject linkPanelsContainer;
    public GameObject linkPanelCloudSaveLoggedIn;
    public GameObject linkPanelCloudSaveLoginEmail;
    public GameObject linkPanelCloudSaveLoginCode;
    public GameObject linkPanelCloudSaveLoginError;
    public GameObject linkPanelCloudLoadingProgress;
    public GameObject linkPanelManagePurchases;

    /// <summary>
    /// Set by the first cloud button click; the pulse coroutine checks it at each phase boundary
    /// and stops.
    /// </summary>
    bool hasClickedCloudButton = false;

    // MonoBehaviour methods

    void Awake()
    {
        einsteinGame = EinsteinGameManager.INSTANCE;
    }

    void Start()
    {
        // Screen setup and translation run before the local refreshes below, so the language label
        // and star images are set after the screen's text has been translated.
        einsteinGame.InitializeOnScreenStart();
        einsteinGame.adsManager.RefreshSoundState();

        einsteinGame.analyticsEventManager.SendEvent(EinsteinAnalyticsEventType.SCREEN_MAIN_MENU);

        einsteinGame.translationManager.RunTranslationOnCurrentScreen();
        
        RefreshCurrentLanguageText();
        RefreshStarsOfDifficulties();
        // Every panel starts hidden, so HasPanelVisible is false until the player opens one or a
        // pending download brings up the loading panel.
        CloseAllPanels();
        StartCloudSaveButtonAnimationIfApplicable();
        einsteinGame.adsManager.bannerVisibleByScreenFlow = false;
    }

    void RefreshStarsOfDifficulties() {
        // The star counts are refreshed here before the buttons read them through prefsManager.
        einsteinGame.saveLoadManager.RefreshCountOfStarsPerDifficulty();

        // The buttons are looked up by name in the scene; renaming one in the scene makes
        // GameObject.Find return null and the star update throws.
        GameObject levelButtonEasy = GameObject.Find("ButtonEasy");
        GameObject levelButtonMedium = GameObject.Find("ButtonMedium");
        GameObject levelButtonHard = GameObject.Find("ButtonHard");
        GameObject levelButtonExtreme = GameObject.Find("ButtonExtreme");
        GameObject levelButtonInsane = GameObject.Find("ButtonInsane");

        UpdateVisibilityOfButtonStars(levelButtonEasy, EinsteinDifficultyType.EASY);
        UpdateVisibilityOfButtonStars(levelButtonMedium, EinsteinDifficultyType.MEDIUM);
        UpdateVisibilityOfButtonStars(levelButtonHard, EinsteinDifficultyType.HARD);
        UpdateVisibilityOfButtonStars(levelButtonExtreme, EinsteinDifficultyType.EXTREME);
        UpdateVisibilityOfButtonStars(levelButtonInsane, EinsteinDifficultyType.INSANE);
    }

    /// <summary>
    /// Turns a difficulty's star count into three image toggles; each star image is a child of the
    /// button found by name.
    /// </summary>
    void UpdateVisibilityOfButtonStars(GameObject refButton, EinsteinDifficultyType refDiffType) {
        int starsCount = einsteinGame.prefsManager.GetNumberOfStarsOfDifficulty(refDiffType);

        bool starVisibilityFirst = (starsCount >= 1);
        bool starVisibilitySecond = (starsCount >= 2);
        bool starVisibilityThird = (starsCount >= 3);

        // With three or more stars only the third image is shown, so it stands alone rather than
        // on top of the first two. For example, 2 stars shows first and second, 3 shows only
        // third, and 0 or less shows none.
        if (starVisibilityThird == true) {
            starVisibilityFirst = false;
            starVisibilitySecond = false;
        }

        refButton.transform.Find("ImageStarFirst").gameObject.SetActive(starVisibilityFirst);
        refButton.transform.Find("ImageStarSecond").gameObject.SetActive(starVisibilitySecond);
        refButton.transform.Find("ImageStarThird").gameObject.SetActive(starVisibilityThird);
    }

    /// <summary>
    /// The pulse only runs for guest accounts; a logged-in account keeps the plain button.
    /// </summary>
    void StartCloudSaveButtonAnimationIfApplicable() {
        if (einsteinGame.prefsManager.IsCloudAccountGuest() == false) {
            return;
        }

        StartCoroutine(CloudButtonAnimation());
    }

    /// <summary>
    /// Pulses the button's grey level between 0.3 and 1.0 on one-second phases, using real time so
    /// the timing does not depend on Time.timeScale.
    /// </summary>
    IEnumerator CloudButtonAnimation() {
        Image buttonImage = linkButtonCloudSave.GetComponent<Image>();
        bool isGrowing = false;

        float loopTotalTime = 1.0f;
        // The start time is set 0.9 s ahead, so progress begins at -0.9 and the first phase runs
        // 1.9 s before the first flip.
        float loopStartTime = Time.realtimeSinceStartup + 0.9f * loopTotalTime;

        while (true) {
            float loopCurTime = Time.realtimeSinceStartup;
            float loopProgress = (loopCurTime - loopStartTime) / loopTotalTime;

            // Stop conditions are only checked at a phase boundary. A login or a click therefore
            // ends the pulse within about a second, not at once.
            if (loopProgress >= 1.0f) {
                isGrowing = !isGrowing;
                loopStartTime = Time.realtimeSinceStartup;

                if (einsteinGame.prefsManager.IsCloudAccountGuest() == false) {
                    break;
                }

                if (hasClickedCloudButton == true) {
                    break;
                }

                continue;
            }

            float colorVal = 0.0f;

            if (isGrowing == true) {
                // Growing runs from 0.3 at progress 0 to 1.0 at progress 1; shrinking is the
                // mirror image, for example 1.0 - 0.7 * 0.5 = 0.65 halfway down.
                colorVal = 0.3f + 0.7f * (loopProgress);
            } else {
                colorVal = 1.0f - 0.7f * (loopProgress);
            }

            buttonImage.color = new Color(colorVal, colorVal, colorVal, 1.0f);
            yield return null;
        }

        // Once the loop ends, the button goes back to full white so it does not stay stuck on a
        // grey level.
        buttonImage.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    }

    // button interactions

    public void HandleClickHowToPlay() {
        einsteinGame.soundManager.PlayButtonSound();
        SceneManager.LoadScene("SceneHowToPlay");
    }

    public void HandleClickChangeLanguageLeft() {
        // Steps back one language with wrap-around. NUM_LANGUAGES is added before the modulo so
        // the sum is never negative. For example, with 7 languages, index 0 gives (0 + 7 - 1) % 7
        // = 6, the last one.
        EinsteinLanguageType newLanguage = (EinsteinLanguageType) ( ( ((int)(einsteinGame.SelectedLanguage)) + EinsteinLanguageTypeMethods.NUM_LANGUAGES - 1) % EinsteinLanguageTypeMethods.NUM_LANGUAGES );
        // The new language is stored first, then the screen is retranslated, the analytics event
        // is sent and the label is refreshed, so each of these steps reads the new value.
        einsteinGame.SetSelectedLanguage(newLanguage);
        einsteinGame.translationManager.RunTranslationOnCurrentScreen();
        SendLanguageChangedEvent();
        RefreshCurrentLanguageText();
    }

    public void HandleClickChangeLanguageRight() {
        // Steps forward one language with wrap-around; with 7 languages, index 6 gives (6 + 7 + 1)
        // % 7 = 0.
        EinsteinLanguageType newLanguage = (EinsteinLanguageType) ( ( ((int)(einsteinGame.SelectedLanguage)) + EinsteinLanguageTypeMethods.NUM_LANGUAGES + 1) % EinsteinLanguageTypeMethods.NUM_LANGUAGES );
        einsteinGame.SetSelectedLanguage(newLanguage);
        einsteinGame.translationManager.RunTranslationOnCurrentScreen();
        SendLanguageChangedEvent();
        RefreshCurrentLanguageText();
    }

    void SendLanguageChangedEvent() {
        // Languages without a case here send no analytics event.
        switch (einsteinGame.SelectedLanguage) {
            case EinsteinLanguageType.EN:
                einsteinGame.analyticsEventManager.SendEvent(EinsteinAnalyticsEventType.SELECT_LANGUAGE_EN);
                break;
            case EinsteinLanguageType.PT:
                einsteinGame.analyticsEventManager.SendEvent(EinsteinAnalyticsEventType.SELECT_LANGUAGE_PT);
                break;
            case EinsteinLanguageType.ES:
                einsteinGame.analyticsEventManager.SendEvent(EinsteinAnalyticsEventType.SELECT_LANGUAGE_ES);
                break;
            case EinsteinLanguageType.FR:
                einsteinGame.analyticsEventManager.SendEvent(EinsteinAnalyticsEventType.SELECT_LANGUAGE_FR);
                break;
            case EinsteinLanguageType.NL:
                einsteinGame.analyticsEventManager.SendEvent(EinsteinAnalyticsEventType.SELECT_LANGUAGE_NL);
                break;
            case EinsteinLanguageType.RU:
                einsteinGame.analyticsEventManager.SendEvent(EinsteinAnalyticsEventType.SELECT_LANGUAGE_RU);
                break;
            case EinsteinLanguageType.DE:
                einsteinGame.analyticsEventManager.SendEvent(EinsteinAnalyticsEventType.SELECT_LANGUAGE_DE);
                break;
        }
    }
    
    void RefreshCurrentLanguageText() {
        linkSelectedLanguageText.text = einsteinGame.translationManager.GetLanguageName(einsteinGame.SelectedLanguage);
    }

    public void HandleClickDifficultyEasy() {
        einsteinGame.soundManager.PlayButtonSound();
        // The chosen difficulty is stored on the game manager before the scene loads, so the board
        // selection scene can read it.
        einsteinGame.selectedDifficulty = EinsteinDifficultyType.EASY;
        SceneManager.LoadScene("SceneSelectBoard");
    }

    public void HandleClickDifficultyMedium() {
        einsteinGame.soundManager.PlayButtonSound();
        einsteinGame.selectedDifficulty = EinsteinDifficultyType.MEDIUM;
        SceneManager.LoadScene("SceneSelectBoard");
    }

    public void HandleClickDifficultyHard() {
        einsteinGame.soundManager.PlayButtonSound();
        einsteinGame.selectedDifficulty = EinsteinDifficultyType.HARD;
        SceneManager.LoadScene("SceneSelectBoard");
    }

    public void HandleClickDifficultyExtreme() {
        einsteinGame.soundManager.PlayButtonSound();
        einsteinGame.selectedDifficulty = EinsteinDifficultyType.EXTREME;
        SceneManager.LoadScene("SceneSelectBoard");
    }

    public void HandleClickDifficultyInsane() {
        einsteinGame.soundManager.PlayButtonSound();
        einsteinGame.selectedDifficulty = EinsteinDifficultyType.INSANE;
        SceneManager.LoadScene("SceneSelectBoard");
    }

    /// <summary>
    /// Decides which cloud panel to open from the stored prefs. With no stored email of at least 4
    /// characters it shows the email panel. A non-guest account goes to the logged-in panel. A
    /// guest with a stored email goes back to the email panel, prefilled.
    /// </summary>
    public void HandleClickCloudSave() {
        einsteinGame.soundManager.PlayButtonSound();

        hasClickedCloudButton = true;

        // open cloud panel
        string email = einsteinGame.prefsManager.GetCloudLoginEmail();

        // An email shorter than 4 characters is treated as never having logged in.
        bool hasLoggedBefore = (email != null) && (email.Length >= 4);
        if (hasLoggedBefore == false) {
            ShowPanelLoginEmail();
            return;
        }

        bool isGuest = einsteinGame.prefsManager.IsCloudAccountGuest();

        if (isGuest == false) {
            ShowPanelLoggedIn();
            return;
        }

        ShowPanelLoginEmail();
    }

    public void HandleClickLoginEmailConfirm() {
        string email = linkCloudSaveEmailInput.text;
        // The email is written to prefs before the request, so the first login step reads it from
        // prefs.
        einsteinGame.prefsManager.SetCloudLoginEmail(email);
        einsteinGame.cloudSaveManager.DoLoginWithEmailFirstStep(HandleResponseLoginFirstStep);
    }

    /// <summary>
    /// Callback for the first login step. A network error or a status other than "OK" shows the
    /// error panel; success moves on to the code panel.
    /// </summary>
    void HandleResponseLoginFirstStep(bool isWwwError, EinsteinServerRawResponseHeader responseHeader) {
        if (isWwwError == true) {
            ShowPanelLoginError("No Internet");
            return;
        }

        if (responseHeader.status.Equals("OK") == false) {
            einsteinGame.ReportError("CLOUD_ERROR_LOGIN_FIRST_STEP", null);

            Debug.Log("HandleResponseLoginFirstStep error: " + responseHeader.reason);

            // BAD_LOGIN clears every stored cloud credential and makes the account a guest, so the
            // next cloud click starts again from an empty email panel.
            if (responseHeader.reason.Equals("BAD_LOGIN") == true) {
                einsteinGame.prefsManager.SetCloudAccountIsGuest(true);
                einsteinGame.prefsManager.SetCloudLoginEmail(string.Empty);
                einsteinGame.prefsManager.SetCloudLoginCode(string.Empty);
                einsteinGame.prefsManager.SetCloudAccountToken(string.Empty);
            }

            // The server's reason string is passed through as the error code that
            // translationManager turns into display text.
            ShowPanelLoginError(responseHeader.reason);
            return;
        }

        ShowPanelLoginCode();
    }

    /// <summary>
    /// Each reference is null-checked, so a panel left unassigned in the inspector does not stop
    /// the others from closing. The Show methods below do not check for null.
    /// </summary>
    void CloseAllPanels() {
        if (linkPanelsContainer != null) { linkPanelsContainer.SetActive(false); }
        if (linkPanelCloudSaveLoggedIn != null) { linkPanelCloudSaveLoggedIn.SetActive(false); }
        if (linkPanelCloudSaveLoginEmail != null) { linkPanelCloudSaveLoginEmail.SetActive(false); }
        if (linkPanelCloudSaveLoginCode != null) { linkPanelCloudSaveLoginCode.SetActive(false); }
        if (linkPanelCloudSaveLoginError != null) { linkPanelCloudSaveLoginError.SetActive(false); }
        if (linkPanelCloudLoadingProgress != null) { linkPanelCloudLoadingProgress.SetActive(false); }
        if (linkPanelManagePurchases != null) { linkPanelManagePurchases.SetActive(false); }
    }

    void ShowPanelLoginError(string errorCode) {
        if (Debug.isDebugBuild == true) {
            Debug.Log("ShowPanelLoginError: " + errorCode);
        }

        CloseAllPanels();
        linkPanelsContainer.SetActive(true);
        linkPanelCloudSaveLoginError.SetActive(true);
        // The text is set after the panel is activated; the error code maps to translated text,
        // such as "No Internet" for network failures.
        linkPanelCloudSaveLoginErrorReasonText.text = einsteinGame.translationManager.GetCloudLoginError(errorCode);
        einsteinGame.analyticsEventManager.SendEvent(EinsteinAnalyticsEventType.CLOUD_PANEL_LOGIN_ERROR);
    }

    public void HandleClickCloudCloseAllPanels() {
        CloseAllPanels();
    }

    void ShowPanelLoginEmail() {
        CloseAllPanels();
        linkPanelsContainer.SetActive(true);
        linkPanelCloudSaveLoginEmail.SetActive(true);

        // The field is only refilled from prefs when it holds 4 characters or fewer, so longer
        // text the player has already typed is kept.
        if ((linkCloudSaveEmailInput.text == null) || (linkCloudSaveEmailInput.text.Length <= 4)) {
            linkCloudSaveEmailInput.text = einsteinGame.prefsManager.GetCloudLoginEmail();
        }

        einsteinGame.analyticsEventManager.SendEvent(EinsteinAnalyticsEventType.CLOUD_PANEL_LOGIN_EMAIL);
    }

    void ShowPanelLoginCode() {
        CloseAllPanels();
        linkPanelsContainer.SetActive(true);
        linkPanelCloudSaveLoginCode.SetActive(true);
        // The code field is cleared each time so an old code is not sent again.
        linkCloudSaveCodeInput.text = string.Empty;

        einsteinGame.analyticsEventManager.SendEvent(EinsteinAnalyticsEventType.CLOUD_PANEL_LOGIN_CODE);
    }

    void ShowPanelLoggedIn() {
        CloseAllPanels();

        string email = einsteinGame.prefsManager.GetCloudLoginEmail();
        linkCloudSaveLoggedInText.text = einsteinGame.translationManager.GetCloudLoggedInText(email);

        linkPanelsContainer.SetActive(true);
        linkPanelCloudSaveLoggedIn.SetActive(true);

        einsteinGame.analyticsEventManager.SendEvent(EinsteinAnalyticsEventType.CLOUD_PANEL_LOGGED_IN);
    }

    /// <summary>
    /// CloseAllPanels is not called here. Update only reaches this when no panel is visible or the
    /// loading panel is already up, so nothing else needs closing.
    /// </summary>
    void ShowPanelLoadingProgress() {
        linkPanelsContainer.SetActive(true);
        linkPanelCloudLoadingProgress.SetActive(true);
    }

    public void HandleClickLoginCodeConfirm() {
        string code = linkCloudSaveCodeInput.text;
        // The code is stored in prefs before the second step request, so the request reads it from
        // there.
        einsteinGame.prefsManager.SetCloudLoginCode(code);

        einsteinGame.cloudSaveManager.DoLoginSecondStepCode(HandleResponseLoginSecondStep);
    }

    /// <summary>
    /// Drops back to guest and clears the code but keeps the email, so the next cloud click reopens
    /// the email panel prefilled.
    /// </summary>
    public void HandleClickLoginCodeReset() {
        CloseAllPanels();
        einsteinGame.prefsManager.SetCloudAccountIsGuest(true);
        einsteinGame.prefsManager.SetCloudLoginCode(string.Empty);
    }

    /// <summary>
    /// Callback for the second login step. Errors are handled as in the first step. On success the
    /// account token is read from the reply's JSON contents and stored.
    /// </summary>
    void HandleResponseLoginSecondStep(bool isWwwError, EinsteinServerRawResponseHeader responseHeader) {
        if (isWwwError == true) {
            ShowPanelLoginError("No Internet");
            return;
        }

        if (responseHeader.status.Equals("OK") == false) {
            einsteinGame.ReportError("CLOUD_ERROR_LOGIN_SECOND_STEP", null);

            Debug.Log("HandleResponseLoginSecondStep error: " + responseHeader.reason);

            if (responseHeader.reason.Equals("BAD_LOGIN") == true) {
                einsteinGame.prefsManager.SetCloudAccountIsGuest(true);
                einsteinGame.prefsManager.SetCloudLoginEmail(string.Empty);
                einsteinGame.prefsManager.SetCloudLoginCode(string.Empty);
                einsteinGame.prefsManager.SetCloudAccountToken(string.Empty);
            }

            ShowPanelLoginError(responseHeader.reason);
            return;
        }

        string jsonSerialized = responseHeader.contentsJSON;
        EinsteinServerRawResponseInnerLoginSecondStep contentsVerified = EinsteinServerRawResponseInnerLoginSecondStep.BuildFromRawBytes(jsonSerialized);
        string accountToken = contentsVerified.accountToken;

        if (Debug.isDebugBuild == true) {
            Debug.Log("Verified account token received");
        }

        // The token is stored and the guest flag cleared before the pending download flag is set.
        // Update then shows the loading panel only for a non-guest account, and this also stops
        // the cloud button pulse.
        einsteinGame.prefsManager.SetCloudAccountToken(accountToken);
        einsteinGame.prefsManager.SetCloudAccountIsGuest(false);
        einsteinGame.cloudSaveManager.isPendingDownloadBoardsText = true;
        einsteinGame.cloudSaveManager.ResetUploadTimersDueToLogin();

        ShowPanelLoggedIn();
    }

    /// <summary>
    /// Logout clears every cloud pref and makes the account a guest; an empty email then makes the
    /// next cloud click open the email panel.
    /// </summary>
    public void HandleClickCloudLogout() {
        CloseAllPanels();

        // cleanup all prefs related to cloud
        einsteinGame.prefsManager.SetCloudAccountToken(string.Empty);
        einsteinGame.prefsManager.SetCloudLoginCode(string.Empty);
        einsteinGame.prefsManager.SetCloudLoginEmail(string.Empty);
        einsteinGame.prefsManager.SetCloudAccountIsGuest(true);
    }

    void Update()
    {
        // The back key is checked before the loading panel logic, so within one frame Escape acts
        // on the panels as they were before any loading panel change.
        UpdateCheckBackKey();
        UpdateShowLoadingPanelIfNeeded();
    }

    /// <summary>
    /// Keeps the loading panel in step with the pending boards download. It shows the panel while a
    /// logged-in download is pending, closes it once the download is no longer pending, and leaves
    /// any other open panel alone.
    /// </summary>
    void UpdateShowLoadingPanelIfNeeded() {
        if (HasPanelVisible() == true && linkPanelCloudLoadingProgress.activeSelf == false) {
            // Another panel is currently visible, dont override it

            return;
        }

        if (einsteinGame.cloudSaveManager.isPendingDownloadBoardsText == true
            && einsteinGame.prefsManager.IsCloudAccountGuest() == false) {

            ShowPanelLoadingProgress();
            return;
        }
        
        // The loading panel is only closed here once nothing is pending, or once the account has
        // turned back into a guest.
        if (linkPanelCloudLoadingProgress.activeSelf == true) {
            CloseAllPanels();
        }
    }

    /// <summary>
    /// Escape closes open panels, but not the loading panel, so the player cannot dismiss it while
    /// a download is pending. With no panel open, Escape quits the application.
    /// </summary>
    void UpdateCheckBackKey() {
        if (Input.GetKeyDown(KeyCode.Escape) == false) {
            return;
        }

        if (HasPanelVisible() == true) {
            if (linkPanelCloudLoadingProgress.activeSelf == false) {
                CloseAllPanels();
            }
        } else {
            Application.Quit();
        }
    }

    bool HasPanelVisible() {
        // Every cloud and purchase panel sits inside this container, so the container being active
        // counts as a panel being visible.
        return linkPanelsContainer.activeInHierarchy;
    }

    /// <summary>
    /// Counts taps on the logo; the seventh tap opens the purchase panel and resets the count to
    /// zero.
    /// </summary>
    int numLogoClicks = 0;

    public void HandleClickLogoBuyRemoveAds() {
        numLogoClicks++;

        if (numLogoClicks < 7) {
            return;
        }

        numLogoClicks = 0;

        // Opened without CloseAllPanels, so any panel that is already open stays active alongside
        // it.
        linkPanelsContainer.SetActive(true);
        linkPanelManagePurchases.SetActive(true);
    }

    public void HandleClickCloseManagePurchasesPanel() {
        CloseAllPanels();
    }

    public void HandleClickPurchaseRemoveAds() {
        // Buying is skipped once the remove-ads purchase is already owned.
        if (einsteinGame.purchaseManager.IsAdsRemovedPurchased()) {
            return; // NO OP
        }

        einsteinGame.purchaseManager.BuyRemoveAds();
    }

    public void HandleClickDeletePurchase() {
        einsteinGame.purchaseManager.ConsumeDeleteRemoveAds();
    }
}
