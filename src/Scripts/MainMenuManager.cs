using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the main menu scene: panels, settings, the car shop and level selection. Progress is kept
/// in PlayerPrefs, and the purchased-car flags are kept as an int array through PlayerPrefsX.
/// </summary>
public class MainMenuManager : MonoBehaviour {
	
	public static MainMenuManager MMInstance;
    
    //Cars on Cars menu
	public GameObject[] MenuCars;

    //Cars on prefaps
    public GameObject[] PrefabCars;

    //Car lock/unlock index
	public int[] PurchasedCar;

    public int currentcar;


	
	//Main menu varialbes

    //current Money 
	public Text MoneyText;
	public int Money;
	

    //MainMenu Panel set 
	public GameObject SettingMenu,LevelMenu,CarMenu,GarageMenu,MainMenu,LoadingMenu;
	
    //Setting Menu Variables
	public GameObject ErrorDialog;
	public Text ErrorMessage;
	public Toggle Music, SFX;
	public AudioSource MusicAS, SFXAS;



	//Car Selection variables
	public GameObject CarLockImage;
	public GameObject PurchaseButton;
	public int[] carPrice;
	public Text CarPrice;
	public GameObject[] LevelLock;

    //Level selection variables
    public int UnlockedLevel;

    public GameObject TouchPadObject;
    public GameObject FrontTerrain;
    public bool Testing;

    public int b;
	private void Awake()
	{

			// The latest instance replaces any earlier one.
			MMInstance = this;
			
			#region In Unity Editor On Screen Sleeptimeout is always set to NeverSleep
			
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			#endregion
	}
	
	private void Start()
	{
		StartUpSetting();
      
	}
    #region StartUpSetting
    // This method is called when the scene start setup as your requirment
    public void StartUpSetting()
    {



        #region This is used to set the PlayerPrefs and set the Value if its first time Launch
        // A missing key reads as 0, so this block runs only on the very first launch. It seeds the
        // defaults the reads below depend on: only car 0 owned, no money, one level open, and
        // music and sound on.
        if (PlayerPrefs.GetInt("FirstLaunch") == 0)
        {

            //creating PurchasedCar array as the size of MenuCars
            PurchasedCar = new int[MenuCars.Length];

            //Setting all cars locked
            for (int i = 0; i < MenuCars.Length; i++)
            {
                PurchasedCar[i] = 0;
            }

            //unlocking first car
            PurchasedCar[0] = 1;

            //seting the PurchasedCar
            PlayerPrefsX.SetIntArray("purchasedCar", PurchasedCar);

            //settinng the current car
            currentcar = 0;


            //initilazing Money in PlayerPrefs

            Money = 0;
            PlayerPrefs.SetInt("Money", Money);

            //initilizing UnlockedLevel

            UnlockedLevel = 1;
            PlayerPrefs.SetInt("Unlock", UnlockedLevel);

            //initilazing musicsettings
            PlayerPrefs.SetInt("music", 1);
            PlayerPrefs.SetInt("sfx", 1);

            //to check firstlaunch or not, 
            PlayerPrefs.SetInt("FirstLaunch", 1);
        }
        #endregion

        //Hide the car lock image
        CarLockImage.SetActive(false);


        #region music Setting Getting from PlayerPrefs


        //Getting music values and setting the value to current settings

        if (PlayerPrefs.GetInt("music") == 0)
        {
            // A stored 0 mutes and unchecks; any other value counts as on.
            Music.isOn = false;
            MusicAS.mute = true;
        }
        else
        {
            Music.isOn = true;
            MusicAS.mute = false;
        }


        //Getting SFX values and setting the value to current setting

        if (PlayerPrefs.GetInt("sfx") == 0)
        {
            SFX.isOn = false;
            SFXAS.mute = true;
        }
        else
        {
            SFX.isOn = true;
            SFXAS.mute = false;
        }
        #endregion

        #region Panel off and On

        CarMenu.SetActive(false);
        SettingMenu.SetActive(false);
        MainMenu.SetActive(true);
        LevelMenu.SetActive(false);
        LoadingMenu.SetActive(false);
        ErrorDialog.SetActive(false);
        #endregion



        #region Level Setting
        //Getting Unlocked Level From PlayerPrefs
        UnlockedLevel = PlayerPrefs.GetInt("Unlock");

        //all levels initially locked
        for (int i = 0; i < LevelLock.Length; i++)
        {
            LevelLock[i].SetActive(true);
        }

        //Level upto the Unlocklevel is unlocked
        for (int i = 0; i < UnlockedLevel; i++)
        {
            LevelLock[i].SetActive(false);
        }
        #endregion

        #region Cars Setting

        //Getting current car
        currentcar = PlayerPrefs.GetInt("Car");

        //Setting MenuCar(On Cars Panel) initially false
        for (int i = 0; i < MenuCars.Length; i++)
        {
            // Only the saved car stays visible; a missing Car key selects car 0.
            MenuCars[i].SetActive(false);
        }

        //Set FrontTrain
        FrontTerrain.SetActive(true);

        //activate current on car on Menu
        MenuCars[currentcar].SetActive(true);

        //Getting Purchased car from PlayerPrefs
        PurchasedCar = new int[MenuCars.Length];
        // The stored array replaces the one just allocated, so its length is the one last saved,
        // which the first launch set from MenuCars.Length. PurchasedCar and carPrice must cover
        // every MenuCars index.
        PurchasedCar = PlayerPrefsX.GetIntArray("purchasedCar");

        #endregion

        #region Money Setting
        //Get Current Money from PlayerPrefs and display as text
        Money = PlayerPrefs.GetInt("Money");
        MoneyText.text = Money.ToString();
        #endregion

        #region Panel Setting

        // IsNext 1, stored by GameManager.NewLevel, opens the level list directly.
        // OnApplicationQuit and the race's main-menu button reset it to 0.
        b = PlayerPrefs.GetInt("IsNext");
        if (b == 1)
        {
            MainMenu.gameObject.SetActive(false);
            LevelMenu.gameObject.SetActive(true);
        }
        else
        {
            MainMenu.gameObject.SetActive(true);
            LevelMenu.gameObject.SetActive(false);
        }

            #endregion

        }
    #endregion

