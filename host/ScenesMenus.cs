using System.Linq;
using UnityEngine;
using static Kit;

public static partial class Scenes
{
    /// <summary>The single-player menu: levels, truck customisation, store, seasons and the season editor.</summary>
    static void MainScene()
    {
        var root = Obj("UI Root (2D)");
        var cam = Obj("3dCam");
        Add<Camera>(cam);
        var main = Add<MainScript>(cam);
        main.labels = Enumerable.Range(0, 5).Select(i => Label("Label" + i, root)).ToArray();
        main.labels[4].name = "Points";
        main.noPoints = Panel("No Points", root);
        Label("Text", main.noPoints, "Not enough points.");
        Button("OK", main.noPoints);
        main.question = Panel("Question", root);
        Label("Text", main.question, "Buy it?");
        Button("Yes", main.question); Button("No", main.question);

        var tracks = Add<TrackMenu>(root);
        Add<PurchaseTrack>(root);
        tracks.levels = LevelPreviews();
        tracks.levelType = Child<UIPopupList>("Level Type", root);
        tracks.levelType.items.AddRange(new[] { "Amateur", "Semi-Pro", "Pro" });
        tracks.loading = Panel("Loading", root);
        tracks.locked = Panel("Locked", root);
        tracks.buyFull = Panel("Buy Full", root);
        Button("Buy", tracks.buyFull);
        foreach (var b in new[] { "LevelLeft", "LevelRight", "Play" }) Button(b, root);
        Fill(tracks, root);

        // The truck menu is shown when the scene loads and hidden by it, as the menu scene does.
        var truckObj = Obj("Truck Menu", root);
        var truck = Add<TruckMenu>(truckObj);
        truck.main = main;
        truck.bodies = Enumerable.Range(0, 5).Select(i => Obj("Body" + i, truckObj, false)).ToArray();
        truck.optionsMenu = new[] { "Paint", "Body", "Rims" }.Select(n => Panel(n + " Menu", truckObj)).ToArray();
        truck.truckLabel = new[] { Label("Paint Label", truckObj), Label("Body Label", truckObj) };
        foreach (var c in new[] { ("Red", Color.red), ("Blue", Color.blue), ("Yellow", Color.yellow), ("Black", Color.black) })
            Add<UISprite>(Button(c.Item1, truck.optionsMenu[2])).color = c.Item2;
        foreach (var b in new[] { "Paint", "Body", "Rims" }) Button(b, truckObj);
        Fill(truck, truckObj);
        PlayerLoop.afterBuild = () => truckObj.SetActive(false);

        var store = Obj("Store", root);
        var listener = Add<PurchaseListener>(store);
        listener.mLab = Child<UITextList>("Store Log", store);
        listener.mPointsLabel = main.labels[4];
        foreach (var b in new[] { "1 Full", "8 Double" }) Button(b, store);

        var seasonObj = Obj("Season");
        var season = Add<Season>(seasonObj);
        season.schedule = Child<UITextList>("Schedule", seasonObj);
        season.nextEvent = Label("Next Event", seasonObj);
        season.loading = tracks.loading;
        var creator = Add<CustomCreator>(Obj("Season Editor", root, false));
        season.creator = creator;
        creator.menus = new[] { "Custom Main", "Add Event", "Season Menu", "Remove Event", "Edit" }.Select(n => Panel(n, creator.gameObject)).ToArray();
        creator.menus[0].SetActive(true);
        creator.levelType = Child<UIPopupList>("Editor Level Type", creator.gameObject);
        creator.levelType.items.AddRange(new[] { "Amateur", "Semi-Pro", "Pro" });
        creator.editButton = Button("Edit Button", creator.menus[0]);
        creator.removeButton = Button("Remove Button", creator.menus[0]);
        creator.addButton = Button("Add Button", creator.menus[0]);
        creator.mainBack = Panel("Season Back", root);
        Fill(creator, creator.gameObject);
    }

    static void CareerScene() { }
}
