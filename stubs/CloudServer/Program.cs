// Stands in for the game's cloud server: the commands EinsteinCloudSaveManager posts to /spawnapi/EinsteinAPI and the
// progress files it downloads from /einstein/<accountToken>.txt. Accounts are kept in memory.
// Start: dotnet run --project stubs/CloudServer -- <port>   (then run the game with UNITY_WEB_BASE_URL=http://127.0.0.1:<port>)
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading;

public class CloudServer
{
    class Account
    {
        public string token = Guid.NewGuid().ToString("N");
        public string email;
        // per difficulty (0..4): board number -> { best time in seconds, trophies as the game sends them (extra trophies + 1) }
        public Dictionary<int, int[]>[] boards = Enumerable.Range(0, 5).Select(i => new Dictionary<int, int[]>()).ToArray();
    }

    class LoginCode
    {
        public string code;
        public DateTime madeAt;
    }

    static readonly string[] Difficulties = { "EASY", "MEDIUM", "HARD", "EXTREME", "INSANE" };
    // quotes inside contentsJSON written as \" rather than \u0022
    static readonly JsonSerializerOptions PlainJson = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    readonly object sync = new object();
    readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
    readonly Dictionary<string, LoginCode> codes = new Dictionary<string, LoginCode>();
    readonly Random random = new Random();
    HttpListener listener;
    volatile bool stopped;
    int responseCount;

    public static void Main(string[] args)
    {
        int port = int.Parse(args[0]);
        new CloudServer().Start(port);
        Console.WriteLine("cloud server listening on http://127.0.0.1:" + port);
        Thread.Sleep(Timeout.Infinite);
    }

    /// <summary>The last login code made for that email (it can't be mailed), or null.</summary>
    public string LastCode(string email)
    {
        lock (sync)
        {
            return codes.TryGetValue(email, out LoginCode login) ? login.code : null;
        }
    }

