/*
 * Tests that drive a career through scripted command strings run by a HostRun host, then check the
 * saved prefs and the text the host prints. The constants build these scripts, and Hub chains a
 * new career, the Tiger purchase, the season sign-up and a sponsor deal. Most tests start a fresh
 * host, but the season test reuses one host across Run calls so its prefs carry over. The last
 * test sets prefs directly and calls CareerResults.Standings.
 */
using Xunit;
using static HostRun;

public class CareerTests
{
    /// <summary>
    /// The Tiger costs 35000, which the first test subtracts from the starting 100000.
    /// </summary>
    const string BuyTiger = "send MenuController Tab ShowRoom; click TigerBuySell MenuController:ShowRoomMenu ButtonCheck; frames 2; send MenuController Yes; frames 3; send MenuController CloseHelp; ";
    const string SignUp = "send MenuController Tab SeasonOptions; send MenuController SignUp; send MenuController CloseHelp; ";
    /// <summary>
    /// Waits 20 frames on the sponsor tab before sending OnClick to the object named 0 and
    /// accepting.
    /// </summary>
    const string Sponsor = "send MenuController Tab Sponsor; frames 20; send 0 OnClick; send MenuController AcceptSponsor; send MenuController CloseHelp; ";
    /// <summary>
    /// The purchase comes before sign-up and sponsor, so the first test's expected money counts
    /// both the Tiger and the entry fee.
    /// </summary>
    const string Hub = NewCareer + BuyTiger + SignUp + Sponsor;
    /// <summary>
    /// EngineNext is clicked before EngineUpgrade, and the upgrade costs 5330, leaving 59670 and
    /// tigerUpgrades at 1,0,0,0.
    /// </summary>
    const string UpgradeEngine = "send MenuController Tab Shop; click EngineNext MenuController:ShopMenu GetClicked; click EngineUpgrade MenuController:ShopMenu ButtonCheck; frames 2; send MenuController Yes; frames 3; ";
    /// <summary>
    /// The name is quoted because it contains spaces.
    /// </summary>
    const string GoToTrack = "click \"Go To Track\" MenuController GoToTrack; ";

    [Fact]
    public void ANewCareerBuysATruckSignsUpAndASponsorAndGoesToTheTrack()
    {
        var host = new HostRun();
        // Each show in the script adds a dump of the current panel and scene to the returned
        // output.
        var output = host.Run(Hub + "send MenuController Tab Info; show; " + GoToTrack + "frames 3; show");
        Assert.Equal("1,0,0", host.Pref("careerModeOwned"));
        Assert.Equal("Short1", host.Pref("careerSeasonName"));
        Assert.StartsWith("The Reptile,", host.Pref("careerModeSponsor"));
        Assert.Contains("Info Menu/track: Dallas, TX", output);
        Assert.Contains("panel: UI Root (2D)/Go To Track", output);
        Assert.Contains("scene: Race", output);
        // 100000 - 35000 (Tiger) - 200 (entry fee)
        Assert.Equal("64800", host.Pref("careerModeMoney"));
    }

    [Fact]
    public void TheShopUpgradesForMoneyTheSponsorShowsItsGoalsAndTheOptionsKeepTheSoundAndRenameTheRacer()
    {
        var host = new HostRun();
        // The input step renames the player, which the test checks at the end of
        // careerSeasonRacers.
        var output = host.Run(Hub + UpgradeEngine + "send MenuController Tab Sponsor; show; send MenuController Tab GameOptions; frames 1; input nameInput Rex");
        Assert.Equal("1,0,0,0", host.Pref("tigerUpgrades"));
        // 100000 - 35000 (Tiger) - 5330 (engine)
        Assert.Equal("59670", host.Pref("careerModeMoney"));
        Assert.Contains("Sponsor Menu/goalTwo: Win goal is 1 win(s). You currently have 0 win(s).", output);
        Assert.Contains("Sponsor Menu/eventPay: $500", output);
        Assert.Equal("1", host.Pref("useSound"));
        Assert.EndsWith(",Rex", host.Pref("careerSeasonRacers"));
    }

