/*
 * Plays the race scene, reached from the menu through LevelButton, and checks its setup,
 * countdown, driving, AI path following, rank, finish payouts and its pause, control and game-over
 * menus. Time passes through the host's wait command, which runs seconds × 32 frames in all (wait
 * 6 runs 192 frames at 1/32 s each). The RCC stub moves the player's car with plain arithmetic, so
 * speeds and headings can be worked out from the inputs. The helpers read the level saved by
 * LevelButton, the player's car controller and an AI car's path follower.
 */
using System.Linq;
using UnityEngine;
using UnityStandardAssets.Utility;
using Xunit;

public class RaceTests : Play
{
    static LevelProperty Level => LevelManager.LMinstance.LevelDetail[PlayerPrefs.GetInt("Level")];
    static RCC_CarControllerV3 Player => Game.CurrentPlayer.GetComponent<RCC_CarControllerV3>();
    static PathFollowToScriptEditor Follower(int i) => Game.Aicars[i].GetComponent<PathFollowToScriptEditor>();

    [Fact]
    public void TheRaceSetsUpTheLevelTheCarsAndTheCamera()
    {
        Do("LevelButton 0");
        Assert.Equal(RCC_Settings.ControllerType.Mobile, RCC_Settings.Instance.controllerType);
        Assert.True(Level.Level.activeSelf && !LevelManager.LMinstance.LevelDetail[1].Level.activeSelf);
        Assert.Equal("Player", Game.CurrentPlayer.name);
        // The player's car stands on the fifth instantiation point (index 4), and the AI cars
        // stand on points 0 to 3.
        Assert.Equal(Level.CarInstaPoint[4].transform.position, Game.CurrentPlayer.transform.position);
        Assert.Same(Game.CurrentPlayer.transform, Camera.main.GetComponent<SmoothFollow>().target);
        // Sorted by name, so the check holds whichever car is placed at which point.
        Assert.Equal(new[] { "Bolt", "Rocket", "Thunder", "Viper" }, Game.Aicars.Select(c => c.name).OrderBy(n => n));
        for (int i = 0; i < 4; i++)
        {
            Assert.Equal(Level.CarInstaPoint[i].transform.position, Game.Aicars[i].transform.position);
            Assert.Same(Level.LevelPath[i].GetComponent<EditorPathScript>(), Follower(i).pathtofollow);
            // Each follower takes its car's speed for level 0, the level chosen here.
            Assert.Equal(CarManager.Instance.AICarProperty.Single(p => p.CarName == Game.Aicars[i].name).Speed[0], Follower(i).speed);
            // During the countdown the followers stay disabled, and the touch, pause and control
            // buttons stay hidden.
            Assert.False(Follower(i).enabled);
        }
        Assert.False(Game.Gas.gameObject.activeSelf || Game.Left.gameObject.activeSelf || Game.pauseButton.activeSelf || Game.controlButton.activeSelf);
    }

    [Fact]
    public void WithFewerAICarsThanPlacesEachIsDrawnOnceThenTheyRepeat()
    {
        // scenes[1] is a multicast Action, so this step runs right after the race builder. Because
        // Wake is held off while building is set, CarManager's list is cut to three cars before
        // any Awake reads it. Boot replaces the scene list, so the change lasts only for this
        // test.
        Application.scenes[1] += () => { var cars = GameObject.Find("CarManager").GetComponent<CarManager>(); cars.AICarProperty = cars.AICarProperty.Take(3).ToArray(); };
        Do("LevelButton 0");
        // With three cars for four places, every place still gets a car.
        Assert.Equal(4, Game.Aicars.Count(c => c));
        Assert.Equal(new[] { "Bolt", "Viper" }, Game.Aicars.Take(2).Select(c => c.name).OrderBy(n => n));
    }

    [Fact]
    public void ADesktopGetsTheKeyboardAndNoTouchButtons()
    {
        // This is set after Play's Boot but before the race loads, so the race scene reads Desktop
        // when it sets up.
        SystemInfo.deviceType = DeviceType.Desktop;
        Do("LevelButton 0", "wait 7");
        Assert.Equal(RCC_Settings.ControllerType.Keyboard, RCC_Settings.Instance.controllerType);
        Assert.True(!Game.Gas.gameObject.activeSelf && Game.pauseButton.activeSelf);
    }