    public void Start(int port)
    {
        listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    public void Stop()
    {
        stopped = true;
        listener.Close();
    }

    void Serve()
    {
        while (true)
        {
            HttpListenerContext context;
            try
            {
                context = listener.GetContext();
            }
            catch (Exception) when (stopped)
            {
                return;
            }

            HttpListenerRequest request = context.Request;
            string path = request.Url.AbsolutePath;
            string answer = null;
            lock (sync)
            {
                if (request.HttpMethod == "POST" && path == "/spawnapi/EinsteinAPI")
                {
                    answer = RunCommand(JsonNode.Parse(new StreamReader(request.InputStream).ReadToEnd()));
                }
                else if (request.HttpMethod == "GET" && path.StartsWith("/einstein/") && path.EndsWith(".txt")
                         && accounts.TryGetValue(path.Substring(10, path.Length - 14), out Account account))
                {
                    answer = ProgressText(account);
                }
            }

            if (answer == null)
            {
                context.Response.StatusCode = 404;
            }
            else
            {
                byte[] bytes = Encoding.UTF8.GetBytes(answer);
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            context.Response.Close();
        }
    }

    string RunCommand(JsonNode wrapper)
    {
        string cmdName = (string)wrapper["cmdName"];
        JsonNode cmd = JsonNode.Parse((string)wrapper["jsonContents"]);
        JsonObject contents = new JsonObject();
        string reason = null;

        if (cmdName == "CmdEinsteinCreateGuestAccount")
        {
            Account guest = new Account();
            accounts[guest.token] = guest;
            contents["accountToken"] = guest.token;
        }
        else if (!accounts.TryGetValue((string)cmd["accountToken"] ?? string.Empty, out Account account))
        {
            reason = "BAD_LOGIN";
        }
        else if (cmdName == "CmdEinsteinLoginFirstStep")
        {
            string email = (string)cmd["loginEmail"];
            if (!Regex.IsMatch(email ?? string.Empty, @"^[^@\s]+@[^@\s]+\.[^@\s]+$"))
            {
                reason = "BAD_EMAIL";
            }
            else
            {
                LoginCode login = new LoginCode { code = random.Next(1000000).ToString("D6"), madeAt = DateTime.UtcNow };
                codes[email] = login;
                Console.WriteLine("code for " + email + ": " + login.code);
            }
        }
        else if (cmdName == "CmdEinsteinLoginSecondStep")
        {
            string email = (string)cmd["loginEmail"];
            string code = (string)cmd["loginCode"];
            if (!Regex.IsMatch(code ?? string.Empty, "^[0-9]{6}$"))
            {
                reason = "BAD_CODE_FORMAT";
            }
            else if (!codes.TryGetValue(email, out LoginCode login) || login.code != code)
            {
                reason = "WRONG_CODE";
            }
            else if (DateTime.UtcNow - login.madeAt > TimeSpan.FromMinutes(10))
            {
                reason = "EXPIRED_CODE";
            }
            else
            {
                codes.Remove(email);
                Account owner = accounts.Values.FirstOrDefault(a => a.email == email);
                if (owner == null)
                {
                    // a new email: the guest account becomes it (an account already bound to another email stays so)
                    owner = account.email == null ? account : new Account();
                    owner.email = email;
                    accounts[owner.token] = owner;
                }
                contents["accountToken"] = owner.token;
            }
        }
        else if (cmdName == "CmdEinsteinCheckNeedUpload")
        {
            JsonArray diffChanged = new JsonArray();
            for (int i = 0; i < 5; i++)
            {
                string name = Difficulties[i].ToLowerInvariant();
                int hash = account.boards[i].Sum(b => b.Key + b.Value[0] + b.Value[1]);
                diffChanged.Add((int)cmd[name + "Count"] != account.boards[i].Count || (int)cmd[name + "Hash"] != hash);
            }
            contents["diffChanged"] = diffChanged;
        }
        else if (cmdName == "CmdEinsteinSendFinishedBoards")
        {
            int diff = Array.IndexOf(Difficulties, (string)cmd["diffType"]);
            int numBoards = (int)cmd["numBoards"];
            for (int i = 0; i < numBoards; i++)
            {
                Keep(account, diff, (int)cmd["boardNums"][i], (int)cmd["boardTimes"][i], (int)cmd["boardTrophies"][i]);
            }
        }
        else if (cmdName == "CmdEinsteinSendSingleFinishedBoard")
        {
            Keep(account, Array.IndexOf(Difficulties, (string)cmd["diffType"]), (int)cmd["boardNum"], (int)cmd["bestTimeSeconds"], 1);
        }
        else
        {
            reason = "UNKNOWN_COMMAND";
        }

        JsonObject header = new JsonObject
        {
            ["responseId"] = ++responseCount,
            ["originalCmdId"] = 0,
            ["originalCmdName"] = cmdName,
            ["status"] = reason == null ? "OK" : "ERROR",
            ["reason"] = reason ?? string.Empty,
            ["contentsJSON"] = contents.ToJsonString(PlainJson)
        };
        return header.ToJsonString(PlainJson);
    }

    // better time and more trophies win
    static void Keep(Account account, int diff, int boardNum, int bestTime, int trophies)
    {
        if (account.boards[diff].TryGetValue(boardNum, out int[] kept))
        {
            bestTime = Math.Min(bestTime, kept[0]);
            trophies = Math.Max(trophies, kept[1]);
        }
        account.boards[diff][boardNum] = new[] { bestTime, trophies };
    }

    // the lines ParseDownloadedProgressText reads: "difficulty;board;bestTime;trophies;"
    static string ProgressText(Account account)
    {
        StringBuilder text = new StringBuilder();
        for (int i = 0; i < 5; i++)
        {
            foreach (KeyValuePair<int, int[]> board in account.boards[i].OrderBy(b => b.Key))
            {
                text.Append(i + ";" + board.Key + ";" + board.Value[0] + ";" + board.Value[1] + ";\n");
            }
        }
        return text.ToString();
    }
}
