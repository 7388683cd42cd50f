/*
 * Builds the single-player menu scene and the career hub scene out of Kit helpers. Each builder
 * makes a UI root, adds the game's menu components, sets the fields and buttons those components
 * use, and then lets Fill create whatever fields are still empty. Order matters: named fields are
 * set before Fill so that Fill leaves them alone, and any wiring that needs an object Fill creates
 * comes after it. Objects shared by several components, such as the career dialogs and the cash
 * label, are made once and assigned to each of them.
 */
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
        // The fifth label is renamed Points and later given to the store's PurchaseListener, so
        // the menu and the store update the same label.
        main.labels = Enumerable.Range(0, 5).Select(i => Label("Label" + i, root)).ToArray();
        main.labels[4].name = "Points";
        main.noPoints = Panel("No Points", root);
        Label("Text", main.noPoints, "Not enough points.");
        Button("OK", main.noPoints, main, "CloseNoPoints");
        main.question = Panel("Question", root);
        Label("Text", main.question, "Buy it?");
        Button("Yes", main.question, main, "Yes"); Button("No", main.question, main, "No");

        var tracks = Add<TrackMenu>(root);
        tracks.levels = LevelPreviews();
        tracks.levelType = Child<UIPopupList>("Level Type", root);
        // These items are what select accepts, because select refuses any value the popup does not
        // list.
        tracks.levelType.items.AddRange(new[] { "Amateur", "Semi-Pro", "Pro" });
        tracks.loading = Panel("Loading", root);
        tracks.locked = Panel("Locked", root);
        tracks.buyFull = Panel("Buy Full", root);
        // The buy button passes "full_version" to PurchaseTrack.InitBilling, and send matches it
        // by that string.
        Button("Buy", tracks.buyFull, Add<PurchaseTrack>(tracks.buyFull), "InitBilling", "full_version");
        foreach (var b in new[] { "LevelLeft", "LevelRight", "Play" }) Button(b, root, tracks, b);
        // Fill comes after the explicit fields, so levels, levelType and the three panels are left
        // as set.
        Fill(tracks, root);

        // The truck menu is hidden until Customise shows it.
        var truckObj = Obj("Truck Menu", root, false);
        var truck = Add<TruckMenu>(truckObj);
        truck.main = main;
        // The five bodies start hidden.
        truck.bodies = Enumerable.Range(0, 5).Select(i => Obj("Body" + i, truckObj, false)).ToArray();
        // The option menus are made in the order Paint, Body, Rims, so index 2 is the rims menu,
        // and the paint and body steps below use 0 and 1.
        truck.optionsMenu = new[] { "Paint", "Body", "Rims" }.Select(n => Panel(n + " Menu", truckObj)).ToArray();
        truck.truckLabel = new[] { Label("Paint Label", truckObj), Label("Body Label", truckObj) };
        foreach (var c in new[] { ("Red", Color.red), ("Blue", Color.blue), ("Yellow", Color.yellow), ("Black", Color.black) })
        {
            var rim = Button(c.Item1, truck.optionsMenu[2]);
            // Each rim button passes itself as its argument and gets a sprite tinted to match its
            // name, so "send "Truck Menu" RimColor Red" finds the red one by object name.
            Add<UISprite>(OnClick(rim, truck, "RimColor", rim)).color = c.Item2;
        }
        // ShowOption receives the option button that was clicked.
        foreach (var b in new[] { "Paint", "Body", "Rims" }) { var option = Button(b, truckObj); OnClick(option, truck, "ShowOption", option); }
        foreach (var part in new[] { ("Paint", "Truck"), ("Body", "Body") })
        {
            var menu = truck.optionsMenu[part.Item1 == "Paint" ? 0 : 1];
            // Paint steps call NextTruck, LastTruck and SetTruck, while Body steps call NextBody,
            // LastBody and SetBody; for example, "Next Paint" runs NextTruck.
            foreach (var step in new[] { "Next", "Last", "Set" }) Button(step + " " + part.Item1, menu, truck, step + part.Item2);
        }
        Activates("Customise", root, truckObj);
        // Customise shows the truck menu and Back hides it again; Back sits inside the menu, so
        // "activate "Truck Menu" false" only finds it once the menu is open.
        Activates("Back", truckObj, truckObj, false);
        Fill(truck, truckObj);

        var store = Obj("Store", root);
        var listener = Add<PurchaseListener>(store);
        listener.mLab = Child<UITextList>("Store Log", store);
        listener.mPointsLabel = main.labels[4];
        // The product ID is the argument, so "send Store InitBilling 1000_points" clicks the
        // second button.
        foreach (var b in new[] { ("1 Full", "full_version"), ("1000 Points", "1000_points"), ("Full Upgrades", "full_upgrades"), ("8 Double", "double_points") })
            Button(b.Item1, store, listener, "InitBilling", b.Item2);

        var seasonObj = Obj("Season");
        var season = Add<Season>(seasonObj);
        season.schedule = Child<UITextList>("Schedule", seasonObj);
        season.nextEvent = Label("Next Event", seasonObj);
        season.loading = tracks.loading;
        // Each non-empty line of the SeasonList text asset gives one button, named after its first
        // comma field, and Custom1 is added at the end; every one of these buttons calls Select
        // with its own name.
        foreach (var name in ((TextAsset)Resources.Load("SeasonList")).text.Split('\n').Select(l => l.Split(',')[0].Trim()).Where(n => n.Length > 0).Append("Custom1"))
            Button(name, seasonObj, season, "Select", name);
        Button("Race", seasonObj, season, "Race");
        // The season editor starts hidden until Edit Season shows it.
        var creator = Add<CustomCreator>(Obj("Season Editor", root, false));
        season.creator = creator;
        Activates("Edit Season", seasonObj, creator.gameObject);
        creator.menus = new[] { "Custom Main", "Add Event", "Season Menu", "Remove Event", "Edit" }.Select(n => Panel(n, creator.gameObject)).ToArray();
        // The menus start hidden as panels, and only Custom Main is shown at first.
        creator.menus[0].SetActive(true);
        creator.levelType = Child<UIPopupList>("Editor Level Type", creator.gameObject);
        creator.levelType.items.AddRange(new[] { "Amateur", "Semi-Pro", "Pro" });
        creator.editButton = Button("Edit Button", creator.menus[0], creator, "EditEvent");
        creator.removeButton = Button("Remove Button", creator.menus[0], creator, "RemoveEvent");
        creator.addButton = Button("Add Button", creator.menus[0], creator, "AddMenu");
        Button("Done", creator.menus[0], creator, "ToSeasonMain");
        foreach (var b in new[] { "LevelLeft", "LevelRight", "AddEvent", "ToCustomMain" }) Button(b, creator.menus[1], creator, b);
        // Remove Event and Edit each get identical EventLeft and EventRight buttons, so a script
        // uses click with a path such as "Edit/EventLeft" to choose between them.
        foreach (var menu in new[] { creator.menus[3], creator.menus[4] }) foreach (var b in new[] { "EventLeft", "EventRight" }) Button(b, menu, creator, b);
        Button("RemoveTheEvent", creator.menus[3], creator, "RemoveTheEvent");
        Button("ToCustomMain", creator.menus[3], creator, "ToCustomMain");
        creator.mainBack = Panel("Season Back", root);
        // Fill fills the editor's remaining empty fields under the editor object.
        Fill(creator, creator.gameObject);
    }

    /// <summary>The career hub: MenuController with its states (in MenuState order) on one object, the dialogs and the sponsor rows.</summary>
    static void CareerScene()
    {
        var root = Obj("UI Root (2D)");
        Add<Camera>(Obj("Main Camera")).gameObject.tag = "MainCamera";
        var mcObj = Obj("MenuController", root);
        var mc = Add<MenuController>(mcObj);
        Add<AudioSource>(mcObj);
        var info = Add<InfoMenu>(mcObj);
        var sponsor = Add<SponsorMenu>(mcObj);
        var shop = Add<ShopMenu>(mcObj);
        var showRoom = Add<ShowRoomMenu>(mcObj);
        var seasons = Add<SeasonOptionsMenu>(mcObj);
        var store = Add<StoreMenu>(mcObj);
        var stats = Add<StatMenu>(mcObj);
        var options = Add<GameOptionsMenu>(mcObj);
        mc.stateList = new State[] { info, sponsor, shop, showRoom, seasons, store, stats, options };
        var tabs = Obj("Tabs", root);
        // There is one tab button per MenuState name, and each passes that name as the argument to
        // Tab, so send picks a tab by its state name.
        foreach (var state in System.Enum.GetNames(typeof(MenuState))) Button(state, tabs, mc, "Tab", state);

        var warning = Panel("Warning", root);
        var noMoney = Panel("No Money", root);
        // Both dialogs get Yes and No buttons wired the same way, so click with a path such as
        // "Warning/Yes" is needed to choose one.
        foreach (var dialog in new[] { warning, noMoney }) { Button("Yes", dialog, mc, "Yes"); Button("No", dialog, mc, "No"); }
        mc.dialogs = new[] { warning, noMoney };
        mc.helpMenu = Panel("Help", root);
        mc.helpLabel = Label("Help Text", mc.helpMenu);
        Button("OK", mc.helpMenu, mc, "CloseHelp");
        mc.cashLabel = Label("Cash", root);
        mc.loading = Panel("Loading", root);
        var raceButton = Panel("Go To Track", root);
        // The Go To Track panel is itself the button: it gets a collider and an onClick call to
        // GoToTrack, and its panel tag makes show list it.
        Add<Collider>(raceButton);
        OnClick(raceButton, mc, "GoToTrack");

        // ShopMenu and ShowRoomMenu share the same dialogs, texts, sprite and cash label, so a
        // change made through one is seen by the other.
        shop.warning = showRoom.warning = warning;
        shop.warningText = showRoom.warningText = Label("Warning Text", warning);
        shop.warningSprite = showRoom.warningSprite = Add<UISprite>(warning);
        shop.noMoney = showRoom.noMoney = noMoney;
        shop.noMoneyText = showRoom.noMoneyText = Label("No Money Text", noMoney);
        shop.cashLabel = showRoom.cashLabel = mc.cashLabel;
        // InfoMenu and ShowRoomMenu share one race button.
        info.raceButton = showRoom.raceButton = raceButton;

        info.driverMenu = Panel("Info Menu", root);
        Fill(info, info.driverMenu);
        shop.shopMenu = Panel("Shop Menu", root);
        foreach (var b in new[] { "CurrentLast", "CurrentNext", "EngineLast", "EngineNext", "TiresLast", "TiresNext", "FSuspLast", "FSuspNext", "RSuspLast", "RSuspNext" })
            Button(b, shop.shopMenu, shop, "GetClicked");
        var shopButtons = new[] { "EngineUpgrade", "TiresUpgrade", "FSuspUpgrade", "RSuspUpgrade", "EngineRepair", "TiresRepair", "FSuspRepair", "RSuspRepair" }
            .Select(b => Button(b, shop.shopMenu, shop, "ButtonCheck")).ToArray();
        (shop.engineUpgradeButton, shop.tireUpgradeButton, shop.fSuspUpgradeButton, shop.rSuspUpgradeButton) = (shopButtons[0], shopButtons[1], shopButtons[2], shopButtons[3]);
        (shop.engineRepairButton, shop.tireRepairButton, shop.fSuspRepairButton, shop.rSuspRepairButton) = (shopButtons[4], shopButtons[5], shopButtons[6], shopButtons[7]);
        Fill(shop, shop.shopMenu);
        // This wiring comes after Fill because it uses widgets held in shop fields that were still
        // empty before Fill ran.
        Wire(shop.fSuspStiffness.onChange, shop, "OnFrontChange");
        Wire(shop.rSuspStiffness.onChange, shop, "OnRearChange");
        showRoom.showRoomMenu = Panel("Show Room Menu", root);
        Fill(showRoom, showRoom.showRoomMenu);
        foreach (var b in new[] { "TigerBuySell", "LionBuySell", "CheetahBuySell" }) Button(b, showRoom.showRoomMenu, showRoom, "ButtonCheck");
        seasons.seasonMenu = Panel("Season Menu", root);
        seasons.signUpButton = Button("Sign Up", seasons.seasonMenu, seasons, "SignUp");
        Fill(seasons, seasons.seasonMenu);
        foreach (var b in new[] { "LastSeason", "NextSeason" }) Button(b, seasons.seasonMenu, seasons, b);
        stats.statMenu = Panel("Stats Menu", root);
        Fill(stats, stats.statMenu);
        store.storeMenu = Panel("Store Menu", root);
        var listener = Add<PurchaseListener>(store.storeMenu);
        // The full-version button and five points packs pass product IDs, such as "5000_points",
        // to the same InitBilling.
        store.fullButton = Button("Full Version", store.storeMenu, listener, "InitBilling", "full_version");
        foreach (var points in new[] { 1000, 5000, 10000, 15000, 20000 }) Button(points + " Points", store.storeMenu, listener, "InitBilling", points + "_points");
        Fill(store, store.storeMenu);
        listener.mLab = Child<UITextList>("Store Log", store.storeMenu);
        listener.mPointsLabel = Label("Points", store.storeMenu);
        options.gameOptionsMenu = Panel("Game Options Menu", root);
        options.checks = new[] { "Vibrate", "Sound", "Reflections" }.Select(n => Child<UIToggle>(n, options.gameOptionsMenu)).ToArray();
        options.controlType = Child<UIPopupList>("Control Type", options.gameOptionsMenu);
        Fill(options, options.gameOptionsMenu);
        // The toggles are in the order Vibrate, Sound, Reflections, so index 2 is the one wired to
        // ChangeReflections.
        Wire(options.checks[2].onChange, options, "ChangeReflections");
        // controlType is set before Fill so it is kept; its items are what select will accept.
        options.controlType.items.AddRange(new[] { "Tilt & Touch", "Touch", "Controller" });
        // bar is not set above, so this wiring has to follow Fill.
        Wire(options.bar.onChange, options, "SetSensitivity");

        sponsor.truckCam = Add<Camera>(Obj("Truck Cam", root));
        // The sponsor menu gets fifteen blank name textures.
        sponsor.nameTex = Blank<Texture>(15, "Sponsor");
        sponsor.sponsorMenu = Panel("Sponsor Menu", root);
        sponsor.acceptButton = Button("Accept", sponsor.sponsorMenu, sponsor, "AcceptSponsor");
        sponsor.table = Child<UITable>("Sponsor Table", sponsor.sponsorMenu);
        // The sponsor row is a prefab with a collider and a SponsorItem, and its Logo and Name
        // children start hidden.
        var row = Prefab(Obj("Sponsor Row"));
        Add<Collider>(row);
        var item = Add<SponsorItem>(row);
        item.background = Obj("Background", row);
        Add<UISprite>(item.background);
        item.sponsorTex = Child<UITexture>("Logo", row, false);
        item.sponsorName = Child<UILabel>("Name", row, false);
        item.interest = Child<UISlider>("Interest", row);
        item.pay = Label("Pay", row);
        item.contractLength = Label("Contract", row);
        item.difficulity = Label("Difficulty", row);
        sponsor.sponsorPrefab = row;
        // Fill runs last, after sponsorPrefab, table and acceptButton are set, so it only adds the
        // fields still missing.
        Fill(sponsor, sponsor.sponsorMenu);
    }
}
