using UnityEngine;

/// <summary>
/// Singleton GameManager that stores and manages possible behaviours.
/// Starts on A-[Boot] scene, browse its child objects for available behaviour components.
/// All scenes are able to check this behaviour right away.
/// </summary>
public class EinsteinGameManager : MonoBehaviour {

    /// <summary>
    /// Managed singleton instance attribute
    /// </summary>
    public static EinsteinGameManager INSTANCE
    {
        get
        {
            if (_instance != null) return _instance;

            // Lazy instancing singleton pattern, create if does not exist
            lock(_lock)
            {
                if (_instance == null)
                {
                    GameObject script_holder = new GameObject();
                    _instance = script_holder.AddComponent<EinsteinGameManager>();
                    _instance.purchaseManager = script_holder.AddComponent<EinsteinPurchaseManager>();
                    _instance.soundManager = script_holder.AddComponent<EinsteinSoundManager>();

                    _instance.InitializeManagers();
                    
                    script_holder.name = "EinsteinGameManager";
                    DontDestroyOnLoad(script_holder);            // initialize but do not destroy on scene loads
                }
            }

            return _instance;
        }

    }

    /// <summary>
    /// RateTheGame Settings
    /// </summary>
    private static int DAYS_BETWEEN_RATES = 3;
    private static int MATCHES_NEEDED_TO_RATE = 4;
    public static readonly int REMOTECONFIG_PARAM_VIDEO_BANNER_MINUTES_VALUE = 30;

    public EinsteinCurrentMatch currentMatch = null;
    public EinsteinSaveLoadManager saveLoadManager = null;
    public EinsteinSoundManager soundManager = null;
    public EinsteinPrefsManager prefsManager = null;
    public EinsteinDatabaseManager databaseManager = null;
    public EinsteinAdsManager adsManager = null;
    public EinsteinTranslationManager translationManager = null;
    public EinsteinHintsManager hintsManager = null;
    public EinsteinPurchaseManager purchaseManager = null;
    public EinsteinAnalyticsEventManager analyticsEventManager = null;
    public EinsteinCloudSaveManager cloudSaveManager = null;

    public EinsteinDifficultyType selectedDifficulty = EinsteinDifficultyType.EASY;
    public EinsteinDifficultyType lastBoardNumberLoadedCacheDiff = EinsteinDifficultyType.EASY;
    public int isPendingAnimateStarToBoardNum = -1;
    public int isPendingAnimateStarNumMedals = -1;
    public int lastBoardNumberLoadedCacheValue = -1;
    private float lastCheckedLoadInterstitialTime = 0;

    public bool isPendingRebuildHintFilterPanelPreview = false;
    public string pendingShowToastMessage = null;

    private EinsteinLanguageType selectedLanguage = EinsteinLanguageType.EN;
    private bool isNewExecution = true;

    /// <summary>
    /// thread locking object
    /// </summary>
    private static volatile EinsteinGameManager _instance = null;
    private static object _lock = new object();

    /// <summary>
    /// 
    /// </summary>
    public EinsteinLanguageType SelectedLanguage
    {
        get
        {
            return selectedLanguage;
        }
    }

    /// <summary>
    /// 
    /// </summary>
    private void InitializeManagers()
    {
        saveLoadManager = new EinsteinSaveLoadManager(this);
        prefsManager = new EinsteinPrefsManager(this);         // criar objeto das prefs
        databaseManager = new EinsteinDatabaseManager(this);
        adsManager = new EinsteinAdsManager(this);                 // inicializar antes de quaisquer chamadas isRewarded
        translationManager = new EinsteinTranslationManager(this);
        hintsManager = new EinsteinHintsManager(this);
        analyticsEventManager = new EinsteinAnalyticsEventManager(this);
        cloudSaveManager = new EinsteinCloudSaveManager(this);
                                                                   
        databaseManager.InitializeDatabaseIfNeeded();              // inicializar a databse conforme request 
        prefsManager.InitializePrefs();
        selectedLanguage = prefsManager.GetSelectedLanguage();

        SetLimitTo30FPS();
    }

    /// <summary>
    /// limit to 30fps
    /// </summary>
    private void SetLimitTo30FPS()
    {
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 30;
    }

    /// <summary>
    /// 
    /// </summary>
    public void SetSelectedLanguage(EinsteinLanguageType newLang)
    {
        selectedLanguage = newLang;
        prefsManager.SetSelectedLanguage(newLang.ToString());
    }

    /// <summary>
    /// 
    /// </summary>
    public void InitializeOnScreenStart()
    {
        if (!isNewExecution) { return; }
        isNewExecution = false;

        soundManager.InitializeManager();
        adsManager.InitializeOnScreenStart();

        prefsManager.IncrementNumberOfExecutions();
        if (prefsManager.GetNumOfExecutions() <= 1) 
        { 
            analyticsEventManager.SendEvent(EinsteinAnalyticsEventType.FIRST_EXECUTION);
        }
    }

