/*
 * Drives the in-match screen of a grid logic puzzle. On Start it builds one world square for each
 * (line, column) of the current match and one header per column, puts the selector on the middle
 * square, and schedules the first save. Each frame, Update runs a fixed sequence of polling steps
 * that consume pending flags. Some flags live here (hint panel, keypad and undo button); others
 * live on the match or game manager (visible-hint rebuild, square refresh, match-end check, toast
 * message). Input handlers therefore only set flags, and redrawing happens once per frame, while
 * timed checks throttle banner layout, ad buttons, the clock text and periodic saving. Element
 * icons are loaded lazily from Resources per variable type and unloaded on pause or disable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

/// <summary>
/// Expects EinsteinUIMatchTouchHandler and EinsteinUIMatchCameraZoom components on the same
/// GameObject, because UpdateBannerPositionAndVisibility fetches both with GetComponent each time
/// it runs past its throttle.
/// </summary>
public class EinsteinUIMatchScript : MonoBehaviour
{
    /// <summary>
    /// Cached from EinsteinGameManager.INSTANCE in Awake. Every method reads the current match
    /// through it, so Awake must have run before anything else here is called.
    /// </summary>
    private EinsteinGameManager einsteinGame;

    public GameObject linkPrefabForWorldSquare;
    public GameObject linkPrefabForColHeaderText;

    public Sprite[] linkSpriteNumbers;
    /// <summary>
    /// Indexed by medal count minus one. GetNumberOfMedalsOnVictoryForCurrentMatch clamps the count
    /// to 1..3, so this array needs at least three sprites.
    /// </summary>
    public Sprite[] linkMedalSprites;

    public GameObject linkContainerForToast;
    public Text linkToastMessageText;

    public EinsteinUIMatchPanelsScript linkUIPanelScript;
    public EinsteinUIMatchGridSelectorSquare linkUIMatchGridSelector;

    public Sprite linkSpriteConnectorPositive;
    public Sprite linkSpriteConnectorNegative;

    public GameObject linkBannerHideButton;
    public GameObject linkBannerBorderIncreaseButton;
    public GameObject linkButtonShowVideoPanel;


    /// <summary>
    /// Looked up by name in Awake, so the scene must contain an object called "WorldBkgGreen" that
    /// has a SpriteRenderer. LateUpdate rescales it every frame.
    /// </summary>
    private SpriteRenderer linkMatchBkgGreenSpriteRenderer;
    private static readonly float CAMERA_SMOOTH_SPEED = 20f;

    public Sprite linkMatchGridSpriteTopLeft;
    public Sprite linkMatchGridSpriteBottomLeft;
    public Sprite linkMatchGridSpriteBottomRight;
    public Sprite linkMatchGridSpriteTopRight;
    public Image linkBigStarForMatchEnd;

    public GameObject linkWorldGridContainer;

    public GameObject linkCanvas;
    public GameObject linkTopPanel;
    public GameObject linkTopCheckErrorSubpanel;
    public GameObject linkBottomBannerArea;


    public GameObject linkKeypadContainer;
    public static readonly Color COLOR_ELEM_ENABLED = Color.white;
    /// <summary>
    /// Greyed, nearly transparent tint (alpha 0.1) for keypad elements that the possibility table
    /// marks as impossible for the selected square.
    /// </summary>
    public static readonly Color COLOR_ELEM_DISABLED = new Color(0.75f, 0.75f, 0.75f, 0.1f);

    public Text linkTopBarClock;
    public Text linkTopUndoStepsText;
    public GameObject linkTopUndoButtonOn;
    public GameObject linkTopUndoButtonOff;

    public Text linkHintNumberTitleText;
    public Text linkHintBodyText;

    public GameObject linkHintDeletedCheckboxOn;
    public GameObject linkHintDeletedCheckboxOff;
    public Image linkHintLeftIcon;
    public Image linkHintRightIcon;
    public Image linkHintConnectorIcon;

    public GameObject linkHintFilterContainerForIcons;

    /// <summary>
    /// Base anchored Y of the bottom banner area. The current banner height, in canvas units, is
    /// added on top of it.
    /// </summary>
    public const float BOTTOM_BOARD_BAR_HEIGHT_IN_UNITS = 150f;
    /// <summary>
    /// Fraction of the canvas height added as a gap above an open banner. For example, a canvas
    /// 1920 units high gets 28.8 extra units.
    /// </summary>
    private const float BANNER_PADDING_FACTOR = 0.015f;
    /// <summary>
    /// Seconds between automatic saves. The same delay also sets the first save after Start.
    /// </summary>
    private const float SAVE_MATCH_DELAY_SECONDS = 30f;
    private const float HIDE_BANNER_REEVALUATION_INTERVAL = 1.27f;
    /// <summary>
    /// Minimum realtime gap between clock text checks. The elapsed time itself still accumulates
    /// every frame.
    /// </summary>
    private const float CLOCK_UPDATED_TIME_INTERVAL = 0.217f;

    private readonly float DEFAULT_INITIAL_ORTO_SIZE = 5f;
    /// <summary>
    /// Indexed [line, col] and sized numLinesVars by numColsElements in InitializeWorldGrid. It is
    /// null until Start runs, which GetGridSquare and UpdateRefreshAllSquaresIfNeeded check for.
    /// </summary>
    private EinsteinWorldSquare[,] worldGridSquare;

    /// <summary>
    /// Pending save happens in a time when because we do not want to spam 
    /// saves during rapid clicking. This way, we will compact several sequential
    /// clicks into just one save.
    /// Pending save is also useful when player moves to background (saving).
    /// </summary>
    private float isPendingSaveMatchAtTime;


    /// <summary>
    /// Starts true so the first Update fills the hint panel. The hint handlers set it again
    /// whenever the shown hint or its state changes.
    /// </summary>
    private bool isPendingRefreshHintPanel = true;

    /// <summary>
    /// Written only by MoveGridSelectorTo after its range checks, so the keypad handlers can index
    /// worldGridSquare and isPossible with these values directly.
    /// </summary>
    private int currentSelectedLine;
    private int currentSelectedCol;

    /// <summary>
    /// One flag covers both the keypad icons and the undo counter and buttons, because
    /// UpdateRefreshKeypadIfNeeded redraws both together.
    /// </summary>
    private bool isPendingRefreshKeypadAndUndoButton = true;

    //The priority display is keeping up with a clock.
    //In that case, there is no need for checking 50 times each second
    private float lastClockUpdatedTime;

    /// <summary>
    /// Starts at -999 so the first clock pass always builds the text, since a non-negative elapsed
    /// time never truncates to -999.
    /// </summary>
    private int lastTimeStringBuiltSeconds = -999;

    /// <summary>
    /// Read from preferences in Start. When false, GetColorDueToHintHighlight always returns white.
    /// </summary>
    public bool isHighlightEnabled = false;


    /// <summary>
    /// Generation counter for toasts. Each ShowToast increments it, so an older hide coroutine can
    /// tell it has been superseded.
    /// </summary>
    private int toastStartCount = 0;


    /// <summary>
    /// Value and timestamp of the last GetBottomBarHeightFactor computation, reused for 1.5
    /// seconds.
    /// </summary>
    private float lastCachedBottomBarHeightFactorValue;
    private float lastCachedBottomBarHeightFactorTime;

    /// <summary>
    /// Value and timestamp of the last GetTopBarHeightFactor computation, reused for 1.5 seconds.
    /// </summary>
    private float lastCachedTopBarHeightFactorValue;
    private float lastCachedTopBarHeightFactorTime;

    private float lastCheckUpdateBannerTime;

    /// <summary>
    /// Starts at -999 so the first check runs at once. HandleClickedReduceBannerBorderOrHide resets
    /// it to force a re-check on the next frame.
    /// </summary>
    private float lastUpdatedHideBannerButtonTime = -999f;

    /// <summary>
    /// Limits the wrong-answer analytics event to one per screen instance, however many times a
    /// full but wrong board is checked.
    /// </summary>
    private bool hasSentWrongAnswerEvent;
    /// <summary>
    /// Highest elapsed hour already reported. It starts at 0, so the first event fires when the
    /// clock passes one hour.
    /// </summary>
    private int lastAnalyticsSendNumHours;

    /// <summary>
    /// Wrapper so that each slot of loadedSpriteArrays can hold a null array until its sprites are
    /// first needed.
    /// </summary>
    private struct ArrayOfSprites
    {
        public Sprite[] elems;
    }

    private readonly Color COLOR_HIGHLIGHT_POSITIVE = new Color(0.65f, 0.80f, 0.65f, 1.0f);
    private readonly Color COLOR_HIGHLIGHT_NEGATIVE = new Color(1.0f, 0.70f, 0.70f, 1.0f);

    /// <summary>
    /// One slot per variable type, indexed by (int)EinsteinVariableType, so the enum's integer
    /// values must stay below 17.
    /// </summary>
    private readonly ArrayOfSprites[] loadedSpriteArrays = new ArrayOfSprites[17];

    /// <summary>
    /// Set at the end of Start. OnApplicationPause rebuilds visuals on resume only after this,
    /// since the grid does not exist before it.
    /// </summary>
    private bool isScreenInitialized;

    void Awake()
    {
        einsteinGame = EinsteinGameManager.INSTANCE;
        linkMatchBkgGreenSpriteRenderer = GameObject.Find("WorldBkgGreen").GetComponent<SpriteRenderer>();
    }

    // Start is called before the first frame update
    void Start()
    {
        // Both calls run before InitializeWorldGrid because the grid dimensions and positions are
        // read from currentMatch.
        einsteinGame.InitializeOnScreenStart();
        einsteinGame.InitializeWithFirstBoardIfNull();

        InitializeWorldGrid();

        MoveGridSelectorTo(einsteinGame.currentMatch.numLinesVars / 2, einsteinGame.currentMatch.numColsElements / 2);

        isPendingRefreshHintPanel = true;
        isPendingRefreshKeypadAndUndoButton = true;

        isHighlightEnabled = einsteinGame.prefsManager.IsShowingSquareHighlights();

        linkContainerForToast.SetActive(false);
        linkTopCheckErrorSubpanel.SetActive(false);

        // -1 clears any star animation request. StartBigStarAnimation fills these in before it
        // loads the board selection scene.
        einsteinGame.isPendingAnimateStarToBoardNum = -1;
        einsteinGame.isPendingAnimateStarNumMedals = -1;

        // The first automatic save happens 30 seconds after the screen starts.
        // UpdateSaveMatchIfPending then keeps rescheduling it.
        isPendingSaveMatchAtTime = Time.realtimeSinceStartup + SAVE_MATCH_DELAY_SECONDS;

        einsteinGame.adsManager.RefreshSoundState();
        einsteinGame.analyticsEventManager.SendEventWithParam(EinsteinAnalyticsEventType.SCREEN_MATCH, "BOARD_NUM", einsteinGame.currentMatch.boardNumber);

        einsteinGame.translationManager.RunTranslationOnCurrentScreen();

        isScreenInitialized = true;
        einsteinGame.adsManager.bannerVisibleByScreenFlow = true;

        // An exception from the preload is reported through ReportError, so Start still completes
        // after the screen has been marked initialized.
        try
        {
            einsteinGame.adsManager.PreloadRewardedVideoIfPossible();
        }
        catch (System.Exception e)
        {
            einsteinGame.ReportError("REWARDED_VIDEO_PRELOAD_ERROR", e);
        }
    }

    /// <summary>
    /// Public hook that asks for a redraw of the hint panel, keypad and undo button on the next
    /// Update.
    /// </summary>
    public void SetPendingRefreshGameUIElements()
    {
        isPendingRefreshHintPanel = true;
        isPendingRefreshKeypadAndUndoButton = true;
    }

    public bool IsModalPanelShowing()
    {
        return linkUIPanelScript.IsModalPanelShowing();
    }

    // Update is called once per frame
    void Update()
    {
        // Guards every step below, each of which dereferences currentMatch.
        if (einsteinGame.currentMatch == null)
        {
            //Probably scene changing, ignore
            return;
        }

        UpdateBannerPositionAndVisibility();

        // Runs before the hint panel refresh because a rebuild raises isPendingRefreshHintPanel,
        // so the panel shows the new list in the same frame.
        UpdateRebuildVisibleHintsIfNeeded();
        UpdateRefreshHintPanelIfNeeded();
        UpdateRefreshKeypadIfNeeded();
        UpdateRefreshClock();
        UpdateRefreshAllSquaresIfNeeded();
        UpdateCheckMatchEnd();

        UpdateSaveMatchIfPending();
        UpdateHideBannerButtonIfNeeded();

        UpdateShowToastIfNeeded();
    }

    /// <summary>
    /// Runs at most once per HIDE_BANNER_REEVALUATION_INTERVAL of realtime. Between checks the
    /// buttons keep their last state.
    /// </summary>
    private void UpdateHideBannerButtonIfNeeded()
    {
        if (lastUpdatedHideBannerButtonTime + HIDE_BANNER_REEVALUATION_INTERVAL > Time.realtimeSinceStartup)
        {
            return;
        }
        lastUpdatedHideBannerButtonTime = Time.realtimeSinceStartup;

        var shouldShowHideBannerButton = einsteinGame.adsManager.ShouldShowHideBannerButton();
        linkBannerHideButton.SetActive(shouldShowHideBannerButton);
        // The border-increase button is shown and hidden together with the hide button.
        linkBannerBorderIncreaseButton.SetActive(shouldShowHideBannerButton);

        linkButtonShowVideoPanel.SetActive(einsteinGame.adsManager.ShouldShowWatchVideoButton());
    }

    /// <summary>
    /// Runs at most once every 0.671 seconds of realtime. It converts the ads manager's banner
    /// height factor into canvas units and lifts the bottom area above the banner. Example: factor
    /// 0.08 on a 1920-unit canvas gives 153.6, plus 28.8 padding, so the area sits at 150 + 182.4 =
    /// 332.4.
    /// </summary>
    private void UpdateBannerPositionAndVisibility()
    {
        if (lastCheckUpdateBannerTime + 0.671f > Time.realtimeSinceStartup)
        {
            return;
        }
        lastCheckUpdateBannerTime = Time.realtimeSinceStartup;

        var currentBannerHeightFactor = einsteinGame.adsManager.GetCurrentBannerHeightFactor();

        var bannerHeightUnits = currentBannerHeightFactor * linkCanvas.GetComponent<RectTransform>().rect.height;

        //Add padding always, except when banner is completely closed.
        if (bannerHeightUnits >= 1)
        {
            bannerHeightUnits += (BANNER_PADDING_FACTOR * linkCanvas.GetComponent<RectTransform>().rect.height);
        }

        Vector3 currentLocalPos = linkBottomBannerArea.GetComponent<RectTransform>().anchoredPosition;
        linkBottomBannerArea.GetComponent<RectTransform>().anchoredPosition = new Vector3(
            currentLocalPos.x,
            EinsteinUIMatchScript.BOTTOM_BOARD_BAR_HEIGHT_IN_UNITS + bannerHeightUnits,
            currentLocalPos.z
        );

        if (!GetComponent<EinsteinUIMatchTouchHandler>().IsTouchHappeningRightNow())
        {
            //Do not rescale when moving camera or touching, EXCEPT banner status could
            //be changing without player's action
            GetComponent<EinsteinUIMatchCameraZoom>().RecalculateMaxMinZoom();
        }
    }

    /// <summary>
    /// Saves once the scheduled realtime is reached, then schedules the next save 30 seconds later,
    /// so saves repeat even without changes. Setting the field to 0 forces a save on the next
    /// frame.
    /// </summary>
    private void UpdateSaveMatchIfPending()
    {
        if (isPendingSaveMatchAtTime > Time.realtimeSinceStartup)
        {
            return;
        }
        einsteinGame.saveLoadManager.SaveOngoingCurrentMatch();
        isPendingSaveMatchAtTime = Time.realtimeSinceStartup + SAVE_MATCH_DELAY_SECONDS;
    }

    private void UpdateCheckMatchEnd()
    {
        if (!einsteinGame.currentMatch.isPendingCheckMatchEnd)
        {
            return;
        }

        // The flag is cleared before checking, so each request is evaluated exactly once.
        einsteinGame.currentMatch.isPendingCheckMatchEnd = false;

        if (!einsteinGame.currentMatch.hasMatchEnded())
        {
            linkTopCheckErrorSubpanel.SetActive(false);

            //Check why the match did not end
            var checkSolutionData = einsteinGame.currentMatch.BuildCheckSolutionData();
            // The error panel, sound and hint jump appear only when every square is resolved to
            // one unique value and the match still has not ended, meaning the filled board is
            // wrong.
            if (!checkSolutionData.hasIncompleteSquares && !checkSolutionData.hasNonUniqueSquares)
            {
                einsteinGame.soundManager.PlaySoundWrongAnswer();
                linkTopCheckErrorSubpanel.SetActive(true);
                ShowFirstWrongHintOfCheckSol(checkSolutionData);
                SendAnalyticsEventWrongAnswer();

            }
            return;

        }
        else
        {
            linkTopCheckErrorSubpanel.SetActive(false);
            // Marking the match finished stops the clock and the visible-hint rebuild, because
            // both return early on finished.
            einsteinGame.currentMatch.finished = true;
            einsteinGame.saveLoadManager.SaveFinishedCurrentMatch();

            einsteinGame.prefsManager.IncrementNumberOfMatchesFinished();

            // Best time update. With no best time (0) the current time is used. With best 200 and
            // current 150.7 it becomes 150 after truncation. With current 250 it stays 200.
            var bestTime = einsteinGame.currentMatch.bestTimeSeconds;
            if (bestTime <= 0 || einsteinGame.currentMatch.currentTimeSeconds < bestTime)
            {
                bestTime = (int)einsteinGame.currentMatch.currentTimeSeconds;
            }
            einsteinGame.cloudSaveManager.DoSendSingleFinishedBoard(einsteinGame.selectedDifficulty, einsteinGame.currentMatch.boardNumber, bestTime);

            StartCoroutine(StartBigStarAnimation());
        }

    }

    /// <summary>
    /// Clears every hint filter and shows deleted hints before rebuilding, so the wrong hint is not
    /// hidden from the visible list. The stored hint number is treated as one-based: a first wrong
    /// hint of 4 sets currentVisibleHintIndex to 3.
    /// </summary>
    public void ShowFirstWrongHintOfCheckSol(EinsteinCheckSolutionData checkSolData)
    {
        if (checkSolData == null || checkSolData.wrongHintsByHint == null || checkSolData.wrongHintsByHint.Count <= 0)
        {
            return;
        }

        einsteinGame.currentMatch.SetAllHintFilterElementsState(true);
        einsteinGame.currentMatch.currentHintConnectionFilter = EinsteinHintConnectionFilterType.ALL_CONNECTIONS;
        einsteinGame.currentMatch.isShowingDeletedHints = true;
        einsteinGame.currentMatch.RebuildVisibleHintsList();

        var firstWrongHint = checkSolData.wrongHintsByHint[0];
        einsteinGame.currentMatch.currentVisibleHintIndex = firstWrongHint - 1;
        isPendingRefreshHintPanel = true;
    }

    private void SendAnalyticsEventWrongAnswer()
    {
        if (hasSentWrongAnswerEvent)
        {
            return;
        }
        hasSentWrongAnswerEvent = true;

        // EASY maps to the MATCH_COMPLETED_WRONG_ALL event. Difficulty values not listed here send
        // nothing.
        switch (einsteinGame.currentMatch.boardDiffType)
        {
            case EinsteinDifficultyType.EASY:
                einsteinGame.analyticsEventManager.SendEvent(EinsteinAnalyticsEventType.MATCH_COMPLETED_WRONG_ALL);
                break;
            case EinsteinDifficultyType.MEDIUM:
                einsteinGame.analyticsEventManager.SendEvent(EinsteinAnalyticsEventType.MATCH_COMPLETED_WRONG_MEDIUM);
                break;
            case EinsteinDifficultyType.HARD:
                einsteinGame.analyticsEventManager.SendEvent(EinsteinAnalyticsEventType.MATCH_COMPLETED_WRONG_HARD);
                break;
            case EinsteinDifficultyType.EXTREME:
                einsteinGame.analyticsEventManager.SendEvent(EinsteinAnalyticsEventType.MATCH_COMPLETED_WRONG_EXTREME);
                break;
            case EinsteinDifficultyType.INSANE:
                einsteinGame.analyticsEventManager.SendEvent(EinsteinAnalyticsEventType.MATCH_COMPLETED_WRONG_INSANE);
                break;
        }
    }

    /// <summary>
    /// Victory sequence: the medal sprite starts fully transparent. After 0.1 seconds the game
    /// manager is told which board and how many medals to animate. Alpha then rises linearly over
    /// 2.5 seconds of realtime (1 second elapsed gives alpha 0.4) before the board selection scene
    /// loads.
    /// </summary>
    System.Collections.IEnumerator StartBigStarAnimation()
    {
        linkBigStarForMatchEnd.sprite = GetCorrectMedalSpriteForAnimation();
        linkBigStarForMatchEnd.gameObject.SetActive(true);
        linkBigStarForMatchEnd.color = new Color(1f, 1f, 1f, 0f);

        einsteinGame.soundManager.PlaySoundVictory();

        yield return new WaitForSeconds(0.1f);
        einsteinGame.isPendingAnimateStarToBoardNum = einsteinGame.currentMatch.boardNumber;
        einsteinGame.isPendingAnimateStarNumMedals = GetNumberOfMedalsOnVictoryForCurrentMatch();

        var startTime = Time.realtimeSinceStartup;
        float fadeInDurationSecs = 2.5f;
        while (Time.realtimeSinceStartup < startTime + fadeInDurationSecs)
        {
            var timeElapsed = Time.realtimeSinceStartup - startTime;
            linkBigStarForMatchEnd.color = new Color(1f, 1f, 1f, timeElapsed / fadeInDurationSecs);
            yield return null;
        }
        SceneManager.LoadScene("SceneSelectBoard");
    }

    private Sprite GetCorrectMedalSpriteForAnimation()
    {
        // A medal count of 1 to 3 maps to sprite index 0 to 2.
        int medalIndex = GetNumberOfMedalsOnVictoryForCurrentMatch() - 1;
        return linkMedalSprites[medalIndex];
    }

    /// <summary>
    /// Adds one to this match's extra trophies when it is below the difficulty's saved maximum,
    /// then adds one and clamps to 1..3. Examples: max 1 and current 0 give 2 medals. Max -1 and
    /// current -1 give 0, clamped to 1. Max 2 and current 2 give 3.
    /// </summary>
    private int GetNumberOfMedalsOnVictoryForCurrentMatch()
    {
        //On victory, there is always the firstMedal.
        //If finishing this game broke the highscore, show the second medal as well.

        var highestTrophyIndex = einsteinGame.saveLoadManager.GetMaxExtraTrophiesForDifficulty(einsteinGame.currentMatch.boardDiffType);
        var currentMatchTrophies = einsteinGame.currentMatch.extraTrophies;

        if (currentMatchTrophies < highestTrophyIndex)
        {
            //The current match got the second trophy.
            currentMatchTrophies++;
        }

        var numberOfMedals = 1 + currentMatchTrophies; // + 1 because currentMatchTrophies starts in -1 to currentMatchTrophies = 0 => 1 medal
        numberOfMedals = Mathf.Clamp(numberOfMedals, 1, 3);
        return numberOfMedals;
    }

    /// <summary>
    /// Turns the match-wide refresh flag into per-square flags, so each world square redraws itself
    /// on its own.
    /// </summary>
    private void UpdateRefreshAllSquaresIfNeeded()
    {
        if (worldGridSquare == null)
        {
            return;
        }
        if (!einsteinGame.currentMatch.isPendingRefreshAllSquares)
        {
            return;
        }
        einsteinGame.currentMatch.isPendingRefreshAllSquares = false;
        for (int checkLine = 0; checkLine < einsteinGame.currentMatch.numLinesVars; checkLine++)
        {
            for (int checkCol = 0; checkCol < einsteinGame.currentMatch.numColsElements; checkCol++)
            {
                worldGridSquare[checkLine, checkCol].SetPendingRefreshSquare();
            }
        }
    }

    private void UpdateShowToastIfNeeded()
    {
        if (einsteinGame.pendingShowToastMessage == null)
        {
            return;
        }

        // The message is cleared after showing, so each message set on the game manager is shown
        // once.
        ShowToast(einsteinGame.pendingShowToastMessage);
        einsteinGame.pendingShowToastMessage = null;
    }

    // --------------- ===== VISIBLE HINTS ===== ----------------------

    private void UpdateRebuildVisibleHintsIfNeeded()
    {
        if (einsteinGame.currentMatch == null || einsteinGame.currentMatch.finished)
        {
            return;
        }

        if (!einsteinGame.currentMatch.isPendingRebuildVisibleHints)
        {
            return;
        }

        if (IsModalPanelShowing())
        {
            return;
        }

        einsteinGame.currentMatch.RebuildVisibleHintsList();
        isPendingRefreshHintPanel = true;
    }


    // --------------- ===== CLOCK ===== ----------------------

    private void UpdateRefreshClock()
    {
        if (einsteinGame.currentMatch == null || einsteinGame.currentMatch.finished)
        {
            return;
        }

        if (IsModalPanelShowing())
        {
            return;
        }

        // Elapsed time uses scaled deltaTime, while the throttle below uses realtime.
        einsteinGame.currentMatch.currentTimeSeconds += Time.deltaTime;

        if (lastClockUpdatedTime + CLOCK_UPDATED_TIME_INTERVAL > Time.realtimeSinceStartup)
        {
            return;
        }

        lastClockUpdatedTime = Time.realtimeSinceStartup;

        if (lastTimeStringBuiltSeconds == (int)einsteinGame.currentMatch.currentTimeSeconds)
        {
            return;
        }

        lastTimeStringBuiltSeconds = (int)einsteinGame.currentMatch.currentTimeSeconds;

        linkTopBarClock.text = EinsteinUtil.FormatMinutesSecondsString(lastTimeStringBuiltSeconds);

        SendAnalyticsEventClockHourIfNeeded();

    }

    private void SendAnalyticsEventClockHourIfNeeded()
    {
        // Hours are truncated: 7250 seconds gives 2. Only a new maximum fires an event, so a
        // loaded match already past five hours sends only the hour-5 event, not the earlier ones.
        var numHoursNow = (int)(einsteinGame.currentMatch.currentTimeSeconds / 3600.0f);

        if (numHoursNow <= lastAnalyticsSendNumHours)
        {
            return;
        }
        lastAnalyticsSendNumHours = numHoursNow;

        switch (lastAnalyticsSendNumHours)
        {
            case 0: break;
            case 1: einsteinGame.analyticsEventManager.SendEvent(EinsteinAnalyticsEventType.MATCH_REACHED_HOUR_1); break;
            case 2: einsteinGame.analyticsEventManager.SendEvent(EinsteinAnalyticsEventType.MATCH_REACHED_HOUR_2); break;
            case 3: einsteinGame.analyticsEventManager.SendEvent(EinsteinAnalyticsEventType.MATCH_REACHED_HOUR_3); break;
            case 4: einsteinGame.analyticsEventManager.SendEvent(EinsteinAnalyticsEventType.MATCH_REACHED_HOUR_4); break;
            case 5: einsteinGame.analyticsEventManager.SendEvent(EinsteinAnalyticsEventType.MATCH_REACHED_HOUR_5); break;
            case 6: einsteinGame.analyticsEventManager.SendEvent(EinsteinAnalyticsEventType.MATCH_REACHED_HOUR_6); break;
            case 7: einsteinGame.analyticsEventManager.SendEvent(EinsteinAnalyticsEventType.MATCH_REACHED_HOUR_7); break;
            case 8: einsteinGame.analyticsEventManager.SendEvent(EinsteinAnalyticsEventType.MATCH_REACHED_HOUR_8); break;
            case 9: einsteinGame.analyticsEventManager.SendEvent(EinsteinAnalyticsEventType.MATCH_REACHED_HOUR_9); break;
            case 10: einsteinGame.analyticsEventManager.SendEvent(EinsteinAnalyticsEventType.MATCH_REACHED_HOUR_10); break;
            case 11: einsteinGame.analyticsEventManager.SendEvent(EinsteinAnalyticsEventType.MATCH_REACHED_HOUR_11); break;
            case 12: einsteinGame.analyticsEventManager.SendEvent(EinsteinAnalyticsEventType.MATCH_REACHED_HOUR_12); break;
            default: einsteinGame.analyticsEventManager.SendEvent(EinsteinAnalyticsEventType.MATCH_REACHED_HOUR_MORE_THAN_12); break;
        }
    }

    // --------------- ==== FLOATING BOARD SQUARE COLORING ===== ----------------------

    public Color GetColorDueToHintHighlight(int squareLine, int squareCol)
    {
        if (!isHighlightEnabled)
        {
            return Color.white;
        }

        bool isSquareHighlighted = einsteinGame.currentMatch.IsSquareHighlighted(squareLine, squareCol);
        if (!isSquareHighlighted)
        {
            return Color.white;
        }

        bool isPositiveHint = einsteinGame.currentMatch.GetCurrentHint().isPositive;
        if (isPositiveHint)
        {
            return COLOR_HIGHLIGHT_POSITIVE;
        }
        else
        {
            return COLOR_HIGHLIGHT_NEGATIVE;
        }
    }


    // --------------- ==== KEYPAD -- UI ===== ----------------------

    private void UpdateRefreshKeypadIfNeeded()
    {
        if (!isPendingRefreshKeypadAndUndoButton)
        {
            return;
        }
        isPendingRefreshKeypadAndUndoButton = false;

        var selectedVariableType = GetSelectedVarType();
        for (int i = 0; i < 9; i++)
        {
            var elemImage = linkKeypadContainer.transform.GetChild(i).Find("ImageElem").GetComponent<Image>();

            var selectedVariableLine = einsteinGame.currentMatch.GetLineOfVariable(selectedVariableType);
            // Converts match element index i into the sprite index used for that variable's line
            // before the icon is looked up.
            var elemImageSpriteIdForVariableLine = einsteinGame.currentMatch.ShiftElementFromMatchToSprite(selectedVariableLine, i);

            elemImage.sprite = null;
            elemImage.sprite = GetElementIcon(selectedVariableType, elemImageSpriteIdForVariableLine);

            elemImage.enabled = i < einsteinGame.currentMatch.numColsElements;

            if (elemImage.enabled)
            {
                elemImage.color = GetColorBasedOnIsPossible(currentSelectedLine, currentSelectedCol, i);
            }
        }

        // The counter shows active step groups and is blanked when no undo steps remain. The On
        // and Off undo buttons are always opposites.
        linkTopUndoStepsText.text = "" + einsteinGame.currentMatch.GetCountOfActiveStepGroups();
        if (einsteinGame.currentMatch.undoSteps.Count <= 0)
        {
            linkTopUndoStepsText.text = "";
        }
        linkTopUndoButtonOn.SetActive(einsteinGame.currentMatch.undoSteps.Count >= 1);
        linkTopUndoButtonOff.SetActive(einsteinGame.currentMatch.undoSteps.Count <= 0);
    }

    public EinsteinVariableType GetSelectedVarType()
    {
        return einsteinGame.currentMatch.GetVariableOfLine(currentSelectedLine);
    }

    private Color GetColorBasedOnIsPossible(int refSquareLine, int refSquareCol, int elemIndex)
    {
        // The possibility table is indexed [line, column, element].
        bool isPossible = einsteinGame.currentMatch.isPossible[refSquareLine, refSquareCol, elemIndex];
        return isPossible ? COLOR_ELEM_ENABLED : COLOR_ELEM_DISABLED;
    }

    // --------------- ==== HINTS -- UI ===== ----------------------

    private void UpdateRefreshHintPanelIfNeeded()
    {
        const bool IS_DELETED = true;

        if (!isPendingRefreshHintPanel)
        {
            return;
        }
        isPendingRefreshHintPanel = false;

        var hint = einsteinGame.currentMatch.GetCurrentHint();

        linkHintBodyText.text = hint.hintText;
        linkHintNumberTitleText.text = einsteinGame.translationManager.GetHintTitle(hint.hintNumber);


        // A shelved hint shows the checked box. The two checkbox objects are always set to
        // opposite states.
        var isHintDeleted = (hint.isShelved == IS_DELETED);
        linkHintDeletedCheckboxOn.SetActive(isHintDeleted);
        linkHintDeletedCheckboxOff.SetActive(!hint.isShelved);

        linkHintConnectorIcon.sprite = GetConnectorIcon(hint.isPositive);
        linkHintLeftIcon.sprite = null;
        linkHintLeftIcon.sprite = GetElementIcon(hint.fromVariable, hint.fromSpriteElementIndex);

        linkHintRightIcon.sprite = null;
        linkHintRightIcon.sprite = GetElementIcon(hint.toVariable, hint.toSpriteElementIndex);

    }

    private Sprite GetConnectorIcon(bool isPositive)
    {
        if (isPositive)
        {
            return linkSpriteConnectorPositive;
        }
        else
        {
            return linkSpriteConnectorNegative;
        }
    }



    /// <summary>
    /// Unity runs LateUpdate after every Update, so the background is sized from this frame's final
    /// camera zoom.
    /// </summary>
    private void LateUpdate()
    {
        UpdateBkgGreenFollowCamera();
    }

    /// <summary>
    /// Old children are destroyed first, so calling this again replaces the grid instead of
    /// stacking a second one. Column headers are built after the squares.
    /// </summary>
    private void InitializeWorldGrid()
    {
        DestroyChildrenOfObject(linkWorldGridContainer);
        worldGridSquare = new EinsteinWorldSquare[einsteinGame.currentMatch.numLinesVars, einsteinGame.currentMatch.numColsElements];

        for (int line = 0; line < einsteinGame.currentMatch.numLinesVars; line++)
        {
            for (int col = 0; col < einsteinGame.currentMatch.numColsElements; col++)
            {
                worldGridSquare[line, col] = CreateSquareForLineCol(line, col);
            }
        }

        for (int col = 0; col < einsteinGame.currentMatch.numColsElements; col++)
        {
            CreateColumnHeaderNumber(col);

        }
    }

    /// <summary>
    /// Returns null for any out-of-range position or before the grid exists, instead of throwing.
    /// </summary>
    public EinsteinWorldSquare GetGridSquare(int refLine, int refCol)
    {
        if (worldGridSquare == null)
        {
            return null;
        }
        if (refLine < 0 || refLine >= einsteinGame.currentMatch.numLinesVars)
        {
            return null;
        }
        if (refCol < 0 || refCol >= einsteinGame.currentMatch.numColsElements)
        {
            return null;
        }
        return worldGridSquare[refLine, refCol];
    }

    /// <summary>
    /// Cached for 1.5 seconds. Unity's GetWorldCorners fills bottom-left, top-left, top-right,
    /// bottom-right, so this is the distance from the top panel's bottom edge up to the canvas top,
    /// divided by the canvas top's world y. Example: top at 10 and panel bottom at 8.5 give 0.15.
    /// </summary>
    public float GetTopBarHeightFactor()
    {
        float THRESHOLD_SECS_FOR_REUSE_LAST_CACHED = 1.5f;
        if (lastCachedTopBarHeightFactorTime + THRESHOLD_SECS_FOR_REUSE_LAST_CACHED > Time.realtimeSinceStartup)
        {
            return lastCachedTopBarHeightFactorValue;
        }

        Vector3[] topPanelCorners = new Vector3[4]; //0=LEFTTOP, 1=RIGHTTOP, 2=RIGHTBOTTOM, 3=LEFTBOTTOM, 
        Vector3[] fullCanvasCorners = new Vector3[4];
        linkCanvas.GetComponent<RectTransform>().GetWorldCorners(fullCanvasCorners);
        linkTopPanel.GetComponent<RectTransform>().GetWorldCorners(topPanelCorners);

        lastCachedTopBarHeightFactorValue = (fullCanvasCorners[1].y - topPanelCorners[0].y) / fullCanvasCorners[1].y;
        lastCachedTopBarHeightFactorTime = Time.realtimeSinceStartup;
        return lastCachedTopBarHeightFactorValue;
    }

    /// <summary>
    /// Cached for 1.5 seconds. Takes the bottom area's top edge minus the canvas bottom edge,
    /// divided by the canvas top's world y, using the same corner order as GetTopBarHeightFactor.
    /// </summary>
    public float GetBottomBarHeightFactor()
    {
        float THRESHOLD_SECS_FOR_REUSE_LAST_CACHED = 1.5f;
        if (lastCachedBottomBarHeightFactorTime + THRESHOLD_SECS_FOR_REUSE_LAST_CACHED > Time.realtimeSinceStartup)
        {
            return lastCachedBottomBarHeightFactorValue;
        }

        Vector3[] bottomPanelCorners = new Vector3[4]; //0=LEFTTOP, 1=RIGHTTOP, 2=RIGHTBOTTOM, 3=LEFTBOTTOM, 
        Vector3[] fullCanvasCorners = new Vector3[4];
        linkBottomBannerArea.GetComponent<RectTransform>().GetWorldCorners(bottomPanelCorners);
        linkCanvas.GetComponent<RectTransform>().GetWorldCorners(fullCanvasCorners);

        lastCachedBottomBarHeightFactorValue = (bottomPanelCorners[1].y - fullCanvasCorners[0].y) / fullCanvasCorners[1].y;
        lastCachedBottomBarHeightFactorTime = Time.realtimeSinceStartup;
        return lastCachedBottomBarHeightFactorValue;
    }

    private void CreateColumnHeaderNumber(int col)
    {
        var centerX = einsteinGame.currentMatch.ConvertGridColToWorldX(col);
        // Headers use row index -1, shifted a further 0.22 units down in world y, and are scaled
        // to 0.3.
        var centerY = einsteinGame.currentMatch.ConvertGridLineToWorldY(-1) - 0.22f;

        GameObject createdObj = GameObject.Instantiate(linkPrefabForColHeaderText, Vector3.zero, Quaternion.identity);
        createdObj.name = "ColHeader_" + col;
        createdObj.transform.SetParent(linkWorldGridContainer.transform, false);
        createdObj.transform.localPosition = new Vector3(centerX, centerY, 0f);
        createdObj.transform.localScale = new Vector3(0.3f, 0.3f, 1f);

        createdObj.GetComponent<EinsteinWorldColumnHeader>().InitializeHeader(col);
    }

    /// <summary>
    /// Parents the square with worldPositionStays false before setting localPosition, so the grid
    /// coordinates are relative to the container. The line's variable type is passed in so the
    /// square knows which icons to show.
    /// </summary>
    private EinsteinWorldSquare CreateSquareForLineCol(int squareLine, int squareCol)
    {
        var centerX = einsteinGame.currentMatch.ConvertGridColToWorldX(squareCol);
        var centerY = einsteinGame.currentMatch.ConvertGridLineToWorldY(squareLine);

        EinsteinVariableType varInThisLine = einsteinGame.currentMatch.GetVariableOfLine(squareLine);

        GameObject createdObj = GameObject.Instantiate(linkPrefabForWorldSquare, Vector3.zero, Quaternion.identity);
        createdObj.name = "WorldSquare_Line" + squareLine + "_Col" + squareCol;
        createdObj.transform.SetParent(linkWorldGridContainer.transform, false);
        createdObj.transform.localPosition = new Vector3(centerX, centerY, 0f);

        var squareScript = createdObj.GetComponent<EinsteinWorldSquare>();
        squareScript.InitializeSquare(squareLine, squareCol, varInThisLine);
        return squareScript;
    }

    public void DestroyChildrenOfObject(GameObject refParent)
    {
        //Copying objectsToKill and then deleting is necessary because while iterating on children, we can not delete it, index would get lost
        var childrenToKill = new List<GameObject>();
        foreach (Transform child in refParent.transform)
        {
            child.gameObject.SetActive(false);
            childrenToKill.Add(child.gameObject);
        }

        //To be 100% safe that it won't receive editor / unity events while being destroyed
        refParent.transform.DetachChildren();

        // After DetachChildren the container already has no children, so squares created right
        // after this call are its only children even while the old ones await their delayed
        // destroy.
        childrenToKill.ForEach(child => Destroy(child, 0.01f));

        childrenToKill.Clear();
    }

    /// <summary>
    /// Stretches the background to 1.1 times the camera's visible area. Example: orthographic size
    /// 5 gives a height of 10 units; a 1080x1920 screen gives a width of 5.625; a 2x2 sprite gets
    /// scale (3.09, 5.5).
    /// </summary>
    private void UpdateBkgGreenFollowCamera()
    {
        //Forcing scale = 1 to the parent, is is not a requirement but just makes everything simpler/easier
        transform.localScale = new Vector3(1, 1, 1);

        var spriteSize_X = linkMatchBkgGreenSpriteRenderer.sprite.bounds.size.x;
        var spriteSize_Y = linkMatchBkgGreenSpriteRenderer.sprite.bounds.size.y;

        var cameraOrthoHeightUnits = Camera.main.orthographicSize * 2;
        var cameraOrthoWidthUnits = cameraOrthoHeightUnits / Screen.height * Screen.width;

        linkMatchBkgGreenSpriteRenderer.transform.localScale = new Vector3(
            1.1f * cameraOrthoWidthUnits / spriteSize_X,
            1.1f * cameraOrthoHeightUnits / spriteSize_Y,
            1
            );
    }

    /// <summary>
    /// Out-of-range targets are ignored silently. An accepted move stores the selection, moves the
    /// visual selector, queues a keypad redraw and plays the selection sound, including the calls
    /// from Start and from resume.
    /// </summary>
    public void MoveGridSelectorTo(int refLine, int refCol)
    {
        if (refLine < 0 || refCol < 0)
        {
            return;
        }
        if (refLine >= einsteinGame.currentMatch.numLinesVars || refCol >= einsteinGame.currentMatch.numColsElements)
        {
            return;
        }

        refLine = Mathf.Clamp(refLine, 0, (einsteinGame.currentMatch.numLinesVars - 1));
        refCol = Mathf.Clamp(refCol, 0, (einsteinGame.currentMatch.numColsElements - 1));

        currentSelectedLine = refLine;
        currentSelectedCol = refCol;

        linkUIMatchGridSelector.MoveSelectorTo(refLine, refCol);

        isPendingRefreshKeypadAndUndoButton = true;
        einsteinGame.soundManager.PlaySoundSelectedSquare();
    }

    /// <summary>
    /// A long press records one undo step per column of a line under one group, so the whole line
    /// of the undone step is refreshed before the selector jumps to it.
    /// </summary>
    public void HandleClickedTopUndo()
    {
        einsteinGame.soundManager.PlayButtonSound();
        var undo = einsteinGame.currentMatch.ExecuteUndoIfPossible();
        if (undo != null)
        {
            for (int checkCol = 0; checkCol < einsteinGame.currentMatch.numColsElements; checkCol++)
            {
                worldGridSquare[undo.refLine, checkCol].SetPendingRefreshSquare();
            }
            MoveGridSelectorTo(undo.refLine, undo.refCol);
        }
        isPendingRefreshKeypadAndUndoButton = true;
    }

    public void HandleClickedBottomHintPanelPrevious()
    {
        einsteinGame.soundManager.PlaySoundChangeHint();

        einsteinGame.currentMatch.MoveCurrentHintToNextOrPrev(false);
        isPendingRefreshHintPanel = true;
    }

    public void HandleClickedBottomHintPanelNext()
    {
        einsteinGame.soundManager.PlaySoundChangeHint();
        einsteinGame.currentMatch.MoveCurrentHintToNextOrPrev(true);
        isPendingRefreshHintPanel = true;
    }

    public void HandleClickedBottomDeleteCheckbox()
    {
        // The return value tells whether the hint is now deleted, which picks the sound. The panel
        // redraw shows the new checkbox state.
        var deletedNow = einsteinGame.currentMatch.ToggleDeleteCurrentShownHint();
        if (deletedNow)
        {
            einsteinGame.soundManager.PlaySoundDeletedHint();
        }
        else
        {
            einsteinGame.soundManager.PlayButtonSound();
        }
        isPendingRefreshHintPanel = true;
    }

    /// <summary>
    /// Every keypad press queues a keypad and undo redraw, since both the possibility table and the
    /// undo count may change.
    /// </summary>
    public void HandleClickedKeypad(int keypadElemIndex, bool isLongPress)
    {
        einsteinGame.soundManager.PlaySoundToggleElement();

        if (isLongPress)
        {
            HandleClickedKeypadLongPress(keypadElemIndex);
        }
        else
        {
            HandleClickedKeypadShortClick(keypadElemIndex);
        }

        isPendingRefreshKeypadAndUndoButton = true;
    }

    private void HandleClickedKeypadShortClick(int keypadElemIndex)
    {
        // The step is recorded before the toggle so an undo restores the previous state. -1 marks
        // a standalone step outside any group.
        einsteinGame.currentMatch.AddUndoStep(currentSelectedLine, currentSelectedCol, -1); //-1=NoStepGroup

        einsteinGame.currentMatch.ToggleElementIsPossible(currentSelectedLine, currentSelectedCol, keypadElemIndex);
        worldGridSquare[currentSelectedLine, currentSelectedCol].SetPendingRefreshSquare();
    }

    /// <summary>
    /// AddUndoStep returns the group id. The first call starts a group with -1, and later calls
    /// join it. Example with 5 columns, element 2 long-pressed on column 1: square 1 ends with only
    /// element 2 possible, and every other square in the line loses element 2.
    /// </summary>
    private void HandleClickedKeypadLongPress(int keypadElemIndex)
    {
        int currentStepGroup = -1;
        //First, store undo steps for the line, then disable all elements of the selected square
        for (int checkCol = 0; checkCol < einsteinGame.currentMatch.numColsElements; checkCol++)
        {
            currentStepGroup = einsteinGame.currentMatch.AddUndoStep(currentSelectedLine, checkCol, currentStepGroup);
        }
        for (int checkCol = 0; checkCol < einsteinGame.currentMatch.numColsElements; checkCol++)
        {
            // Here checkCol serves as the element index, using the same count as the columns, to
            // clear every element of the selected square.
            einsteinGame.currentMatch.SetElementIsPossible(currentSelectedLine, currentSelectedCol, checkCol, false);
        }

        //Remove the element from every square of the line, then allow it only in the selected square
        for (int checkCol = 0; checkCol < einsteinGame.currentMatch.numColsElements; checkCol++)
        {
            einsteinGame.currentMatch.SetElementIsPossible(currentSelectedLine, checkCol, keypadElemIndex, false);
            worldGridSquare[currentSelectedLine, checkCol].SetPendingRefreshSquare();
        }
        einsteinGame.currentMatch.SetElementIsPossible(currentSelectedLine, currentSelectedCol, keypadElemIndex, true);
    }

    public void RestartBoard()
    {
        einsteinGame.currentMatch.ResetMatchStateToInitial();
        isPendingRefreshHintPanel = true;
        isPendingRefreshKeypadAndUndoButton = true;
    }

    /// <summary>
    /// Saves immediately instead of waiting for the timed save, since leaving the scene ends this
    /// script's Update loop.
    /// </summary>
    public void ExitCurrentMatch()
    {
        einsteinGame.saveLoadManager.SaveOngoingCurrentMatch();
        SceneManager.LoadScene("SceneSelectBoard");
    }

    public void ShowToast(string toastMessage)
    {
        linkToastMessageText.text = toastMessage;
        linkContainerForToast.SetActive(true);
        toastStartCount++;

        StartCoroutine(StartShowToastAnimation());
    }

    /// <summary>
    /// Each coroutine remembers the generation it started with. If toast A shows at t=0 and B at
    /// t=2, A's coroutine at t=3 sees a newer count and leaves the toast visible, and B's hides it
    /// at t=5.
    /// </summary>
    System.Collections.IEnumerator StartShowToastAnimation()
    {
        var localStartCount = toastStartCount;

        yield return new WaitForSeconds(3.0f);

        if (localStartCount == toastStartCount)
        {
            //Not outdated execution, toast may be deactivated
            linkContainerForToast.SetActive(false);
        }
    }

    public void HandleClickedShowWatchVideoPanel()
    {
        einsteinGame.soundManager.PlayButtonSound();
        // A time of 0 makes UpdateSaveMatchIfPending save on the next frame.
        isPendingSaveMatchAtTime = 0; //Force save now

        linkUIPanelScript.ShowPanelWatchVideo();

        einsteinGame.adsManager.PreloadRewardedVideoIfPossible();
    }

    public void HandleClickedStartRewardedVideoNow()
    {
        einsteinGame.soundManager.PlayButtonSound();
        einsteinGame.analyticsEventManager.SendEvent(EinsteinAnalyticsEventType.ACCEPTED_WATCH_REWARDED_VIDEO_FOR_BANNER);
        // Panels are closed before the video starts. A failed start shows the translated
        // not-loaded toast instead.
        linkUIPanelScript.HandleClickedCloseAllPanels(false);

        var success = einsteinGame.adsManager.ShowRewardedVideoNow();
        if (!success)
        {
            ShowToast(einsteinGame.translationManager.GetErrorVideoNotLoaded());
        }

        if (EinsteinDebugOptions.IsDebugForceFakeWatchedVideo())
        {
            einsteinGame.prefsManager.SetHasWatchedRewardedVideoNow();
        }
    }

    public void HandleClickedIncreaseBannerBorder()
    {
        einsteinGame.soundManager.PlayButtonSound();

        // Padding grows in steps of 10 and stops once it reaches 100 or more. Starting from 95,
        // one click gives 105.
        if (einsteinGame.adsManager.currentBannerPadding >= 100)
        {
            return;
        }
        einsteinGame.adsManager.currentBannerPadding += 10;
    }

    public void HandleClickedReduceBannerBorderOrHide()
    {
        einsteinGame.soundManager.PlayButtonSound();

        // Each click lowers the padding by 10 while it is at least -20. From 0 this gives -10,
        // -20, -30, and the next click pins -30, hides the banner and forces the button visibility
        // re-check.
        if (einsteinGame.adsManager.currentBannerPadding >= -20)
        {
            einsteinGame.adsManager.currentBannerPadding -= 10;
        }
        else
        {
            einsteinGame.adsManager.currentBannerPadding = -30;
            einsteinGame.adsManager.HandleClickedHideBanner();
            lastUpdatedHideBannerButtonTime = -999;
        }
    }

    public Sprite GetElementIcon(EinsteinVariableType varType, int elemSpriteIndex)
    {
        // Only sprite indexes 0 to 8 are valid, matching the nine keypad buttons. Anything else
        // throws.
        if (elemSpriteIndex < 0 || elemSpriteIndex >= 9)
        {
            throw new System.Exception("GetElementIcon invalid elemSpriteIndex: " + elemSpriteIndex);
        }

        int varIndex = (int)varType;

        LoadSpriteArrayIfNeeded(varIndex);
        return loadedSpriteArrays[varIndex].elems[elemSpriteIndex];
    }

    /// <summary>
    /// Loads on first use. For example, variable index 3 loads every sprite at
    /// "VarIcons/varicons_elemtype_3" into slot 3.
    /// </summary>
    private void LoadSpriteArrayIfNeeded(int varIndex)
    {
        if (loadedSpriteArrays[varIndex].elems != null)
        {
            return;
        }

        loadedSpriteArrays[varIndex].elems = Resources.LoadAll<Sprite>("VarIcons/varicons_elemtype_" + varIndex);
    }

    private void OnDisable()
    {
        UnloadVarSprites();
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus == true)
        {
            UnloadVarSprites();
        }
        else
        {
            if (isScreenInitialized)
            {
                RefreshWorldSquareSprites();
                MoveGridSelectorTo((currentSelectedLine + 1) % einsteinGame.currentMatch.numLinesVars, currentSelectedCol);
                isPendingRefreshHintPanel = true;
                isPendingRefreshKeypadAndUndoButton = true;
            }
        }
    }

    private void RefreshWorldSquareSprites()
    {
        for (int line = 0; line < einsteinGame.currentMatch.numLinesVars; line++)
        {
            for (int col = 0; col < einsteinGame.currentMatch.numColsElements; col++)
            {
                worldGridSquare[line, col].ReloadSpriteElements();
            }
        }
    }

    /// <summary>
    /// Unloads the texture of the first sprite in each loaded array and clears the slot, so the
    /// next GetElementIcon for that variable loads it again.
    /// </summary>
    private void UnloadVarSprites()
    {
        for (int i = 0; i < loadedSpriteArrays.Length; i++)
        {
            if (loadedSpriteArrays[i].elems == null)
            {
                continue;
            }

            Resources.UnloadAsset(loadedSpriteArrays[i].elems[0].texture);
            loadedSpriteArrays[i].elems = null;
        }
    }
}