    [Fact]
    public void NotEnoughMoneyLeadsToTheStoreWhosePurchasesComeBackUnpaid()
    {
        var output = new HostRun().Run(NewCareer
            + "send MenuController Tab ShowRoom; click CheetahBuySell MenuController:ShowRoomMenu ButtonCheck; frames 2; send MenuController Yes; frames 3; show; "
            + "send MenuController Yes; frames 3; show; send \"Store Menu\" InitBilling 5000_points; frames 3");
        // Index 0 is the text before the first scene line, so screens 1 and 2 hold the first and
        // second show dumps: No Money after buying, then Store Menu after Yes.
        var screens = output.Split("scene: Career");
        Assert.Contains("panel: UI Root (2D)/No Money", screens[1]);
        Assert.Contains("panel: UI Root (2D)/Store Menu", screens[2]);
        Assert.Contains("Billing: 5000_points not paid", output);
    }

    [Fact]
    public void AThreeEventSeasonIsRecordedToItsEndWithTheTruckKeptAcrossRestarts()
    {
        var host = new HostRun();
        // This first run only builds the career, and the later runs load it on the same host.
        host.Run(Hub + UpgradeEngine);
        var first = host.Run(LoadCareer + GoToTrack + "frames 320; press Accel; frames 2; get \"Truck 1/LFCol\" WheelCollider motorTorque; release Accel; "
            + "set \"Truck 1/LF\" WheelPos damage 400000; " + Lap("Truck 1") + "frames 305; send \"Main Camera\" Menu; frames 3");
        var output = host.Run(LoadCareer + "get fSuspBar UISlider value; " + GoToTrack + "frames 200; get \"Truck 1/LF\" WheelPos damage; frames 6000; send \"Main Camera\" Next; frames 80; send \"Main Camera\" Menu; frames 3; "
            + GoToTrack + "frames 320; " + Lap("CPU") + "frames 400; send \"Main Camera\" Menu; frames 3; "
            + "show; send MenuController Tab Stats; show");
        // The Tiger bought in the new career, its Performance engine and its wear last across restarts.
        Assert.Contains("motorTorque = 11.696", first);
        // A full suspension bar would mean the wear from the first run was lost.
        Assert.DoesNotContain("fSuspBar UISlider.value = 1", output);
        Assert.DoesNotContain("WheelPos.damage = 0", output);
        Assert.Contains("Info Menu/track: Season Ended", output);
        Assert.Contains("Stats Menu/seasons: 1", output);
        Assert.Equal("3", host.Pref("seasonRaceNum"));
        Assert.Equal("3", host.Pref("sponsorRacesCompleted"));
        Assert.Equal("0", host.Pref("careerModeSponsor").Split(',')[2]);
        Assert.Equal("0", host.Pref("sponsorSigned"));
    }

    [Fact]
    public void TheStandingsKeepRacersIdsAndPointsSortedTogether()
    {
        // Resets the stored data so only the arrays set below are present.
        FreshData();
        PlayerPrefsX.SetStringArray("careerSeasonRacers", new[] { "A", "B", "C", "D", "E", "F", "G", "H", "I", "Me" });
        PlayerPrefsX.SetIntArray("careerSeasonPlayerId", new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 });
        PlayerPrefsX.SetIntArray("careerSeasonPoints", new[] { 0, 0, 0, 0, 0, 0, 0, 0, 0, 10 });
        // Me starts last in every array but holds the only points, so the expected result is 1.
        Assert.Equal(1, CareerResults.Standings(10));
        var racers = PlayerPrefsX.GetStringArray("careerSeasonRacers");
        var ids = PlayerPrefsX.GetIntArray("careerSeasonPlayerId");
        var points = PlayerPrefsX.GetIntArray("careerSeasonPoints");
        Assert.Equal("Me", racers[0]);
        Assert.Equal(9, ids[0]);
        Assert.Equal(new[] { 11, 10, 9, 8, 7, 6, 5, 4, 3, 2 }, points);
        // Each id must stay with its racer after the sort, for example C keeps id 2 and Me keeps
        // id 9.
        for (int i = 0; i < 10; i++) Assert.Equal(racers[i] == "Me" ? 9 : racers[i][0] - 'A', ids[i]);
    }
}
