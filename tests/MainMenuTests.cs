/*
 * Drives the main menu scene through Program.Do, which calls a public method of MainMenuManager
 * with an int or a GameObject argument, and checks the panels, prices, money and unlocks that
 * follow. Each test starts from the Play constructor, which deletes the saved prefs and boots
 * scene 0. A test that needs saved money, unlocks or a car therefore sets PlayerPrefs and calls
 * Program.Boot again, so the rebuilt menu reads them. The last test reaches the race scene by
 * running one more frame after LevelButton.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MainMenuTests : Play
{
    [Fact]
    public void AFirstLaunchStartsOnTheMainMenuAndALaterRunShowsWhatWasSaved()
    {
        // Show indents the Canvas's direct children by two spaces and lists only active objects.
        // The money reads "0" because DeleteAll left no Money key, and GetInt gives 0 for a
        // missing key.
        Assert.Equal("  MainMenu\n  MoneyText \"0\"\n  TouchPadObject\n", Program.Show());
        // With no Unlock saved, only level 0 is open: the test expects lock 0 hidden and locks 1
        // to 11 shown.
        Assert.Equal(Enumerable.Range(0, 12).Select(i => i > 0), Menu.LevelLock.Select(l => l.activeSelf));
        Assert.True(Menu.MenuCars[0].activeSelf && Menu.Music.isOn && Menu.SFX.isOn && !Menu.MusicAS.mute && !Menu.SFXAS.mute);

        PlayerPrefs.SetInt("Money", 700);
        PlayerPrefs.SetInt("Unlock", 3);
        PlayerPrefs.SetInt("Car", 2);
        // Boot queues scene 0 and runs a frame, so the menu is rebuilt and wakes with the values
        // just saved. With Unlock 3, locks 0 to 2 are hidden (i > 2).
        Program.Boot();
        Assert.Equal("700", Menu.MoneyText.text);
        Assert.Equal(Enumerable.Range(0, 12).Select(i => i > 2), Menu.LevelLock.Select(l => l.activeSelf));
        Assert.True(Menu.MenuCars[2].activeSelf && !Menu.MenuCars[0].activeSelf);
    }

    [Fact]
    public void MainMenuButtonsOpenTheirPanelsAndLevelBackReturns()
    {
        Do("MainMenuButton 1");
        Assert.True(Menu.LevelMenu.activeSelf && !Menu.MainMenu.activeSelf && !Menu.TouchPadObject.activeSelf);
        Do("LevelBackButton");
        Assert.True(Menu.MainMenu.activeSelf && !Menu.LevelMenu.activeSelf && Menu.TouchPadObject.activeSelf);
        // Coming back from the level panel, the test expects the touchpad image to be fully
        // transparent.
        Assert.Equal(0, Menu.TouchPadObject.GetComponent<UnityEngine.UI.Image>().color.a);
        Do("MainMenuButton 2");
        Assert.True(Menu.GarageMenu.activeSelf && !Menu.MainMenu.activeSelf);
        Do("MainMenuButton 3", "MainMenuButton 4");
        // The settings panel opens while the car panel stays active, so both are shown together.
        Assert.True(Menu.CarMenu.activeSelf && Menu.SettingMenu.activeSelf);
    }

    [Fact]
    public void SettingsMuteAndAreSavedForTheNextStartAndTheRace()
    {
        // Flipping a Toggle sends onValueChanged, which the scene wires to mute the matching
        // AudioSource.
        Do("MainMenuButton 4", "toggle Music");
        Assert.True(Menu.MusicAS.mute && !Menu.SFXAS.mute);
        Do("toggle Music", "toggle SFX");
        Assert.True(!Menu.MusicAS.mute && Menu.SFXAS.mute);
        Do("SettingMenuButton 1");
        Assert.False(Menu.SettingMenu.activeSelf);

        // The reboot reads the saved choices back: music on and SFX off. The race in the next step
        // applies the same muting to its own sources.
        Program.Boot();
        Assert.True(Menu.Music.isOn && !Menu.SFX.isOn && !Menu.MusicAS.mute && Menu.SFXAS.mute);
        Do("LevelButton 0");
        Assert.True(!Game.BG.mute && Game.SFX.mute);
    }

    [Fact]
    public void CarsMenuBrowsesRoundBothEndsWithPriceAndLock()
    {
        // From car 0, CarsMenu 2 wraps round to the last of the four cars (index 3). From there,
        // CarsMenu 1 wraps forward to car 0.
        Do("MainMenuButton 3", "CarsMenu 2");
        Assert.True(Menu.MenuCars[3].activeSelf && !Menu.MenuCars[0].activeSelf && Menu.CarLockImage.activeSelf && Menu.PurchaseButton.activeSelf);
        Assert.Equal("$9000", Menu.CarPrice.text);
        Do("CarsMenu 1");
        Assert.True(Menu.MenuCars[0].activeSelf && !Menu.MenuCars[3].activeSelf && !Menu.CarLockImage.activeSelf && !Menu.PurchaseButton.activeSelf);
        Assert.Equal("$0", Menu.CarPrice.text);
        Do("CarsMenu 1");
        Assert.True(Menu.MenuCars[1].activeSelf && Menu.CarLockImage.activeSelf);
        Assert.Equal("$2000", Menu.CarPrice.text);
        Do("CarsMenu 2");
        Assert.True(Menu.MenuCars[0].activeSelf && !Menu.MenuCars[1].activeSelf && !Menu.CarLockImage.activeSelf);
    }

    [Fact]
    public void BuyingWithMoreMoneyThanThePriceUnlocksTheCarForGood()
    {
        // With 2500 and a car costing 2000, the purchase leaves 2500 − 2000 = 500. After the next
        // Boot, the car is still unlocked and the money is still 500.
        PlayerPrefs.SetInt("Money", 2500);
        Program.Boot();
        Do("MainMenuButton 3", "CarsMenu 1", "CarsMenu 4");
        Assert.False(Menu.CarLockImage.activeSelf);
        Assert.Equal("500", Menu.MoneyText.text);
        Do("CarsMenu 3");
        Assert.True(Menu.MainMenu.activeSelf && !Menu.CarMenu.activeSelf);

        Program.Boot();
        Do("MainMenuButton 3", "CarsMenu 1");
        Assert.False(Menu.CarLockImage.activeSelf);
        Assert.Equal("500", Menu.MoneyText.text);
    }

    [Fact]
    public void BuyingWithJustThePriceSaysThereIsNotEnoughMoney()
    {
        // Money equal to the price, 2000 against $2000, is refused, so a purchase needs strictly
        // more than the price.
        PlayerPrefs.SetInt("Money", 2000);
        Program.Boot();
        Do("MainMenuButton 3", "CarsMenu 1", "CarsMenu 4");
        Assert.True(Menu.ErrorDialog.activeSelf && Menu.CarLockImage.activeSelf);
        Assert.Equal("Not sufficient Money..!!", Menu.ErrorMessage.text);
        Assert.Equal("2000", Menu.MoneyText.text);
    }

    [Fact]
    public void LeavingTheCarPanelNeedsABoughtCar()
    {
        Do("MainMenuButton 3", "CarsMenu 1", "CarsMenu 3");
        Assert.True(Menu.ErrorDialog.activeSelf && Menu.CarMenu.activeSelf);
        Assert.Equal("select Unlocked Car..!!", Menu.ErrorMessage.text);
        // OkBtn gets GameObject.Find("ErrorDialog") as its argument, so the dialog must be on
        // screen when it is tapped.
        Do("OkBtn ErrorDialog", "CarsMenu 5");
        Assert.True(Menu.ErrorDialog.activeSelf && !Menu.LevelMenu.activeSelf);
        Do("OkBtn ErrorDialog");
        Assert.False(Menu.ErrorDialog.activeSelf);
        Do("CarsMenu 2", "CarsMenu 5");
        Assert.True(Menu.LevelMenu.activeSelf && !Menu.CarMenu.activeSelf);
    }

    [Fact]
    public void ALockedLevelSaysSoAndAnOpenOneLoadsTheRaceWithTheChosenCar()
    {
        PlayerPrefs.SetInt("Money", 5000);
        PlayerPrefs.SetInt("Unlock", 3);
        // Unlock 3 opens levels 0 to 2, so LevelButton 3 is refused, and the test expects scene 0
        // to still be loaded.
        Program.Boot();
        Do("MainMenuButton 1", "LevelButton 3");
        Assert.Equal("select Unlocked Level..!!", Menu.ErrorMessage.text);
        Assert.Equal(0, Application.loadedLevel);

        Do("OkBtn ErrorDialog", "LevelBackButton", "MainMenuButton 3", "CarsMenu 1", "CarsMenu 4", "CarsMenu 5");
        // Calling LevelButton directly skips the frame that Do runs, so the scene load stays
        // pending. That lets the test check the loading panel and the saved values first.
        Menu.LevelButton(2);
        Assert.True(Menu.LoadingMenu.activeSelf);
        // Buying car 1 from 5000 leaves 3000; the chosen level and car are saved as 2 and 1.
        Assert.Equal(new[] { 2, 1, 3000 }, new[] { "Level", "Car", "Money" }.Select(PlayerPrefs.GetInt));
        Assert.Equal(new[] { 1, 1, 0, 0 }, PlayerPrefsX.GetIntArray("purchasedCar"));
        Application.Frame();
        Assert.Equal(1, Application.loadedLevel);
        Assert.True(LevelManager.LMinstance.LevelDetail[2].Level.activeSelf);
        Assert.Equal(2, Game.instancess[0]);
    }
}