    [Fact]
    public void TheCountdownChangesEveryOneAndAHalfSecondsThenStartsEveryCar()
    {
        string Lights() => string.Join(" ", Game.countDownImage.Select(i => i.sprite.name));
        // Each 1.5 s step (48 frames) changes one light. After the fourth step, at 6 s, the lights
        // go off and the cars, buttons and followers start.
        Do("LevelButton 0", "wait 1.5");
        Assert.Equal("3 Off Off", Lights());
        Do("wait 1.5");
        Assert.Equal("3 Off 2", Lights());
        Do("wait 1.5");
        Assert.Equal("3 1 2", Lights());
        Assert.False(Game.Aicars[0].GetComponent<CarsProperty>().Starts || Game.pauseButton.activeSelf);
        Do("wait 1.5");
        Assert.True(Game.countDownImage.All(i => !i.enabled) && Game.Gas.gameObject.activeSelf && Game.Right.gameObject.activeSelf);
        Assert.True(Game.pauseButton.activeSelf && Game.controlButton.activeSelf && Game.CurrentPlayer.GetComponent<CarsProperty>().Starts);
        Assert.All(Game.Aicars, c => Assert.True(c.GetComponent<PathFollowToScriptEditor>().enabled && c.GetComponent<CarsProperty>().Starts));
    }

    [Fact]
    public void GasDrivesBrakeSlowsAndLeftAndRightTurn()
    {
        // Gas adds acceleration 8 per second, so 2 s of gas gives a speed of about 16, above 15.
        Do("LevelButton 0", "wait 6", "press Gas", "wait 2");
        Assert.True(Game.CurrentPlayer.transform.position.z > 10 && Player.speed > 15);
        // Braking at 20 per second for 0.5 s takes off about 10, leaving about 6. Nothing slows
        // the car otherwise, so it keeps that speed while turning.
        Do("release Gas", "press Brake", "wait 0.5");
        Assert.InRange(Player.speed, 1, 10);
        // Left turns at −60° per second, so 0.5 s gives −30°, which the stub stores as 330°. One
        // second of Right then adds 60°, reaching about 30°.
        Do("release Brake", "press Left", "wait 0.5");
        Assert.InRange(Game.CurrentPlayer.transform.rotation.eulerAngles.y, 270, 359);
        Do("release Left", "press Right", "wait 1");
        Assert.InRange(Game.CurrentPlayer.transform.rotation.eulerAngles.y, 1, 90);
    }

    [Fact]
    public void AICarsFollowTheirPathInLineModeAndStopAtItsEnd()
    {
        // Forty seconds is long enough for every AI car to finish its path. Its waypoint id then
        // equals the path's count, one past the last index.
        Do("LevelButton 0", "wait 40");
        for (int i = 0; i < 4; i++)
        {
            var end = Follower(i).pathtofollow.paths.Last().position;
            Assert.True(Follower(i).speed == 0 && Follower(i).currentwaypointid == Follower(i).pathtofollow.paths.Count);
            Assert.InRange(Vector3.Distance(end, Game.Aicars[i].transform.position), 0, Follower(i).reachdistance + 1);
        }
    }

    [Fact]
    public void InRandomModeAnAICarHeadsForRandomWaypoints()
    {
        Do("LevelButton 0");
        Follower(0).mode = PathFollowToScriptEditor.Mode.Random;
        Do("wait 6");
        bool jumped = false;
        // This watches for up to 3200 frames (100 s) for a change in the waypoint id that is not a
        // step of one.
        for (int frame = 0, last = 0; frame < 3200 && !jumped; frame++, last = Follower(0).currentwaypointid)
        {
            Application.Frame();
            jumped = Follower(0).currentwaypointid != last && Follower(0).currentwaypointid != last + 1;
        }
        Assert.True(jumped && Follower(0).speed > 0);
    }

    [Fact]
    public void RankFollowsTheCarsAndWrongWayShowsWhileHeadingBack()
    {
        Do("LevelButton 0", "wait 6", "press Gas", "wait 2");
        // The player starts from rest when the AI cars do, so it begins in last place and passes
        // all four within 10 s.
        Assert.Equal("5/5", Game.RankText.text);
        Do("wait 10");
        Assert.Equal("1/5", Game.RankText.text);
        Assert.False(Game.WrongWayIndicator.activeSelf);
        // Turning left for 3.5 s is 210°, which points the car away from its next waypoint.
        // CarsProperty then finds a negative dot product and shows the indicator; turning right
        // for 3.5 s brings the heading back.
        Do("press Left", "wait 3.5");
        Assert.True(Game.WrongWayIndicator.activeSelf);
        Do("release Left", "press Right", "wait 3.5");
        Assert.False(Game.WrongWayIndicator.activeSelf);
    }

