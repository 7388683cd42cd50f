using Xunit;

public class CareerTests
{
    const string NewCareer = "frames 200; click Career Intro Career; click New Intro New; click Easy Intro LevelSet; frames 3; send MenuController CloseHelp; ";
    const string LoadCareer = "frames 200; click Career Intro Career; click Load Intro Load; frames 3; ";
    const string BuyTiger = "send MenuController Tab ShowRoom; click TigerBuySell MenuController:ShowRoomMenu ButtonCheck; frames 2; send MenuController Yes; frames 3; send MenuController CloseHelp; ";
    const string SignUp = "send MenuController Tab SeasonOptions; send MenuController SignUp; send MenuController CloseHelp; ";
    const string Sponsor = "send MenuController Tab Sponsor; frames 20; send 0 OnClick; send MenuController AcceptSponsor; send MenuController CloseHelp; ";
    const string Lap = "trigger \"Truck 1\" Finish; trigger \"Truck 1\" Check1; trigger \"Truck 1\" Check2; trigger \"Truck 1\" Finish; ";

    [Fact]
    public void ANewCareerBuysSignsUpgradesRenamesAndGoesToTheTrack()
    {
        var host = new HostRun();
        var output = host.Run(NewCareer + BuyTiger + SignUp + Sponsor + "send MenuController Tab ShowRoom; "
            + "send MenuController Tab Shop; click EngineNext MenuController:ShopMenu GetClicked; click EngineUpgrade MenuController:ShopMenu ButtonCheck; frames 2; send MenuController Yes; frames 3; "
            + "send MenuController Tab Sponsor; show; send MenuController Tab GameOptions; input nameInput Rex; send MenuController Tab Info; show; click \"Go To Track\" MenuController GoToTrack; frames 3; show");
        Assert.Equal("1,0,0", host.Pref("careerModeOwned"));
        Assert.Equal("1,0,0,0", host.Pref("tigerUpgrades"));
        Assert.Equal("Short1", host.Pref("careerSeasonName"));
        Assert.StartsWith("The Reptile,", host.Pref("careerModeSponsor"));
        Assert.EndsWith(",Rex", host.Pref("careerSeasonRacers"));
        Assert.Contains("Sponsor Menu/goalTwo: Win goal is 1 win(s). You currently have 0 win(s).", output);
        Assert.Contains("Sponsor Menu/eventPay: $500", output);
        Assert.Contains("Info Menu/track: Dallas, TX", output);
        Assert.Contains("panel: UI Root (2D)/Go To Track", output);
        Assert.Contains("scene: Race", output);
        // 100000 - 35000 (Tiger) - 5330 (engine) - 200 (entry fee)
        Assert.Equal("59470", host.Pref("careerModeMoney"));
    }

    [Fact]
    public void NotEnoughMoneyLeadsToTheStoreWhosePurchasesComeBackUnpaid()
    {
        var output = new HostRun().Run(NewCareer
            + "send MenuController Tab ShowRoom; click CheetahBuySell MenuController:ShowRoomMenu ButtonCheck; frames 2; send MenuController Yes; frames 3; show; "
            + "send MenuController Yes; frames 3; show; send \"Store Menu\" InitBilling 5000_points; frames 3");
        var screens = output.Split("scene: Career");
        Assert.Contains("panel: UI Root (2D)/No Money", screens[1]);
        Assert.Contains("panel: UI Root (2D)/Store Menu", screens[2]);
        Assert.Contains("Billing: 5000_points not paid", output);
    }

    [Fact]
    public void AThreeEventSeasonIsRecordedToItsEnd()
    {
        var host = new HostRun();
        host.Run(NewCareer + BuyTiger + SignUp + Sponsor + "send MenuController Tab ShowRoom");
        var output = host.Run(LoadCareer + "click \"Go To Track\" MenuController GoToTrack; frames 320; " + Lap + "frames 305; send \"Main Camera\" Menu; frames 3; "
            + "click \"Go To Track\" MenuController GoToTrack; frames 200; frames 6000; send \"Main Camera\" Next; frames 80; send \"Main Camera\" Menu; frames 3; "
            + "click \"Go To Track\" MenuController GoToTrack; frames 320; trigger CPU Finish; trigger CPU Check1; trigger CPU Check2; trigger CPU Finish; frames 400; send \"Main Camera\" Menu; frames 3; "
            + "show; send MenuController Tab Stats; show");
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
        System.Environment.SetEnvironmentVariable("GAME_DATA_PATH", System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-standings-" + System.Guid.NewGuid().ToString("N")));
        PlayerPrefsX.SetStringArray("careerSeasonRacers", new[] { "A", "B", "C", "D", "E", "F", "G", "H", "I", "Me" });
        PlayerPrefsX.SetIntArray("careerSeasonPlayerId", new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 });
        PlayerPrefsX.SetIntArray("careerSeasonPoints", new[] { 0, 0, 0, 0, 0, 0, 0, 0, 0, 10 });
        Assert.Equal(1, CareerResults.Standings(10));
        var racers = PlayerPrefsX.GetStringArray("careerSeasonRacers");
        var ids = PlayerPrefsX.GetIntArray("careerSeasonPlayerId");
        var points = PlayerPrefsX.GetIntArray("careerSeasonPoints");
        Assert.Equal("Me", racers[0]);
        Assert.Equal(9, ids[0]);
        Assert.Equal(new[] { 11, 10, 9, 8, 7, 6, 5, 4, 3, 2 }, points);
        for (int i = 0; i < 10; i++) Assert.Equal(racers[i] == "Me" ? 9 : racers[i][0] - 'A', ids[i]);
    }
}
