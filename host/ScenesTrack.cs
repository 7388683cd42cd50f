/*
 * Builds the race and freestyle scenes in code by creating named objects, adding game components
 * and assigning their fields so the scripts reach each other. RaceScene and FreestyleScene each
 * make a UI root and a main camera carrying RaceControl, then share the helpers for the player
 * truck, cameras, countdown lights and touch buttons; RaceTrack supplies the track prefabs
 * RaceBuilder picks from. Buttons are wired by passing a target component and a method name as a
 * string, so renaming a handler breaks its button silently. Some steps depend on order: cameras
 * exist before the truck that takes them, and "Spawn" exists before it is looked up by name.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Kit;

public static partial class Scenes
{
    /// <summary>A race track prefab: lanes, waypoints, the checkpoint triggers (the start/finish line first) and the DQ zone.</summary>
    static GameObject RaceTrack(string name)
    {
        var track = Obj(name);
        // Two waypoint rows of four: the left row at x = -5 and the right row at x = 5, at z = 20
        // * (i + 1), so i = 0 gives z = 20 and i = 3 gives z = 80; the lanes below sit at the same
        // x values at z = 0.
        foreach (var side in new[] { "WaypointsL", "WaypointsR" })
        {
            var points = Obj(side, track);
            for (int i = 0; i < 4; i++) Obj(side + i, points).transform.position = new Vector3(side == "WaypointsL" ? -5 : 5, 0, 20 * (i + 1));
        }
        Obj("LaneLeft", track).transform.position = new Vector3(-5, 0, 0);
        Obj("LaneRight", track).transform.position = new Vector3(5, 0, 0);
        var triggers = Obj("Triggers", track);
        foreach (var t in new[] { "Finish", "Check1", "Check2" }) Button(t, triggers);
        // DQ is parented to the track itself rather than to Triggers, so it is not one of the
        // checkpoint triggers.
        Button("DQ", track);
        // The caller receives the prefab made from the track, not the scene object built here.
        return Prefab(track);
    }

    /// <summary>
    /// Only a child named name + "Col" with a WheelCollider is made here; callers take the collider
    /// with GetComponent.
    /// </summary>
    static GameObject Wheel(string name, GameObject truck, Vector3 at)
    {
        var col = Obj(name + "Col", truck);
        col.transform.position = at;
        Add<WheelCollider>(col);
        return col;
    }

    /// <summary>"Truck 1": the player's truck, with its wheels (colliders LFCol.., meshes LF.. carrying WheelPos).</summary>
    static GameObject PlayerTruck(GameObject ui, RaceControl control, CameraSwitch cams, UITextList events, GameObject pauseMenu)
    {
        var truck = Obj("Truck 1");
        Add<Rigidbody>(truck);
        Add<AudioSource>(truck);
        var drive = Add<Drive>(truck);
        drive.control = control;
        drive.cam = cams;
        drive.sounds = Blank<AudioClip>(4, "Engine");
        drive.dust = new[] { Child<ParticleSystem>("Dust0", truck), Child<ParticleSystem>("Dust1", truck) };
        drive.engineSmoke = Child<ParticleSystem>("Smoke", truck);
        drive.look = Obj("Look", truck).transform;
        drive.speedNeedle = Obj("Needle", ui).transform;
        var names = new[] { "LF", "RF", "LR", "RR" };
        // Index i picks the corner: even i is left (x = -1), and i below 2 is front (z = 1.5). So
        // LF is (-1, 0, 1.5), RF (1, 0, 1.5), LR (-1, 0, -1.5) and RR (1, 0, -1.5). The loop below
        // pairs names[i] with wheels[i], so both must keep this order.
        drive.wheels = names.Select((n, i) => Wheel(n, truck, new Vector3(i % 2 == 0 ? -1 : 1, 0, i < 2 ? 1.5f : -1.5f)).GetComponent<WheelCollider>()).ToArray();
        var wheelPos = new List<WheelPos>();
        for (int i = 0; i < 4; i++)
        {
            var mesh = Button(names[i], truck);
            // Each wheel mesh gets a kinematic Rigidbody, so physics does not move it.
            Add<Rigidbody>(mesh).isKinematic = true;
            var wp = Add<WheelPos>(mesh);
            wp.wheelCol = drive.wheels[i];
            wp.maxDamage = 1000000;
            wp.text = events;
            wp.bar = Child<UISprite>(names[i] + " Damage", ui);
            wheelPos.Add(wp);
            // A slide slider per wheel reads the same collider as that wheel's WheelPos.
            Add<WheelSlide>(Child<UISlider>(names[i] + " Slide", ui).gameObject).whlCol = drive.wheels[i];
        }
        var builder = Add<TruckBuilder>(truck);
        builder.myMat = new Material { name = "Paint" };
        builder.rims = new Material { name = "Rims" };
        builder.bodies = Enumerable.Range(0, 5).Select(i => Obj("Body" + i, truck, false)).ToArray();
        builder.menu = pauseMenu;
        Add<S_Deformable>(truck);
        // TournamentDamage receives the WheelPos components in LF, RF, LR, RR order.
        Add<TournamentDamage>(truck).wheelDamage = wheelPos.ToArray();
        var cabs = Obj("Cab", truck);
        cabs.tag = "Cabs";
        Add<MeshRenderer>(cabs);
        return truck;
    }

    /// <summary>The cameras CameraSwitch cycles through, the TV camera (with its viewpoints) last.</summary>
    static CameraSwitch Cameras(GameObject ui)
    {
        var cams = Add<CameraSwitch>(Button("Camera", ui));
        // Concat adds one null entry, so the array has four slots: the three cameras built here,
        // then an empty fourth slot at build time.
        cams.cameras = new[] { "Chase Cam", "Hood Cam", "Side Cam" }.Select(n => Add<Camera>(Obj(n))).Concat(new Camera[1]).ToArray();
        // Take(3) stops before the null slot, where setting enabled would throw.
        foreach (var c in cams.cameras.Take(3)) c.enabled = false;
        var tv = Obj("TVCam");
        Add<Camera>(tv);
        var tvCam = Add<TVCam>(tv);
        // camPos starts empty; the three viewpoints are added as child objects below rather than
        // to this list.
        tvCam.camPos = new List<Vector3>();
        // Viewpoints View0 to View2 sit at x = 30 * i - 30, so -30, 0 and 30, all at height 10 and
        // z = 50.
        for (int i = 0; i < 3; i++) Obj("View" + i, tv).transform.position = new Vector3(30 * i - 30, 10, 50);
        return cams;
    }

    static GameObject[] Lights(GameObject ui)
    {
        var lights = Obj("Lights", ui, false);
        // The four Light0 to Light3 objects are returned in index order for the countdown.
        return Enumerable.Range(0, 4).Select(i => Obj("Light" + i, lights, false)).ToArray();
    }

    /// <summary>The touch buttons Accel and Brake, with Left and Right where the layout steers by touch.</summary>
    static void TouchButtons(GameObject parent, Drive drive, bool steer)
    {
        Add<Accel>(Button("Accel", parent)).drive = drive;
        Add<Brake>(Button("Brake", parent)).drive = drive;
        // A layout that steers some other way gets only Accel and Brake.
        if (!steer) return;
        Add<Left>(Button("Left", parent)).drive = drive;
        Add<Right>(Button("Right", parent)).drive = drive;
    }

    /// <summary>The race scene: a heat of the tournament against the CPU truck.</summary>
    static void RaceScene()
    {
        var ui = Obj("UI Root (2D)");
        var camObj = Obj("Main Camera");
        camObj.tag = "MainCamera";
        Add<Camera>(camObj);
        var control = Add<RaceControl>(camObj);
        var raceBuilder = Add<RaceBuilder>(camObj);
        var tourn = Add<Tournament>(camObj);
        var events = Child<UITextList>("Events", ui);
        var pause = Panel("Pause Menu", ui);
        // The cameras are built before PlayerTruck because its Drive and the Celebration below
        // take them.
        var cams = Cameras(ui);
        // Spawn must exist before GameObject.Find("Spawn") further down, which would otherwise
        // return null and throw on .transform.
        Obj("Spawn");
        var finishPos = Obj("FinishPosition");
        finishPos.transform.position = new Vector3(0, 0, 100);

        control.countDown = Label("Count Down", ui);
        control.countDownLights = Lights(ui);
        control.yourTime = Label("Your Time", ui);
        // Control and tourn share one bracket panel, and the three round labels go inside it.
        control.bracket = tourn.bracket = Panel("Bracket", ui);
        tourn.bracketNames = Enumerable.Range(0, 3).Select(i => Label("Round" + i, control.bracket)).ToArray();

        var truck = PlayerTruck(ui, control, cams, events, pause);
        var drive = truck.GetComponent<Drive>();
        var builder = truck.GetComponent<TruckBuilder>();
        // Resume and the UI Pause button call the same Pause handler on TruckBuilder; Quit and
        // Menu go to RaceBuilder.
        Button("Resume", pause, builder, "Pause");
        Button("Quit", pause, raceBuilder, "Quit");
        Button("Menu", pause, raceBuilder, "Menu");
        Button("Pause", ui, builder, "Pause");
        var cp = Add<CheckPoint>(truck);
        var celebration = Add<Celebration>(truck);
        celebration.camSwitch = cams;
        // Celebration records the first camera, the chase cam, as its last camera.
        celebration.lastCam = cams.cameras[0];
        celebration.driver = Obj("Driver", truck);
        celebration.celebrationDriver = Obj("Celebrating Driver", truck, false);
        TouchButtons(ui, drive, true);

        var cpu = Obj("CPU");
        Add<Rigidbody>(cpu);
        Add<AudioSource>(cpu);
        var cpuDrive = Add<CPUDrive>(cpu);
        cpuDrive.control = control;
        cpuDrive.sounds = Blank<AudioClip>(4, "CPU Engine");
        // The CPU wheel colliders are all placed at the truck's origin, named CPULFCol to
        // CPURRCol.
        cpuDrive.wheels = new[] { "LF", "RF", "LR", "RR" }.Select((n, i) => Wheel("CPU" + n, cpu, Vector3.zero).GetComponent<WheelCollider>()).ToArray();
        // Only spawns[2] is filled; the two container slots and the first two spawns stay null.
        cpuDrive.containers = new GameObject[2];
        cpuDrive.spawns = new Transform[] { null, null, GameObject.Find("Spawn").transform };
        cpuDrive.smoothFollow = Add<SmoothFollow>(Obj("CPU Cam"));
        var cpuCp = Add<CheckPoint>(cpu);
        var cpuBuilder = Add<TruckBuilderCPU>(cpu);
        cpuBuilder.myMat = new Material { name = "CPU Paint" };
        cpuBuilder.rims = new Material { name = "CPU Rims" };
        cpuBuilder.bodies = Enumerable.Range(0, 5).Select(i => Obj("CPU Body" + i, cpu, false)).ToArray();
        // Both checkpoints share one RaceControl, event list and Tournament.
        foreach (var c in new[] { cp, cpuCp }) { c.control = control; c.events = events; c.tourn = tourn; }

        raceBuilder.cpu = cpuDrive;
        // The player's checkpoint is first and the CPU's second.
        raceBuilder.cPoints = new[] { cp, cpuCp };
        raceBuilder.menu = pause;
        // This gives eleven small tracks (Small Track 0 to 10) and sixteen large ones (Large Track
        // 0 to 15), each built by RaceTrack.
        raceBuilder.prefabSmall = Enumerable.Range(0, 11).Select(i => RaceTrack("Small Track " + i)).ToArray();
        raceBuilder.prefabLarge = Enumerable.Range(0, 16).Select(i => RaceTrack("Large Track " + i)).ToArray();

        tourn.control = control;
        tourn.cpu = cpuDrive;
        tourn.celebration = celebration;
        tourn.damage = truck.GetComponent<TournamentDamage>();
        tourn.retryMenu = Panel("Retry Menu", ui);
        tourn.retryLabel = Label("Retry Label", tourn.retryMenu);
        Button("Retry", tourn.retryMenu, tourn, "Retry");
        Button("Menu", tourn.retryMenu, raceBuilder, "Menu");
        tourn.finishMenu = Panel("Finish Menu", ui);
        Button("Menu", tourn.finishMenu, raceBuilder, "Menu");
        tourn.buyPoints = Panel("Buy Points", ui);
        Button("Menu", tourn.buyPoints, raceBuilder, "Menu");
        tourn.levelPass = Panel("LevelPass", ui);
        var store = Obj("Tournament Store", ui);
        var purchase = Add<PurchaseTourn>(store);
        purchase.tourn = tourn;
        purchase.mPointsLabel = Label("Points", ui);
        // Each pack gets a button label and a product argument from the same number: 5000 gives
        // the button "5000 Points" and InitBilling receives "5000_points".
        foreach (var points in new[] { 1000, 5000, 10000, 15000, 20000 }) Button(points + " Points", tourn.buyPoints, purchase, "InitBilling", points + "_points");
        Button("Level Skip", tourn.levelPass, purchase, "InitBilling", "level_skip");
    }

    /// <summary>The freestyle scene: a timed run in the stadium, alone or against other players.</summary>
    static void FreestyleScene(bool multiplayer)
    {
        var ui = Obj("UI Root (2D)");
        var camObj = Obj("Main Camera");
        camObj.tag = "MainCamera";
        Add<Camera>(camObj);
        var control = Add<RaceControl>(camObj);
        control.countDown = Label("Count Down", ui);
        control.countDownLights = Lights(ui);
        control.yourTime = Label("Your Time", ui);
        // The bracket panel is made for RaceControl, though no Tournament uses it in this scene.
        control.bracket = Panel("Bracket", ui);
        var stadium = Add<StadiumBuilder>(camObj);
        // Stadium prefabs are empty objects: thirteen small and fifteen large.
        stadium.prefabSmall = Enumerable.Range(0, 13).Select(i => Prefab(Obj("Small Stadium " + i))).ToArray();
        stadium.prefabLarge = Enumerable.Range(0, 15).Select(i => Prefab(Obj("Large Stadium " + i))).ToArray();

        var events = Child<UITextList>("Events", ui);
        var timer = Add<RaceTimer>(Obj("Timer", ui));
        Add<UILabel>(timer.gameObject);
        timer.control = control;
        // The index order here is used below: 0 tilt, 1 touch, 2 controller, 3 game menu, 4 pause
        // menu, 5 options.
        timer.gameMenu = new[] { "Tilt Controls", "Touch Controls", "Controller Controls", "Game Menu", "Pause Menu", "Options Menu" }
            .Select(n => Panel(n, ui)).ToArray();
        // The game menu is the panel set active at the start.
        timer.gameMenu[3].SetActive(true);
        timer.menu = timer.gameMenu[4];
        Button("Options", timer.menu, timer, "OptionsMenu");
        // In multiplayer, Quit and the pause handlers below switch to their Multi variants.
        Button("Quit", timer.menu, timer, multiplayer ? "QuitMulti" : "Quit");
        Button("Back", timer.gameMenu[5], timer, "OptionsMenu");
        timer.checks = new[] { "Vibrate", "Sound", "Reflections" }.Select(n => Child<UIToggle>(n, timer.gameMenu[5])).ToArray();
        timer.controlType = Child<UIPopupList>("Control Type", timer.gameMenu[5]);
        // The control types are listed in the same order as gameMenu[0] to gameMenu[2].
        timer.controlType.items.AddRange(new[] { "Tilt & Touch", "Touch", "Controller" });
        timer.bar = Child<UISlider>("Sensitivity", timer.gameMenu[5]);
        // Each change of the sensitivity slider calls SetSensitivity on the timer.
        Wire(timer.bar.onChange, timer, "SetSensitivity");
        timer.label = Label("Sensitivity Label", timer.gameMenu[5], "Sensitivity");
        timer.finishMenu = Panel("Finish Menu", ui);
        // The share button starts inactive.
        timer.gShare = Button("Share", timer.finishMenu, timer, "GPlusShare", active: false);
        Fill(timer, ui);
        var thumbnail = Button("Everyplay Thumbnail", ui);
        Add<MeshRenderer>(thumbnail);
        OnClick(thumbnail, Add<EveryplayTexture>(thumbnail), "ShowThumbnailToUser");

        var cams = Cameras(ui);
        Obj("Spawn");
        // The truck's TruckBuilder gets the pause panel, gameMenu[4], as its menu.
        var truck = PlayerTruck(ui, control, cams, events, timer.menu);
        var drive = truck.GetComponent<Drive>();
        var builder = truck.GetComponent<TruckBuilder>();
        Button("Resume", timer.menu, builder, multiplayer ? "PauseMulti" : "Pause");
        Button("Pause", timer.gameMenu[3], builder, multiplayer ? "PauseMulti" : "Pause");
        Button("Reset", timer.gameMenu[3], builder, "Reset");
        // The tilt layout gets only Accel and Brake, and the touch layout also gets Left and
        // Right; the controller layout gets no touch buttons.
        TouchButtons(timer.gameMenu[0], drive, false);
        TouchButtons(timer.gameMenu[1], drive, true);
        var scoring = Add<Scoring>(truck);
        // Scoring is given the same array instance as Drive.wheels.
        scoring.wheels = drive.wheels;
        scoring.control = control;
        scoring.events = events;
        scoring.scoreLabel = Label("Score", ui);
        scoring.totalLabel = Label("Total", timer.finishMenu);
        scoring.finishMenu = timer.finishMenu;
        var stats = Add<RaceStats>(truck);
        stats.menu = timer.gameMenu[3];
        scoring.stats = stats;

        stadium.scoring = scoring;
        stadium.finished = timer.finishMenu;
        stadium.topMenu = Panel("Top Menu", ui);
        // The main button starts inactive and calls the stadium's Menu handler.
        stadium.mainButton = Button("Main Button", ui, stadium, "Menu", active: false);
        Button("Next", timer.finishMenu, stadium, "Next");
        stadium.pointsAdder = Panel("Points Adder", ui);
        var opponents = Add<OpponentScores>(stadium.pointsAdder);
        opponents.scoring = scoring;
        // There are four name and score rows, matching the four rows OpponentScores fills.
        opponents.names = Enumerable.Range(0, 4).Select(i => Label("Name" + i, stadium.pointsAdder)).ToArray();
        opponents.scores = Enumerable.Range(0, 4).Select(i => Label("Score" + i, stadium.pointsAdder)).ToArray();
        opponents.place = Label("Place", stadium.pointsAdder);
        opponents.pointsLabel = Label("Points", stadium.pointsAdder);
        opponents.added = Label("Added", stadium.pointsAdder);
        stadium.opponentScores = opponents;

        // The arena: a car, a spawner of cars, the bus and the camper.
        var arena = Obj("Arena");
        var car = Add<CrushCar>(Obj("Crush Car", arena));
        Add<MeshRenderer>(car.gameObject);
        car.paint = Blank<Material>(3, "Car Paint");
        car.bad = Obj("Wreck", car.gameObject);
        Add<MeshRenderer>(car.bad);
        // The spawner's prefab carries its own CrushCar and wreck, separate from the car placed in
        // the arena.
        var spawnCar = Prefab(Obj("Car"));
        Add<MeshRenderer>(spawnCar);
        var spawned = Add<CrushCar>(spawnCar);
        spawned.paint = Blank<Material>(3, "Car Paint");
        spawned.bad = Obj("Wreck", spawnCar);
        Add<MeshRenderer>(spawned.bad);
        // With one entry in cars, the spawner always instantiates this car.
        Add<NewCrushCar>(Obj("Car Spawner", arena)).cars = new[] { spawnCar };
        var bus = Add<Bus>(Obj("Bus", arena));
        // The wrecked bus is a sibling of the bus, not a child, so it stays visible when Bus
        // deactivates itself on a crash.
        bus.bad = Obj("Wrecked Bus", arena, false);
        var camper = Obj("Camper", arena);
        Add<Camper>(camper);
        // Camper destroys this collider when it breaks apart.
        Add<Collider>(camper);
        for (int i = 0; i < 3; i++)
        {
            var part = Obj("Camper Part" + i, camper);
            // Each part needs a Rigidbody and a disabled CamperParts, because the breakup makes
            // the body non-kinematic and enables that script on every child.
            Add<Rigidbody>(part).isKinematic = true;
            Add<CamperParts>(part).enabled = false;
        }

        if (multiplayer)
        {
            var live = Add<LiveScore>(Obj("Live Score", ui));
            timer.liveScore = live;
            live.raceControl = control;
            live.raceTimer = timer;
            live.playerTruck = truck;
            opponents.liveScore = live;
            live.playerInfo = new List<PlayerData>();
            live.textList = Child<UITextList>("Live Events", ui);
            // Eight player rows are built, but OpponentScores copies only as many as its own four
            // rows.
            live.playerNames = Enumerable.Range(0, 8).Select(i => Label("Player" + i, live.gameObject)).ToArray();
            live.scoreLabels = Enumerable.Range(0, 8).Select(i => Label("PlayerScore" + i, live.gameObject)).ToArray();
            live.loading = Panel("Loading", ui);
            live.nextButton = Panel("Next Button", ui);
            Add<Collider>(live.nextButton);
            OnClick(live.nextButton, live, "Next");
            Button("Intro", ui, live, "Intro");
        }
    }
}
