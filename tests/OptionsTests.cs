/*
 * Tests Options in this process: values written through PlayerPrefs are read back by Options.Load,
 * and CareerNew resets a saved career; each test first points at a fresh data folder.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using static HostRun;

public class OptionsTests
{
    /// <summary>
    /// Options.Load returns an enumerator; calling MoveNext until it ends runs the whole load
    /// synchronously.
    /// </summary>
    static void Load()
    {
        var load = Options.Load();
        while (load.MoveNext()) { }
    }

    [Fact]
    public void SavedKeysAreReadBack()
    {
        FreshData();
        PlayerPrefs.SetInt("doublePoints", 2);
        PlayerPrefs.SetInt("points", 420);
        PlayerPrefsX.SetBoolArray("Trucks2", new[] { false, true });
        PlayerPrefsX.SetColor("rimColor", Color.red);
        Load();
        Assert.Equal(2, Options.doublePoints);
        Assert.Equal(420, Options.points);
        Assert.True(Options.ownedTrucks[1][0] && Options.ownedTrucks[1][1]);
        Assert.Equal(Color.red, Options.rimColor);
    }

    [Fact]
    public void ANewCareerClearsTheOldOneAndLoadsAsACareerRace()
    {
        FreshData();
        PlayerPrefs.SetFloat("careerModeDifficulity", 0.2f);
        PlayerPrefs.SetInt("seasonRaceNum", 4);
        PlayerPrefs.SetInt("careerSeasonLength", 6);
        PlayerPrefsX.SetBoolArray("careerModeOwned", new[] { true, true, false });
        // The saved race number, season length and owned trucks are replaced, giving 100000 money,
        // nothing owned and race 0.
        Options.CareerNew(false);
        Assert.Equal(100000, Options.careerModeMoney);
        Assert.Equal(new[] { false, false, false }, Options.careerModeOwned);
        Assert.Equal(0, Options.seasonRaceNum);
        Assert.False(Options.seasonStarted);
        Assert.True(Options.careerRace);
        Assert.True(PlayerPrefsX.GetBool("newCareer", false));
        Assert.Equal(0, UnityScript.Lang.UnityBuiltins.parseInt(Options.careerModeSponsor[2]));
    }
}
