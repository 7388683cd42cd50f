/*
 * Starts a local Python HTTP file server over the stubs/server folder and points the host at it
 * through GAME_SERVER_URL. Without that variable, HostRun removes it and the download cannot
 * connect. Other tests load the bundled season and sponsor XML in this process, run the
 * DeveloperTests scene, and follow the recording from the countdown to the thumbnail.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

/// <summary>The stand-in game server: stubs/server served by python3's http.server on 127.0.0.1.</summary>
public sealed class FileServer : IDisposable
{
    readonly Process process;
    public readonly string Url;

    public FileServer()
    {
        // Binding to port 0 lets the system pick a free port; the listener is stopped so that the
        // Python server can bind it.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        // The folder lies four levels above the test output directory.
        var folder = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../stubs/server"));
        process = Process.Start(new ProcessStartInfo("python3", $"-m http.server {port} --bind 127.0.0.1 --directory \"{folder}\"")
            { RedirectStandardError = true, RedirectStandardOutput = true, UseShellExecute = false });
        Url = "http://127.0.0.1:" + port;
        // Tries to connect up to 100 times, 100 ms apart (about ten seconds), and returns on the
        // first connection that succeeds.
        for (var tries = 0; tries < 100; tries++)
        {
            try { using var client = new TcpClient("127.0.0.1", port); return; }
            catch (SocketException) { System.Threading.Thread.Sleep(100); }
        }
        throw new InvalidOperationException("file server did not start");
    }

    public void Dispose() { process.Kill(); process.Dispose(); }
}

public class OnlineTests
{
    [Fact]
    public void TheDownloadWritesTheFilesThatLoadThenPrefers()
    {
        using var server = new FileServer();
        var host = new HostRun();
        host.Env["GAME_SERVER_URL"] = server.Url;
        // The status is shown after 100 frames; 200 more frames bring up the main menu.
        var output = host.Run("frames 100; show; frames 200; show");
        Assert.Contains("Logo/Status: Completed download in", output);
        Assert.Contains("panel: UI Root (2D)/Main Menu", output);
        Assert.Equal("LionUS,0.4\nShort1,0.1\n", File.ReadAllText(Path.Combine(host.DataPath, "SeasonList.txt")));
        Assert.Equal(14, Directory.GetFiles(Path.Combine(host.DataPath, "Schedules")).Length);
        // Setting the variable in this process lets XMLSponsor.Load read the downloaded data; the
        // bundled list has 15 sponsors (indices 0 to 14), so index 15 can only come from the
        // server.
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", host.DataPath);
        Assert.Equal("Server Sponsor", XMLSponsor.Load().sponsors[15].name);
        // The career's season menu lists the downloaded season first.
        var career = host.Run(HostRun.NewCareer + "send MenuController Tab SeasonOptions; show");
        Assert.Contains("Season Menu/seasonName: LionUS", career);
    }

    [Fact]
    public void WithTheServerDownTheStatusSaysSoAndTheMenuStillOpens()
    {
        // No Env entry is set, so the server variable is removed and the download fails to
        // connect.
        var output = new HostRun().Run("frames 100; show; frames 200; show");
        Assert.Contains("Logo/Status: Could not connect to server.", output);
        Assert.Contains("panel: UI Root (2D)/Main Menu", output);
    }

    [Fact]
    public void TheBundledDataLoadsAndASeasonSurvivesASaveAndLoad()
    {
        var folder = HostRun.FreshData();
        var season = XmlSeason.Load("Short1");
        Assert.Equal(new[] { "Dallas, TX", "Denver, CO", "Orlando, FL" }, season.Races.ConvertAll(r => r.raceName));
        // Compares the first five fields of the config for track "1".
        Assert.Equal(new[] { "0", "0", "Level 2", "True", "1" }, XmlSeason.GetTrackConfig("1")[..5]);
        Assert.Equal(15, XMLSponsor.Load().sponsors.Count);
        season.Races[0].raceName = "Boise, ID";
        Directory.CreateDirectory(Path.Combine(folder, "Schedules"));
        // The copy saved into the data folder's Schedules is what the next Load reads, rather than
        // the bundled season.
        XmlSeason.Save(season, Path.Combine(folder, "Schedules", "Short1.xml"));
        var again = XmlSeason.Load("Short1");
        Assert.Equal("Boise, ID", again.Races[0].raceName);
        Assert.Equal(season.Races[2].trackNumber, again.Races[2].trackNumber);
    }

    [Fact]
    public void TheDeveloperComponentsReadDownloadAndShow()
    {
        using var server = new FileServer();
        var host = new HostRun();
        host.Env["GAME_SERVER_URL"] = server.Url;
        // The second argument starts the host in the DeveloperTests scene rather than the intro.
        var output = host.Run("frames 2; gui; gui Read", "DeveloperTests");
        // Test logs whether the body sleeps, a line a frame.
        Assert.Contains("\nFalse\nFalse\n", output.Replace("\r", ""));
        Assert.Contains("Denver, CO,50,FreeStyle", output);
        Assert.Contains("label: 0.000 Torque 9.700", output);
        Assert.Equal("LionUS,0.4\nShort1,0.1\n", File.ReadAllText(Path.Combine(host.DataPath, "SeasonList.txt")));
    }

    [Fact]
    public void RecordingStartsWithTheCountdownPausesWithTheGameAndGivesAThumbnail()
    {
        // The two Pause sends pause the game and then resume it, and the recording follows them.
        var output = new HostRun().Run(HostRun.ToRun + "send \"Truck 1\" Pause; send \"Truck 1\" Pause; send \"Everyplay Thumbnail\" ShowThumbnailToUser");
        Assert.Contains("Everyplay recording", output);
        Assert.Contains("Everyplay Thumbnail ready : ", output);
        Assert.Contains("Everyplay paused\nEveryplay resumed", output.Replace("\r", ""));
        // The thumbnail shown is the file the recording wrote.
        var file = System.Text.RegularExpressions.Regex.Match(output, "Everyplay Thumbnail ready : (.*)").Groups[1].Value.Trim();
        Assert.True(File.Exists(file));
        Assert.Contains("Everyplay thumbnail loaded: " + file, output);
    }
}
