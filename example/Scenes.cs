// The start's scenes: builds scene 0 (menu) and scene 1 (level) from the game's classes as the saved
// scenes would hold them, and keeps each scene's buttons with what they are wired to.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// Menu and Level run inside Engine.Load while building is set, so AddComponent does not call Awake
/// midway; Load awakes every active object after the builder returns, when all fields below are
/// wired.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// A button is a plain object plus the delegate Commands.Click calls; when padlock is set and
    /// active in the hierarchy, Click refuses the button.
    /// </summary>
    public class Button
    {
        public GameObject gameObject;
        public Action onClick;
        public GameObject padlock;
    }

    /// <summary>
    /// Each builder clears this list first, so it holds only the buttons of the scene that is
    /// loaded.
    /// </summary>
    public static readonly List<Button> Buttons = new List<Button>();

    // One route a level: indices into the stops, every pair of which is 500 or 866 apart.
    static readonly string[] Routes =
    {
        "0,1,2", "1,2,0", "2,0,3", "3,1,0", "0,2,3", "1,3,2", "2,3,1", "3,0,1", "0,3,2",
        "0,1,2,3", "1,0,3,2", "2,1,3,0", "3,2,0,1", "0,2,1,3", "3,1,2,0",
    };

    /// <summary>
    /// Stops 0, 1, 2 and 3 form two triangles with 500-unit sides: 0 to 1 is 500, and 0 to 2 is
    /// sqrt(250² + 433²) ≈ 500. Only 2 to 3 spans 2 × 433 = 866.
    /// </summary>
    static readonly Vector3[] StopPositions =
    {
        new Vector3(0, 0, 0), new Vector3(500, 0, 0), new Vector3(250, 0, 433), new Vector3(250, 0, -433),
    };

    /// <summary>
    /// Index 0 is the menu that Commands.Open loads first, and index 1 is the level.
    /// </summary>
    public static void Register()
    {
        Engine.Scenes[0] = Menu;
        Engine.Scenes[1] = Level;
    }

    /// <summary>
    /// Setting the parent keeps the world position, so a new object at the origin placed under stop
    /// 1 at (500, 0, 0) gets local position (-500, 0, 0) and stays at the world origin unless At
    /// moves it.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        if (parent != null) go.transform.parent = parent.transform;
        return go;
    }

    /// <summary>
    /// At sets the local position, so it must be called after the parent is set to place the object
    /// relative to that parent.
    /// </summary>
    static GameObject At(this GameObject go, float x, float y, float z)
    {
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// Each Add call makes a new object that carries only this component.
    /// </summary>
    static T Add<T>(string name, GameObject parent) where T : Component, new() => Obj(name, parent).AddComponent<T>();

    static GameObject Btn(string name, GameObject parent, Action onClick)
    {
        var go = Obj(name, parent);
        Buttons.Add(new Button { gameObject = go, onClick = onClick });
        return go;
    }

    /// <summary>
    /// The collider is an axis-aligned box whose center is offset from its object's world position;
    /// triggers fire only for pairs where at least one box is a trigger.
    /// </summary>
    static void Box(GameObject go, Vector3 center, Vector3 size, bool isTrigger)
    {
        var box = go.AddComponent<Collider>();
        (box.center, box.size, box.isTrigger) = (center, size, isTrigger);
    }

    // The inspector sets private serialized fields too.
    static void SetPrivate(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

    static void Menu()
    {
        // The list is cleared before any Btn call, because Btn appends to it.
        Buttons.Clear();
        var home = Obj("Home").AddComponent<Home_Script>();
        var canvas = Obj("Canvas");
        home.BGIMG = Obj("Background", canvas);
        home.PlayPanel = Obj("PlayPanel", canvas);
        Btn("Play", home.PlayPanel, home.PlayBtn);
        Btn("SelectPlayer", home.PlayPanel, home.Select_player_btn);
        home.Soundon = Btn("SoundOn", home.PlayPanel, home.soundOn);
        home.Soundoff = Btn("SoundOff", home.PlayPanel, home.soundOff);
        home.ScoreBox = Obj("ScoreBox", canvas);
        home.score = Add<Text>("Score", home.ScoreBox);
        home.LevelSelectionPanel = Obj("LevelSelection", canvas);
        home.L1TOL9 = Obj("L1TOL9", home.LevelSelectionPanel);
        home.L10TOL15 = Obj("L10TOL15", home.LevelSelectionPanel);
        // The second page starts hidden, so levels 10 to 15 count as not showing until NextPage is
        // clicked.
        home.L10TOL15.SetActive(false);
        Btn("NextPage", home.L1TOL9, home.Next);
        Btn("PrevPage", home.L10TOL15, home.Prev);
        // Levels 2 to 15 take a lock each: level n uses slot n - 2, which gives indices 0 to 13.
        home.locks = new GameObject[14];
        for (int n = 1; n <= 15; n++)
        {
            // A fresh local is made on each pass so that every lambda keeps its own 0-based level:
            // Level3 calls setLevelValue(2).
            int level = n - 1;
            var button = Btn("Level" + n, n <= 9 ? home.L1TOL9 : home.L10TOL15, () => { home.setLevelValue(level); home.SelectLevel(1); });
            // The lock is a child of its button, and that same object is both the padlock Click
            // checks and the entry in home.locks.
            if (n >= 2) Buttons.Last().padlock = home.locks[n - 2] = Obj("Lock", button);
        }
        home.backbtn = Btn("Back", canvas, home.Back);
        home.LoadingScreen = Obj("LoadingScreen", canvas);
        home.slider = Add<Slider>("Slider", home.LoadingScreen);
        home.Progresstext = Add<Text>("Progress", home.LoadingScreen);
        home.playerselectionpanel = Obj("PlayerSelection", canvas);

        var panel = home.playerselectionpanel;
        var shop = Obj("ShopBus").AddComponent<Select_Bus>();
        (shop.playpanel, shop.playerselectpanel, shop.BgImg) = (home.PlayPanel, panel, home.BGIMG);
        shop.playerpos1 = Obj("Slot1").At(0, 0, 0);
        shop.playerpos2 = Obj("Slot2").At(-10, 0, 0);
        shop.playerpos3 = Obj("Slot3").At(-20, 0, 0);
        shop.playerpos4 = Obj("Slot4").At(-30, 0, 0);
        // The four shop buses are children of ShopBus at x 0, 10, 20 and 30, and the price array
        // lines up with them by index.
        SetPrivate(shop, "vehicles", Enumerable.Range(0, 4).Select(i => Obj("ShopBus" + i, shop.gameObject).At(10 * i, 0, 0)).ToArray());
        SetPrivate(shop, "playerPrice", new[] { 0, 2000, 4000, 6000 });
        shop.Playerprice = Add<Text>("Price", panel);
        shop.Lock = Obj("BusLock", panel);
        shop.nomoney = Obj("NoMoney", panel);
        shop.totalcoin = Add<Text>("Coins", panel);
        shop.Areyousure = Obj("AreYouSure", panel);
        Btn("Yes", shop.Areyousure, shop.yes);
        Btn("No", shop.Areyousure, shop.no);
        shop.selectplayerbtn = Btn("Select", panel, shop.selectplayerbtnfn);
        shop.buyplayerbtn = Btn("Buy", panel, shop.buyplayerbtnfn);
        Btn("BusNext", panel, shop.Next);
        Btn("BusPrev", panel, shop.Prev);
        Btn("ShopBack", panel, shop.Hide);
    }

    static void Level()
    {
        Buttons.Clear();
        var chooser = Obj("SelectedPlayer").AddComponent<Selected_Player>();
        // The passers-by's own path beside the first stop, drawn with cubes.
        var sidewalk = Path("Sidewalk", 0, -30);
        sidewalk.design = EditorPathScript.Design.Cube;

        var stops = new GameObject[StopPositions.Length];
        var waypoints = new GameObject[stops.Length];
        var paths = new EditorPathScript[stops.Length];
        for (int i = 0; i < stops.Length; i++)
        {
            var p = StopPositions[i];
            // Each stop is a root object tagged Up, placed at its StopPositions entry.
            stops[i] = Obj("BusStop" + i, null, "Up").At(p.x, p.y, p.z);
            Obj("Shelter", stops[i]);
            Obj("Sign", stops[i]);
            // Two 2-unit trigger marks sit 4 units before and after the stop along z, inside the
            // stop's 20 × 4 × 20 trigger box.
            Box(Obj("Up1", stops[i], "Up1").At(0, 0, -4), Vector3.zero, new Vector3(2, 2, 2), true);
            Box(Obj("Up2", stops[i], "Up2").At(0, 0, 4), Vector3.zero, new Vector3(2, 2, 2), true);
            // Made after its marks, so that a bus sees the marks before the stop in a physics step.
            Box(stops[i], Vector3.zero, new Vector3(20, 4, 20), true);
            stops[i].AddComponent<bl_MiniMapItem>();

            // Each stop's waypoint path begins 20 units along +x from the stop and ends 3 units
            // from it.
            paths[i] = Path("Waypoint" + i, p.x, p.z);
            waypoints[i] = paths[i].gameObject;
        }

        var prefabs = Obj("Prefabs");
        var passengers = new GameObject[3];
        for (int k = 0; k < passengers.Length; k++)
        {
            // The passengers stay active themselves but sit under Prefabs, which is made inactive,
            // so they get no Awake, Start or Update while they wait there.
            passengers[k] = Obj("Passenger" + (k + 1), prefabs, "Passanger");
            Walker(passengers[k].AddComponent<PathFollowToScriptEditor>(), PathFollowToScriptEditor.Mode.Line);
            // A disabled behaviour gets no Start or per-frame messages, so only the forward
            // path-follower runs at first.
            Walker(passengers[k].AddComponent<PathFollowReturn>(), PathFollowReturn.Mode.Line).enabled = false;
            passengers[k].AddComponent<Passanger>().anim = passengers[k].AddComponent<Animator>();
        }
        prefabs.SetActive(false);

        var buses = new bus_Script[4];
        for (int b = 0; b < buses.Length; b++)
        {
            // All four buses start at (0, 0, -100) tagged Player, with solid boxes 12 long whose
            // bottom sits at y 0 because the box is 3 tall and centered 1.5 up.
            var go = Obj("Bus" + b, null, "Player").At(0, 0, -100);
            Box(go, new Vector3(0, 1.5f, 0), new Vector3(3, 3, 12), false);
            var bus = buses[b] = go.AddComponent<bus_Script>();
            bus.car_controller = go.AddComponent<RCC_CarControllerV3>();
            bus.buspos = go.AddComponent<BusPositionAtBusStop>();
            bus.buspos.bus = bus;
            (bus.BusStops, bus.allicon, bus.paths) = (stops, stops.Select(s => s.GetComponent<bl_MiniMapItem>()).ToArray(), Routes);
            Obj("PlayerPos", go, "PlayerPos").At(0, 1, 0);
            Obj("WaterSpray", go, "WaterEffect").At(0, 0, -6);
        }

        var extra = Obj("ExtraCode").AddComponent<ExtraCodeScript>();
        (extra.cars, extra.WayPoints, extra.pathtofollow_Group) = (buses.Select(b => b.car_controller).ToArray(), waypoints, paths);
        extra.pathtoret_Group = passengers.Select(p => p.GetComponent<PathFollowReturn>()).ToArray();
        var updown = Obj("PlayerUpDown").AddComponent<PlayerUpDown>();
        var ui = Obj("LevelUi").AddComponent<LevelUi>();
        var timer = Obj("ScoreTime").AddComponent<Score_Time>();
        var canvas = Obj("Canvas");
        ui.Paushbtn = Btn("Pause", canvas, ui.paushed);
        ui.paushedPanel = Obj("PausedPanel", canvas);
        Btn("Resume", ui.paushedPanel, ui.play);
        Btn("DrivingMode", ui.paushedPanel, ui.DrivingModelpanelShow);
        ui.DrivingModePanel = Obj("DrivingModePanel", canvas);
        Btn("Drive", ui.DrivingModePanel, ui.DrivingModelpanelHide);
        ui.GameOverpanel = Obj("GameOverPanel", canvas);
        ui.levelComplatePanel = Obj("LevelCompletePanel", canvas);
        ui.score_text = Add<Text>("Score", ui.levelComplatePanel);
        var next = Btn("Next", ui.levelComplatePanel, ui.NextMission);
        // Restart and Home are made once on each of the three panels, which is why Click needs the
        // active copy.
        foreach (var panel in new[] { ui.paushedPanel, ui.GameOverpanel, ui.levelComplatePanel })
        {
            Btn("Restart", panel, ui.restart);
            Btn("Home", panel, ui.Home);
        }
        timer.TimerObj = Obj("Timer", canvas);
        timer.time_text = timer.TimerObj.AddComponent<Text>();

        foreach (var bus in buses)
            (bus.score_time, bus.nextbtn) = (timer, next);
        (updown.scoretime, updown.extra_code, updown.buses_script) = (timer, extra, buses);
        (updown.passangertag, updown.allPassengerPrefab, updown.beachpassanger) = ("Passanger", passengers, new List<GameObject>());
        (timer.playerupdown_script, timer.level_ui) = (updown, ui);
        (ui.playerupdown_script, ui.score_time) = (updown, timer);

        // The MainCamera tag is what Camera.main searches for.
        var camera = Obj("MainCamera", null, "MainCamera");
        camera.AddComponent<Camera>();
        var map = Obj("MiniMap").AddComponent<bl_MiniMap>();
        map.gameObject.AddComponent<bl_MMExampleManager>().MiniMap = map;
        map.gameObject.AddComponent<bl_CreateItemExample>();
        (chooser.players, chooser.camera_Script, chooser.minmap, chooser.levelui) =
            (buses.Select(b => b.gameObject).ToArray(), camera.AddComponent<RCC_Camera>(), map, ui);

        var world = Obj("WorldSpace");
        world.AddComponent<RectTransform>().sizeDelta = new Vector2(1200, 1000);
        world.AddComponent<bl_WorldSpace>();
        // The ground box spans y -1 to 0 and is not a trigger, so no pair with it raises trigger
        // messages unless the other collider is a trigger.
        Box(Obj("Ground"), new Vector3(0, -0.5f, 0), new Vector3(5000, 1, 5000), false);
        Obj("Bot").At(100, 0, 100).AddComponent<NavMeshAgent>().gameObject.AddComponent<bl_RandomBot>();
        // The route's waypoints are the stops' transforms, in stop order.
        Obj("Route").AddComponent<WaypointCreater>().waypoints.AddRange(stops.Select(s => s.transform));
        Obj("Fps").AddComponent<Fps>();
        // Passers-by in Random mode.
        Walker(Obj("Walker").AddComponent<PathFollowToScriptEditor>(), PathFollowToScriptEditor.Mode.Random).pathtofollow = sidewalk;
        // The jogger's path is never set here.
        Walker(Obj("Jogger").AddComponent<PathFollowReturn>(), PathFollowReturn.Mode.Random);
    }

    // A path whose points lead from (x + 20, z) to (x + 3, z).
    static EditorPathScript Path(string name, float x, float z)
    {
        // The points are added from the far end inward: local x 0, -10 and -17 under a root at x +
        // 20 give world x + 20, x + 10 and x + 3.
        var path = Obj(name).At(x + 20, 0, z).AddComponent<EditorPathScript>();
        foreach (var d in new[] { 20, 10, 3 })
            path.paths.Add(Obj("Point", path.gameObject).At(d - 20, 0, 0).transform);
        return path;
    }

    // Turn rate and reach distance that let a walker reach each point at its speed.
    static PathFollowToScriptEditor Walker(PathFollowToScriptEditor walker, PathFollowToScriptEditor.Mode mode)
    {
        (walker.mode, walker.rotationspeed, walker.reachdistance) = (mode, 50, 0.5f);
        return walker;
    }

    static PathFollowReturn Walker(PathFollowReturn walker, PathFollowReturn.Mode mode)
    {
        (walker.mode, walker.rotationspeed, walker.reachdistance) = (mode, 50, 0.5f);
        return walker;
    }
}
