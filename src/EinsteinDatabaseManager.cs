using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Mono.Data.Sqlite;
using UnityEngine;

public class EinsteinDatabaseManager
{
    public static readonly int EXPECTED_DYN_DATABASE_VERSION = 4;
    private readonly EinsteinGameManager einsteinGame;
    private readonly EinsteinMatchSaveHeaderDAO matchSaveHeaderDAO;
    private readonly EinsteinDatabaseVersionDAO databaseVersionDAO;

    private readonly string DATABASE_DYN_FILENAME = "matchsave.db";
    private readonly object _LOCK_OPEN_CONNECTION = new object();

    private bool isInitialized = false;

    private string lastCachedWritableFolder = null;

    /// <summary>
    /// 
    /// </summary>
    public EinsteinDatabaseManager(EinsteinGameManager einsteinGame)
    {
        this.einsteinGame = einsteinGame;

        databaseVersionDAO = new EinsteinDatabaseVersionDAO(einsteinGame);
        matchSaveHeaderDAO = new EinsteinMatchSaveHeaderDAO(einsteinGame);
    }

    /// <summary>
    /// 
    /// </summary>
    private string GetDatabaseDynPath()
    {
        if (lastCachedWritableFolder == null)
        {
            lastCachedWritableFolder = GetWritableFolderForDatabase();
        }

        return System.IO.Path.Combine(lastCachedWritableFolder, DATABASE_DYN_FILENAME);
    }

    /// <summary>
    /// Some phones have permission issues on the folders, 
    /// condition can be on: Manual configs for Permissions / Other cleaner apps / added user / changed approved permissions...
    /// And for some reason any error of File.Create makes the app enter a stuck exception state, basically freezing
    /// My guess here is that some folders are not writable and the default OS method of .Create makes the app crash back to.. freeze.
    /// So one option here is to request runtime permissions with a helper plugin
    /// Or we simply test all different folders that might bring to success, and if success then we success
    /// </summary>
    private string GetWritableFolderForDatabase()
    {
        string folderPath = Application.persistentDataPath;
        if (Debug.isDebugBuild) Debug.Log("db folder: " + folderPath);
        if (IsFolderWritable(folderPath)) return folderPath;

        string fixPath = FindAlternativeWritableFolderOnAndroid();
        return fixPath;
    }

    /// <summary>
    /// 
    /// </summary>
    private string FindAlternativeWritableFolderOnAndroid()
    {
        string fixPath1 = GetAndroidInternalPath();
        if (IsFolderWritable(fixPath1)) return fixPath1;

        string fixPath2 = GetAndroidAbsoluteFolderPath();
        if (IsFolderWritable(fixPath2)) return fixPath2;

        string fixPath3 = GetAndroidAbsolutePathOtherMethod();
        if (IsFolderWritable(fixPath3)) return fixPath3;

        string fixPath5 = "/data/data/" + Application.identifier + "/files";
        if (IsFolderWritable(fixPath5)) return fixPath5;

        return Application.persistentDataPath;
    }

    /// <summary>
    /// 
    /// </summary>
    private string GetAndroidAbsolutePathOtherMethod()
    {
        string fixPath = null;

        try
        {
            IntPtr contextClass = AndroidJNI.FindClass("android/content/ContextWrapper");
            IntPtr methodIDGetFileDir = AndroidJNIHelper.GetMethodID(contextClass, "getFilesDir", "()Ljava/io/File;");

            using (AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject currentUnityActivityObj = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                IntPtr methodGetFileResult = AndroidJNI.CallObjectMethod(currentUnityActivityObj.GetRawObject(), methodIDGetFileDir, new jvalue[] { });

                IntPtr fileClass = AndroidJNI.FindClass("java/io/File");
                IntPtr methodIDGetPath = AndroidJNIHelper.GetMethodID(fileClass, "getAbsolutePath", "()Ljava/lang/String;");
                fixPath = AndroidJNI.CallStringMethod(methodGetFileResult, methodIDGetPath, new jvalue[] { });
            }
        }
        catch (Exception) { }

        return fixPath;
    }

    /// <summary>
    /// 
    /// </summary>
    public int GetHashcodeOfBoardsFinished(EinsteinDifficultyType diffType)
    {
        List<EinsteinCloudUploadBoardShortInfo> existingBoards = GetAllFinishedBoardsIdsAndBestTime(diffType);
        int hashcode = 0;

        // each showed property adds to the hash code
        for (int i = 0; i < existingBoards.Count; i++)
        {
            hashcode += existingBoards[i].boardNum;
            hashcode += existingBoards[i].bestTimeSeconds;
            hashcode += (existingBoards[i].extraTrophies + 1);
        }

        return hashcode;
    }

