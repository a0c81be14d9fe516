/*
 * Defines the JSON payloads exchanged with the game server, each a [Serializable] class whose
 * public fields JsonUtility writes and reads. Request classes derive from
 * EinsteinServerBaseParams, so each of them carries the account token and client version.
 * EinsteinServerMobileCommandWrapper pairs a command name with a JSON string. On the reply side,
 * EinsteinServerRawResponseHeader keeps its payload in the string contentsJSON, so that payload
 * needs a second parse, which the Inner classes' BuildFromRawBytes provide. Every class has the
 * same pair of helpers, taking and returning plain JSON text.
 */
using UnityEngine;

[System.Serializable]
public class EinsteinServerBaseParams
{
    public string accountToken;
    /// <summary>
    /// Set from CLIENT_COMM_VERSION when the object is constructed, so each request records the
    /// communication version it was built with unless the field is changed afterwards.
    /// </summary>
    public int clientVersion = EinsteinCloudSaveManager.CLIENT_COMM_VERSION;

    public EinsteinServerBaseParams(string accountToken)
    {
        this.accountToken = accountToken;
    }

    // Serialization
    public string SerializeDataToJson()
    {
        // JsonUtility writes only public serializable fields, so both accountToken and
        // clientVersion appear in the output.
        string resultText = JsonUtility.ToJson(this);
        return resultText;
    }

    /// <summary>
    /// Takes JSON text, not bytes; JsonUtility.FromJson fills the public fields whose names match
    /// keys in the text.
    /// </summary>
    public static EinsteinServerBaseParams BuildFromRawBytes(string dataString)
    {
        EinsteinServerBaseParams result = JsonUtility.FromJson<EinsteinServerBaseParams>(dataString);
        return result;
    }
}

//  ################################################################################################
//
//  This contains description for a command wrapper to send to the server, to be parsed afterwards.
//
[System.Serializable]
public class EinsteinServerMobileCommandWrapper
{
    /// <summary>
    /// jsonContents is a string field, so JSON placed in it is written as an escaped string inside
    /// this wrapper's JSON, not as a nested object.
    /// </summary>
    public string cmdName;
    public string jsonContents;
    /// <summary>
    /// Neither constructor argument sets this, so it is 1 for every wrapper unless assigned later.
    /// </summary>
    public int cmdVersion = 1;

    public EinsteinServerMobileCommandWrapper(string cmdName, string jsonContents)
    { 
        this.cmdName = cmdName;    
        this.jsonContents = jsonContents;
    }

    public string SerializeDataToJson()
    {
        string resultText = JsonUtility.ToJson(this);
        return resultText;
    }

    public static EinsteinServerMobileCommandWrapper BuildFromRawBytes(string dataString)
    {
        EinsteinServerMobileCommandWrapper result = JsonUtility.FromJson<EinsteinServerMobileCommandWrapper>(dataString);
        return result;
    }
}

/// <summary>
/// Sends a count and a hash for each of five difficulty levels in a fixed order.
/// </summary>
[System.Serializable]
public class EinsteinServerParamsCheckProgressToUpload : EinsteinServerBaseParams
{
    public int easyCount;
    public int easyHash;
    public int mediumCount;
    public int mediumHash;
    public int hardCount;
    public int hardHash;
    public int extremeCount;
    public int extremeHash;
    public int insaneCount;
    public int insaneHash;

    /// <summary>
    /// Both arrays are read at indexes 0 to 4 in the order easy, medium, hard, extreme, insane. An
    /// array shorter than five throws IndexOutOfRangeException, and any extra entries are ignored.
    /// Example: diffCount {12, 3, 0, 0, 0} gives easyCount 12 and mediumCount 3.
    /// </summary>
    public EinsteinServerParamsCheckProgressToUpload(int[] diffCount, int[] diffHash, string accountToken) : base(accountToken)
    {
        easyCount = diffCount[0];
        mediumCount = diffCount[1];
        hardCount = diffCount[2];
        extremeCount = diffCount[3];
        insaneCount = diffCount[4];

        easyHash = diffHash[0];
        mediumHash = diffHash[1];
        hardHash = diffHash[2];
        extremeHash = diffHash[3];
        insaneHash = diffHash[4];
    }

