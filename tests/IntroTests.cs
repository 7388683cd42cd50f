/*
 * Checks the intro scene in fresh host processes: the logo fading into the main menu, a new hard
 * career that a second start can load, and the sign-in, link and quit buttons.
 */
using Xunit;

public class IntroTests
{
    [Fact]
    public void TheLogoGivesWayToTheMainMenu()
    {
        // The alpha is read 75 frames in, during the fade; after another 225 frames the main menu
        // is showing.
        var output = new HostRun().Run("frames 75; get Texture UITexture alpha; frames 225; show");
        // Halfway through the fade-out the logo is neither shown nor gone.
        var alpha = float.Parse(System.Text.RegularExpressions.Regex.Match(output, "alpha = (.*)").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
        Assert.InRange(alpha, 0.1f, 0.9f);
        Assert.Contains("panel: UI Root (2D)/Main Menu", output);
        Assert.DoesNotContain("Logo", output);
    }

    [Fact]
    public void ANewHardCareerIsThereToLoadInTheNextStart()
    {
        var host = new HostRun();
        // Each click names a button, its object and the handler it runs, so a handler that no
        // shown button offers would be refused.
        var first = host.Run("frames 200; click Career Intro Career; show; click New Intro New; click Hard Intro LevelSet; frames 2; show");
        Assert.DoesNotContain("New Or Load/Load", first);
        Assert.Contains("scene: Career", first);
        Assert.Equal("50000", host.Pref("careerModeMoney"));
        Assert.Equal("0,0,0", host.Pref("careerModeOwned"));
        // This second Run reuses the same DataPath, so it can only load the career if the first
        // process saved it.
        var second = host.Run("frames 200; click Career Intro Career; show; click Load Intro Load; frames 2; show");
        Assert.Contains("panel: UI Root (2D)/New Or Load/Load", second);
        Assert.Contains("scene: Career", second);
        Assert.Contains("UI Root (2D)/Cash: $50000", second);
    }
}

public class IntroMenuTests
{
    [Fact]
    public void SignInOutTheFacebookLinkAndQuit()
    {
        var output = new HostRun().Run("frames 200; send Intro SignIn; show; send Intro SignOut; show; send Intro FBLike; send Intro Quit; show");
        var screens = output.Split("scene: ");
        Assert.Contains("panel: UI Root (2D)/Main Menu/Sign Out", screens[1]);
        Assert.DoesNotContain("Sign In", screens[1]);
        Assert.Contains("panel: UI Root (2D)/Main Menu/Sign In", screens[2]);
        Assert.Contains("OpenURL https://www.facebook.com/", output);
        // Quit has to be the last thing printed; carriage returns are stripped so Windows line
        // endings do not matter.
        Assert.EndsWith("Application.Quit\n", output.Replace("\r", ""));
    }
}
