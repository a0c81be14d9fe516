/*
 * Runs the modal panels shown over a running match: settings, hint filter, help, restart
 * confirmation, check-solution and the rewarded-video offer. Panels open through ShowPanel, which
 * first closes every panel, clears the hint filter grid and flags the match UI for refresh, then
 * turns on the shared container and the chosen panel. IsModalPanelShowing reads only the
 * container, so the container is the single "a panel is open" state. Update does a one-time sync
 * of the option toggles, recounts visible hints when the game manager flags it, and maps Escape to
 * close-or-open-settings. Once a match has run for 1020 seconds, opening a panel or pausing the
 * app calls the ads manager's interstitial point shortly afterwards.
 */
using UnityEngine;
using UnityEngine.UI;

public class EinsteinUIMatchPanelsScript : MonoBehaviour {
	
	//=========================================================================
	// OBJECTS / VARIABLES / REFERENCES
	//=========================================================================
	
	[Header("Scene References")]
	private EinsteinGameManager einsteinGame;
	/// <summary>
	/// Sibling component fetched in Awake; this script uses it to destroy the filter grid's
	/// children, flag UI refreshes, restart or exit the match and get element icons.
	/// </summary>
	private EinsteinUIMatchScript linkUIMatchScript;

	/// <summary>
	/// Both prefabs are instantiated once per cell of the hint filter grid each time that panel
	/// opens, and are destroyed whenever panels close.
	/// </summary>
	[Header("Prefabs References")]
	public GameObject linkPrefabForHintFilterElement;
	public GameObject linkPrefabForHintFilterHeaderButton;
	
	[Header("Panels References")]
	public GameObject linkContainerForPanels;
	public GameObject linkPanelSettings;
	public GameObject linkPanelHintFilter;
	public GameObject linkPanelHelp;
	public GameObject linkPanelRestartMatch;
	public GameObject linkPanelCheckSolution;
	public GameObject linkPanelWatchVideo;
	
	[Header("Panel Options References")]
	public Text linkPanelCheckSolutionText;
	public GameObject linkPanelOptionsButtonSoundOn;
	public GameObject linkPanelOptionsButtonSoundOff;
	public GameObject linkPanelOptionsSquareHighlightsOn;
	public GameObject linkPanelOptionsSquareHighlightsOff;
	
	[Header("Panel Help References")]
	public Image[] linkPanelHelpElementIcon;
	public Text[] linkPanelHelpElementText;
	public Text linkPanelHelpTitleVariableName;
	
	[Header("Panel Hint References")]
	public Text linkPanelHintsFilterNumberOfHints;
	public GameObject linkPanelHintsFilterContainerForElements;
	public Text linkPanelHintsFilterButtonHintConnectionText;
	public Text linkPanelHintsFilterButtonDeletedHintsText;
	
	[Header("Panel Watch Video References")]
	public GameObject linkPanelWatchVideoButtonWatch;
	public GameObject linkPanelWatchVideoTextNoVideoLoaded;

	//=========================================================================
	// PRIVATE VARS
	//=========================================================================
	private bool isInitialized = false;
	
	/// <summary>
	/// 17 * 60 = 1020 seconds, compared with currentMatch.currentTimeSeconds in ShowPanel and
	/// OnApplicationPause.
	/// </summary>
	private readonly int MIN_TIMER_TO_SHOW_INTERSTITIAL_MID_GAME_SECONDS = 17 * 60;
	
	//=========================================================================
	// UNITY METHODS
	//=========================================================================

	void Awake () {
		// Every handler reaches the game manager through this reference, cached once here.
		einsteinGame = EinsteinGameManager.INSTANCE;
		linkUIMatchScript = GetComponent<EinsteinUIMatchScript>();
	}
	
	void Start () {
		// Hides every panel silently so the match starts with no modal open, then caps panel
		// widths.
		HandleClickedCloseAllPanels(false);
		AdjustMaximumWidthsOfPanels();
	}
	
	void Update () {
		InitializeIfNeeded();
		UpdateRefreshHintPanelTextsIfNeeded();
		UpdateCheckBackKey();
	}

	private void UpdateRefreshHintPanelTextsIfNeeded()
	{
		if(einsteinGame.isPendingRebuildHintFilterPanelPreview == false) return;
		RefreshAllHintFilterPanelTexts(true);
	}
	
	public bool IsModalPanelShowing()
	{
		// activeInHierarchy is also false when a parent of the container is inactive, so an open
		// panel under a hidden parent counts as not showing.
		return linkContainerForPanels.activeInHierarchy;
	}

