/*
 * Tests the main menu: spending points on bodies and paint, level locking and the full-version
 * prompt, store purchases that come back unpaid, and refusal of commands that only a paid purchase
 * may run. The last test runs Program in this process, with billing set to pay, and reads the
 * static Options afterward.
 */
using Xunit;
using static HostRun;

public class MainMenuTests
{
    [Fact]
    public void ABodyBoughtWithPointsIsOwnedAfterARestart()
    {
        // With 600 points seeded, buying the body leaves 100, so it costs 600 - 100 = 500.
        var host = new HostRun().Seed("points i 600");
        var output = host.Run(ToMain + "activate \"Truck Menu\"; click Body \"Truck Menu\" ShowOption; send \"Truck Menu\" NextBody; send \"Truck Menu\" SetBody; frames 2; send 3dCam Yes; frames 2; show");
        Assert.Contains("UI Root (2D)/Points: 100", output);
        Assert.Equal("1,1,0,0,0", host.Pref("ownedBodies"));
        // A second process on the same data folder still shows 100, which proves the purchase was
        // saved rather than held in memory.
        Assert.Contains("UI Root (2D)/Points: 100", host.Run(ToMain + "show"));
        Assert.Equal("1", host.Pref("selectedBody"));
    }

    [Fact]
    public void TooFewPointsShowNoPointsAndBuyNothing()
    {
        // 99 points is not enough, so the No Points panel opens and the balance stays at 99.
        var host = new HostRun().Seed("points i 99");
        var output = host.Run(ToMain + "activate \"Truck Menu\"; click Paint \"Truck Menu\" ShowOption; send \"Truck Menu\" NextTruck; send \"Truck Menu\" SetTruck; frames 2; send 3dCam Yes; frames 2; show");
        Assert.Contains("panel: UI Root (2D)/No Points", output);
        Assert.Contains("UI Root (2D)/Points: 99", output);
    }

    [Fact]
    public void LevelsOpenOneByOneAndPastAmateurOnlyWithTheFullVersion()
    {
        // Moving left from the first level wraps round to Race 10, which is locked without a buy
        // prompt; the Buy Full panel only appears once Semi-Pro is selected.
        var output = new HostRun().Run(ToMain + "show; send \"UI Root (2D)\" LevelLeft; show; select \"Level Type\" Semi-Pro; show");
        var parts = output.Split("scene: Main");
        Assert.DoesNotContain("Locked", parts[1]);
        Assert.Contains("levelText: Race 10", parts[2]);
        Assert.Contains("panel: UI Root (2D)/Locked", parts[2]);
        Assert.DoesNotContain("Buy Full", parts[2]);
        Assert.Contains("panel: UI Root (2D)/Buy Full", parts[3]);
    }

    [Fact]
    public void StorePurchasesComeBackUnpaid()
    {
        var host = new HostRun();
        // Both purchases report not paid, so the points stay at 0 and no fullVersion pref is
        // written.
        var output = host.Run(ToMain + "send Store InitBilling 1000_points; frames 3; select \"Level Type\" Pro; send \"Buy Full\" InitBilling full_version; frames 3; show");
        Assert.Contains("Billing: 1000_points not paid", output);
        Assert.Contains("Billing: full_version not paid", output);
        Assert.Contains("UI Root (2D)/Points: 0", output);
        Assert.Null(host.Pref("fullVersion"));
    }
}

public class PaidPurchaseTests
{
    [Fact]
    public void NoCommandReachesWhatOnlyAPaidPurchaseDoes()
    {
        var host = new HostRun();
        // With refusals allowed, error lines are expected; the four refused commands are OwnsAll,
        // BuyFull and the two UseItem sends, while the select is accepted.
        var output = host.Run(ToMain + "send 3dCam OwnsAll; select \"Level Type\" Pro; send \"UI Root (2D)\" BuyFull; "
            + "send \"Buy Full\" UseItem full_version; send Store UseItem 1000_points", refusals: true);
        Assert.Equal(4, output.Split("error: no button on screen runs").Length - 1);
        Assert.Null(host.Pref("fullVersion"));
        Assert.Null(host.Pref("points"));
        Assert.Null(host.Pref("ownedBodies"));
        // Seeding a started career makes New ask before replacing it; its Yes button for UseOwns
        // is still refused, so the intro scene stays.
        host.Seed("careerStarted i 1");
        output = host.Run("frames 200; click Career Intro Career; click New Intro New; click Yes Intro UseOwns; frames 3; show", refusals: true);
        Assert.Contains("error: no button on screen runs Intro UseOwns from Yes", output);
        Assert.Contains("scene: IntroScene", output);
    }


    [Fact]
    public void APaidFullUpgradesPurchaseUnlocksEverythingAndIsOfferedToANewCareer()
    {
        // FreshData points this process at a new data folder; PayForTest(true) makes billing
        // succeed, and the finally block turns that off again so later tests see unpaid purchases.
        FreshData();
        GoogleIAB.PayForTest(true);
        var output = new System.IO.StringWriter();
        try
        {
            // Program.Run reads the lines directly, so the commands are separated by newlines
            // rather than by HostRun's "; ".
            Program.Run("IntroScene", new System.IO.StringReader("frames 200\nsend Intro Single\nframes 3\nsend Store InitBilling full_upgrades\nframes 5\nselect \"Level Type\" Pro\nshow\n"
                + "load IntroScene\nframes 2\nsend Intro Career\nsend Intro New\nclick Med Intro LevelSet\nshow\nclick Yes Intro UseOwns\nframes 2\nshow\n"), output);
        }
        finally { GoogleIAB.PayForTest(false); }
        // screens[0] holds what was printed before the first scene marker, where the paid billing
        // line appears; screens[3] is the career screen after Yes.
        var screens = output.ToString().Split("scene: ");
        Assert.Contains("Billing: full_upgrades paid", screens[0]);
        Assert.DoesNotContain("Buy Full", screens[1]);
        Assert.Contains("panel: UI Root (2D)/Owns All", screens[2]);
        Assert.Contains("Cash: $75000", screens[3]);
        // The static Options and the PlayerPrefsX arrays still hold this process's state after the
        // run, so they can be asserted on directly.
        Assert.Equal(new[] { true, true, true }, Options.careerModeOwned);
        Assert.Equal(new[] { 2, 2, 2, 2 }, PlayerPrefsX.GetIntArray("tigerUpgrades"));
        Assert.True(Options.fullVersion && Options.ownsAll);
        Assert.All(Options.ownedBodies, Assert.True);
    }
}