    #region All Button click

   
    #region Main Menu Button
    // This method is used to handle the MainMenu buttons

    public void MainMenuButton(int i)
    {
        switch (i)
        {
            //movtToLevelsMenu
            case 1:
                TouchPadObject.SetActive(false);
                LevelMenu.SetActive(true);
                MainMenu.SetActive(false);
                break;

            //moveToGarageMenu
            case 2:
                MainMenu.SetActive(false);
                GarageMenu.SetActive(true);
                break;

            //moveToCarsMenu
            case 3:
                MainMenu.SetActive(false);
                CarMenu.SetActive(true);
                break;

            //moveToSettingMenu
            case 4:
                SettingMenu.SetActive(true);
                break;


        }
    }

    #endregion


    #region Setting Menu Button
    //This Method is used for SettingMenu setup and work
    public void SettingMenuButton(int i)
    {
        switch (i)
        {
            case 1:
                //Return back to mainmenu from SettingMenu
                SettingMenu.SetActive(false);
                // Preferences are written only when the panel closes. Cases 2 and 3 change only
                // the live mute.
                if (Music.isOn)
                {
                    PlayerPrefs.SetInt("music", 1);
                }
                else
                    PlayerPrefs.SetInt("music", 0);

                if (SFX.isOn)
                {
                    PlayerPrefs.SetInt("sfx", 1);
                }
                else
                    PlayerPrefs.SetInt("sfx", 0);
                break;

            case 2: //Handle music setting
                if (Music.isOn)
                {
                    MusicAS.mute = false;
                }
                else
                    MusicAS.mute = true;
                break;

            case 3: //Handling SFX setting
                if (SFX.isOn)
                {
                    SFXAS.mute = false;
                }
                else
                    SFXAS.mute = true;
                break;
        }
    }

    #endregion