	private void InitializeIfNeeded()
	{
		if(isInitialized) return;

		// The flag is set first, so the option buttons are synced only on the first Update.
		isInitialized = true;
		RefreshAllOptionsButtons();
	}

	private void UpdateCheckBackKey()
	{
		// With a panel open, Escape closes it with a sound; otherwise it tries settings, which
		// still refuses when there is no match, the match is finished or a panel is open.
		if (Input.GetKeyDown(KeyCode.Escape)) 
		{
			if (IsModalPanelShowing())
			{
				HandleClickedCloseAllPanels(true);
			}
			else
			{
				HandleClickedTopSettings();
			}
		}
	}

	//=========================================================================
	// HANDLE MISC PANELS
	//=========================================================================
	
	public void HandleClickedCloseAllPanels (bool playButtonSound) 
	{
		// Start, restart confirmation and app pause pass false, so those closes are silent.
		if(playButtonSound)einsteinGame.soundManager.PlayButtonSound();
		
		linkPanelHelp.SetActive(false);
		linkPanelHintFilter.SetActive(false);
		linkPanelSettings.SetActive(false);
		
		linkPanelRestartMatch.SetActive(false);
		linkPanelCheckSolution.SetActive(false);
		
		linkPanelWatchVideo.SetActive(false);
		
		linkContainerForPanels.SetActive(false);
		// The filter grid is emptied on every close, so HandleClickedTopFilter always builds it
		// from nothing.
		linkUIMatchScript.DestroyChildrenOfObject(linkPanelHintsFilterContainerForElements);
		
		linkUIMatchScript.SetPendingRefreshGameUIElements();
	}

	/// <summary>
	/// Overload with no argument that always closes with the button sound.
	/// </summary>
	public void HandleClickedCloseAllPanels ()
	{
		HandleClickedCloseAllPanels(true);
	}
	
	public void HandleClickedTopSettings ()
	{
		// No panel stacks on an open one, and settings needs an unfinished match.
		if(IsModalPanelShowing()) return;
		if(einsteinGame.currentMatch == null) return;
		if(einsteinGame.currentMatch.finished) return;
		
		einsteinGame.soundManager.PlayButtonSound();
		
		einsteinGame.saveLoadManager.SaveOngoingCurrentMatch();
		
		ShowPanel(linkPanelSettings);
		einsteinGame.analyticsEventManager.SendEvent(EinsteinAnalyticsEventType.PANEL_MATCH_SETTINGS);
	}

	private void ShowPanel(GameObject refPanel)
	{
		// Closing first leaves only the requested panel active; because this also destroys the
		// filter grid, HandleClickedTopFilter builds its grid after this call.
		HandleClickedCloseAllPanels(true);

		linkContainerForPanels.SetActive(true);
		refPanel.SetActive(true);

		// Example: at 1019 seconds nothing is scheduled; at 1020 or more,
		// ShowInterstitialWithDelay runs 0.5 s later.
		if(einsteinGame.currentMatch.currentTimeSeconds >= MIN_TIMER_TO_SHOW_INTERSTITIAL_MID_GAME_SECONDS)
		{
			// Invoke looks the method up by name, so renaming ShowInterstitialWithDelay breaks
			// this call silently.
			Invoke("ShowInterstitialWithDelay", 0.5f);
		}
	}

	private void ShowInterstitialWithDelay()
	{
		einsteinGame.adsManager.OnPointThatCanShowInterstitial();
	}

	public void HandleClickedOptionsShowPanelRestartMatch()
	{
		einsteinGame.soundManager.PlayButtonSound();
		
		ShowPanel(linkPanelRestartMatch);
		einsteinGame.analyticsEventManager.SendEvent(EinsteinAnalyticsEventType.PANEL_MATCH_RESTART_MATCH);
	}
	
	public void HandleClickedConfirmRestartBoard () 
	{
		einsteinGame.soundManager.PlayButtonSound();
		
		// Restarts first, then closes silently because the sound already played above.
		linkUIMatchScript.RestartBoard ();
		HandleClickedCloseAllPanels (false);
	}
		
	public void HandleClickedOptionsSound () 
	{
		// Reads the stored preference and saves its negation; this toggle plays no button sound.
		bool isEnabled = !einsteinGame.prefsManager.IsSoundEnabled();
		einsteinGame.prefsManager.SetSoundEnabled(isEnabled);
		
		RefreshAllOptionsButtons();
	}
	
