using Xunit;

public class IntroTests
{
    [Fact]
    public void TheLogoGivesWayToTheMainMenu()
    {
        var output = new HostRun().Run("frames 300; show");
        Assert.Contains("panel: UI Root (2D)/Main Menu", output);
        Assert.DoesNotContain("Logo", output);
    }

    [Fact]
    public void ANewHardCareerIsThereToLoadInTheNextStart()
    {
        var host = new HostRun();
        var first = host.Run("frames 200; click Career Intro Career; click New Intro New; click Hard Intro LevelSet; frames 2; show");
        Assert.Contains("scene: Career", first);
        Assert.Equal("50000", host.Pref("careerModeMoney"));
        Assert.Equal("0,0,0", host.Pref("careerModeOwned"));
        var second = host.Run("frames 200; click Career Intro Career; show; click Load Intro Load; frames 2; show");
        Assert.Contains("panel: UI Root (2D)/New Or Load", second);
        Assert.Contains("scene: Career", second);
    }
}
