/*
 * Plays the race mode through HostRun command scripts, then checks the printed output and the
 * stored prefs. Each test seeds prefs and builds one script from the shared ToRace or ToRun
 * prefix, Lap calls and frame waits. Results are read back through get lines, show dumps and Pref.
 * The engine test instead calls CPUDrive directly, with Options.engineLevel set in place.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static HostRun;

public class RaceTests
{
    // Level 0 passed, so the race level 1 is open; the default controls.
    static HostRun Player(int points = 0) =>
        new HostRun().SeedArray("levels", "1" + string.Concat(Enumerable.Repeat(",0", 54))).Seed("points i " + points);

    [Fact]
    public void WinningThreeHeatsPassesTheLevelAndPaysThePoints()
    {
        var host = Player();
        // Wheel damage is set to 400000 and read back after the second heat. Each Lap is followed
        // by 305 frames, with 320 more between heats.
        var output = host.Run(ToRace + "press Accel; frames 2; get \"Truck 1/LFCol\" WheelCollider motorTorque; release Accel; set \"Truck 1/LF\" WheelPos damage 400000; "
            + "set CPU Transform position 2,0,0; frames 1; get CPU/CPULFCol WheelCollider steerAngle; "
            + Lap("Truck 1") + "frames 305; frames 320; get \"Truck 1/LF\" WheelPos damage; "
            + Lap("Truck 1") + "frames 305; frames 320; " + Lap("Truck 1") + "frames 305; show; send \"Main Camera\" Menu; frames 2; show");
        Assert.Contains("panel: UI Root (2D)/Finish Menu", output);
        // Winning three heats from 0 points leaves 3 points, one tournament won and the second
        // levels entry set to 1.
        Assert.Equal("3", host.Pref("points"));
        Assert.Equal("1", host.Pref("tournamentsWon"));
        Assert.StartsWith("1,1,0", host.Pref("levels"));
        Assert.Contains("WheelCollider.motorTorque = 10.8", output);
        // 3 units off the line to a waypoint 20 ahead: the CPU steers by the waypoint's distance.
        Assert.Contains("CPU/CPULFCol WheelCollider.steerAngle = -7.41", output);
        // The damage carries to the next heat, less a tenth of maxDamage.
        Assert.Contains("WheelPos.damage = 300000", output);
        // Line endings are normalised so the scene line and the Points line can be matched as
        // adjacent.
        Assert.Contains("scene: Main\nUI Root (2D)/Points: 3", output.Replace("\r", ""));
    }

    [Fact]
    public void ALostHeatIsRetriedFreeOnceThenForPointsOrThroughTheStore()
    {
        var host = Player(points: 15);
        // Two lost heats are each followed by Retry, and the second Retry costs 10 of the 15
        // points. The third heat ends in a disqualification, and the purchase sent after it is not
        // paid.
        var output = host.Run(ToRace + Lap("CPU") + "frames 400; show; send \"Main Camera\" Retry; frames 320; "
            + Lap("CPU") + "frames 400; show; send \"Main Camera\" Retry; frames 320; trigger \"Truck 1\" DQ; frames 200; show; "
            + "send \"Tournament Store\" InitBilling 1000_points; frames 5; show; "
            + "send \"Main Camera\" Menu; frames 3; show; send \"UI Root (2D)\" LevelRight; send \"UI Root (2D)\" Play; frames 10; show");
        // Each piece after the first holds the output that follows one "scene: Race" line, so
        // screens[1] is the first lost heat and screens[5] is the race opened by Play.
        var screens = output.Split("scene: Race");
        Assert.Contains("Retry Label: Retry\n", screens[1].Replace("\r", ""));
        Assert.Contains("Retry Label: Retry: 10 points", screens[2]);
        Assert.Contains("You are Disqualified", screens[3]);
        Assert.Contains("panel: UI Root (2D)/Buy Points", screens[3]);
        Assert.Contains("Billing: 1000_points not paid", output);
        Assert.Contains("panel: UI Root (2D)/Buy Points", screens[4]);
        // 15 less the 10 charged for the second retry.
        Assert.Equal("5", host.Pref("points"));
        // Buy Points' Menu leads out with the level not passed; Play starts a new tournament.
        Assert.Contains("scene: Main\nUI Root (2D)/Points: 5", output.Replace("\r", ""));
        Assert.StartsWith("1,0", host.Pref("levels"));
        Assert.Contains("Round0: Player vs Sick Trick  Next", screens[5]);
    }

    [Fact]
    public void ASkippedCheckpointNeverFinishes()
    {
        var output = Player().Run(ToRace + "trigger \"Truck 1\" Finish; trigger \"Truck 1\" Check1; trigger \"Truck 1\" Finish; trigger \"Truck 1\" Check2; trigger \"Truck 1\" Finish; frames 200; show");
        Assert.DoesNotContain("You Win", output);
    }

    [Fact]
    public void TheCpuEngineFollowsTheSummedEngineLevels()
    {
        var cpu = new GameObject("CPU").AddComponent<CPUDrive>();
        Options.engineLevel = new[] { 0, 0, 0, 3 };
        cpu.Engine();
        // Summed levels of 3 give 10, and 8+8+8+9 = 33 gives 11.04.
        Assert.Equal(10f, cpu.torque);
        Options.engineLevel = new[] { 8, 8, 8, 9 };
        cpu.Engine();
        Assert.Equal(11.04f, cpu.torque);
        // A sum with no table entry leaves the torque as it was.
        Options.engineLevel = new[] { 40, 40, 40, 40 };
        // This check depends on the call before it, since a sum of 160 only keeps the 11.04
        // already set.
        cpu.Engine();
        Assert.Equal(11.04f, cpu.torque);
    }
}

public class ControlTests
{
    [Fact]
    public void TiltSteersAndTheMogaControllerDrivesPausesAndSwitchesCameras()
    {
        var levels = "1" + string.Concat(System.Linq.Enumerable.Repeat(",0", 54));
        var tilt = new HostRun().SeedArray("levels", levels).Run(ToRace + "tilt 0.5; frames 2; get \"Truck 1/LFCol\" WheelCollider steerAngle");
        // A tilt of 0.5 gives a steer angle of 10 on the left front collider.
        Assert.Contains("steerAngle = 10", tilt);
        // With useController 2, R2 drives the throttle, JoystickButton5 enables the hood camera
        // and JoystickButton10 opens the pause menu, as the asserts below check.
        var moga = new HostRun().SeedArray("levels", levels).Seed("useController i 2").Run(ToRace
            + "axis R2 1; frames 2; get \"Truck 1/LFCol\" WheelCollider motorTorque; key JoystickButton5; frames 1; get \"Hood Cam\" Camera enabled; key JoystickButton10; frames 1; show");
        Assert.Contains("motorTorque = 10.8", moga);
        Assert.Contains("Camera.enabled = True", moga);
        Assert.Contains("panel: UI Root (2D)/Pause Menu", moga);
    }

    [Fact]
    public void TouchSteeringHeldWhenTheRunEndsIsCentred()
    {
        // With useController 1, holding Left gives -20 after 30 frames, and 0 once 6000 more
        // frames have passed with the key still down.
        var output = new HostRun().Seed("useController i 1").Run(ToRun + "press Left; frames 30; get \"Truck 1/LFCol\" WheelCollider steerAngle; frames 6000; get \"Truck 1/LFCol\" WheelCollider steerAngle");
        Assert.Contains("steerAngle = -20", output);
        Assert.Contains("steerAngle = 0", output);
    }
}