	public void HandleClickedOptionsHighlight () 
	{
		einsteinGame.soundManager.PlayButtonSound();
		
		bool isEnabled = !einsteinGame.prefsManager.IsShowingSquareHighlights();
		einsteinGame.prefsManager.SetShowingSquareHighlights(isEnabled);
		// Keeps the match script's own highlight flag in step with the saved preference.
		linkUIMatchScript.isHighlightEnabled = isEnabled;
		
		RefreshAllOptionsButtons();
	}
	
	public void HandleClickedOptionsCheckSolution ()
	{
		if(einsteinGame.currentMatch == null) return;
		if(einsteinGame.currentMatch.finished) return;
		
		einsteinGame.soundManager.PlayButtonSound();
		
		ShowPanel(linkPanelCheckSolution);
		einsteinGame.analyticsEventManager.SendEvent(EinsteinAnalyticsEventType.PANEL_MATCH_CHECK_SOLUTION);
		
		// Built once and used both for the panel text and for showing the first wrong hint on the
		// board.
		EinsteinCheckSolutionData checkSolutionData = einsteinGame.currentMatch.BuildCheckSolutionData();
		linkPanelCheckSolutionText.text = einsteinGame.translationManager.GetCheckSolutionText(einsteinGame.currentMatch.boardDiffType, checkSolutionData);
		
		linkUIMatchScript.ShowFirstWrongHintOfCheckSol(checkSolutionData);
	}
	
	public void HandleClickedOptionsExitMatch ()
	{
		einsteinGame.soundManager.PlayButtonSound();
		
		linkUIMatchScript.ExitCurrentMatch();
	}

	private void RefreshAllOptionsButtons ()
	{
		// Each on/off pair is set from the same preference, so exactly one of the two is active.
		linkPanelOptionsButtonSoundOn.SetActive(einsteinGame.prefsManager.IsSoundEnabled());
		linkPanelOptionsButtonSoundOff.SetActive(!einsteinGame.prefsManager.IsSoundEnabled());
		
		linkPanelOptionsSquareHighlightsOn.SetActive(einsteinGame.prefsManager.IsShowingSquareHighlights());
		linkPanelOptionsSquareHighlightsOff.SetActive(!einsteinGame.prefsManager.IsShowingSquareHighlights());
		
		// Called on every refresh, so a sound toggle also reaches the ads manager.
		einsteinGame.adsManager.RefreshSoundState();
	}

	//=========================================================================
	// HANDLE SPECIFIC PANELS
	//=========================================================================
	
	public void HandleClickedTopHelp ()
	{
		if(IsModalPanelShowing()) return;
		if(einsteinGame.currentMatch == null) return;
		if(einsteinGame.currentMatch.finished) return;
		
		einsteinGame.soundManager.PlayButtonSound();
		
		einsteinGame.saveLoadManager.SaveOngoingCurrentMatch();
		
		ShowPanel(linkPanelHelp);
		einsteinGame.analyticsEventManager.SendEvent(EinsteinAnalyticsEventType.PANEL_MATCH_HELP);
		
		// The selected variable type picks which set of names and icons fills the nine slots.
		EinsteinVariableType varType = linkUIMatchScript.GetSelectedVarType();
		linkPanelHelpTitleVariableName.text = einsteinGame.translationManager.GetVariableTitleName(varType);
		
		for(int index = 0; index < 9; index++)
		{
			linkPanelHelpElementIcon[index].sprite = linkUIMatchScript.GetElementIcon(varType, index);
			linkPanelHelpElementText[index].text = einsteinGame.translationManager.GetElementName(varType, index);
		}
	}
	
	public void HandleClickedTopFilter ()
	{
		if(IsModalPanelShowing()) return;
		if(einsteinGame.currentMatch == null) return;
		if(einsteinGame.currentMatch.finished) return;
		
		einsteinGame.soundManager.PlayButtonSound();
		
		einsteinGame.saveLoadManager.SaveOngoingCurrentMatch();
		
		ShowPanel(linkPanelHintFilter);
		einsteinGame.analyticsEventManager.SendEvent(EinsteinAnalyticsEventType.PANEL_MATCH_HINT_FILTER);
		
		// Non-preview texts use the match's own visible-hint count; the grid is then cleared again
		// before rebuilding.
		RefreshAllHintFilterPanelTexts(false);
		linkUIMatchScript.DestroyChildrenOfObject(linkPanelHintsFilterContainerForElements);
				
		int numCols = einsteinGame.currentMatch.numColsElements;
		int numLines = einsteinGame.currentMatch.numLinesVars;
		
		//+1 to give space for buttons
		linkPanelHintsFilterContainerForElements.GetComponent<GridLayoutGroup>().constraintCount = numCols + 1;
		
		// Cells are created row by row, header first, matching the order in which the grid lays
		// out children.
		for(int l = 0; l < numLines; l++)
		{
			InstantiateHintFilterHeaderButton(l);
			
			for(int c = 0; c < numCols; c++)
			{
				InstantiateHintFilterElement(l, c);
			}
		}

		// Asks the next Update to recount visible hints against the current filters in preview
		// mode.
		einsteinGame.isPendingRebuildHintFilterPanelPreview = true;
	}
	
