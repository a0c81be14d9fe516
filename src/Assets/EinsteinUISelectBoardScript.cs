/*
 * Runs the board selection screen for the selected difficulty. Start fills the container with as
 * many board elements as fit. A pending-refresh flag then makes Update fill those elements from
 * board headers and saved progress, centered on a middle board number stored per difficulty in
 * prefs. The page buttons move that number by one page. Update also flies a medal toward a board
 * when the game manager holds a pending board number, then may show a rate prompt or an
 * interstitial. Clicking a board creates its match and loads the match scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using System.Collections;

// UI board selection script.
public class EinsteinUISelectBoardScript : MonoBehaviour
{
    // Inspector data.
    public Image linkBigStarForMatchEnd;
    public GameObject linkContainerForBoards;
    public GameObject linkPrefabForBoardElement;
    public Text linkDifficultyTitle;
    public GameObject linkButtonPrevPage;
    public GameObject linkButtonNextPage;
    public Sprite[] linkMedalSprites;
    public GameObject linkPanelRateTheGame;
    
    // Internal data.
    private bool isPendingRefreshBoardsContents;
    /// <summary>
    /// How many board elements fit in the container; set once in PopulateWithEmptyBoards and used
    /// as the page size.
    /// </summary>
    private int numVisibleBoards;
    private EinsteinGameManager einsteinGame;

    void Start ()
    {
        einsteinGame = EinsteinGameManager.INSTANCE;
        einsteinGame.InitializeOnScreenStart();
        // Must run before the first refresh, which reads numVisibleBoards and the children it
        // creates.
        PopulateWithEmptyBoards();
        isPendingRefreshBoardsContents = true;
        linkPanelRateTheGame.SetActive(false);
        linkDifficultyTitle.text = einsteinGame.translationManager.GetDifficultyName(einsteinGame.selectedDifficulty);
        einsteinGame.adsManager.RefreshSoundState();

        // Send related screen analytics.
        einsteinGame.analyticsEventManager.SendEvent(EinsteinAnalyticsEventType.SCREEN_SELECT_BOARD);
        // A per-difficulty screen event is sent in addition to the generic one.
        switch (einsteinGame.selectedDifficulty)
        {
            case EinsteinDifficultyType.EASY:
                einsteinGame.analyticsEventManager.SendEvent(EinsteinAnalyticsEventType.SCREEN_SELECT_BOARD_EASY);
                break;

            case EinsteinDifficultyType.MEDIUM:
                einsteinGame.analyticsEventManager.SendEvent(EinsteinAnalyticsEventType.SCREEN_SELECT_BOARD_MEDIUM);
                break;

            case EinsteinDifficultyType.HARD:
                einsteinGame.analyticsEventManager.SendEvent(EinsteinAnalyticsEventType.SCREEN_SELECT_BOARD_HARD);
                break;

            case EinsteinDifficultyType.EXTREME:
                einsteinGame.analyticsEventManager.SendEvent(EinsteinAnalyticsEventType.SCREEN_SELECT_BOARD_EXTREME);
                break;

            case EinsteinDifficultyType.INSANE:
                einsteinGame.analyticsEventManager.SendEvent(EinsteinAnalyticsEventType.SCREEN_SELECT_BOARD_INSANE);
                break;
        }

        DebugForceCompleteAllBoards();
        einsteinGame.translationManager.RunTranslationOnCurrentScreen();
        einsteinGame.adsManager.bannerVisibleByScreenFlow = false;
    }

    void DebugForceCompleteAllBoards()
    {
        if (!EinsteinDebugOptions.IsDebugForceFinishAllBoardsExceptFirst5()) { return; }

        EinsteinDifficultyType currDiff = einsteinGame.selectedDifficulty;
        int maxBoard = einsteinGame.GetMaxBoardNumberOfMode(currDiff);

        // Only when the debug option is on, boards 6 through max are forced finished, leaving
        // boards 1 to 5. Each CreateMatch yields the currentMatch filled in below.
        for (int board = 6; board <= maxBoard; board++)
        {
            // Force match finished with random time.
            einsteinGame.saveLoadManager.CreateMatch(board, currDiff);
            // Int Random.Range excludes the upper bound, so times fall in 55 to 776 seconds.
            einsteinGame.currentMatch.currentTimeSeconds = UnityEngine.Random.Range(55, 777);
            einsteinGame.currentMatch.finished = true;
            einsteinGame.saveLoadManager.SaveFinishedCurrentMatch();
        }
    }

    void Update ()
    {
        RefreshBoardsContentsIfNeeded();
        UpdateStartMatchEndAnimIfNeeded();
        UpdateCheckBackKey();
    }

    void UpdateStartMatchEndAnimIfNeeded()
    {
        // Check if pending to activate currentMatchEndStar.
        if (einsteinGame.isPendingAnimateStarToBoardNum < 0) { return; }

        // Get corresponding board element.
        EinsteinUIBoardElementScript refBoardElem = GetBoardElemByBoardNum(einsteinGame.isPendingAnimateStarToBoardNum);

        // Cache num medals.
        int numMedals = Mathf.Clamp(einsteinGame.isPendingAnimateStarNumMedals,1,3);
        // Both pending values are reset before the null check, so a board not on the current page
        // consumes the request with no animation.
        einsteinGame.isPendingAnimateStarToBoardNum = -1;
        einsteinGame.isPendingAnimateStarNumMedals = -1;
        if (refBoardElem == null) { return; }

        // Execute animation.
        StartCoroutine(StartAnimationMatchEndStar(refBoardElem, numMedals));
    }

    /// <summary>
    /// Linear search of the first numVisibleBoards children, skipping hidden ones; returns null if
    /// the board is not shown.
    /// </summary>
    EinsteinUIBoardElementScript GetBoardElemByBoardNum(int refBoardNum)
    {
        for (int beIndex = 0; beIndex < numVisibleBoards; beIndex++)
        {
            EinsteinUIBoardElementScript currBoardElem = linkContainerForBoards.transform.GetChild(beIndex).GetComponent<EinsteinUIBoardElementScript>();
            if (!currBoardElem.gameObject.activeInHierarchy) { continue; }
            if (currBoardElem.boardNumber == refBoardNum) { return currBoardElem; }
        }

        return null; // Not found.
    }
    
    private void UpdateCheckBackKey()
    {
        // Escape also covers the Android back button in Unity.
        if (!Input.GetKeyDown(KeyCode.Escape)) { return; }

        HandleClickedReturnToMainMenu();
    }

    private void RefreshBoardsContentsIfNeeded()
    {
        if (!isPendingRefreshBoardsContents) { return; }
        // Cleared first, so the refresh runs once per request.
        isPendingRefreshBoardsContents = false;
        RefreshNextPrevPageButtons();

        // Init vars.
        EinsteinDifficultyType mode = einsteinGame.selectedDifficulty;
        int middleElement = einsteinGame.prefsManager.GetMiddleElementBoardNumber(mode);
        int maxBoard = einsteinGame.GetMaxBoardNumberOfMode(mode);
        // Builds a window of numVisibleBoards boards centered on the stored middle number, clamped
        // at 1 and max. Example: middle 10, 8 visible, max 12 gives first 7 and last 12, so the
        // last two elements are hidden.
        int firstBoardToView = 1 + middleElement - (numVisibleBoards/2);
        if (firstBoardToView < 1) { firstBoardToView = 1; }
        int lastBoardToView = Math.Min(firstBoardToView + numVisibleBoards - 1, maxBoard);

        for (int vbIndex = 0; vbIndex < numVisibleBoards; vbIndex++)
        {
            EinsteinUIBoardElementScript currBoardElem = linkContainerForBoards.transform.GetChild(vbIndex).GetComponent<EinsteinUIBoardElementScript>();
            int currBoardNumToShow = firstBoardToView + vbIndex;
            if (currBoardNumToShow <= lastBoardToView)
            {
                // Show this board element.
                currBoardElem.gameObject.SetActive(true);

                // Read header from database.
                EinsteinRawBoardStaticHeader staticHeader = einsteinGame.saveLoadManager.ReadBoardHeaderLineWithKey(mode, currBoardNumToShow);
                // A board without a header hides its element.
                if (staticHeader == null) { currBoardElem.gameObject.SetActive(false); continue; }

                // Read info from database.
                EinsteinRawBoardDynamicSave rawSaveData = einsteinGame.databaseManager.LoadMatchSaveRawData(currBoardNumToShow, mode);
                // With no saved data, the element shows zero time and trophies and counts as not
                // started.
                int saveBestTimeSecs = 0;
                int saveStartedOrFinished = 0;
                int saveExtraTrophies = 0;
                if (rawSaveData != null)
                {
                    saveBestTimeSecs = rawSaveData.saveBestTime;
                    saveExtraTrophies = rawSaveData.saveExtraTrophies;
                    // Any positive current time marks the board as started or finished.
                    saveStartedOrFinished = rawSaveData.saveCurrentTime;
                }

                // Update this board element :)
                currBoardElem.SetBoardContents(currBoardNumToShow, saveBestTimeSecs, saveExtraTrophies, saveStartedOrFinished > 0, staticHeader.numVarsLines, staticHeader.numElementsCols);
            }
            else
            {
                // Hide since not visible.
                currBoardElem.gameObject.SetActive(false);
                continue;
            }
        }
    }

    void RefreshNextPrevPageButtons()
    {
        int middleElement = einsteinGame.prefsManager.GetMiddleElementBoardNumber(einsteinGame.selectedDifficulty);
        int maxBoard = einsteinGame.GetMaxBoardNumberOfMode(einsteinGame.selectedDifficulty);
        // Uses the same limits as the page click handlers: previous while middle exceeds half a
        // page, next while middle is below max minus half a page.
        linkButtonPrevPage.SetActive(middleElement > numVisibleBoards/2);
        linkButtonNextPage.SetActive(middleElement < (maxBoard - numVisibleBoards/2));
    }

    /// <summary>
    /// Adds prefab instances one at a time, forcing layout after each. The first instance whose
    /// bottom corner reaches the container's bottom edge is detached and destroyed. It is detached
    /// because Destroy is deferred and childCount is read right after. At most 30 instances are
    /// tried.
    /// </summary>
    void PopulateWithEmptyBoards()
    {
        int numInstances = 0;
        const int MAX_TEST_INSTANCES = 30;

        Vector3[] refParentCorners = new Vector3[4];
        Vector3[] refCurrentCorners = new Vector3[4];
        linkContainerForBoards.GetComponent<RectTransform>().GetWorldCorners(refParentCorners);

        while (numInstances < MAX_TEST_INSTANCES)
        {
            numInstances = numInstances + 1;

            // Create instance and configure it.
            GameObject newInstance = Instantiate(linkPrefabForBoardElement, Vector3.zero, Quaternion.identity);
            newInstance.name = "BoardElem_" + numInstances;
            newInstance.transform.SetParent(linkContainerForBoards.transform, false);

            // Force refresh layout so we can read new corners coords.
            LayoutRebuilder.ForceRebuildLayoutImmediate(linkContainerForBoards.GetComponent<RectTransform>());

            // Check if it left the parent bounds.
            newInstance.GetComponent<RectTransform>().GetWorldCorners(refCurrentCorners);
            if (refCurrentCorners[0].y <= refParentCorners[0].y) { newInstance.transform.SetParent(null); Destroy(newInstance); break; }
        }

        // Store num visible instances.
        numVisibleBoards = linkContainerForBoards.transform.childCount;
    }

    public void HandleClickedBoard(int clickedBoardNum)
    {
        einsteinGame.soundManager.PlayButtonSound();

        // With the debug option on, the board is forced finished, and the scene reload reruns
        // Start, refreshing the grid.
        if (EinsteinDebugOptions.IsDebugForceClickToFinishBoard())
        {
            // Force match finished with random time, to avoid accidental :)
            einsteinGame.saveLoadManager.CreateMatch(clickedBoardNum, einsteinGame.selectedDifficulty);
            einsteinGame.currentMatch.currentTimeSeconds = UnityEngine.Random.Range(55, 777);
            einsteinGame.currentMatch.finished = true;
            einsteinGame.saveLoadManager.SaveFinishedCurrentMatch();
            SceneManager.LoadScene("SceneSelectBoard");
            return; // EARLY RETURN !!
        }

        // Load buildable board and GOTO match screen.
        EinsteinDifficultyType diff = einsteinGame.selectedDifficulty;
        einsteinGame.saveLoadManager.CreateMatch(clickedBoardNum, diff);
        SceneManager.LoadScene("SceneMatch");
    }

    public void HandleClickedNextPage()
    {
        // Avoid incorrect cases.
        int middleElement = einsteinGame.prefsManager.GetMiddleElementBoardNumber(einsteinGame.selectedDifficulty);
        // Raises middle to at least half a page. Example: middle 1 with 8 visible becomes 4, then
        // jumps to min(12, max).
        if (middleElement < numVisibleBoards/2) { middleElement = numVisibleBoards/2; }
        int maxBoard = einsteinGame.GetMaxBoardNumberOfMode(einsteinGame.selectedDifficulty);
        if (middleElement >= (maxBoard - numVisibleBoards/2)) { return; }

        einsteinGame.soundManager.PlayButtonSound();
        // Moves a full page forward, capped at the last board.
        int newMiddleElem = Math.Min(middleElement + numVisibleBoards, maxBoard);
        einsteinGame.prefsManager.SetMiddleElementBoardNumber(newMiddleElem, einsteinGame.selectedDifficulty);
        isPendingRefreshBoardsContents = true;
    }

    public void HandleClickedPrevPage()
    {
        // Avoid incorrect cases.
        int middleElement = einsteinGame.prefsManager.GetMiddleElementBoardNumber(einsteinGame.selectedDifficulty);
        // Does nothing when the first page is already shown.
        if (middleElement <= numVisibleBoards/2) { return; }

        einsteinGame.soundManager.PlayButtonSound();
        // Moves a full page back, floored at 1. Example: middle 12 with 8 visible becomes 4.
        int newMiddleElem = Math.Max(middleElement - numVisibleBoards, 1);
        einsteinGame.prefsManager.SetMiddleElementBoardNumber(newMiddleElem, einsteinGame.selectedDifficulty);
        isPendingRefreshBoardsContents = true;
    }

    public void HandleClickedReturnToMainMenu()
    {
        einsteinGame.soundManager.PlayButtonSound();
        SceneManager.LoadScene("SceneMainMenu");
    }

    private IEnumerator StartAnimationMatchEndStar(EinsteinUIBoardElementScript refBoardElem, int numMedals)
    {
        // Prepare initial state.
        linkBigStarForMatchEnd.sprite = linkMedalSprites[numMedals - 1];
        linkBigStarForMatchEnd.gameObject.SetActive(true);
        linkBigStarForMatchEnd.transform.localScale = new Vector3(1f,1f,1f);
        // The target medal stays transparent until the flying star arrives.
        refBoardElem.linkOneMedal.GetComponent<Image>().color = new Color(1f,1f,1f,0f);

        // Positions are read after the 0.05 s wait, so they reflect any layout done meanwhile.
        yield return new WaitForSeconds(0.05f);
        float startTime = Time.realtimeSinceStartup;
        Vector3 startPos = linkBigStarForMatchEnd.transform.position;
        Vector3 targetPos = refBoardElem.linkOneMedal.GetComponent<RectTransform>().position;
        // Shrinks the star to the medal's height. Example: a medal 40 high and a star 200 high
        // give 0.2.
        float targetScaleScalar = refBoardElem.linkOneMedal.GetComponent<RectTransform>().rect.height / linkBigStarForMatchEnd.GetComponent<RectTransform>().rect.height;
        Vector3 startScale = new Vector3(1f, 1f, 1f);
        Vector3 targetScale = new Vector3(targetScaleScalar, targetScaleScalar, 1f);
        const float ANIM_TIME_SECS = 1.6f;

        // Update animation.
        while (Time.realtimeSinceStartup - startTime <= ANIM_TIME_SECS)
        {
            // Linear progress; the last frame may stop just short of 1, and the completion step
            // below hides the star regardless.
            float progressFactor = ((Time.realtimeSinceStartup - startTime) / ANIM_TIME_SECS);
            Vector3 currentPos = Vector3.Lerp(startPos, targetPos, progressFactor);
            Vector3 currentScale = Vector3.Lerp(startScale, targetScale, progressFactor);
            linkBigStarForMatchEnd.transform.position = currentPos;
            linkBigStarForMatchEnd.transform.localScale = currentScale;
            yield return null;
        }

        // Complete.
        refBoardElem.linkOneMedal.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        linkBigStarForMatchEnd.gameObject.SetActive(false);
        linkBigStarForMatchEnd.transform.localScale = new Vector3(1f, 1f, 1f);
        // The prompt or ad is chosen 0.1 s after the animation ends; the call is made by method
        // name.
        Invoke("ShowInterstitalOrRateTheGameIfApplicable", 0.1f);
    }

    public void HandleClickedRateGameAccept()
    {
        einsteinGame.soundManager.PlayButtonSound();
        linkPanelRateTheGame.SetActive(false);
        einsteinGame.ExecuteRateTheGame();
        einsteinGame.analyticsEventManager.SendEvent(EinsteinAnalyticsEventType.SELBOARD_ACCEPT_RATE);
    }

    public void HandleClickedRateGameReject()
    {
        einsteinGame.soundManager.PlayButtonSound();
        linkPanelRateTheGame.SetActive(false);
        einsteinGame.analyticsEventManager.SendEvent(EinsteinAnalyticsEventType.SELBOARD_REJECT_RATE);
    }

    private void ShowInterstitalOrRateTheGameIfApplicable()
    {
        // Skips if the rate panel is already open, so it never stacks.
        if (linkPanelRateTheGame.activeInHierarchy) { return; }
        
        if (einsteinGame.IsPendingRateTheGame())
        {
            // Show the rate the game if applicable.
            einsteinGame.prefsManager.SetAskedRateTheGameNow();
            linkPanelRateTheGame.SetActive(true);
            einsteinGame.analyticsEventManager.SendEvent(EinsteinAnalyticsEventType.SELBOARD_SHOW_RATE);
        }
        else
        {
            // Execute preview interstitial if applicable.
            einsteinGame.adsManager.OnPointThatCanShowInterstitial();
        }
    }

}
