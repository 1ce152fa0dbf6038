// The editor's part: builds scene 0 (main menu) and scene 1 (race) with the objects, wiring and numbers
// that the game's scenes would hold. Cars, track and sprites are blank placeholders.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;

/// <summary>
/// Scenes.MainMenu and Scenes.Race are registered by Program.Boot as build indexes 0 and 1, so
/// Application.LoadLevel runs the matching method to fill a fresh scene.
/// </summary>
public static class Scenes
{
    // The player's cars are the first four; the AI cars are all five, the same models under the same numbers.
    public static readonly string[] CarNames = { "Comet", "Bolt", "Viper", "Thunder", "Rocket" };
    /// <summary>
    /// One price per player car, so its length of four sets how many MenuCars are built; the first
    /// car costs 0, which CarPrice shows at start as "$0".
    /// </summary>
    public static readonly int[] CarPrices = { 0, 2000, 5000, 9000 };
    /// <summary>
    /// Its length likewise fixes the count of player car prefabs, and each value becomes that car's
    /// RCC_CarControllerV3.maxspeed.
    /// </summary>
    static readonly float[] maxSpeeds = { 30, 33, 36, 40 };
    /// <summary>
    /// Levels sets the lock count, the LevelDetail count and each AI Speed array's length; Lanes
    /// sets spawn points, NameText entries and, less one, the AI car count.
    /// </summary>
    public const int Levels = 12, Lanes = 5;
    // A straight track along z: the finish is its last waypoint; the AI paths run out past it.
    public const float TrackLength = 500, WaypointGap = 50, RunOut = 10;

    public static void MainMenu()
    {
        var canvas = Make("Canvas");
        var menu = Make("MainMenuManager").AddComponent<MainMenuManager>();
        menu.MainMenu = Make("MainMenu", canvas);
        menu.LevelMenu = Make("LevelMenu", canvas);
        // Each "Level1" to "Level12" object gets a child "Lock", and LevelLock[i] holds the Lock
        // of level i + 1.
        menu.LevelLock = Enumerable.Range(1, Levels).Select(i => Make("Lock", Make("Level" + i, menu.LevelMenu))).ToArray();
        menu.CarMenu = Make("CarMenu", canvas);
        menu.CarPrice = Add<Text>("CarPrice", menu.CarMenu);
        menu.CarPrice.text = "$" + CarPrices[0];
        menu.CarLockImage = Make("CarLockImage", menu.CarMenu);
        menu.PurchaseButton = Make("PurchaseButton", menu.CarMenu, false);
        menu.GarageMenu = Make("GarageMenu", canvas, false);
        menu.SettingMenu = Make("SettingMenu", canvas);
        menu.Music = Add<Toggle>("Music", menu.SettingMenu);
        // Flipping either toggle calls SettingMenuButton with the same number a settings button
        // would pass, 2 for Music and 3 for SFX.
        menu.Music.onValueChanged = on => menu.SettingMenuButton(2);
        menu.SFX = Add<Toggle>("SFX", menu.SettingMenu);
        menu.SFX.onValueChanged = on => menu.SettingMenuButton(3);
        menu.LoadingMenu = Make("LoadingMenu", canvas);
        menu.ErrorDialog = Make("ErrorDialog", canvas);
        menu.ErrorMessage = Add<Text>("ErrorMessage", menu.ErrorDialog);
        menu.MoneyText = Add<Text>("MoneyText", canvas);
        // An Image is added so Program.Show lists it; Show hides an object whose Image is
        // disabled.
        menu.TouchPadObject = Add<Image>("TouchPadObject", canvas).gameObject;
        menu.FrontTerrain = Make("FrontTerrain");
        menu.MenuCars = CarPrices.Select((price, i) => Make(CarNames[i])).ToArray();
        menu.carPrice = CarPrices;
        menu.MusicAS = Add<AudioSource>("MusicAS");
        menu.SFXAS = Add<AudioSource>("SFXAS");
    }