    // Serialization
    public string SerializeDataToJson()
    {
        // The method has no override keyword, so it hides the base method, and which one runs
        // depends on the static type of the reference used.
        string resultText = JsonUtility.ToJson(this);
        return resultText;
    }

    public static EinsteinServerParamsCheckProgressToUpload BuildFromRawBytes(string dataString)
    {
        EinsteinServerParamsCheckProgressToUpload result = JsonUtility.FromJson<EinsteinServerParamsCheckProgressToUpload>(dataString);
        return result;
    }
}

/// <summary>
/// Request keyed only by a device ID; the base class is given string.Empty as its token.
/// </summary>
[System.Serializable]
public class EinsteinServerParamsCreateGuestAccount : EinsteinServerBaseParams
{
    public string deviceId;

    public EinsteinServerParamsCreateGuestAccount(string deviceId) : base(string.Empty)
    {
        this.deviceId = deviceId;
    }

    // Serialization
    public string SerializeDataToJson()
    {
        string resultText = JsonUtility.ToJson(this);
        return resultText;
    }

    public static EinsteinServerParamsCreateGuestAccount BuildFromRawBytes(string dataString)
    {
        EinsteinServerParamsCreateGuestAccount result = JsonUtility.FromJson<EinsteinServerParamsCreateGuestAccount>(dataString);
        return result;
    }
}

/// <summary>
/// First step of an email login, sending only the address; the second-step class sends the same
/// address again together with the code.
/// </summary>
[System.Serializable]
public class EinsteinServerParamsLoginFirstStepEmail : EinsteinServerBaseParams
{
    public string loginEmail;

    public EinsteinServerParamsLoginFirstStepEmail(string loginEmail, string accountToken) : base(accountToken)
    {
        this.loginEmail = loginEmail;
    }

    // Serialization
    public string SerializeDataToJson()
    {
        string resultText = JsonUtility.ToJson(this);
        return resultText;
    }

    public static EinsteinServerParamsLoginFirstStepEmail BuildFromRawBytes(string dataString)
    {
        EinsteinServerParamsLoginFirstStepEmail result = JsonUtility.FromJson<EinsteinServerParamsLoginFirstStepEmail>(dataString);
        return result;
    }
}

[System.Serializable]
public class EinsteinServerParamsLoginSecondStepCode : EinsteinServerBaseParams
{
    public string loginEmail;
    public string loginCode;

    public EinsteinServerParamsLoginSecondStepCode(string loginEmail, string loginCode, string accountToken) : base(accountToken)
    {
        this.loginEmail = loginEmail;
        this.loginCode = loginCode;
    }

    // Serialization
    public string SerializeDataToJson()
    {
        string resultText = JsonUtility.ToJson(this);
        return resultText;
    }

    public static EinsteinServerParamsLoginSecondStepCode BuildFromRawBytes(string dataString)
    {
        EinsteinServerParamsLoginSecondStepCode result = JsonUtility.FromJson<EinsteinServerParamsLoginSecondStepCode>(dataString);
        return result;
    }
}

/// <summary>
/// Uploads every finished board of one difficulty in a single request, as parallel arrays.
/// </summary>
[System.Serializable]
public class EinsteinServerParamsSendFinishedBoardsOfDifficulty : EinsteinServerBaseParams
{
    public string diffType;
    public int numBoards;
    public int[] boardNums;
    public int[] boardTimes;
    public int[] boardTrophies;

    /// <summary>
    /// boardNums, boardTimes and boardTrophies are parallel: entry i of each describes the same
    /// board, so their lengths should match numBoards. Example: boardNums {3, 7}, boardTimes {95,
    /// 140} and boardTrophies {1, 2} pair board 3 with time 95 and 1 trophy, and board 7 with 140
    /// and 2.
    /// </summary>
    public EinsteinServerParamsSendFinishedBoardsOfDifficulty(
        string diffType, int numBoards, int[] boardNums, int[] boardTimes, int[] boardTrophies, string accountToken) : base(accountToken)
    {
        this.diffType = diffType;
        this.numBoards = numBoards;
        // The arrays are stored by reference, not copied, so changes made to them before
        // SerializeDataToJson is called show up in the JSON.
        this.boardNums = boardNums;
        this.boardTimes = boardTimes;
        this.boardTrophies = boardTrophies;
    }

    // Serialization
    public string SerializeDataToJson()
    {
        string resultText = JsonUtility.ToJson(this);
        return resultText;
    }