    // Gas from the given second; on the highest open level 1st and 2nd place open the next one, up to 12.
    [Theory]
    [InlineData(1, 0, 0, 6, 1, 5000, 2)]
    [InlineData(1, 0, 0, 8.8, 2, 3500, 2)]
    [InlineData(1, 0, 0, 12, 5, 100, 1)]
    [InlineData(3, 0, 0, 6, 1, 5000, 3)]
    [InlineData(12, 11, 3, 6, 1, 5000, 12)]
    public void TheFinishPaysByPlaceAndOpensTheNextLevel(int unlock, int level, int car, double start, int place, int money, int unlockAfter)
    {
        PlayerPrefs.SetInt("Unlock", unlock);
        PlayerPrefs.SetInt("Car", car);
        // Marking every car as bought lets car 3 be chosen. Money starts at 0 after DeleteAll, so
        // the saved Money afterwards is just the payout.
        PlayerPrefsX.SetIntArray("purchasedCar", new[] { 1, 1, 1, 1 });
        Program.Boot();
        Do("LevelButton " + level, "wait " + start, "press Gas", "wait 30");
        Assert.True(Game.GameOverMenu.activeSelf && !Game.RankHeader.activeSelf && !Game.Gas.gameObject.activeSelf && !Game.pauseButton.activeSelf && !Game.controlButton.activeSelf);
        Assert.Equal("Player", Game.NameText[place - 1].text);
        Assert.All(Game.NameText, t => Assert.NotEqual("", t.text));
        Assert.Equal(money, PlayerPrefs.GetInt("Money"));
        Assert.Equal(unlockAfter, PlayerPrefs.GetInt("Unlock"));
    }

    [Fact]
    public void PauseStopsTheCarsUntilResumedThenRestartsOrLeaves()
    {
        Do("LevelButton 0", "wait 7", "PauseMenuControlling 1");
        // A timeScale of 0 makes each frame's deltaTime 0, so the AI car stays exactly where it
        // was during the wait.
        Assert.True(Game.PauseMenu.activeSelf && !Game.pauseButton.activeSelf && Time.timeScale == 0);
        var at = Game.Aicars[0].transform.position;
        Do("wait 2");
        Assert.Equal(at, Game.Aicars[0].transform.position);
        Do("PauseMenuControlling 2", "wait 1");
        Assert.True(!Game.PauseMenu.activeSelf && Game.pauseButton.activeSelf && Game.Aicars[0].transform.position.z > at.z + 10);
        var before = Game;
        Do("PauseMenuControlling 3");
        // Restarting reloads scene 1, which brings up a new GameManager instance.
        Assert.True(Application.loadedLevel == 1 && Game != before && !Game.pauseButton.activeSelf);
        PlayerPrefs.SetInt("IsNext", 1);
        Do("PauseMenuControlling 4");
        Assert.True(Application.loadedLevel == 0 && Menu.MainMenu.activeSelf && PlayerPrefs.GetInt("IsNext") == 0);
    }

    [Fact]
    public void TheControlMenuStopsTimeAndChoosesTheControl()
    {
        Do("LevelButton 0", "wait 7", "ControlMenuControlling 1");
        Assert.True(Game.ControlMenu.activeSelf && Time.timeScale == 0);
        // Choice 3 selects the accelerometer (controller 2), which hides Left and Right.
        // Program.Do then refuses a press on a button that is not active in the hierarchy.
        Do("ControlMenuControlling 3");
        Assert.True(!Game.ControlMenu.activeSelf && Time.timeScale == 1 && Game.Gas.gameObject.activeSelf && !Game.Left.gameObject.activeSelf && !Game.Right.gameObject.activeSelf);
        Assert.Equal("Left is not on screen", Program.Do("press Left"));
        Do("ControlMenuControlling 1", "ControlMenuControlling 2");
        Assert.True(Game.Left.gameObject.activeSelf && RCC_MobileButtons.RMBInstance.controller == 1);
        Do("ControlMenuControlling 1", "ControlMenuControlling 4");
        Assert.True(Game.pauseButton.activeSelf && Time.timeScale == 1 && RCC_MobileButtons.RMBInstance.controller == 0);
    }

    [Fact]
    public void AfterTheRaceRestartOrReturnWithTheMoney()
    {
        Do("LevelButton 0", "wait 6", "press Gas", "wait 20", "GameOverButton 1");
        Assert.True(Application.loadedLevel == 1 && !Game.GameOverMenu.activeSelf);
        Do("wait 6", "press Gas", "wait 20", "GameOverButton 2");
        // Two first-place finishes at 5000 each give 10000.
        Assert.Equal("10000", Menu.MoneyText.text);
        Assert.True(Menu.MainMenu.activeSelf);
    }

    [Fact]
    public void NewLevelOpensTheLevelMenuWithTheNextLevelUntilTheGameQuits()
    {
        Do("LevelButton 0", "wait 6", "press Gas", "wait 20", "NewLevel");
        // Finishing level 0 opens level 1, and NewLevel brings the menu up on the level panel.
        // After Quit and a fresh Boot, the menu opens on the main panel again.
        Assert.True(Menu.LevelMenu.activeSelf && !Menu.MainMenu.activeSelf && !Menu.LevelLock[1].activeSelf && Menu.LevelLock[2].activeSelf);
        Application.Quit();
        Program.Boot();
        Assert.True(Menu.MainMenu.activeSelf && !Menu.LevelMenu.activeSelf);
    }
}
