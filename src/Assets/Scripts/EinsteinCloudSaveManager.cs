/*
 * Keeps the player's finished-board progress in step with a remote server. It creates a guest
 * account when no token is stored, periodically asks whether local progress differs from the
 * server's, uploads per-difficulty board lists, and downloads a per-account text file that is
 * merged into the local database. The game manager calls UpdateCloud repeatedly; it throttles
 * itself, then runs the check, at most one pending upload and a pending download, in that order.
 * Every command goes through SendCommandToServer, which posts it from a coroutine and hands a
 * (failed, header) pair to a response handler. A stored token of three characters or fewer counts
 * as no account everywhere.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

using System.Text.RegularExpressions;

public class EinsteinCloudSaveManager
{
    public static readonly int CLIENT_COMM_VERSION = 103;
    /// <summary>
    /// Endpoint that receives every command posted by PerformHttpPost.
    /// </summary>
    private static readonly string HTTP_URL_DORTALIN_EINSTEIN = "https://api.puzzlecloud.example/spawnapi/EinsteinAPI";
    /// <summary>
    /// Base of the progress file address; CoroutineForDownloadProgress appends the account token
    /// and ".txt".
    /// </summary>
    private static readonly string HTTP_URL_EINSTEIN_DOWNLOAD_PROGRESS = "https://static.puzzlecloud.example/einstein/";

    /// <summary>
    /// Command names placed in the wrapper envelope, one for each request type that
    /// SendCommandToServer posts.
    /// </summary>
    private static readonly string SERVER_COMMAND_CREATE_GUEST_ACCOUNT = "CmdEinsteinCreateGuestAccount";
    private static readonly string SERVER_COMMAND_LOGIN_FIRST_STEP = "CmdEinsteinLoginFirstStep";
    private static readonly string SERVER_COMMAND_LOGIN_SECOND_STEP = "CmdEinsteinLoginSecondStep";
    private static readonly string SERVER_COMMAND_CHECK_NEED_UPLOAD_PROGRESS = "CmdEinsteinCheckNeedUpload";
    private static readonly string SERVER_COMMAND_SEND_FINISHED_BOARDS = "CmdEinsteinSendFinishedBoards";
    private static readonly string SERVER_COMMAND_SEND_SINGLE_FINISHED_BOARD = "CmdEinsteinSendSingleFinishedBoard";

    private EinsteinGameManager einsteinGame;


    /// <summary>
    /// Real-time seconds of the last UpdateCloud pass. Starting at 0 means the first pass runs once
    /// 5.32 s have elapsed since startup.
    /// </summary>
    private float lastCheckUpdateTime = 0;
    /// <summary>
    /// Starting at -9999 puts -9999 + 734.32 below any realtime value, so the first unthrottled
    /// pass runs the progress check at once.
    /// </summary>
    private float lastCheckLocalAndServerProgressTime = -9999;
    /// <summary>
    /// One flag per difficulty, indexed by the enum's int value 0 to 4. Guest creation sets all of
    /// them, and a check reply sets the changed ones. UploadPendingBoardsToServerIfNeeded clears
    /// one flag per pass.
    /// </summary>
    bool[] isPendingUploadBoardsToServer = new bool[5];
    /// <summary>
    /// Starts true so the first pass that reaches syncing downloads the server file. The check
    /// handler sets it again whenever any difficulty has changed.
    /// </summary>
    public bool isPendingDownloadBoardsText = true;

    



    //------------------------------------------------------------
    public EinsteinCloudSaveManager(EinsteinGameManager einsteinGameManager)
    {
        // The game manager supplies prefs, database, analytics and error reporting, and it hosts
        // every coroutine started here.
        einsteinGame = einsteinGameManager;
    }



    


    //------------------------------------------------------------
    public bool UpdateCreateGuestAccountIfNeeded()
    {
        // Returns true only when a creation request was started this call.
        string tokenId = einsteinGame.prefsManager.GetCloudAccountToken();

        // DoCreateGuestAccount empties the token until its reply arrives, so every throttled pass
        // before then sends another creation request.
        if(tokenId == null || tokenId.Length <= 3)
        {
            //CREATE GUEST ACCOUNT
            DoCreateGuestAccount();
            return true;
        }
        else
        {
            return false;
        }
    }

    public void UpdateCloud()
    {
        // Uses realtimeSinceStartup, which Time.timeScale does not affect, so sync work runs at
        // most once every 5.32 s even while the game is paused.
        if(lastCheckUpdateTime + 5.32f > Time.realtimeSinceStartup)
        {
            return;
        }

        lastCheckUpdateTime = Time.realtimeSinceStartup;


        // Nothing else syncs on a pass that starts account creation.
        bool needsToCreateAccount = UpdateCreateGuestAccountIfNeeded();
        if(needsToCreateAccount)
        {
            return;
        }

        // Only an account whose guest flag is false gets past here. Every path in this class that
        // writes the flag sets it to true, so a freshly created or just-logged-in account stops
        // here until that changes.
        if(einsteinGame.prefsManager.IsCloudAccountGuest())
        {
            //for now no need to upload or download guest account info
            return;
        }

        // The check reply arrives asynchronously, so any upload or download flags it sets are
        // acted on in later passes, not this one.
        UpdateCheckIfServerProgressDifferentFromLocalIfApplicable();
        UploadPendingBoardsToServerIfNeeded();
        UpdateDownloadTextFileWithProgressIfNeeded();
    }


    private void UpdateDownloadTextFileWithProgressIfNeeded()
    {
        if(!isPendingDownloadBoardsText)
        {
            return;
        }

        // The flag is cleared before the request, so a pass 5.32 s later cannot start a second
        // download. A failed download is not retried until a check reply sets the flag again.
        isPendingDownloadBoardsText = false;
        DoDownloadSavedProgressFromServer();
    }

    private void UpdateCheckIfServerProgressDifferentFromLocalIfApplicable()
    {
        // The server comparison runs at most once every 734.32 s.
        if(lastCheckLocalAndServerProgressTime + 734.32f > Time.realtimeSinceStartup)
        {
            return;
        }

        lastCheckLocalAndServerProgressTime = Time.realtimeSinceStartup;
        DoCheckIfHasProgressToUpload();
    }


    //------------------------------------------------------------
    public void ResetUploadTimersDueToLogin()
    {
        // -999 + 734.32 = -264.68, which is below any realtime value, so the next unthrottled pass
        // runs the check immediately.
        lastCheckLocalAndServerProgressTime = -999;
    }


    //------------------------------------------------------------
    private void UploadPendingBoardsToServerIfNeeded()
    {
        // Returns after the first pending difficulty. With all five flags set, uploading
        // everything takes five passes, about 5.32 s apart.
        for(int i = 0; i < 5; i++)
        {
            if(!isPendingUploadBoardsToServer[i])
            {
                continue;
            }

            // Cleared before sending; if the upload fails, that difficulty waits until a later
            // check marks it again.
            isPendingUploadBoardsToServer[i] = false;
            DoSendFinishedBoardsOfDifficulty((EinsteinDifficultyType)i);
            return;
        }
    }


    //------------------------------------------------------------    
    private void DoCreateGuestAccount()
    {
        // Login data and token are wiped before the request goes out, so until the reply stores a
        // token the account reads as missing.
        einsteinGame.prefsManager.SetCloudAccountIsGuest(true);

        einsteinGame.prefsManager.SetCloudLoginEmail(string.Empty);
        einsteinGame.prefsManager.SetCloudLoginCode(string.Empty);

        einsteinGame.prefsManager.SetCloudAccountToken(string.Empty);

        // The device id is the only identity sent to create the account.
        string deviceUniqueId = einsteinGame.prefsManager.GetUniqueDeviceId();

        SendCommandToServer(SERVER_COMMAND_CREATE_GUEST_ACCOUNT, 
                            new EinsteinServerParamsCreateGuestAccount(deviceUniqueId), 
                            HandleResponseCreateGuestAccount);
    }


    //------------------------------------------------------------
    private void HandleResponseCreateGuestAccount(bool isWwwError, 
                                                  EinsteinServerRawResponseHeader responseHeader)
    {
        // Transport and header-parse failures end here without reporting. The token stays empty,
        // so a later pass tries creation again.
        if(isWwwError || responseHeader == null || responseHeader.status == null)
        {
            return;
        }

        if(!responseHeader.status.Equals("OK"))
        {
            einsteinGame.ReportError("CLOUD_CREATE_GUEST_ACCOUNT_ERROR", null, responseHeader.status);
            Debug.Log("HandleResponseCreateGuestAccount error: " + responseHeader.reason);

            // BAD_LOGIN clears the same fields DoCreateGuestAccount does. The empty token makes
            // the next pass create a new guest.
            if(responseHeader.reason.Equals("BAD_LOGIN"))
            {
                einsteinGame.prefsManager.SetCloudAccountIsGuest(true);

                einsteinGame.prefsManager.SetCloudLoginEmail(string.Empty);
                einsteinGame.prefsManager.SetCloudLoginCode(string.Empty);

                einsteinGame.prefsManager.SetCloudAccountToken(string.Empty);
            }

            return;
        }

        if(responseHeader.contentsJSON == null)
        {
            return;
        }

        EinsteinServerRawResponseInnerCreateGuestAccount parsedResponse = null;
        try
        {
            // A body that cannot be parsed is dropped, and the token stays empty.
            parsedResponse = EinsteinServerRawResponseInnerCreateGuestAccount.BuildFromRawBytes(responseHeader.contentsJSON);
        }
        catch(System.Exception)
        {
            return;
        }

        if(parsedResponse == null)
        {
            return;
        }

        string newAccountToken = parsedResponse.accountToken;

        // Storing the token is what makes UpdateCreateGuestAccountIfNeeded return false from now
        // on.
        einsteinGame.prefsManager.SetCloudAccountToken(newAccountToken);

        // A new account marks all five difficulties for upload, so existing local progress is
        // pushed once syncing is allowed.
        for(int i = 0; i < 5; i++)
        {
            isPendingUploadBoardsToServer[i] = true;
        }
    }


    //------------------------------------------------------------    
    public void DoLoginWithEmailFirstStep(System.Action<bool, EinsteinServerRawResponseHeader> handleCommandResponse)
    {
        // Marks the account as guest and clears any old code before asking the server. The email
        // must already be in prefs, and the token must be longer than 3 characters. On failure the
        // caller's handler is not called.
        einsteinGame.prefsManager.SetCloudAccountIsGuest(true);
        einsteinGame.prefsManager.SetCloudLoginCode(string.Empty);

        string accountTokenId = einsteinGame.prefsManager.GetCloudAccountToken();

        string loginEmail = einsteinGame.prefsManager.GetCloudLoginEmail();

        if((accountTokenId == null || accountTokenId.Length <= 3) || 
           (loginEmail == null || loginEmail.Length <= 3))
        {
            einsteinGame.ReportError("LOGIN_BAD_EMAIL_OR_ACCOUNT", null);
            return;
        }

        EinsteinServerParamsLoginFirstStepEmail cmdParams = new EinsteinServerParamsLoginFirstStepEmail(loginEmail,
                                                                                                                                                      accountTokenId);
        SendCommandToServer(SERVER_COMMAND_LOGIN_FIRST_STEP, cmdParams, handleCommandResponse);        
    }


    //------------------------------------------------------------    
    public void DoLoginSecondStepCode(System.Action<bool, EinsteinServerRawResponseHeader> handleCommandResponse)
    {
        // Uses the code and email stored in prefs. The code and email need more than 2 characters
        // and the token more than 3, otherwise an error is reported and no request is sent.
        string accountTokenId = einsteinGame.prefsManager.GetCloudAccountToken();

        string loginCode = einsteinGame.prefsManager.GetCloudLoginCode();

        string loginEmail = einsteinGame.prefsManager.GetCloudLoginEmail();

        if((accountTokenId == null || accountTokenId.Length <= 3) ||
           (loginCode == null || loginCode.Length <= 2) ||
           (loginEmail == null || loginEmail.Length <= 2))
        {
            einsteinGame.ReportError("LOGIN_BAD_CODE_OR_ACCOUNT", null);
            return;
        }

        EinsteinServerParamsLoginSecondStepCode cmdParams = new EinsteinServerParamsLoginSecondStepCode(loginEmail,
                                                                                                                                                        loginCode,                                                                                                                                                                                                                             
                                                                                                                                                        accountTokenId);
        SendCommandToServer(SERVER_COMMAND_LOGIN_SECOND_STEP, cmdParams, handleCommandResponse);
    }


    //------------------------------------------------------------ 
    private void DoDownloadSavedProgressFromServer()
    {
        // The analytics event fires when the download starts, whatever its outcome.
        einsteinGame.StartCoroutine(CoroutineForDownloadProgress());
        einsteinGame.analyticsEventManager.SendEvent(EinsteinAnalyticsEventType.CLOUD_DOWNLOAD_TEXT_FILE);
    }


    //------------------------------------------------------------
    private IEnumerator CoroutineForDownloadProgress()
    {
        // The token is read when the coroutine runs, not when it was scheduled.
        string accountToken = einsteinGame.prefsManager.GetCloudAccountToken();

        if(accountToken == null || accountToken.Length <= 3)
        {
            yield break;
        }

        string fullRequestUrl = HTTP_URL_EINSTEIN_DOWNLOAD_PROGRESS + accountToken + ".txt";
        // The legacy WWW request; yielding it suspends the coroutine until the download finishes.
        WWW www = new WWW(fullRequestUrl);

        yield return www;

        if(!string.IsNullOrEmpty(www.error))
        {
            Debug.Log("WWW - Error: " + www.error + "  URL: " + fullRequestUrl);

            einsteinGame.ReportError("CLOUD_WWW_DOWNLOAD_ERROR", null, www.error);
            // The request is disposed on both the error path and the success path.
            www.Dispose();
            yield break;
        }

        string downloadedProgressText = www.text;
        www.Dispose();
        ParseDownloadedProgressText(downloadedProgressText);
    }


    //------------------------------------------------------------
    private void ParseDownloadedProgressText(string downloadedProgressText)
    {
        // Accepts CRLF, CR or LF endings. "\r\n" is tried first, so a Windows line break does not
        // yield an extra empty line.
        string[] progressTextLines = Regex.Split(downloadedProgressText, "\r\n|\r|\n");

        // Local records are loaded once before the loop, and writes inside the loop do not refresh
        // them. If the file has two rows for one board, each row is compared with the original
        // local values.
        List<EinsteinCloudUploadBoardShortInfo> allBoardsEasy = einsteinGame.databaseManager.GetAllFinishedBoardsIdsAndBestTime(EinsteinDifficultyType.EASY);
        List<EinsteinCloudUploadBoardShortInfo> allBoardsMed = einsteinGame.databaseManager.GetAllFinishedBoardsIdsAndBestTime(EinsteinDifficultyType.MEDIUM);
        List<EinsteinCloudUploadBoardShortInfo> allBoardsHard = einsteinGame.databaseManager.GetAllFinishedBoardsIdsAndBestTime(EinsteinDifficultyType.HARD);
        List<EinsteinCloudUploadBoardShortInfo> allBoardsExtreme = einsteinGame.databaseManager.GetAllFinishedBoardsIdsAndBestTime(EinsteinDifficultyType.EXTREME);
        List<EinsteinCloudUploadBoardShortInfo> allBoardsInsane = einsteinGame.databaseManager.GetAllFinishedBoardsIdsAndBestTime(EinsteinDifficultyType.INSANE);

        for(int i = 0; i < progressTextLines.Length; i++)
        {
            string row = progressTextLines[i];
            // Each row is difficulty;board;bestTimeSeconds with optional further fields. Blank
            // lines and rows with fewer than three fields are skipped.
            string[] rowEntry = row.Split(new char[] { ';' });

            if(rowEntry.Length < 3)
            {
                continue;
            }

            // int.Parse throws on a non-numeric field. That ends the coroutine mid-merge, and rows
            // already written stay written.
            int diffValue = int.Parse(rowEntry[0]);
            int boardNum = int.Parse(rowEntry[1]);
            int bestTimeSeconds = int.Parse(rowEntry[2]);
              
            // The stored value 1 means zero extra trophies once shifted below. The fourth field is
            // read only when a row has at least five fields, so a four-field row keeps the
            // default.
            int extraTrophiesSaveValue = 1;
            if(rowEntry.Length >= 5)
            {
                extraTrophiesSaveValue = int.Parse(rowEntry[3]);
            }
                                    
            if(bestTimeSeconds <= 5) // Just to avoid too low times ( cheaters :] )
            {
                continue;
            }

            // Values outside the five handled cases leave diffBoardsList null, and the row is
            // skipped below.
            EinsteinDifficultyType difficulty = (EinsteinDifficultyType)diffValue;

            List<EinsteinCloudUploadBoardShortInfo> diffBoardsList = null;
            switch(difficulty)
            {
                case EinsteinDifficultyType.EASY: diffBoardsList = allBoardsEasy; break;
                case EinsteinDifficultyType.MEDIUM: diffBoardsList = allBoardsMed; break;
                case EinsteinDifficultyType.HARD: diffBoardsList = allBoardsHard; break;
                case EinsteinDifficultyType.EXTREME: diffBoardsList = allBoardsExtreme; break;
                case EinsteinDifficultyType.INSANE: diffBoardsList = allBoardsInsane; break;
            }

            if(diffBoardsList == null)
            {
                continue;
            }

            // The server value is one above the local count (DoSendFinishedBoardsOfDifficulty adds
            // 1), and the result is kept within 0 to 2. Example: 4 gives 3, clamped to 2; 0 gives
            // -1, clamped to 0.
            int serverExtraTrophies = Mathf.Clamp(extraTrophiesSaveValue - 1, 0, 2);

            EinsteinCloudUploadBoardShortInfo foundBoardInfo = FindBoardInList(diffBoardsList, boardNum);
            
            // A row is written only if the board is unknown locally, the server time is faster, or
            // the server has more trophies.
            bool mustAddInfo = false;
            if(foundBoardInfo == null)
            {
                mustAddInfo = true;
            }
            else
            {
                if(foundBoardInfo.bestTimeSeconds > bestTimeSeconds)
                {
                    mustAddInfo = true;
                }
                else if(foundBoardInfo.extraTrophies < serverExtraTrophies)
                {
                    mustAddInfo = true;
                }
            }

            if(!mustAddInfo)
            {
                continue;
            }

            // The merge keeps the better of each value. Example: local 120 s with 1 trophy, server
            // 150 s with 2. The trophy count triggers the write, the time stays 120 and the
            // trophies become 2. Local times under 5 never replace the server time.
            int finalBestTimeAfterMerge = bestTimeSeconds;
            int finalMaxExtraTrophiesAfterMerge = serverExtraTrophies;

            if(foundBoardInfo != null && foundBoardInfo.bestTimeSeconds >= 5 &&
                                         foundBoardInfo.bestTimeSeconds < finalBestTimeAfterMerge)
            {
                finalBestTimeAfterMerge = foundBoardInfo.bestTimeSeconds;
            }

            if(foundBoardInfo != null && foundBoardInfo.extraTrophies > finalMaxExtraTrophiesAfterMerge)
            {
                finalMaxExtraTrophiesAfterMerge = foundBoardInfo.extraTrophies;
            }

            einsteinGame.databaseManager.AddOrUpdateBoardBestTimeAndExtraTrophies(difficulty, boardNum, finalBestTimeAfterMerge, finalMaxExtraTrophiesAfterMerge);
        }
    }


    //------------------------------------------------------------
    private EinsteinCloudUploadBoardShortInfo FindBoardInList(List<EinsteinCloudUploadBoardShortInfo> refList,
                                                              int boardNum)
    {
        // Linear scan that returns the first record with a matching board number, or null.
        for(int i = 0; i < refList.Count; i++)
        {
            if(refList[i].boardNum == boardNum)
            {
                return refList[i];
            }
        }

        return null;
    }


    //------------------------------------------------------------
    private void DoCheckIfHasProgressToUpload()
    {
        string accountToken = einsteinGame.prefsManager.GetCloudAccountToken();

        if(accountToken == null || accountToken.Length <= 3)
        {
            einsteinGame.ReportError("CHECK_PROGESS_BAD_ACCOUNT", null);
            return;
        }

        // The finished count and the database hash for each difficulty let the reply's diffChanged
        // array mark which difficulties differ.
        int[] clientDiffTextLineCount = new int[5];
        int[] clientDiffsHashcodes = new int[5];

        for(int i = 0; i < 5; i++)
        {
            EinsteinDifficultyType diffType = (EinsteinDifficultyType)i;
            
            clientDiffTextLineCount[i] = einsteinGame.databaseManager.GetCountOfBoardsFinished(diffType);
            clientDiffsHashcodes[i] = einsteinGame.databaseManager.GetHashcodeOfBoardsFinished(diffType);
        }

        EinsteinServerParamsCheckProgressToUpload cmdParams = new EinsteinServerParamsCheckProgressToUpload(clientDiffTextLineCount, 
                                                                                                             clientDiffsHashcodes, 
                                                                                                             accountToken);

        SendCommandToServer(SERVER_COMMAND_CHECK_NEED_UPLOAD_PROGRESS, cmdParams, HandleResponseCheckProgressToUpload);
    }


    //------------------------------------------------------------
    private void HandleResponseCheckProgressToUpload(bool isWwwError, 
                                                     EinsteinServerRawResponseHeader responseHeader)
    {
        if(isWwwError || responseHeader == null || responseHeader.status == null)
        {
            return;
        }

        if(!responseHeader.status.Equals("OK"))
        {
            einsteinGame.ReportError("CLOUD_ERROR_CHECK_PROGRESS_UPLOAD", null, responseHeader.status);
            Debug.Log("HandleResponseCheckProgressToUpload error: " + responseHeader.reason);
                        
            if(responseHeader.reason.Equals("BAD_LOGIN"))
            {
                //das is serious, clear data and start again
                einsteinGame.prefsManager.SetCloudAccountIsGuest(true);

                einsteinGame.prefsManager.SetCloudLoginEmail(string.Empty);
                einsteinGame.prefsManager.SetCloudLoginCode(string.Empty);

                einsteinGame.prefsManager.SetCloudAccountToken(string.Empty);
            }

            return;
        }

        EinsteinServerRawResponseInnerCheckProgressToUpload parsedResponse = null;
        try
        {
            parsedResponse = EinsteinServerRawResponseInnerCheckProgressToUpload.BuildFromRawBytes(responseHeader.contentsJSON);
        }
        catch(System.Exception)
        {
            return;
        }


        // Any changed difficulty is queued for upload and also schedules a full download, so
        // differences are merged in both directions.
        for(int i = 0; i < 5; i++)
        {
            if(!parsedResponse.diffChanged[i])
            {
                continue;
            }

            isPendingUploadBoardsToServer[i] = true;
            isPendingDownloadBoardsText = true;
        }        
    }


    //------------------------------------------------------------
    private void DoSendFinishedBoardsOfDifficulty(EinsteinDifficultyType diffType)
    {
        string accountToken = einsteinGame.prefsManager.GetCloudAccountToken();

        if(accountToken == null || accountToken.Length <= 3)
        {
            einsteinGame.ReportError("SEND_FINISHED_BOARDS_BAD_ACCOUNT", null);
            return;
        }

        // Reads the whole finished list for this difficulty. An empty list still sends zero-length
        // arrays with a count of 0.
        List<EinsteinCloudUploadBoardShortInfo> boardsFinished = einsteinGame.databaseManager.GetAllFinishedBoardsIdsAndBestTime(diffType);

        string diffString = diffType.ToString();
        int textArrayPairLength = boardsFinished.Count;
        int[] boardNumsArray = new int[textArrayPairLength];
        int[] boardBestTimesArray = new int[textArrayPairLength];
        int[] boardExtraTrophiesArray = new int[textArrayPairLength];

        for(int i = 0; i < textArrayPairLength; i++)
        {
            boardNumsArray[i] = boardsFinished[i].boardNum;
            boardBestTimesArray[i] = boardsFinished[i].bestTimeSeconds;
            // Trophies are sent plus one; ParseDownloadedProgressText undoes this with its
            // minus-one clamp.
            boardExtraTrophiesArray[i] = boardsFinished[i].extraTrophies + 1;
        }

        EinsteinServerParamsSendFinishedBoardsOfDifficulty cmdParams = new EinsteinServerParamsSendFinishedBoardsOfDifficulty(diffString, 
                                                                                                                              textArrayPairLength, 
                                                                                                                              boardNumsArray,
                                                                                                                              boardBestTimesArray,
                                                                                                                              boardExtraTrophiesArray,
                                                                                                                              accountToken);

        SendCommandToServer(SERVER_COMMAND_SEND_FINISHED_BOARDS, cmdParams, HandleResponseSendFinishedBoards);

        // Like the download, the analytics event fires when the request is queued, not on success.
        einsteinGame.analyticsEventManager.SendEvent(EinsteinAnalyticsEventType.CLOUD_UPLOAD_BOARDS_DIFF);
    }


    //------------------------------------------------------------
    private void HandleResponseSendFinishedBoards(bool isWwwError, 
                                                  EinsteinServerRawResponseHeader responseHeader)
    {
        // This handler acts only on failures; an OK reply changes nothing locally.
        if(isWwwError || responseHeader == null || responseHeader.status == null)
        {
            return;
        }

        if(!responseHeader.status.Equals("OK"))
        {
            einsteinGame.ReportError("CLOUD_ERROR_SEND_FINISHED_BOARDS", null, responseHeader.status);
            Debug.Log("HandleResponseSendFinishedBoards error: " + responseHeader.reason);

            // A rejected token resets the account to an empty guest, the same reset the other
            // handlers do.
            if(responseHeader.reason.Equals("BAD_LOGIN"))
            {
                einsteinGame.prefsManager.SetCloudAccountIsGuest(true);

                einsteinGame.prefsManager.SetCloudLoginEmail(string.Empty);
                einsteinGame.prefsManager.SetCloudLoginCode(string.Empty);

                einsteinGame.prefsManager.SetCloudAccountToken(string.Empty);
            }

            return;
        }
    }


    //------------------------------------------------------------
    public void DoSendSingleFinishedBoard(EinsteinDifficultyType diffType, int boardNum, int bestTimeSecs)
    {
        // Public and unthrottled, and it does not check the guest flag. It sends only the time,
        // with no trophy count.
        string accountToken = einsteinGame.prefsManager.GetCloudAccountToken();

        if(accountToken == null || accountToken.Length <= 3)
        {
            einsteinGame.ReportError("SEND_FINISHED_BOARD_BAD_ACCOUNT", null);
            return;
        }

        string diffString = diffType.ToString();

        EinsteinServerParamsSendSingleFinishedBoard cmdParams = new EinsteinServerParamsSendSingleFinishedBoard(diffString, 
                                                                                                                  boardNum, 
                                                                                                                  bestTimeSecs, 
                                                                                                                  accountToken);

        SendCommandToServer(SERVER_COMMAND_SEND_SINGLE_FINISHED_BOARD, cmdParams, HandleResponseSendSingleFinishedBoard);
    }


    //------------------------------------------------------------
    private void HandleResponseSendSingleFinishedBoard(bool isWwwError, 
                                                       EinsteinServerRawResponseHeader responseHeader)
    {
        if(isWwwError || responseHeader == null || responseHeader.status == null)
        {
            return;
        }

        if(!responseHeader.status.Equals("OK"))
        {
            einsteinGame.ReportError("CLOUD_ERROR_SEND_SINGLE_FINISHED_BOARD", null, responseHeader.status);
            Debug.Log("HandleResponseSendSingleFinishedBoard error: " + responseHeader.reason);

            // Same BAD_LOGIN reset as the batch upload handler.
            if(responseHeader.reason.Equals("BAD_LOGIN"))
            {
                einsteinGame.prefsManager.SetCloudAccountIsGuest(true);

                einsteinGame.prefsManager.SetCloudLoginEmail(string.Empty);
                einsteinGame.prefsManager.SetCloudLoginCode(string.Empty);

                einsteinGame.prefsManager.SetCloudAccountToken(string.Empty);
            }

            return;
        }
    }



    //------------------------------------------------------------    
    private IEnumerator PerformHttpPost(string jsonData, 
                                        System.Action<bool, EinsteinServerRawResponseHeader> HandleCommandResponse)
    {
        // The envelope JSON is sent as a raw UTF-8 body.
        byte[] binaryData = Encoding.UTF8.GetBytes(jsonData);
        
        UnityWebRequest postRequest = new UnityWebRequest(HTTP_URL_DORTALIN_EINSTEIN, UnityWebRequest.kHttpVerbPOST);

        postRequest.uploadHandler = new UploadHandlerRaw(binaryData);
        postRequest.downloadHandler = new DownloadHandlerBuffer();
        postRequest.SetRequestHeader("Content-Type", "application/json");
        // Chunked transfer is turned off, so the body goes out with a Content-Length header.
        postRequest.chunkedTransfer = false;

        yield return postRequest.SendWebRequest();

        // A transport error calls back with (true, null), which the handlers' null checks stop.
        if(!string.IsNullOrEmpty(postRequest.error))
        {
            Debug.Log("UnityWebRequest - Error: " + postRequest.error);

            einsteinGame.ReportError("CLOUD_WEB_REQUEST_ERROR", null, postRequest.error);
            postRequest.Dispose();
            HandleCommandResponse(true, null);
            yield break;
        }

        EinsteinServerRawResponseHeader parsedResponse = null;
        try
        {
            // If the body cannot be read as a header, parsedResponse stays null.
            parsedResponse = EinsteinServerRawResponseHeader.BuildFromRawBytes(postRequest.downloadHandler.text);
        }
        catch(System.Exception)
        {
            string detailsStr = "TXT: " + postRequest.downloadHandler.text;
            // The report keeps at most 32 characters of "TXT: " plus the body. A 40-character
            // string is cut to 32, while strings of 33 or 34 characters pass whole.
            if(detailsStr.Length >= 35)
            {
                detailsStr = detailsStr.Substring(0, 32);
            }

            einsteinGame.ReportError("JSON_CLOUD_PARSE_ERROR", null, detailsStr);
        }
        postRequest.Dispose();

        // an answer that can't be read is a failed request
        HandleCommandResponse(parsedResponse == null, parsedResponse);
    }


    //------------------------------------------------------------    
    private void SendCommandToServer(string commandName, 
                                     EinsteinServerBaseParams cmdParams,
                                     System.Action<bool, EinsteinServerRawResponseHeader> handleCommandResponse)
    {
        // If serialization throws, the exception is logged and the command is dropped. The handler
        // is never called, so login callers get no reply in that case.
        string finalJsonDataWithHeader = null;
        try
        {
            string cmdParamsSerializedToJson = cmdParams.SerializeDataToJson();
            finalJsonDataWithHeader = new EinsteinServerMobileCommandWrapper(commandName, cmdParamsSerializedToJson).SerializeDataToJson();
        }
        catch(System.Exception e)
        {
            Debug.LogException(e);
            return;
        }

        // The request runs as a coroutine on the game manager, so it depends on that object
        // staying active until the reply arrives.
        einsteinGame.StartCoroutine(PerformHttpPost(finalJsonDataWithHeader, handleCommandResponse));
    }
}


/// <summary>
/// One finished board as read from the local database. extraTrophies is kept in local form, one
/// less than the value exchanged with the server.
/// </summary>
public class EinsteinCloudUploadBoardShortInfo
{
    public int boardNum;
    public int bestTimeSeconds;
    public int extraTrophies;


    //------------------------------------------------------------ 
    public EinsteinCloudUploadBoardShortInfo(int boardNum, int boardBestTime, int extraTrophies)
    {
        this.boardNum = boardNum;
        this.bestTimeSeconds = boardBestTime;
        this.extraTrophies = extraTrophies;
    }
}