	private void InstantiateHintFilterHeaderButton (int varLine)
	{
		GameObject newHintFilterButtonObj = Instantiate(linkPrefabForHintFilterHeaderButton, Vector3.zero, Quaternion.identity);
		newHintFilterButtonObj.name = "HintFilterHeader_"+varLine;
		// Passing false keeps the prefab's local transform values, so the grid layout places the
		// new cell.
		newHintFilterButtonObj.transform.SetParent(linkPanelHintsFilterContainerForElements.transform, false);
		
		EinsteinUIMatchHintFilterHeaderSelector newHintFilterHeaderSelector = newHintFilterButtonObj.GetComponent<EinsteinUIMatchHintFilterHeaderSelector>();
		newHintFilterHeaderSelector.InitializeLine(varLine);
	}
	
	private void InstantiateHintFilterElement (int varLine, int elemMatchIndex)
	{
		GameObject newHintFilterElementObj = Instantiate(linkPrefabForHintFilterElement, Vector3.zero, Quaternion.identity);
		newHintFilterElementObj.name = "HintFilterElem_"+varLine+"_"+elemMatchIndex;
		newHintFilterElementObj.transform.SetParent(linkPanelHintsFilterContainerForElements.transform, false);
		
		EinsteinUIMatchHintFilterElem newHintFilterElem = newHintFilterElementObj.GetComponent<EinsteinUIMatchHintFilterElem>();
		newHintFilterElem.InitializeElem(varLine, elemMatchIndex);
	}
	
	public void HandleClickedHintsFilterConnectionFilter ()
	{
		einsteinGame.soundManager.PlayButtonSound();
		
		// Each filter button changes match state and then shows the preview count at once.
		einsteinGame.currentMatch.ToggleHintConnectionFilter();
		RefreshAllHintFilterPanelTexts(true);
	}
	
	public void HandleClickedHintsFilterDeletedHints ()
	{
		einsteinGame.soundManager.PlayButtonSound();
		
		einsteinGame.currentMatch.ToggleHintShowDeletedHints();
		RefreshAllHintFilterPanelTexts(true);
	}
	
	public void HandleClickedHintsFilterShowAllElements ()
	{
		einsteinGame.soundManager.PlayButtonSound();
		
		// true makes every filter element shown; the hide handler below passes false.
		einsteinGame.currentMatch.SetAllHintFilterElementsState(true);
		RefreshAllHintFilterPanelTexts(true);
	}
	
	public void HandleClickedHintsFilterHideAllElements ()
	{
		einsteinGame.soundManager.PlayButtonSound();
		
		einsteinGame.currentMatch.SetAllHintFilterElementsState(false);
		RefreshAllHintFilterPanelTexts(true);
	}

	private void RefreshAllHintFilterPanelTexts(bool isPreview)
	{
		// Cleared first so the Update check does not call this again next frame.
		einsteinGame.isPendingRebuildHintFilterPanelPreview = false;

		bool isShowingDeletedHints = einsteinGame.currentMatch.isShowingDeletedHints;
		EinsteinHintConnectionFilterType currentFilter = einsteinGame.currentMatch.currentHintConnectionFilter;
		int currentVisibleHints = einsteinGame.currentMatch.GetCurrentVisibleHintsCount ();
		int maxHints = einsteinGame.currentMatch.GetTotalNumberOfHints();

		// Preview recounts by testing hints 0 to maxHints - 1; for example, 12 hints of which 7
		// pass sends (7, 12) to the translation text.
		if(isPreview)
		{
		    currentVisibleHints = 0;

		    for(int i = 0; i < maxHints; i++)
		    {
		        if(einsteinGame.currentMatch.ShouldHintBeVisibleOnCurrentFilters(i))
		            currentVisibleHints++;
		    }
		}

		linkPanelHintsFilterNumberOfHints.text = einsteinGame.translationManager.GetHintFilterNumberOfHints(currentVisibleHints, maxHints);
		linkPanelHintsFilterButtonDeletedHintsText.text = einsteinGame.translationManager.GetHintFilterShowDeletedHints(isShowingDeletedHints);
		linkPanelHintsFilterButtonHintConnectionText.text = einsteinGame.translationManager.GetHintFilterConnectionType(currentFilter);
	}

