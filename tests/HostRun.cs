// Runs the host start as the player does: a fresh process, commands on standard input, its own
// data folder (GAME_DATA_PATH); returns what it printed.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class HostRun
{
    // What a player types to reach a place, shared by the tests.
    public const string ToMain = "frames 200; send Intro Single; frames 3; ";
    public const string ToRun = ToMain + "send \"UI Root (2D)\" Play; frames 200; ";
    public const string ToRace = ToMain + "send \"UI Root (2D)\" LevelRight; send \"UI Root (2D)\" Play; frames 320; ";
    public const string NewCareer = "frames 200; click Career Intro Career; click New Intro New; click Easy Intro LevelSet; frames 3; send MenuController CloseHelp; ";
    public const string LoadCareer = "frames 200; click Career Intro Career; click Load Intro Load; frames 3; ";
    public static string Lap(string truck) => $"trigger \"{truck}\" Finish; trigger \"{truck}\" Check1; trigger \"{truck}\" Check2; trigger \"{truck}\" Finish; ";

    public readonly string DataPath = NewDataPath();

    static string NewDataPath() => Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    /// <summary>A fresh data folder for a test that runs the game's code in this process.</summary>
    public static string FreshData()
    {
        var path = NewDataPath();
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", path);
        return path;
    }
    public readonly Dictionary<string, string> Env = new Dictionary<string, string>();

    /// <summary>Runs the commands; refusals: commands that are meant to be refused with an error line.</summary>
    public string Run(string commands, string scene = null, bool refusals = false)
    {
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "host.dll") + (scene == null ? "" : " " + scene))
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
            WorkingDirectory = AppContext.BaseDirectory,
        };
        start.Environment["GAME_DATA_PATH"] = DataPath;
        start.Environment.Remove("GAME_SERVER_URL");
        foreach (var e in Env) start.Environment[e.Key] = e.Value;
        using var process = Process.Start(start);
        var error = process.StandardError.ReadToEndAsync();
        process.StandardInput.Write(commands.Replace("; ", "\n") + "\n");
        process.StandardInput.Close();
        var output = process.StandardOutput.ReadToEnd();
        Assert.True(process.WaitForExit(120000), "host did not exit");
        Assert.Equal("", error.Result);
        if (!refusals) Assert.DoesNotContain("error:", output);
        return output;
    }

    /// <summary>Saved values the player has before the run: "key type value" (type i, f or s).</summary>
    public HostRun Seed(params string[] prefs)
    {
        Directory.CreateDirectory(DataPath);
        File.AppendAllLines(Path.Combine(DataPath, "PlayerPrefs.txt"), Array.ConvertAll(prefs, p => p.Replace(' ', '\t')));
        return this;
    }

    /// <summary>A saved PlayerPrefsX array: its values, comma-separated.</summary>
    public HostRun SeedArray(string key, string values) =>
        Seed(key + " s " + values.Replace(',', '\u001f'), key + "#n i " + values.Split(',').Length);

    /// <summary>A saved value of the run, as the stand-in's PlayerPrefs file holds it.</summary>
    public string Pref(string key)
    {
        var file = Path.Combine(DataPath, "PlayerPrefs.txt");
        if (!File.Exists(file)) return null;
        foreach (var line in File.ReadAllLines(file))
        {
            var p = line.Split('\t');
            if (p[0] == key) return p[2].Replace('\u001f', ',');
        }
        return null;
    }
}
