/*
 * Drives freestyle runs through HostRun by feeding the host commands that ground or lift wheels,
 * turn the truck, stage collisions and step frames, then checks the events, totals and saved prefs
 * it prints. Ground and Land build that command text. Land lifts one wheel, gives its collider a
 * force, grounds it again and clears the force, so the host sees a landing spike. The last test
 * calls WheelPos.Choose in this process. Each HostRun gets its own data folder, so a pref read
 * after a run reflects only that run and anything seeded into it.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static HostRun;

public class FreestyleTests
{
    /// <summary>
    /// The four wheel names, each matched to a child collider named "&lt;name&gt;Col" under "Truck
    /// 1".
    /// </summary>
    static readonly string[] Wheels = { "LF", "RF", "LR", "RR" };

    /// <summary>
    /// Emits one set command per wheel, each ending in "; " so HostRun.Run splits it into its own
    /// line; for example, Ground(true, "LF") yields set "Truck 1/LFCol" WheelCollider isGrounded
    /// true.
    /// </summary>
    static string Ground(bool grounded, params string[] wheels) =>
        string.Concat(wheels.Select(w => $"set \"Truck 1/{w}Col\" WheelCollider isGrounded {grounded.ToString().ToLower()}; "));

    /// <summary>
    /// Lifts the wheel for one frame and sets the force while it is still airborne, so the force is
    /// already there when it touches down; it then stays grounded for two frames before the force
    /// is zeroed, and three frames let the landing settle.
    /// </summary>
    static string Land(string wheel, int force) =>
        Ground(false, wheel) + "frames 1; " + $"set \"Truck 1/{wheel}Col\" WheelCollider force {force}; " + Ground(true, wheel) + $"frames 2; set \"Truck 1/{wheel}Col\" WheelCollider force 0; frames 3; ";

    [Fact]
    public void ATimedRunScoresTricksAndCrushesAddsItsPointsAndAWinOpensTheNextLevel()
    {
        var host = new HostRun();
        var backflip = "set \"Truck 1\" Transform rotation 90,0,0; frames 1; set \"Truck 1\" Transform rotation 180,0,0; frames 1; set \"Truck 1\" Transform rotation 270,0,0; frames 1; set \"Truck 1\" Transform rotation 0,0,0; frames 1; ";
        // The truck is airborne for 60 frames and makes two full pitch turns, one 90 degree step
        // per frame; the 6000 frames run out the clock before the camera's Next and Menu and the
        // level change.
        var output = host.Run(ToRun + "press Accel; frames 2; get \"Truck 1/LFCol\" WheelCollider motorTorque; release Accel; " + Ground(false, Wheels) + "frames 60; "
            + backflip + backflip + Ground(true, Wheels) + "frames 2; collide \"Crush Car\" \"Truck 1\" 3; send \"Truck 1\" Reset; "
            + Land("LF", 3000000) + "frames 6000; show; send \"Main Camera\" Next; frames 80; show; send \"Main Camera\" Menu; frames 3; send \"UI Root (2D)\" LevelRight; show");
        Assert.Contains("WheelCollider.motorTorque = 10.8", output);
        // Only output after the first Freestyle scene marker is searched; a split yields one more
        // piece than there are matches, so 2 means exactly two backflips.
        Assert.Equal(2, output.Split("scene: Freestyle")[1].Split("Events: Backflip +50").Length - 1);
        Assert.Contains("Events: Air 1.4s +14", output);
        Assert.Contains("Events: Crushed Car +10", output);
        Assert.Contains("Events: [FF0000]Reset Truck -5 points[-]", output);
        Assert.Contains("Broke LF", output);
        // The total is the sum of the events above: 50 + 50 + 14 + 10 - 5 = 119.
        Assert.Contains("Finish Menu/Total: 119.00", output);
        Assert.Contains("Points Adder/Place: Finished 1 of 4", output);
        Assert.Contains("Points Adder/Added: +119", output);
        Assert.Equal("119", host.Pref("points"));
        Assert.Equal("2", host.Pref("totalBackflips"));
        Assert.Equal("1", host.Pref("totalCrushed"));
        Assert.Equal("1", host.Pref("totalGames"));
        Assert.StartsWith("119", host.Pref("bestScores"));
        // The run takes a second thumbnail; the won level opens the next.
        Assert.Equal(2, output.Split("Everyplay Thumbnail ready").Length - 1);
        Assert.StartsWith("1,0", host.Pref("levels"));
        Assert.Contains("levelText: Race 2", output);
        // Only the output after the last Main scene marker is checked, which is the screen shown
        // once LevelRight has moved to the next level.
        Assert.DoesNotContain("Locked", output.Split("scene: Main").Last());
    }

    [Fact]
    public void APlayerNamedLikeACpuRacerIsPlacedByScore()
    {
        // Seeds a string pref for the player name before the run; with nothing scored, the player
        // comes last and neither totalWins nor levels is written.
        var host = new HostRun().Seed("playerName s Stinger");
        var output = host.Run(ToRun + "frames 6000; send \"Main Camera\" Next; frames 80; show");
        Assert.Contains("Points Adder/Place: Finished 4 of 4", output);
        Assert.Null(host.Pref("totalWins"));
        Assert.Null(host.Pref("levels"));
    }

    [Fact]
    public void ShortHopsScoreNothingWhileWheeliesDoughnutsAndCampersDo()
    {
        // In order, this is a 10-frame hop on all four wheels, a 75-frame lift of only the front
        // pair, a yaw turn in four 90 degree steps, then Camper at 7 and Bus at 4, a show, and
        // Camper at 9.
        var output = new HostRun().Run(ToRun + Ground(false, Wheels) + "frames 10; " + Ground(true, Wheels) + "frames 2; "
            + Ground(false, "LF", "RF") + "frames 75; " + Ground(true, "LF", "RF") + "frames 2; "
            + "set \"Truck 1\" Transform rotation 0,90,0; frames 1; set \"Truck 1\" Transform rotation 0,180,0; frames 1; set \"Truck 1\" Transform rotation 0,270,0; frames 1; set \"Truck 1\" Transform rotation 0,0,0; frames 1; "
            + "collide Camper \"Truck 1\" 7; collide Bus \"Truck 1\" 4; frames 1; show; collide Camper \"Truck 1\" 9; frames 1; show");
        // screens[1] holds the first show and screens[2] the second, so the crush is only credited
        // to the later Camper hit at 9.
        var screens = output.Split("scene: Freestyle");
        Assert.DoesNotContain("Air", screens[1]);
        Assert.Contains("Events: Wheelie 1.5s", screens[1]);
        Assert.Contains("Events: Doughnut +10", screens[1]);
        Assert.DoesNotContain("Crushed", screens[1]);
        Assert.Contains("Crushed Car +10", screens[2]);
    }

    [Fact]
    public void AWheelBreaksOnceWhateverItsLandings()
    {
        // The check started when the wheel touched down at the start ends once the force falls.
        var settle = "set \"Truck 1/RRCol\" WheelCollider force 1; frames 1; set \"Truck 1/RRCol\" WheelCollider force 0; frames 1; ";
        // RR lands at 900000 without breaking, then lands twice more, at 900000 and at 3000000,
        // before the second show.
        var output = new HostRun().Run(ToRun + settle + Land("RR", 900000) + "show; " + Land("RR", 900000) + Land("RR", 3000000) + "show");
        var screens = output.Split("scene: Freestyle");
        Assert.DoesNotContain("Broke", screens[1]);
        // Assert.Single with a predicate passes only when exactly one line matches, so a second
        // break message would fail it.
        Assert.Single(screens[2].Split('\n'), l => l.Contains("Broke RR"));
    }

    [Fact]
    public void TheFailureIsPickedByItsWeight()
    {
        var wheel = new GameObject("LF").AddComponent<WheelPos>();
        // Only index 2 has any weight, so it is the pick; all-zero weights give 0, and index 3,
        // weighted 0, is never chosen in 50 tries.
        Assert.Equal(2, wheel.Choose(new[] { 0, 0, 5, 0 }));
        Assert.Equal(0, wheel.Choose(new[] { 0, 0, 0, 0 }));
        Assert.All(Enumerable.Range(0, 50), i => Assert.NotEqual(3, wheel.Choose(new[] { 60, 30, 10, 0 })));
    }
}

public class InRaceOptionsTests
{
    [Fact]
    public void TheInRaceOptionsMenuSavesControlsSoundReflectionsAndSensitivity()
    {
        var host = new HostRun();
        // The run is paused before the options open; Touch is chosen and then replaced by Tilt &
        // Touch, so the saved control type reflects the last selection.
        var output = host.Run(ToRun + "send \"Truck 1\" Pause; send Timer OptionsMenu; frames 1; "
            + "select \"Control Type\" Touch; toggle Sound false; toggle Reflections false; select \"Control Type\" \"Tilt & Touch\"; slide Sensitivity 0.75; show; "
            + "send Timer OptionsMenu; send Timer Quit; frames 3; show");
        Assert.Contains("panel: UI Root (2D)/Options Menu", output);
        Assert.Equal("0", host.Pref("useController"));
        Assert.Equal("0", host.Pref("useSound"));
        Assert.Equal("0", host.Pref("useReflections"));
        // The slider value is not stored as is: 0.75 on the slider is saved as 2.5.
        Assert.Equal("2.5", host.Pref("sensitivity"));
        // Quitting from the options still reaches the finish menu, here with a negative total.
        Assert.Contains("Finish Menu/Total: -11.", output);
    }
}
