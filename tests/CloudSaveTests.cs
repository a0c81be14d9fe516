/*
 * Checks cloud save end to end: each test starts a CloudServer on a free loopback port, hands its
 * URL to the game through UNITY_WEB_BASE_URL before the player starts, and then drives the login
 * panels with player commands. Login codes come from server.LastCode, and uploaded progress is
 * read back over HTTP as the file for each account token. Because the game talks to the server
 * between frames, WaitFor runs frames until a condition holds. One test switches to a second data
 * folder to act as another device and checks how the game merges the downloaded boards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using Xunit;

/// <summary>
/// Cloud save: the game against the cloud server stand-in, started by each test on a free local port.
/// </summary>
public class CloudSaveTests : GameTest
{
    private const string Email = "ann@example.com";
    /// <summary>
    /// StartServer is static and runs as the base constructor argument, before the constructor body
    /// can set fields, so it leaves the server here for the body to pick up; ThreadStatic gives
    /// each thread its own slot.
    /// </summary>
    [ThreadStatic] private static CloudServer starting;
    private static readonly HttpClient http = new HttpClient();
    private readonly CloudServer server;
    private readonly string baseUrl;

    /// <summary>
    /// The server has to be listening and the URL set before GameTest starts the player.
    /// </summary>
    public CloudSaveTests() : base(StartServer())
    {
        server = starting;
        // Read back from the variable that GameTest set from the returned dictionary.
        baseUrl = Environment.GetEnvironmentVariable("UNITY_WEB_BASE_URL");
    }

    private static Dictionary<string, string> StartServer()
    {
        // Binding to port 0 lets the OS choose a free port; the probe stops again so the
        // CloudServer can bind to that port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        starting = new CloudServer();
        starting.Start(port);
        return new Dictionary<string, string> { { "UNITY_WEB_BASE_URL", "http://127.0.0.1:" + port } };
    }

    public override void Dispose()
    {
        server.Stop();
        base.Dispose();
    }

    /// <summary>
    /// The show command prints text starting with "no active object" when the named object is not
    /// active.
    /// </summary>
    private bool Shown(string name) => !Run("show " + name).StartsWith("no active object");

    /// <summary>Runs frames until done holds (the cloud manager talks to the server every 5.32 s).</summary>
    private void WaitFor(Func<bool> done, string what)
    {
        // Capped at 2000 frames; on timeout, the assertion names what was awaited.
        for (int i = 0; i < 2000 && !done(); i++) UnityEngine.EngineLoop.RunFrame();
        Assert.True(done(), "timed out waiting for " + what);
    }

    private string GuestToken()
    {
        // The token is empty until the guest account is made (see the first test).
        WaitFor(() => Game.prefsManager.GetCloudAccountToken().Length > 3, "the guest account");
        return Game.prefsManager.GetCloudAccountToken();
    }

    private void AskCode(string email)
    {
        Run("click ButtonCloudSave", "type InputEmail " + email, "click ButtonEmailConfirm");
        // Waits for either panel, since this helper serves both valid and invalid emails.
        WaitFor(() => Shown("PanelCloudSaveLoginCode") || Shown("PanelCloudSaveLoginError"), "an answer to the email");
    }

    private void LogIn(string email)
    {
        AskCode(email);
        Run("type InputCode " + server.LastCode(email), "click ButtonCodeConfirm");
        WaitFor(() => Shown("PanelCloudSaveLoggedIn"), "the logged in panel");
    }

    /// <summary>
    /// Blocks on .Result; an empty body means the server knows the account but holds no boards for
    /// it.
    /// </summary>
    private string ProgressFile(string token) => http.GetStringAsync(baseUrl + "/einstein/" + token + ".txt").Result;

    /// <summary>
    /// Sorted by board number as "num:time:trophies" joined by spaces, for example "3:120:2
    /// 4:60:1".
    /// </summary>
    private string FinishedBoards(EinsteinDifficultyType diff) => string.Join(" ",
        Game.databaseManager.GetAllFinishedBoardsIdsAndBestTime(diff).OrderBy(b => b.boardNum).Select(b => b.boardNum + ":" + b.bestTimeSeconds + ":" + b.extraTrophies));

    [Fact]
    public void GuestAccountIsCreatedAtFirstStart()
    {
        Assert.Equal("", Game.prefsManager.GetCloudAccountToken());

        string token = GuestToken();

        Assert.True(Game.prefsManager.IsCloudAccountGuest());
        Assert.Equal("", ProgressFile(token)); // the server knows the account, with no boards yet
    }

    [Fact]
    public void LoginWithEmailAndCodeShowsTheEmail()
    {
        string guest = GuestToken();

        AskCode(Email);
        Assert.True(Shown("PanelCloudSaveLoginCode"));
        Run("type InputCode " + server.LastCode(Email), "click ButtonCodeConfirm");
        WaitFor(() => Shown("PanelCloudSaveLoggedIn"), "the logged in panel");

        Assert.Contains("Logged in to email: " + Email, Run("show PanelCloudSaveLoggedIn"));
        Assert.False(Game.prefsManager.IsCloudAccountGuest());
        Assert.Equal(guest, Game.prefsManager.GetCloudAccountToken()); // a new email: the guest account became it
    }

    [Fact]
    public void BadEmailShowsTheErrorPanel()
    {
        GuestToken();

        AskCode("not-an-email");

        Assert.Contains("Login Error: Invalid Email", Run("show PanelCloudSaveLoginError"));
    }

    [Fact]
    public void WrongCodeShowsTheErrorPanel()
    {
        GuestToken();
        AskCode(Email);

        // Adding one modulo a million always differs from the real code and stays six digits:
        // "999999" becomes "000000".
        string wrong = ((int.Parse(server.LastCode(Email)) + 1) % 1000000).ToString("D6");
        Run("type InputCode " + wrong, "click ButtonCodeConfirm");
        WaitFor(() => Shown("PanelCloudSaveLoginError"), "the error panel");

        Assert.Contains("Login Error: Wrong Code", Run("show PanelCloudSaveLoginError"));
        Assert.True(Game.prefsManager.IsCloudAccountGuest());
    }

    [Fact]
    public void NoServerShowsNoInternet()
    {
        GuestToken();
        // Stopped after the guest account exists, so only the email request meets no server.
        server.Stop();

        AskCode(Email);

        Assert.Contains("Login Error: No Internet", Run("show PanelCloudSaveLoginError"));
    }

    [Fact]
    public void LogoutClearsTheAccount()
    {
        string guest = GuestToken();
        LogIn(Email);

        Run("click ButtonCloudLogout");

        // Logging out closes the panels container.
        Assert.False(Shown("PanelsContainer"));
        Assert.True(Game.prefsManager.IsCloudAccountGuest());
        Assert.Equal("", Game.prefsManager.GetCloudLoginEmail());
        Assert.NotEqual(guest, GuestToken()); // a new guest account is made
        Run("click ButtonCloudSave");
        Assert.True(Shown("PanelCloudSaveLoginEmail"));
    }

    [Fact]
    public void WonBoardIsUploaded()
    {
        string token = GuestToken();
        // The 8 s wait lets the match open fully before its squares are set.
        Run("click ButtonEasy", "click BoardElem_1", "wait 8");
        var match = Game.currentMatch;

        // the squares are filled with the answer through the match's own setter (as the keypad does)
        for (int l = 0; l < match.numLinesVars; l++)
            for (int c = 0; c < match.numColsElements; c++)
                for (int e = 0; e < match.numColsElements; e++)
                    match.SetElementIsPossible(l, c, e, e == match.ShiftElementFromSpriteToMatch(l, match.correctElement[l, c]));
        // One frame-second lets the match detect that it is finished.
        Run("wait 1");

        Assert.True(match.finished);
        WaitFor(() => ProgressFile(token) != "", "the upload");
        // The expected line includes the match time cut to whole seconds.
        Assert.Equal("0;1;" + (int)match.currentTimeSeconds + ";1;\n", ProgressFile(token));
    }

    [Fact]
    public void ProgressOfTheAccountIsDownloadedAndMerged()
    {
        // first device: a finished board uploaded after login
        GuestToken();
        Game.databaseManager.AddOrUpdateBoardBestTimeAndExtraTrophies(EinsteinDifficultyType.EASY, 3, 120, 2);
        Game.databaseManager.AddOrUpdateBoardBestTimeAndExtraTrophies(EinsteinDifficultyType.EASY, 4, 90, 0);
        Game.databaseManager.AddOrUpdateBoardBestTimeAndExtraTrophies(EinsteinDifficultyType.EASY, 5, 70, 1);
        LogIn(Email);
        string account = Game.prefsManager.GetCloudAccountToken();
        WaitFor(() => ProgressFile(account).Contains("0;3;120;3;"), "the upload of the first device's boards");

        // second device: a worse time and fewer medals on board 3, a better time on board 4, no board 5
        string otherDir = DataDir + "-other";
        // Restart reads this variable, so the game starts in an empty folder that acts as a second
        // device; GameTest.Dispose deletes only DataDir, hence the finally block.
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", otherDir);
        try
        {
            Restart();
            GuestToken();
            Game.databaseManager.AddOrUpdateBoardBestTimeAndExtraTrophies(EinsteinDifficultyType.EASY, 3, 200, 0);
            Game.databaseManager.AddOrUpdateBoardBestTimeAndExtraTrophies(EinsteinDifficultyType.EASY, 4, 60, 1);
            LogIn(Email);
            // Logging in with the same email on the second device gives the first device's account
            // token.
            Assert.Equal(account, Game.prefsManager.GetCloudAccountToken());

            Restart(); // a logged in start: the loading panel shows until the download is under way
            Assert.True(Shown("PanelCloudLoadingProgress"));
            WaitFor(() => !Shown("PanelCloudLoadingProgress"), "the download");
            // Board 3 keeps 120 s and 2 extra trophies over 200:0, board 4 takes this device's 60
            // s and 1 over 90:0, and board 5 comes only from the cloud.
            WaitFor(() => FinishedBoards(EinsteinDifficultyType.EASY) == "3:120:2 4:60:1 5:70:1", "the merge");
        }
        finally
        {
            // A folder that cannot be deleted is ignored so the cleanup cannot fail the test.
            try { Directory.Delete(otherDir, true); } catch (IOException) { }
        }
    }
}