    #region Cars Menu Buttons
    // This Method is used only in Cars Panel
    public void CarsMenu(int i)
    {
        switch (i)
        {
            case 1: //Next car Show when nextbutton is click
                // Next and previous wrap around: with 4 cars, next from 3 shows 0 and previous
                // from 0 shows 3. The lock image and purchase button follow PurchasedCar for the
                // car now shown.
                if (currentcar == MenuCars.Length - 1)
                {
                    //Setting MenuCar(On Cars Panel) initially false
                    MenuCars[currentcar].SetActive(false);
                    //Setting currentCar is 0
                    currentcar = 0;
                    //Activating currentCar on Cars Panel
                    MenuCars[currentcar].SetActive(true);
                    //adjusting displayed price
                    CarPrice.text = "$" + carPrice[currentcar].ToString();

                    //check whether the car is locked or not
                    if (PurchasedCar[currentcar] == 0)
                    {
                        CarLockImage.SetActive(true);
                        PurchaseButton.SetActive(true);
                    }
                    else
                    {
                        CarLockImage.SetActive(false);
                        PurchaseButton.SetActive(false);
                    }
                }
                else
                {
                    //Setting MenuCar(On Cars Panel) initially false
                    MenuCars[currentcar].SetActive(false);
                    //increment the value of currentcar
                    currentcar++;
                    //Activating currentCar on Cars Panel
                    MenuCars[currentcar].SetActive(true);
                    //adjusting displayed price
                    CarPrice.text = "$" + carPrice[currentcar].ToString();

                    //check whether the car is locked or not
                    if (PurchasedCar[currentcar] == 0)
                    {
                        CarLockImage.SetActive(true);
                        PurchaseButton.SetActive(true);
                    }
                    else
                    {
                        CarLockImage.SetActive(false);
                        PurchaseButton.SetActive(false);
                    }
                }

                break;

            case 2://Previous car Show when prebutton is click
                if (currentcar == 0)
                {
                    //Setting MenuCar(On Cars Panel) initially false
                    MenuCars[currentcar].SetActive(false);
                    //currentcar is set as the last car(totalNoCars - 1)
                    currentcar = MenuCars.Length - 1;
                    //Activating currentCar on Cars Panel
                    MenuCars[currentcar].SetActive(true);
                    //adjusting displayed price
                    CarPrice.text = "$" + carPrice[currentcar].ToString();

                    //check whether the car is locked or not
                    if (PurchasedCar[currentcar] == 0)
                    {
                        CarLockImage.SetActive(true);
                        PurchaseButton.SetActive(true);
                    }
                    else
                    {
                        PurchaseButton.SetActive(false);
                        CarLockImage.SetActive(false);
                    }
                }
                else
                {
                    //Setting MenuCar(On Cars Panel) initially false
                    MenuCars[currentcar].SetActive(false);
                    //currentCar decremented
                    currentcar--;
                    //Activating currentCar on Cars Panel
                    MenuCars[currentcar].SetActive(true);
                    //adjusting displayed price
                    CarPrice.text = "$" + carPrice[currentcar].ToString();
                    //check whether the car is locked or not
                    if (PurchasedCar[currentcar] == 0)
                    {
                        CarLockImage.SetActive(true);
                        PurchaseButton.SetActive(true);
                    }
                    else
                    {
                        PurchaseButton.SetActive(false);
                        CarLockImage.SetActive(false);
                    }
                }
                break;

            // The lock image doubles as the lock flag for the car shown. With Testing set, a
            // locked car may still be taken.
            case 3://Back to mainMenu
                #region Back to MainMenu Alert Message
                //check wheather the car is locked or not if locked alert message is displayed
                if (CarLockImage.activeSelf)
                {
                    //for testing purpose to get all car
                    if (!Testing)
                    {
                        ErrorMessage.text = "select Unlocked Car..!!";
                        ErrorDialog.SetActive(true);
                    }
                    else
                    {
                        //MenuPanelActive false
                        CarMenu.SetActive(false);
                        MainMenu.SetActive(true);
                    }
                }
                else
                {
                    //MenuPanelActive false
                    CarMenu.SetActive(false);
                    MainMenu.SetActive(true);
                }
                #endregion
                break;

            case 4://Buy the Locked car
                // Needs strictly more money than the price: with 5000 money and a price of 5000,
                // the purchase is refused.
                if (Money > carPrice[currentcar])//CHecking the enough money or not from the carPrice
                {
                    //Make the car Unlocked
                    CarLockImage.SetActive(false);
                    Money -= carPrice[currentcar];

                    //Making Deduction from money
                    MoneyText.text = Money.ToString();
                    PurchasedCar[currentcar] = 1;
                    // Flags and money are saved together, so the purchase persists even if no race
                    // is started afterwards.
                    PlayerPrefsX.SetIntArray("purchasedCar", PurchasedCar);
                    PlayerPrefs.SetInt("Money", Money);
                }
                else//Alert if not enough money
                {
                    ErrorMessage.text = "Not sufficient Money..!!";
                    ErrorDialog.SetActive(true);
                }
                break;

                #region MoveTOLevelMenu
            case 5:

                if (CarLockImage.activeSelf)
                {
                    //for testing purpose to get all car
                    if (!Testing)
                    {
                        ErrorMessage.text = "select Unlocked Car..!!";
                        ErrorDialog.SetActive(true);
                    }
                    else
                    {
                        //MenuPanelActive false
                        TouchPadObject.SetActive(false);
                        CarMenu.SetActive(false);
                        LevelMenu.SetActive(true);
                    }
                }
                else
                {
                    //MenuPanelActive false
                    CarMenu.SetActive(false);
                    LevelMenu.SetActive(true);
                }
                break;
                #endregion
        }


    }
    #endregion