    public static void Race()
    {
        var canvas = Make("Canvas");
        var buttons = Make("RCC_MobileButtons", canvas).AddComponent<RCC_MobileButtons>();
        // Each touch control is a child of RCC_MobileButtons, which is where Program's press and
        // release commands find it by name.
        RCC_UIController Touch(string name)
        {
            var button = Add<RCC_UIController>(name, buttons.gameObject);
            button.gameObject.AddComponent<Button>();
            return button;
        }
        var game = Make("GameManager").AddComponent<GameManager>();
        // GameManager and RCC_MobileButtons share the very same controller, so a press seen by one
        // is seen by the other.
        game.Gas = buttons.Gas = Touch("Gas");
        game.Brake = buttons.Brake = Touch("Brake");
        game.Left = buttons.Left = Touch("Left");
        game.Right = buttons.Right = Touch("Right");
        // Four AI cars plus the player fill the five spawn points.
        game.MaxAICar = Lanes - 1;
        game.PauseMenu = Make("PauseMenu", canvas);
        game.LoadingScreen = Make("LoadingScreen", canvas);
        game.ControlMenu = Make("ControlMenu", canvas);
        game.GameOverMenu = Make("GameOverMenu", canvas);
        game.NameText = Enumerable.Range(1, Lanes).Select(i => Add<Text>("NameText" + i, game.GameOverMenu)).ToArray();
        game.pauseButton = Make("pauseButton", canvas);
        game.controlButton = Make("controlButton", canvas);
        game.WrongWayIndicator = Make("WrongWayIndicator", canvas, false);
        // The countdown images start on the "Off" sprite; the "3", "2", "1" sprites are the
        // symbols the countdown can swap in.
        var off = new Sprite { name = "Off" };
        game.countDownImage = Enumerable.Range(1, 3).Select(i => Add<Image>("CountDown" + i, canvas)).ToArray();
        foreach (var image in game.countDownImage) image.sprite = off;
        game.countDownSymbol = new[] { "3", "2", "1" }.Select(n => new Sprite { name = n }).ToArray();
        game.RankHeader = Make("RankHeader", canvas);
        game.RankText = Add<Text>("RankText", game.RankHeader);
        game.BG = Add<AudioSource>("BG");
        game.SFX = Add<AudioSource>("SFX");

        Make("LevelManager").AddComponent<LevelManager>().LevelDetail = Enumerable.Range(1, Levels).Select(Level).ToArray();

        // Prefabs stay out of play under an inactive object until Instantiate.
        var prefabs = Make("Prefabs", null, false);
        var cars = Make("CarManager").AddComponent<CarManager>();
        cars.CarPropertys = maxSpeeds.Select((max, i) =>
        {
            var car = Make(CarNames[i], prefabs);
            car.AddComponent<RCC_CarControllerV3>().maxspeed = max;
            car.AddComponent<CarsProperty>();
            // CarNumber counts from 1, so Comet is 1 and Thunder is 4.
            return new CarProperty { Car = car, CarName = CarNames[i], CarNumber = i + 1 };
        }).ToArray();
        cars.AICarProperty = CarNames.Select((name, i) =>
        {
            var car = Make(name, prefabs);
            car.AddComponent<PathFollowToScriptEditor>().mode = PathFollowToScriptEditor.Mode.Line;
            car.AddComponent<CarsProperty>();
            // Speed per level index is 20 + i + level / 2 in float division; Viper (i = 2) at
            // index 5 gets 20 + 2 + 2.5 = 24.5.
            return new CarProperty { Car = car, CarName = name, CarNumber = i + 1, Speed = Enumerable.Range(0, Levels).Select(level => 20 + i + level / 2f).ToArray() };
        }).ToArray();

        Make("RankManager").AddComponent<RankManager>();
        var camera = Make("Main Camera");
        camera.AddComponent<Camera>();
        // No target is set here, so SmoothFollow leaves the camera where it is until one is
        // assigned.
        camera.AddComponent<SmoothFollow>();
    }

    // A level: 5 spawn points across the start line, a path for each AI car in its lane, and the WrongWayPath down the middle.
    static LevelProperty Level(int number)
    {
        // Each level root starts inactive so only the chosen level's objects take part.
        var level = Make("Level" + number, null, false);
        GameObject Point(string name, GameObject parent, float x, float z)
        {
            var point = Make(name, parent);
            point.transform.position = new Vector3(x, 0, z);
            return point;
        }
        GameObject Path(string name, float x, float from)
        {
            var path = Make(name, level);
            // Waypoints run from z = from up to and including TrackLength: from 50 gives 10
            // points, 50 to 500; from 0 gives 11.
            for (float z = from; z <= TrackLength; z += WaypointGap) Point("Waypoint", path, x, z);
            return path;
        }
        // Lanes 0 to 4 sit at x = -8, -4, 0, 4 and 8, so the middle lane lies on the WrongWayPath
        // at x = 0.
        float Lane(int i) => 4 * i - 8;
        return new LevelProperty
        {
            Level = level,
            CarInstaPoint = Enumerable.Range(0, Lanes).Select(i => Point("CarInstaPoint", level, Lane(i), 0)).ToArray(),
            LevelPath = Enumerable.Range(0, Lanes - 1).Select(i =>
            {
                var path = Path("LevelPath", Lane(i), WaypointGap);
                // One more waypoint at z = 510 lets AI cars run on past the finish at 500.
                Point("Waypoint", path, Lane(i), TrackLength + RunOut);
                // Added once every waypoint is a child, so the list EditorPathScript builds from
                // its children holds all of them in z order.
                path.AddComponent<EditorPathScript>();
                return path;
            }).ToArray(),
            WrongWayPath = Path("WrongWayPath", 0, 0),
        };
    }

    /// <summary>
    /// With no parent the object sits at the scene root; inactive objects are switched off before
    /// being returned.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var o = new GameObject(name);
        if (parent) o.transform.parent = parent.transform;
        if (!active) o.SetActive(false);
        return o;
    }

    static T Add<T>(string name, GameObject parent = null) where T : Component, new() => Make(name, parent).AddComponent<T>();
}
