// The scenes the game loads, built with the game's real components wired as the scenes hold
// them. Only what the code looks up or references is here; there is no art.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Kit;

public static partial class Scenes
{
    public static void Register()
    {
        // Maps each scene name the game may load to the builder that makes it; the two Freestyle
        // names share one builder and differ only in its multiplayer flag.
        PlayerLoop.sceneBuilders["IntroScene"] = IntroScene;
        PlayerLoop.sceneBuilders["Main"] = MainScene;
        PlayerLoop.sceneBuilders["Career"] = CareerScene;
        PlayerLoop.sceneBuilders["Race"] = RaceScene;
        PlayerLoop.sceneBuilders["Freestyle"] = () => FreestyleScene(false);
        PlayerLoop.sceneBuilders["FreestyleMultiplayer"] = () => FreestyleScene(true);
        PlayerLoop.sceneBuilders["DeveloperTests"] = DeveloperTests;
    }

    /// <summary>Blank previews of the 55 levels, as the menus instantiate them.</summary>
    static GameObject[] LevelPreviews() => Enumerable.Range(0, 55).Select(i => Prefab(Obj("Level" + i))).ToArray();

    static void IntroScene()
    {
        var root = Obj("UI Root (2D)");
        // The camera is tagged MainCamera so that lookups of the main camera find it.
        Add<Camera>(Obj("Main Camera")).gameObject.tag = "MainCamera";
        var screen = Add<IntroScreen>(Obj("Intro", root));

        screen.mainObj = Panel("Main Menu", root);
        // Each button's name is also the IntroScreen method it calls, so Single calls Single.
        foreach (var b in new[] { "Single", "Career", "Quit" }) Button(b, screen.mainObj, screen, b);
        Button("Facebook", screen.mainObj, screen, "FBLike");
        screen.signIn = Button("Sign In", screen.mainObj, screen, "SignIn");
        screen.signOut = Button("Sign Out", screen.mainObj, screen, "SignOut", active: false);
        // Both sign buttons carry the panel tag so that show lists whichever of them is active;
        // Sign Out starts out hidden.
        screen.signIn.tag = screen.signOut.tag = PanelTag;

        // The logo fades in, its tween is removed, and the Initializer fades it out with the
        // second tween, whose end opens the main menu.
        screen.qdLogo = Panel("Logo", root);
        var logo = Obj("Texture", screen.qdLogo);
        Add<UITexture>(logo);
        var fadeIn = Add<TweenAlpha>(logo);
        fadeIn.from = 0; fadeIn.to = 1; fadeIn.duration = 1;
        Wire(fadeIn.onFinished, screen, "RemoveTween");
        var fadeOut = Add<TweenAlpha>(logo);
        // The fade-out tween starts disabled so that only the fade-in plays at first.
        fadeOut.enabled = false;
        Wire(fadeOut.onFinished, screen, "FinishedTween");
        Child<UISlider>("Loading", screen.qdLogo);
        Label("Status", screen.qdLogo);

        screen.loading = Panel("Loading Screen", root);
        Add<UITexture>(screen.loading);
        // The loading screen gets three blank textures to pick from.
        Add<LoadingScreens>(screen.loading).textures = Blank<Texture2D>(3, "Loading");
        screen.newOrLoad = Panel("New Or Load", root);
        Button("New", screen.newOrLoad, screen, "New");
        screen.load = Button("Load", screen.newOrLoad, screen, "Load");
        // The panel tag makes show list the Load button whenever it is visible.
        screen.load.tag = PanelTag;
        Button("Cancel", screen.newOrLoad, screen, "Cancel");
        screen.areYouSure = Panel("Are You Sure", root);
        Label("Question", screen.areYouSure, "A career exists. Start a new one?");
        Button("Yes", screen.areYouSure, screen, "Yes"); Button("Cancel", screen.areYouSure, screen, "Cancel");
        screen.levelSelect = Panel("Difficulty", root);
        // All three difficulty buttons call LevelSet with no argument, so send always finds Easy
        // first; a script picks Med or Hard with click and the button's name.
        foreach (var b in new[] { "Easy", "Med", "Hard" }) Button(b, screen.levelSelect, screen, "LevelSet");
        screen.ownsAll = Panel("Owns All", root);
        Label("Question", screen.ownsAll, "Use everything you own in this career?");
        // Yes and No both call UseOwns in the same way, so they too are told apart only by name
        // through click.
        Button("Yes", screen.ownsAll, screen, "UseOwns"); Button("No", screen.ownsAll, screen, "UseOwns");
        // Each truck type gets ten blank textures.
        screen.assignPickups = Blank<Texture>(10, "Pickup");
        screen.assignFull = Blank<Texture>(10, "Full");
        screen.assignJeep = Blank<Texture>(10, "Jeep");
        screen.assign57 = Blank<Texture>(10, "57");
        screen.assign50Fd = Blank<Texture>(10, "50Fd");
        screen.initializer = Prefab(Obj("Init"));
        Add<Initializer>(screen.initializer);

        screen.multiplayer = Panel("Multiplayer Menu", root);
        var multi = Add<IntroMultiplayer>(Obj("Lobby", root));
        multi.multiplayerMenu = screen.multiplayer;
        // This button sits in the main menu but calls IntroMultiplayer, which opens the
        // multiplayer panel.
        Button("Multiplayer", screen.mainObj, multi, "SwitchMultiplayer");
        foreach (var b in new[] { ("Freestyle", "Freestyle"), ("Invite", "Invite"), ("Inbox", "SeeInvites"), ("Back", "SwitchMultiplayer") }) Button(b.Item1, screen.multiplayer, multi, b.Item2);
        multi.startMenu = new List<ClientInfo>();
        multi.levels = LevelPreviews();
        // Fill runs after the fields set above, so it creates only the rest. It has to come before
        // the next buttons, whose parents minPlayerMenu and connected are created by Fill.
        Fill(multi, root);
        foreach (var b in new[] { "Left", "Right" }) Button(b, multi.minPlayerMenu, multi, "ChangePlayers");
        Button("OK", multi.minPlayerMenu, multi, "SetMinPlayers");
        foreach (var b in new[] { ("Random", "RandomTrack"), ("Set Track", "SetTrack"), ("Leave", "LeaveRoom") }) Button(b.Item1, multi.connected, multi, b.Item2);
        // The 28 track buttons, named 0 to 27, all call SelectTrack with no argument, so a script
        // picks one by name through click.
        for (int i = 0; i < 28; i++) Button(i.ToString(), multi.connected, multi, "SelectTrack");
    }

    static void DeveloperTests()
    {
        // All the test components share one object along with a Rigidbody.
        var go = Obj("Developer Tests");
        Add<Test>(go);
        Add<Rigidbody>(go);
        Add<TestCPUTorque>(go);
        Add<TestText>(go);
        Add<LoadTest>(go);
        Add<SeasonEditor>(go);
    }
}
