/*
 * Builds custom seasons through the Season Editor with command scripts. It then checks the
 * schedule text shown in Main and the Custom1 and Custom1Info prefs the seasons are kept in. Runs
 * on one HostRun share their prefs, so a season made in one run is loaded and raced in the next.
 */
using System.Linq;
using Xunit;
using static HostRun;

public class SeasonTests
{
    /// <summary>
    /// Opens the editor's add menu; both tests that add events start with it.
    /// </summary>
    const string Editor = "activate \"Season Editor\"; send \"Season Editor\" AddMenu; ";
    /// <summary>
    /// Fills the city and prize inputs and then sends AddEvent, so each call adds one event with
    /// the given values.
    /// </summary>
    static string Add(string city, string prize) => $"input addCity \"{city}\"; input addPrize {prize}; send \"Season Editor\" AddEvent; ";

    [Fact]
    public void ACustomSeasonIsMadeKeptAndItsEventsRacedInTurn()
    {
        var host = new HostRun();
        // Dallas, Denver and Austin are added. The edit steps once right and renames Denver to
        // Boise, and the removal drops Dallas, leaving Boise and Austin.
        host.Run(ToMain + Editor + "send \"Season Editor\" LevelRight; " + Add("Dallas, TX", "20") + "select \"Editor Level Type\" Semi-Pro; "
            + Add("Denver, CO", "30") + Add("Austin, TX", "40")
            + "send \"Season Editor\" ToCustomMain; send \"Season Editor\" EditEvent; send \"Season Editor\" EventRight; input editCity \"Boise, ID\"; send \"Season Editor\" AddEvent; "
            + "send \"Season Editor\" ToCustomMain; send \"Season Editor\" RemoveEvent; send \"Season Editor\" RemoveTheEvent");
        var output = host.Run(ToMain + "send Season Select Custom1; show; send Season Race; frames 320; "
            + Lap("Truck 1") + "frames 305; send \"Main Camera\" Menu; frames 3; show; send Season Race; frames 3; show");
        Assert.Contains("Season/Schedule: 1. Boise, ID  Race  Level 11  Prize 30", output);
        Assert.Contains("Season/Schedule: 2. Austin, TX  Race  Level 11  Prize 40", output);
        Assert.DoesNotContain("Dallas", output);
        Assert.Contains("Season/Next Event: Next: 2. Austin, TX", output);
        // Winning one season race from an unseeded start leaves 1 point.
        Assert.Equal("1", host.Pref("points"));
        // Back in Main, the running season's next event is raced.
        Assert.StartsWith("Race", output.Split("scene: ").Last());
        // A season left with one event, after a removal and when loaded, still offers its buttons.
        host.Run(ToMain + "activate \"Season Editor\"; send \"Season Editor\" RemoveEvent; send \"Season Editor\" RemoveTheEvent; send \"Season Editor\" RemoveEvent; "
            + "send \"Season Editor\" ToCustomMain; send \"Season Editor\" ToSeasonMain; activate \"Season Editor\"; send \"Season Editor\" RemoveEvent; send \"Season Editor\" RemoveTheEvent");
        Assert.Equal("", host.Pref("Custom1Info"));
    }

    [Fact]
    public void PrizesAreCappedLevelsWrapWithinTheirTypeAndASeasonHoldsFifteenEvents()
    {
        var host = new HostRun();
        var output = host.Run(ToMain + Editor + Add("A", "80") + Add("B", "many") + "select \"Editor Level Type\" Pro; send \"Season Editor\" LevelLeft; "
            + string.Concat(Enumerable.Range(0, 13).Select(i => Add("C" + i, "10"))) + "show");
        // A prize of 80 is stored as 50, and the prize "many" is stored as 25.
        Assert.StartsWith("A,50,FreeStyle,B,25,", host.Pref("Custom1"));
        // After LevelLeft on the Pro type, the last event is stored with level 54.
        Assert.EndsWith(",54", host.Pref("Custom1Info"));
        // 2 + 13 adds give 15 entries.
        Assert.Equal(15, host.Pref("Custom1Info").Split(',').Length);
        Assert.Contains("panel: UI Root (2D)/Season Editor/Custom Main", output);
    }

    [Fact]
    public void ABuiltInSeasonShowsItsSchedule()
    {
        var output = new HostRun().Run(ToMain + "send Season Select Short1; show");
        Assert.Contains("Season/Schedule: 1. Dallas, TX  Race  Level 2  Prize 1000", output);
        Assert.Contains("Season/Schedule: 3. Orlando, FL  Race  Level 4  Prize 3000", output);
    }
}