	//=========================================================================
	// HANDLE APP PAUSE
	//=========================================================================
	
	void OnApplicationPause (bool pauseStatus) 
	{
		//window has gained focus
		if(!pauseStatus)
		{
			// Only going into pause goes on; resuming does nothing here.
			return;
		}
		if(einsteinGame.currentMatch == null) return;
		
		// Only the hint filter and help panels close on pause; settings, restart, check-solution
		// and watch-video panels stay open.
		if(linkPanelHintFilter.activeInHierarchy 
		   || linkPanelHelp.activeInHierarchy)
		{
			HandleClickedCloseAllPanels(false);
		}
		
		// Same 1020-second rule as ShowPanel, with a 0.7 s delay.
		if(einsteinGame.currentMatch.currentTimeSeconds >= MIN_TIMER_TO_SHOW_INTERSTITIAL_MID_GAME_SECONDS)
		{
			Invoke("ShowInterstitialWithDelay", 0.7f);
		}
	}

	//=========================================================================
	// MISC
	//=========================================================================

	private void AdjustMaximumWidthsOfPanels()
	{
		RectTransform rectHintFilter = linkPanelHintFilter.GetComponent<RectTransform>();
		RectTransform rectSolution = linkPanelCheckSolution.GetComponent<RectTransform>();
		RectTransform rectHelp = linkPanelHelp.GetComponent<RectTransform>();
		RectTransform rectSettings = linkPanelSettings.GetComponent<RectTransform>();
		RectTransform rectRestartBoard = linkPanelRestartMatch.GetComponent<RectTransform>();
		RectTransform rectWatchVideo = linkPanelWatchVideo.GetComponent<RectTransform>();
		
		// Width limit in the RectTransform's units; each panel wider than or equal to it is
		// narrowed.
		float maxWidth = 1100;

		if(rectHintFilter.rect.width >= maxWidth)
		{
			// Example: a rect 1300 wide gives sizeDelta.x = 1100 - 1300 = -200; with anchors
			// stretched across a 1300-wide parent and no prior inset, the width becomes 1100.
			rectHintFilter.sizeDelta = new Vector2(maxWidth - rectHintFilter.rect.width, rectHintFilter.sizeDelta.y);
		}

		if(rectSolution.rect.width >= maxWidth)
		{
			rectSolution.sizeDelta = new Vector2(maxWidth - rectSolution.rect.width, rectSolution.sizeDelta.y);
		}

		if(rectHelp.rect.width >= maxWidth)
		{
			rectHelp.sizeDelta = new Vector2(maxWidth - rectHelp.rect.width, rectHelp.sizeDelta.y);
		}

		if(rectSettings.rect.width >= maxWidth)
		{
			rectSettings.sizeDelta = new Vector2(maxWidth - rectSettings.rect.width, rectSettings.sizeDelta.y);
		}

		if(rectRestartBoard.rect.width >= maxWidth)
		{
			rectRestartBoard.sizeDelta = new Vector2(maxWidth - rectRestartBoard.rect.width, rectRestartBoard.sizeDelta.y);
		}

		if(rectWatchVideo.rect.width >= maxWidth)
		{
			rectWatchVideo.sizeDelta = new Vector2(maxWidth - rectWatchVideo.rect.width, rectWatchVideo.sizeDelta.y);
		}
	}

	//=========================================================================
	// REWARDED VIDEO
	//=========================================================================

	public void ShowPanelWatchVideo()
	{
		einsteinGame.soundManager.PlayButtonSound();
		
		ShowPanel(linkPanelWatchVideo);
		einsteinGame.analyticsEventManager.SendEvent(EinsteinAnalyticsEventType.PANEL_WATCH_VIDEO);

		// Exactly one of the watch button and the no-video text is shown, depending on whether a
		// rewarded video is loaded.
		bool isVideoLoaded = einsteinGame.adsManager.HasRewardedVideoLoaded();
		linkPanelWatchVideoButtonWatch.SetActive(isVideoLoaded == true);
		linkPanelWatchVideoTextNoVideoLoaded.SetActive(isVideoLoaded == false);
	}
}