    /// <summary>
    /// Singleton protect instance
    /// </summary>
    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Debug.Log("double GM initialization?");
            if (this != _instance)
            {
                Destroy(this.gameObject);
                return;
            }
        }
    }

    /// <summary>
    /// 
    /// </summary>
	private void Update()
	{
        adsManager.UpdateAds();
        cloudSaveManager.UpdateCloud();
	}

    /// <summary>
    /// 
    /// </summary>
    public void InitializeWithFirstBoardIfNull()
    {
        if (currentMatch != null) { return; }
        saveLoadManager.CreateMatch(1, EinsteinDifficultyType.EASY);
    }

    /// <summary>
    /// 
    /// </summary>
	public void ReportError(string errorCode) { ReportError(errorCode, null); }
    public void ReportError(string errorCode, System.Exception e) { ReportError(errorCode, e, null); }
    public void ReportError(string errorCode, System.Exception e, string extraInfo)
    {
        if (e != null) Debug.LogException(e);

        Debug.Log("ReportError: " + errorCode);

        if (extraInfo == null && e != null) { extraInfo = e.Message; }
        if (extraInfo != null && extraInfo.Length > 30) { extraInfo = extraInfo.Substring(0, 28); }
        analyticsEventManager.SendErrorCode("ERROR__" + errorCode, extraInfo);
    }

    /// <summary>
    /// 
    /// </summary>
    public int GetMaxBoardNumberOfMode(EinsteinDifficultyType refDiff)
    {
        if (lastBoardNumberLoadedCacheValue >= 1 && lastBoardNumberLoadedCacheDiff == refDiff)
        {
            return lastBoardNumberLoadedCacheValue;
        }

        int value = saveLoadManager.ReadCountOfBoards(refDiff);
        lastBoardNumberLoadedCacheValue = value;
        lastBoardNumberLoadedCacheDiff = refDiff;
        return lastBoardNumberLoadedCacheValue;
    }

    /// <summary>
    /// 
    /// </summary>
    public void ExecuteRateTheGame()
	{
        prefsManager.SetHasRateFinished();

        #if UNITY_IOS
            UnityEngine.iOS.Device.RequestStoreReview();
            return;
        #endif

        // fallback for normal behaviour
        if (EinsteinDebugOptions.DEPLOY_STORE == AppStoreType.STORE_GOOGLE)
        {
            Application.OpenURL("market://details?id=" + Application.identifier);
            return;
        }

        if (EinsteinDebugOptions.DEPLOY_STORE == AppStoreType.STORE_ANDROID_AMAZON)
        {
            Application.OpenURL("amzn://apps/android?p=" + Application.identifier);
            return;
        }
    }

    /// <summary>
    /// 
    /// </summary>
    public bool IsPendingRateTheGame()
    {
        if (EinsteinDebugOptions.IsDebugForceShowRating()) { return true; }

        if (prefsManager.HasFinishedRateTheGame())
        {
            return false;
        }

        if (prefsManager.GetNumMatchesFinished() < MATCHES_NEEDED_TO_RATE)
        {
            if (Debug.isDebugBuild) { Debug.Log("IsPendingRateTheGame false: MATCHES_NEEDED_TO_RATE"); }
            return false;
        }

        if (prefsManager.GetNumTimesAskedForRate() >= 1 && prefsManager.GetDaysSinceLastRateTheGame() < DAYS_BETWEEN_RATES)
        {
            if (Debug.isDebugBuild) { Debug.Log("IsPendingRateTheGame false: DAYS_BETWEEN_RATES"); }
            return false;
        }

        if (Debug.isDebugBuild) { Debug.Log("IsPendingRateTheGame true, will ask to rate"); }
        return true;
    }

    /// <summary>
    /// 
    /// </summary>
    public EinsteinLanguageType GetDeviceLanguage()
    {
        if (UnityEngine.Application.systemLanguage == UnityEngine.SystemLanguage.Portuguese) { return EinsteinLanguageType.PT; }
        if (UnityEngine.Application.systemLanguage == UnityEngine.SystemLanguage.Spanish) { return EinsteinLanguageType.ES; }
        if (UnityEngine.Application.systemLanguage == UnityEngine.SystemLanguage.French) { return EinsteinLanguageType.FR; }
        if (UnityEngine.Application.systemLanguage == UnityEngine.SystemLanguage.Dutch) { return EinsteinLanguageType.NL; }
        if (UnityEngine.Application.systemLanguage == UnityEngine.SystemLanguage.Russian) { return EinsteinLanguageType.RU; }
        if (UnityEngine.Application.systemLanguage == UnityEngine.SystemLanguage.German) { return EinsteinLanguageType.DE; }
        return EinsteinLanguageType.EN;
    }

    /// <summary>
    /// 
    /// </summary>
	public void InvokeDelayedPreloadRewardedVideo()
	{
        // delayed preload video, to avoid errors when starting the app or flickering of video ads
        Invoke("PreloadRewardedVideoDelayed", 30);
	}

    /// <summary>
    /// 
    /// </summary>
	public void PreloadRewardedVideoDelayed()
	{
        adsManager.PreloadRewardedVideoIfPossible();
	}

}