    /// <summary>
    /// 
    /// </summary>
    public int GetCountOfBoardsFinished(EinsteinDifficultyType diffType)
    {
        IDbConnection conn = OpenConnectionDyn();

        int countFinished = matchSaveHeaderDAO.GetCountOfBoardsFinished(conn, diffType);

        CloseConnectionDyn(conn);
        return countFinished;
    }

    /// <summary>
    /// 
    /// </summary>
    public List<EinsteinCloudUploadBoardShortInfo> GetAllFinishedBoardsIdsAndBestTime(EinsteinDifficultyType diffType)
    {
        IDbConnection conn = OpenConnectionDyn();

        List<EinsteinCloudUploadBoardShortInfo> finishedBoards = matchSaveHeaderDAO.GetFinishedBoardsShortInfo(conn, diffType);

        CloseConnectionDyn(conn);

        return finishedBoards;
    }

    /// <summary>
    /// 
    /// </summary>
    private string GetAndroidAbsoluteFolderPath()
    {
        try
        {
            AndroidJavaObject AJO = new AndroidJavaObject("android.os.Environment");
            AndroidJavaObject root = AJO.CallStatic<AndroidJavaObject>("getExternalStorageDirectory");
            return root.Call<string>("getAbsolutePath");
        }
        catch (System.Exception) { }

        return null;
    }

    /// <summary>
    /// 
    /// </summary>
    private string GetAndroidInternalPath()
    {
        try
        {
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject fileObject = currentActivity.Call<AndroidJavaObject>( "getFilesDir");
            return fileObject.Call<String>("getPath");
        }
        catch (System.Exception) { }

        return null;
    }

