using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: starts the game through the player in a fresh data folder, and fails the test
/// when the game logged an exception while it ran.
/// </summary>
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// A new folder per test object, so no test sees saved data of another.
    /// </summary>
    protected readonly string DataDir = Path.Combine(Path.GetTempPath(), "einstein-test-" + Guid.NewGuid().ToString("N"));
    protected readonly List<string> Log = new List<string>();
    private int exceptions;

    protected GameTest() : this(null) { }

    /// <summary>env: settings of the run (e.g. UNITY_WEB_BASE_URL, LANG), set before the game starts.</summary>
    protected GameTest(IDictionary<string, string> env)
    {
        // Environment variables are process-wide, and test parallelization is off for the assembly
        // so no two tests set them at once.
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", DataDir);
        // Cleared so a base URL set for an earlier test does not stay for this one; env entries
        // below are applied after the defaults and override them.
        Environment.SetEnvironmentVariable("UNITY_WEB_BASE_URL", null);
        Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
        if (env != null) foreach (var pair in env) Environment.SetEnvironmentVariable(pair.Key, pair.Value);
        // Subscribed before the game starts, so startup messages are captured too.
        EngineLoop.LogWritten += Log.Add;
        Player.Start();
    }

    protected EinsteinGameManager Game => EinsteinGameManager.INSTANCE;

    /// <summary>Runs typed player commands; returns what they printed.</summary>
    protected string Run(params string[] commands)
    {
        var output = "";
        foreach (var command in commands) output += Player.Execute(command);
        return output;
    }

    /// <summary>Quits and starts the game again on the same data folder.</summary>
    protected void Restart()
    {
        // Keeps the exception count of the run ending here before the game starts again.
        exceptions += EngineLoop.ExceptionCount;
        Player.Start();
    }

    /// <summary>Long-presses the answer into every square, its columns in the order the opened first line gives.</summary>
    protected void TypeTheAnswer()
    {
        var match = Game.currentMatch;
        int Key(int line, int answerCol) => match.ShiftElementFromSpriteToMatch(line, match.correctElement[line, answerCol]);
        for (int answerCol = 0; answerCol < match.numColsElements; answerCol++)
        {
            // Falls back to the answer's own column when no board column matches.
            int col = answerCol;
            for (int c = 0; c < match.numColsElements; c++)
            {
                // The board column is the one whose first line already holds this answer column's
                // element.
                if (match.GetSingleSelectedElement(0, c) == Key(0, answerCol)) { col = c; }
            }
            for (int line = 0; line < match.numLinesVars; line++)
            {
                // A hold of 0.7 s is a long press, which sets the element instead of toggling it.
                Run("click WorldSquare_Line" + line + "_Col" + col, "hold Keypad_" + Key(line, answerCol) + " 0.7");
            }
        }
    }

    protected bool Logged(string fragment) => Log.Exists(line => line.Contains(fragment));

    public virtual void Dispose()
    {
        EngineLoop.LogWritten -= Log.Add;
        exceptions += EngineLoop.ExceptionCount;
        // The assert comes last, so the game is reset and the folder deleted even when the test
        // fails.
        EngineLoop.Reset();
        try { Directory.Delete(DataDir, true); } catch (IOException) { }
        Assert.True(exceptions == 0, "the game logged an exception:\n" + string.Join("\n", Log.FindAll(l => l.Contains("Exception"))));
    }
}