    #region Level Menu Buttons
    //This methods is used to setting levels on levelMenu
    public void LevelButton(int i)
    {
        //Checking the Level locked or not if locked alertmessage will be displayed
        if (LevelLock[i].activeSelf)
        {
            // Testing lets a locked level start as well.
            if (!Testing)
            {
                ErrorMessage.text = "select Unlocked Level..!!";
                ErrorDialog.SetActive(true);
            }
            else
            {
                //Set Each level through levelbutton and save in PlayerPrefs and Panel Set
                LoadingMenu.SetActive(true);
                LevelMenu.SetActive(false);
                PlayerPrefs.SetInt("Level", i);
                PlayerPrefs.SetInt("Car", currentcar);
                PlayerPrefs.SetInt("Money", Money);
                PlayerPrefsX.SetIntArray("purchasedCar", PurchasedCar);
                Application.LoadLevelAsync(1);
            }
        }
        else
        {
            //Set Each level through levelbutton and save in PlayerPrefs and Panel Set
            LoadingMenu.SetActive(true);
            LevelMenu.SetActive(false);
            // i is the level index. GameManager uses it to pick LevelDetail and AI speed entries
            // and compares i + 1 with Unlock, so button indexes must follow LevelLock order. Car,
            // money and flags are saved before scene 1 loads because the race scene reads them
            // from prefs.
            PlayerPrefs.SetInt("Level", i);
            PlayerPrefs.SetInt("Car", currentcar);
            PlayerPrefs.SetInt("Money", Money);
            PlayerPrefsX.SetIntArray("purchasedCar", PurchasedCar);
            Application.LoadLevelAsync(1);
        }
    }


    public void LevelBackButton()
    {
        //Back to the mainMenu from LevelMenu
        LevelMenu.SetActive(false);
        MainMenu.SetActive(true);
        TouchPadObject.SetActive(true);
        // The touch pad comes back fully transparent: only the alpha of its Image colour is set to
        // 0.
        Color a = TouchPadObject.GetComponent<Image>().color;
        a.a = 0;
        TouchPadObject.GetComponent<Image>().color = a;
    }

    #endregion

    #region ErrorMessageButton
    /// <summary>
    /// Hides whichever object the button passes, so one handler closes any dialog.
    /// </summary>
    public void OkBtn(GameObject other)
    {
        other.SetActive(false);
    }

    #endregion

    #endregion


    /// <summary>
    /// Clearing IsNext here makes the next launch open on the main panel.
    /// </summary>
    private void OnApplicationQuit()
    {
        b = 0;
        PlayerPrefs.SetInt("IsNext", b);
    }
   
}