    /// <summary>
    /// 
    /// </summary>
    private bool IsFolderWritable(string refPath)
    {
        // avoid crashes from strange nonexistant paths, such as sometimes reported on android's obb id folders
        if (refPath == null) { return false; }

        try
        {
            var fs = File.Create(Path.Combine(refPath, Path.GetRandomFileName()), 100, FileOptions.DeleteOnClose);
            fs.WriteByte(0x37);
            fs.WriteByte(0x37);
            fs.WriteByte(0x37);
            fs.Close();
        }
        catch (System.Exception)
        {
            Debug.Log("Folder NOT writable: " + refPath);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Called from the app when an active match is on a board game to be saved, 
    /// creates tables if database was not made yet, and upgrade table schmeas if needed
    /// </summary>
    public void InitializeDatabaseIfNeeded()
    {
        if (isInitialized) { return; }
        string dbPath = GetDatabaseDynPath();

        if (EinsteinDebugOptions.IsDebugForceDeleteDatabase())
        {
            Debug.Log("Debug: force delete database ON");
            File.Delete(dbPath);
        }

        // only copy at last moment, because we want to delete or fix it before copying some broken thingy?
        CopyOldVersionDatabaseIfNeedsAndExists(dbPath);

        FixDatabaseFileIfBroken(dbPath);

        // if db file does not exist create db with tables, then check db version and upgrade schema if needed
        if (!File.Exists(dbPath))
        {
            SqliteConnection.CreateFile(dbPath);
            CreateAllTables();
        }

        int currentDBVersion = GetDynamicDatabaseVersion();
        if (currentDBVersion < EXPECTED_DYN_DATABASE_VERSION)
        {
            UpgradeFromToVersions(currentDBVersion, EXPECTED_DYN_DATABASE_VERSION);
        }

        isInitialized = true;
    }

    /// <summary>
    /// 
    /// </summary>
    public void UpgradeFromToVersions(int fromVersion, int toVersion)
    {
        Debug.Log("UpgradeFromToVersions: From: " + fromVersion + " To: " + toVersion);

        // versions from <= 2 should be deleted because they come from an older app and had bugs
        if (fromVersion <= 2)
        {
            DeleteDatabaseAndReinitialize();
            return;
        }

        // finally actual upgrades from 3 + things
        for (int oldVersion = fromVersion; oldVersion < toVersion; oldVersion++)
        {
            UpgradeVersionToNext(oldVersion);
        }
    }

    /// <summary>
    /// 
    /// </summary>
    private void UpgradeVersionToNext(int oldVersion)
    {
        if (oldVersion == 3)
        {
            UpgradeFromVersion3To4_Unity();
            return;
        }

        einsteinGame.ReportError("DB_MIGR_UNIMPLEMENTED_" + oldVersion);
    }

    /// <summary>
    /// 
    /// </summary>
    private void DeleteDatabaseAndReinitialize()
    {
        einsteinGame.ReportError("DELETED_DATABASE_DUE_TO_OLD_VERSION");
        File.Delete(GetDatabaseDynPath());

        SqliteConnection.CreateFile(GetDatabaseDynPath());
        CreateAllTables();
    }

    /// <summary>
    /// 
    /// </summary>
    private void UpgradeFromVersion3To4_Unity()
    {
        IDbConnection conn = OpenConnectionDyn();
        matchSaveHeaderDAO.MigrateCreateColumnExtraTrophies(conn);
        databaseVersionDAO.SetDatabaseVersion(conn, 4);
        CloseConnectionDyn(conn);
    }

    /// <summary>
    /// Since ~2k17/08, DB restore has been giving corrupt db because the magic string was empty (ie: " ")
    /// but the database had an string on it for some reason.
    /// So what we do here is check if the db is corrupt by some forced command execution
    /// If so we try to copy from an old version, and if still corrupt we delete the file.
    /// It is also possible, given what we found, that one version of android fucked up when starting up, and thus corrupted saves.
    /// But i think that version checking is strange too so it coiuld be anyways.
    /// </summary>
    private void FixDatabaseFileIfBroken(string databaseFullPath)
    {
        if (!File.Exists(databaseFullPath)) {  return; }  // does not exist, leave for other functions to implement
        if (!IsDatabaseFileCorrupted(databaseFullPath)) { return; } // not corrupted? go ahead! nothing to fix here

        ///////////// Oops database may be fucked up!
        // first make a copy for record of the size of the file, etc, in case it is ever important
        // on future for ilegal characters etc
        try
        {
            File.Copy(databaseFullPath, Path.Combine(GetWritableFolderForDatabase(), "einstbkpdb"), true);            
        } catch (System.Exception ex) {
            einsteinGame.ReportError("EXCEPT_COPY_BKP_BROKEN_DB", ex);
        }

        einsteinGame.ReportError("WILL_TRY_TO_RESTORE_DB_DUE_TO_CORRUPT", null);
        CopyOldVersionDatabaseIfNeedsAndExists(databaseFullPath, true);

        if (!IsDatabaseFileCorrupted(databaseFullPath)) { return; } // not corrupted fixed backup? go ahead happily, we #still#wintheday!

        einsteinGame.ReportError("WILL_DELETE_CORRUPT_DB");
        File.Delete(databaseFullPath);
        // so in the end here the file was corrupted, but does not exist anymore.. whatever it will recreate even with CreateTables later like a happy boy.. its a strange java issue whatever
    }

    /// <summary>
    /// Check if database file is corrupt by creating a forced execution of a file
    /// If the file exists but is corrupted this method should throw exception, because it tries to use a table that might not exist in the file
    /// </summary>
    private bool IsDatabaseFileCorrupted(string databaseFullPath)
    {
        // Step 1: check if the database file is corrupt
        // call open and close because if poorly constructed then it may have exception calling .CreateCommand();
        IDbConnection conn = null;
        try
        {
            conn = new SqliteConnection("URI=file:" + databaseFullPath);
            conn.Open();
            IDbCommand dbcmd = conn.CreateCommand();
            string sqlQuery = "SELECT * FROM " + EinsteinMatchSaveHeaderDAO.TABLE_NAME + " LIMIT 1 ;";
            dbcmd.CommandText = sqlQuery;
            IDataReader testStatementReader = dbcmd.ExecuteReader();
            testStatementReader.Close();
            testStatementReader = null;
            dbcmd.Dispose();
            dbcmd = null;
            conn.Close();
            conn = null;
        }
        catch (System.Exception)
        {
            if (conn != null) { conn.Close(); }
            einsteinGame.ReportError("DB_CORRUPT_METHOD_1");
            Debug.Log("Database corrupted method 1");
            return true;
        }

        // Step 2: if still alive, check if the file does not contain any strange characters
        try
        {
            conn = new SqliteConnection("URI=file:" + databaseFullPath);
            conn.Open();
            IDbCommand dbcmd = conn.CreateCommand();
            string sqlQuery = "SELECT name FROM sqlite_master WHERE type='table' AND name='" + EinsteinMatchSaveHeaderDAO.TABLE_NAME + "' ;";
            dbcmd.CommandText = sqlQuery;
            IDataReader testStatementReader = dbcmd.ExecuteReader();
            testStatementReader.Close();
            testStatementReader = null;
            dbcmd.Dispose();
            dbcmd = null;
            conn.Close();
            conn = null;
        }
        catch (System.Exception)
        {
            if (conn != null) { conn.Close(); }
            einsteinGame.ReportError("DB_CORRUPT_METHOD_2");
            Debug.Log("Database corrupted method 2");
            return true;
        }

        if (Debug.isDebugBuild) { Debug.Log("Database NOT corrupted!"); }
        return false;
    }

    /// <summary>
    /// If there is no saved state yet for dynamic bsoard, check the old version of database file in Android or iOS, and if it exists copy from it
    /// Only makes sense to call this function in the very first app execution (maybe second?)
    /// </summary>
    private void CopyOldVersionDatabaseIfNeedsAndExists(string destFilePath, bool forceCopy = false)
    {
        // file exists = will not copy again unless forced (change option to DeleteDatabaseBefore)
        if (File.Exists(destFilePath) && !EinsteinDebugOptions.IsDebugReplaceDatabaseFromOldAndroidVersion() && einsteinGame.prefsManager.IsMigratedOldDatabase() && !forceCopy)
        {            
            return;
        }

#if UNITY_IOS
        CopyIOSOldVersionDatabaseIfExists(destFilePath, forceCopy);
#elif UNITY_ANDROID
        CopyAndroidOldVersionDatabaseIfExists(destFilePath, forceCopy);
#endif
    }

    /// <summary>
    /// 
    /// </summary>
    private void CopyIOSOldVersionDatabaseIfExists(string destFilePath, bool forceCopy)
    {
        if (EinsteinDebugOptions.IsDebugReplaceDatabaseFromOldAndroidVersion() || !einsteinGame.prefsManager.IsMigratedOldDatabase()) { forceCopy = true; }

        // 2018: nonodynamics.db
        // Application.persistentDataPath
        // $home/Library/nonodynamics.db

        string oldDatabasePath = Application.persistentDataPath + "/../Library/nonodynamics.db";
        Debug.Log("CopyIOSOldVersionDatabaseIfExists - alternative filepath[" + oldDatabasePath + "]  Exists[" + File.Exists(oldDatabasePath) + "]");
        if (!File.Exists(oldDatabasePath)) { return; }

        Debug.Log("CopyIOSOldVersionDatabaseIfExists - Copying/migrating old db file");
        einsteinGame.prefsManager.SetHasMigratedOldDatabase();
        File.Copy(oldDatabasePath, destFilePath, forceCopy);
    }

    /// <summary>
    /// On some androids fucking forgot to start databases on /files instead of /cache ffs
    /// </summary>
    private void CopyAndroidOldVersionDatabaseIfExists(string destFilePath, bool forceCopy)
    {
        if (EinsteinDebugOptions.IsDebugReplaceDatabaseFromOldAndroidVersion() || !einsteinGame.prefsManager.IsMigratedOldDatabase()) { forceCopy = true; }

        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject fileObject = currentActivity.Call<AndroidJavaObject>("getFilesDir");
        string internalPath = fileObject.Call<String>("getPath");

        string oldestDatabasePath = internalPath + "/nonodynamics";
        if (!File.Exists(oldestDatabasePath)) { return; }

        einsteinGame.ReportError("COPYING_OLD_ANDROID_DB");
        Debug.Log("CopyOldVersionDatabaseIfExistsMethod2 - Copying/migrating old db file");
        einsteinGame.prefsManager.SetHasMigratedOldDatabase();
        File.Copy(oldestDatabasePath, destFilePath, forceCopy);
    }

    /// <summary>
    /// 
    /// </summary>
    private void DebugPrintAllFilesOfFolder(string refPath)
    {
        if (!EinsteinDebugOptions.IsDebugModeActive()) { return; }
        if (!refPath.EndsWith("/")) { refPath += "/"; }

        System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(refPath);

        System.IO.FileInfo[] fiArr = di.GetFiles();
        System.IO.DirectoryInfo[] diArr = di.GetDirectories();

        Debug.Log("Folder: " + refPath);
        foreach (System.IO.FileInfo fi in fiArr)
        {
            Debug.Log(" --> File: " + fi);
        }
        foreach (System.IO.DirectoryInfo fi in diArr)
        {
            Debug.Log(" --> Dir: " + fi);
        }
    }

    /// <summary>
    /// 
    /// </summary>
    private void CreateAllTables()
    {
        IDbConnection conn = OpenConnectionDyn();

        databaseVersionDAO.CreateTable(conn);
        matchSaveHeaderDAO.CreateTable(conn);

        // save database version for future upgrades
        databaseVersionDAO.SetDatabaseVersion(conn, EXPECTED_DYN_DATABASE_VERSION);

        CloseConnectionDyn(conn);
    }

    /// <summary>
    /// 
    /// </summary>
    private IDbConnection OpenConnectionDyn()
    {
        lock (_LOCK_OPEN_CONNECTION)
        {
            // open a connection to the database, remember to close this before game quits or the db may freeze?
            IDbConnection conn = new SqliteConnection("URI=file:" + GetDatabaseDynPath());
            conn.Open();

            return conn;
        }
    }

    /// <summary>
    /// Close conn after everything is done!
    /// </summary>
    private void CloseConnectionDyn(IDbConnection conn)
    {
        lock (_LOCK_OPEN_CONNECTION)
        {
            conn.Dispose();
        }
    }

    /// <summary>
    /// Save game state in database for future
    /// </summary>
    public void SaveMatchFromData(EinsteinRawBoardDynamicSave saveData)
    {
        if (!isInitialized) { throw new Exception("SaveOngoingMatch ERROR DB not initialized"); }

        IDbConnection conn = OpenConnectionDyn();
        matchSaveHeaderDAO.SaveMatch(conn, saveData);

        // close connection if not errors so far etc
        CloseConnectionDyn(conn);
    }

    /// <summary>
    /// Add or update a board with new stats (conditionally)
    /// </summary>
    public void AddOrUpdateBoardBestTimeAndExtraTrophies(EinsteinDifficultyType boardDiff, int boardNum, int bestTimeSecs, int extraTrophies)
    {
        IDbConnection conn = OpenConnectionDyn();

        extraTrophies = Mathf.Clamp(extraTrophies, 0, 2);
        matchSaveHeaderDAO.AddOrUpdateBoardBestTimeAndExtraTrophies(conn, boardDiff, boardNum, bestTimeSecs, extraTrophies);
        CloseConnectionDyn(conn);
    }

    /// <summary>
    /// Load from a stored match save on db to continue a previous match
    /// </summary>
    public EinsteinRawBoardDynamicSave LoadMatchSaveRawData(int boardNum, EinsteinDifficultyType boardDiff)
    {
        if (!isInitialized) { throw new Exception("LoadMatchFullSaveRawData ERROR DB not initialized"); }

        IDbConnection conn = OpenConnectionDyn();        
        EinsteinRawBoardDynamicSave saveData = matchSaveHeaderDAO.LoadMatchHeader(conn, boardNum, boardDiff);
        CloseConnectionDyn(conn);

        // debug: fake completed boards
        if (EinsteinDebugOptions.IsDebugFakeCompletedBoards() && boardNum <= 4)
        {
            int bestTimeSecs = 0;
            int extraTrophies = 0;

            if (boardNum == 1) { bestTimeSecs = 0; extraTrophies = 82; }
            else if (boardNum == 2) { bestTimeSecs = 0; extraTrophies = 141; }
            else if (boardNum == 3) { bestTimeSecs = 0; extraTrophies = 57; }
            else if (boardNum == 4) { bestTimeSecs = 50; extraTrophies = 0; }
            saveData = new EinsteinRawBoardDynamicSave(boardDiff, boardNum, bestTimeSecs, extraTrophies, 0, null, null);
        }

        return saveData;
    }

    /// <summary>
    /// 
    /// </summary>
    private int GetDynamicDatabaseVersion()
    {
        IDbConnection conn = OpenConnectionDyn();
        int currentDbVersion = databaseVersionDAO.GetDatabaseVersion(conn);
        CloseConnectionDyn(conn);

        return currentDbVersion;
    }

    /// <summary>
    /// 
    /// </summary>
    public int GetCountOfBoardsWithTrophiesMinimum(EinsteinDifficultyType diffType, int numMinimumTrophies)
    {
        IDbConnection conn = OpenConnectionDyn();

        int boardsCount = matchSaveHeaderDAO.GetCountOfBoardsWithTrophiesMinimum(conn, diffType, numMinimumTrophies);

        CloseConnectionDyn(conn);
        return boardsCount;
    }

}
