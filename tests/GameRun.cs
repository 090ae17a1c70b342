using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using Xunit;

/// <summary>
/// A fresh game in a child process, as the README starts it: its own saved-data file, the player's
/// commands on standard input, and what it printed. No run may print an error.
/// </summary>
public class GameRun
{
    public readonly string Output;
    public readonly string PrefsPath;

    GameRun(string output, string prefsPath)
    {
        Output = output;
        PrefsPath = prefsPath;
    }

    /// <summary>Saved data with every level unlocked and the coins given.</summary>
    public static Dictionary<string, object> Unlocked(int coins)
    {
        var prefs = new Dictionary<string, object> { ["XHZCoin"] = coins };
        for (int i = 0; i < 10; i++) prefs["LevelUnlockState" + i] = 1;
        return prefs;
    }

    /// <summary>The commands that open the level select and enter a level.</summary>
    public static string[] Enter(int level)
    {
        return new[] { "click TitlePanel OpenSelectLevel", "wait 0.5", "click Level" + level, "wait 1" };
    }

    public static GameRun Play(IEnumerable<string> commands, object prefs = null, string prefsPath = null, bool rewards = false)
    {
        prefsPath = prefsPath ?? Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");
        if (prefs != null) File.WriteAllText(prefsPath, JsonSerializer.Serialize(prefs));
        var start = new ProcessStartInfo("dotnet")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false,
        };
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, rewards ? "Tests.dll" : "Example.dll"));
        start.Environment["PLAYERPREFS_PATH"] = prefsPath;
        using var process = Process.Start(start);
        process.StandardInput.Write(string.Join("\n", commands) + "\n");
        process.StandardInput.Close();
        string output = process.StandardOutput.ReadToEnd();
        Assert.True(process.WaitForExit(120000));
        Assert.DoesNotContain("error:", output);
        return new GameRun(output, prefsPath);
    }

    public static GameRun Play(params string[] commands)
    {
        return Play((IEnumerable<string>)commands);
    }

    /// <summary>What the game printed after that command was echoed (the last time, or the first), up to the next command.</summary>
    public string After(string command, bool first = false)
    {
        string echo = "> " + command + "\n";
        int start = first ? Output.IndexOf(echo, StringComparison.Ordinal) : Output.LastIndexOf(echo, StringComparison.Ordinal);
        Assert.True(start >= 0, "not run: " + command);
        string rest = Output.Substring(start + command.Length + 3);
        int end = rest.IndexOf("\n> ", StringComparison.Ordinal);
        return end < 0 ? rest : rest.Substring(0, end + 1);
    }

    /// <summary>The names of the active objects (without their texts) that a show command printed.</summary>
    public string[] Shown(string command, bool first = false)
    {
        return After(command, first).Split('\n').Select(l => l.Trim().Split(':')[0]).Where(l => l.Length > 0).ToArray();
    }

    public int Pref(string key)
    {
        var value = JsonNode.Parse(File.ReadAllText(PrefsPath))[key];
        return value == null ? 0 : value.GetValue<int>();
    }
}