    public static EinsteinServerParamsSendFinishedBoardsOfDifficulty BuildFromRawBytes(string dataString)
    {
        EinsteinServerParamsSendFinishedBoardsOfDifficulty result = JsonUtility.FromJson<EinsteinServerParamsSendFinishedBoardsOfDifficulty>(dataString);
        return result;
    }
}

/// <summary>
/// Reports a single finished board and its best time in seconds, with the difficulty given as a
/// string.
/// </summary>
[System.Serializable]
public class EinsteinServerParamsSendSingleFinishedBoard : EinsteinServerBaseParams
{
    public string diffType;
    public int boardNum;
    public int bestTimeSeconds;

    public EinsteinServerParamsSendSingleFinishedBoard(string diffType, int boardNum, int bestTimeSecs, string accountToken) : base(accountToken)
    {
        this.diffType = diffType;
        this.boardNum = boardNum;
        this.bestTimeSeconds = bestTimeSecs;
    }

    // Serialization
    public string SerializeDataToJson()
    {
        string resultText = JsonUtility.ToJson(this);
        return resultText;
    }

    public static EinsteinServerParamsSendSingleFinishedBoard BuildFromRawBytes(string dataString)
    {
        EinsteinServerParamsSendSingleFinishedBoard result = JsonUtility.FromJson<EinsteinServerParamsSendSingleFinishedBoard>(dataString);
        return result;
    }
}

/*
 * 
 * These are used to parse server responses.
 *
 */

[System.Serializable]
public class EinsteinServerRawResponseHeader
{
    public int responseId;
    public int originalCmdId;
    public string originalCmdName;
    public string status;
    public string reason;
    /// <summary>
    /// Being a string, this holds JSON text that is not parsed along with the header; it must be
    /// passed to the matching Inner class's BuildFromRawBytes.
    /// </summary>
    public string contentsJSON;

    // Serialization
    public string SerializeDataToJson()
    {
        string resultText = JsonUtility.ToJson(this);
        return resultText;
    }

    public static EinsteinServerRawResponseHeader BuildFromRawBytes(string dataString)
    {
        EinsteinServerRawResponseHeader result = JsonUtility.FromJson<EinsteinServerRawResponseHeader>(dataString);
        return result;
    }
}

[System.Serializable]
public class EinsteinServerRawResponseInnerCheckProgressToUpload
{
    /// <summary>
    /// The length comes from the reply itself, with no separate count, so this class does not fix
    /// it at five entries.
    /// </summary>
    public bool[] diffChanged;

    // Serialization
    public string SerializeDataToJson()
    {
        string resultText = JsonUtility.ToJson(this);
        return resultText;
    }

    public static EinsteinServerRawResponseInnerCheckProgressToUpload BuildFromRawBytes(string dataString)
    {
        EinsteinServerRawResponseInnerCheckProgressToUpload result = JsonUtility.FromJson<EinsteinServerRawResponseInnerCheckProgressToUpload>(dataString);
        return result;
    }
}

/// <summary>
/// Guest creation and the second login step both reply with a single accountToken field, the same
/// key that EinsteinServerBaseParams sends.
/// </summary>
[System.Serializable]
public class EinsteinServerRawResponseInnerCreateGuestAccount
{
    public string accountToken;

    // Serialization
    public string SerializeDataToJson()
    {
        string resultText = JsonUtility.ToJson(this);
        return resultText;
    }

    public static EinsteinServerRawResponseInnerCreateGuestAccount BuildFromRawBytes(string dataString)
    {
        EinsteinServerRawResponseInnerCreateGuestAccount result = JsonUtility.FromJson<EinsteinServerRawResponseInnerCreateGuestAccount>(dataString);
        return result;
    }
}

[System.Serializable]
public class EinsteinServerRawResponseInnerLoginSecondStep
{
    public string accountToken;

    // Serialization
    public string SerializeDataToJson()
    {
        string resultText = JsonUtility.ToJson(this);
        return resultText;
    }

    public static EinsteinServerRawResponseInnerLoginSecondStep BuildFromRawBytes(string dataString)
    {
        EinsteinServerRawResponseInnerLoginSecondStep result = JsonUtility.FromJson<EinsteinServerRawResponseInnerLoginSecondStep>(dataString);
        return result;
    }
}

//  ################################################################################################
