/*
 * Runs one race scene: it reads saved settings, mutes or unmutes audio, picks mobile or keyboard
 * controls, turns on the chosen level and spawns the player car and MaxAICar AI cars at the
 * level's spawn points. A timed countdown then frees every car, and UI callbacks handle pause,
 * control choice, restart and return to scene 0. StoreName records finishers in order, and
 * GameOver pays money and may unlock the next level from that count. State is shared with other
 * singletons (LevelManager, RankManager, CarManager, RCC_MobileButtons) and through PlayerPrefs
 * keys such as "Level", "Car", "Money", "Unlock" and "IsNext".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using  UnityEngine.UI;


  public class GameManager : MonoBehaviour {
    
    /// <summary>
    /// Set in Awake, so other scripts can reach it from their Start onward; a second GameManager
    /// would overwrite it.
    /// </summary>
    public static GameManager GMInstance;
	 public RCC_UIController Gas;
    public RCC_UIController Brake;

    public RCC_UIController Left;
    public RCC_UIController Right;
   
    public GameObject PauseMenu, LoadingScreen, ControlMenu, GameOverMenu,pauseButton,controlButton;

    //Game Manager Variables
    public int currentMoney,WonMoney;
    public GameObject CurrentPlayer;
    public GameObject[] Aicars;
	public GameObject WrongWayIndicator;
    public Image[] countDownImage;
	public Sprite[] countDownSymbol;
	public GameObject WaterSplash;
    public int MaxAICar;
    public Text RankText;
    public Text[] NameText;
    /// <summary>
    /// Count of names written by StoreName; GameOver reads it to choose the payout.
    /// </summary>
    public int Counter;
    public string[] AICarName;
    public AudioSource BG;
    public AudioSource SFX;
    public GameObject RankHeader;

    //int Variables
    [Header("====Int====")]
    public int IsNext;
	/// <summary>
	/// Car numbers chosen for this race: slot 0 holds the player's, slots 1..MaxAICar the AI picks;
	/// Start sizes it to MaxAICar + 1.
	/// </summary>
	public int[] instancess;
	/// <summary>
	/// Written by random and read by InstantiateCars straight after, so the two must run in that
	/// order inside one loop pass.
	/// </summary>
	private int randomAICar;
    public bool present;
	  /// <summary>
	  /// Fills NameText slots in call order; once all slots are used, further names are dropped and
	  /// Counter stops growing.
	  /// </summary>
	  public void StoreName(string name)
    {
        if (Counter != NameText.Length)
        {
			 NameText[Counter].text = name;
            Counter++;
           
        }
    }


    private void Awake()
    {
       
 			GMInstance = this;

            // Only a stored value of exactly 1 unmutes, so a missing key (read as 0) leaves the
            // audio muted.
            if(PlayerPrefs.GetInt("music") == 1)
            {
                BG.mute = false;
            }
            else
                BG.mute = true;

            if (PlayerPrefs.GetInt("sfx") == 1)
            {
                SFX.mute = false;
            }
            else
                SFX.mute = true;

        #region TouchPad Hadling
		
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

            if (SystemInfo.deviceType == DeviceType.Handheld)
            {
                //Mobile Touch Button Active
                RCC_Settings.Instance.toolbarSelectedIndex = 1;
                RCC_Settings.Instance.controllerType = RCC_Settings.ControllerType.Mobile;
            }
            else
            {
                //Keyboard Touch Button
                RCC_Settings.Instance.toolbarSelectedIndex = 0;
                RCC_Settings.Instance.controllerType = RCC_Settings.ControllerType.Keyboard;

            }

        // Runs after controllerType is set so the buttons match the chosen control type.
        RCC_MobileButtons.RMBInstance.ChangeButton();

        #endregion

    }


    //CountDownSetUp
     IEnumerator CountDown()
    {

        // Four 1.5 s waits, 6 s in all; because of the first wait, InstantiateCars in the same
        // Start has filled CurrentPlayer and Aicars before they are used below.
        yield return new WaitForSeconds(1.5f);
        countDownImage[0].sprite = countDownSymbol[0];
        yield return new WaitForSeconds(1.5f);
        countDownImage[2].sprite = countDownSymbol[1];
        yield return new WaitForSeconds(1.5f);
        countDownImage[1].sprite = countDownSymbol[2];
        yield return new WaitForSeconds(1.5f);
        countDownImage[1].enabled = false;
        countDownImage[0].enabled = false;
        countDownImage[2].enabled = false;
        RCC_MobileButtons.RMBInstance.ChangeButton();
        pauseButton.SetActive(true);
		controlButton.SetActive(true);

		// Cars stay still until Starts is set and, for AI cars, until the path follower that
		// InstantiateCars turned off is enabled again.
		CurrentPlayer.GetComponent<CarsProperty>().Starts = true;
		for(int i = 0;i < Aicars.Length;i++)
		{
			Aicars[i].GetComponent<PathFollowToScriptEditor>().enabled = true;
			Aicars[i].GetComponent<CarsProperty>().Starts = true;
		}
   

        StartCoroutine(ClearLog());
    }


    /// <summary>
    /// Clears the console, then starts a new copy of itself after 10 s, so it repeats for as long
    /// as this object runs its coroutines.
    /// </summary>
    IEnumerator ClearLog()
    {
        Debug.ClearDeveloperConsole();
        yield return new WaitForSeconds(10);
        StartCoroutine(ClearLog());
    }
	

	private void InstantiateCars()
	{
        #region AI Instantiation
		Aicars = new GameObject[MaxAICar];
        RankManager.RMInstance.indexnumber = new GameObject[MaxAICar + 1];
        RankManager.RMInstance.currentWaypoints = new int[MaxAICar];
		// The player spawns at CarInstaPoint[MaxAICar] and AI car i at CarInstaPoint[i], so each
		// level needs at least MaxAICar + 1 spawn points and MaxAICar LevelPath entries.
		CurrentPlayer = Instantiate(CarManager.Instance.CarPropertys[PlayerPrefs.GetInt("Car")].Car,LevelManager.LMinstance.LevelDetail[PlayerPrefs.GetInt("Level")].CarInstaPoint[MaxAICar].transform.position,LevelManager.LMinstance.LevelDetail[PlayerPrefs.GetInt("Level")].CarInstaPoint[MaxAICar].transform.rotation) as GameObject;
		instancess[0] = CarManager.Instance.CarPropertys[PlayerPrefs.GetInt("Car")].CarNumber;
		Camera.main.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().target = CurrentPlayer.transform;
		RCC_MobileButtons.RMBInstance.carControllers = CurrentPlayer.GetComponent<RCC_CarControllerV3>();
        // The player takes the last rank slot (index MaxAICar), after the AI cars at
        // 0..MaxAICar-1.
        RankManager.RMInstance.indexnumber[MaxAICar] = CurrentPlayer;
        CurrentPlayer.gameObject.name = "Player";
        CurrentPlayer.GetComponent<CarsProperty>().AICar = false;
        CurrentPlayer.GetComponent<CarsProperty>().CarIndex = MaxAICar;
        CurrentPlayer.GetComponent<CarsProperty>().CarName = CurrentPlayer.name;
        CurrentPlayer.GetComponent<CarsProperty>().waypointContainer = LevelManager.LMinstance.LevelDetail[PlayerPrefs.GetInt("Level")].WrongWayPath;
        CurrentPlayer.GetComponent<CarsProperty>().GetWaypoints();
		for(int i = 0;i < MaxAICar;i++)
		{
			// A coroutine runs at once up to its first yield, so randomAICar is already picked
			// when the next line uses it; index i + 1 leaves instancess[0] to the player.
			StartCoroutine(random(i + 1));

			
			Aicars[i] = Instantiate(CarManager.Instance.AICarProperty[randomAICar].Car,LevelManager.LMinstance.LevelDetail[PlayerPrefs.GetInt("Level")].CarInstaPoint[i].transform.position,LevelManager.LMinstance.LevelDetail[PlayerPrefs.GetInt("Level")].CarInstaPoint[i].transform.rotation) as GameObject;
			
			
            // Turned off so AI cars wait for the countdown, which enables it again.
            Aicars[i].gameObject.GetComponent<PathFollowToScriptEditor>().enabled = false;
            RankManager.RMInstance.indexnumber[i] = Aicars[i];
            Aicars[i].gameObject.name = CarManager.Instance.AICarProperty[randomAICar].CarName;
            Aicars[i].GetComponent<CarsProperty>().AICar = true;
            Aicars[i].GetComponent<CarsProperty>().CarIndex = i;
            Aicars[i].GetComponent<CarsProperty>().CarName = CarManager.Instance.AICarProperty[randomAICar].CarName;
            Aicars[i].GetComponent<CarsProperty>().waypointContainer = LevelManager.LMinstance.LevelDetail[PlayerPrefs.GetInt("Level")].WrongWayPath;
            Aicars[i].gameObject.GetComponent<PathFollowToScriptEditor>().pathtofollow = LevelManager.LMinstance.LevelDetail[PlayerPrefs.GetInt("Level")].LevelPath[i].GetComponent<EditorPathScript>();
            // Speed is indexed by level number, so each AI car entry needs one Speed value per
            // level.
            Aicars[i].gameObject.GetComponent<PathFollowToScriptEditor>().speed = CarManager.Instance.AICarProperty[randomAICar].Speed[PlayerPrefs.GetInt("Level")];
            Aicars[i].GetComponent<CarsProperty>().GetWaypoints();
		}
        // Called once every car is in indexnumber, since Setup works from that array.
        RankManager.RMInstance.Setup();
        #endregion
	}
	
	
    /// <summary>
    /// Picks an AI car index for slot i, preferring one whose number is not yet in
    /// instancess[0..i-1]. A stored number n counts as taken for index n - 1. Example: 3 AI
    /// entries, instancess[0] = 2, i = 1; a roll of 1 gives 1 + 1 = 2, which is taken, and 1 and 3
    /// are still free, so it rolls again.
    /// </summary>
    IEnumerator random(int i)
    {
        present = false;
        randomAICar = UnityEngine.Random.Range(0, CarManager.Instance.AICarProperty.Length);
        for (int a = 0; a < i; a++)
        {
            if (instancess[a] == randomAICar+ 1)
            {
                present = true;
                break;
            }
        }
        // Retries only while some number from 1 to Length is missing from the first i slots; once
        // all are used, a repeat is accepted, which ends the retries when there are more cars than
        // entries.
        if (present && Enumerable.Range(1, CarManager.Instance.AICarProperty.Length).Any(n => Array.IndexOf(instancess, n, 0, i) < 0))
        {
            StartCoroutine(random(i));
        }
        else
        {

            instancess[i] = CarManager.Instance.AICarProperty[randomAICar].CarNumber;
            present = false;
        }
        // The retry above starts a new coroutine that also runs at once up to its yield, so the
        // last call's choice is the one left in randomAICar.
        yield return new WaitForSeconds(0);
    }
	
	private void Start()
    {
		// Sized before InstantiateCars, which fills slot 0 and slots 1..MaxAICar.
		instancess = new int[MaxAICar+1];
        LevelManager.LMinstance.LevelSetup();

        //In GameStart You Must have to set four control button in false
        #region TouchPad Hadling
        Gas.gameObject.SetActive(false);
        Brake.gameObject.SetActive(false);
        Left.gameObject.SetActive(false);
        Right.gameObject.SetActive(false);
        pauseButton.SetActive(false);
		controlButton.SetActive(false);
		// Started before the cars exist; its first 1.5 s wait lets InstantiateCars finish first.
		StartCoroutine(CountDown());
        #endregion
        
        #region PauseConstructor
        currentMoney = PlayerPrefs.GetInt("Money");
        PauseMenu.SetActive(false);
        LoadingScreen.SetActive(false);
        ControlMenu.SetActive(false);
        GameOverMenu.SetActive(false);
        #endregion
		InstantiateCars();
    }

    // This methods are used to control PauseMenu
    #region PauseMenuMethods

    public void PauseMenuControlling(int i)
    {
        // Case 1 pauses, 2 resumes, 3 reloads the current scene and 4 loads scene 0; other values
        // do nothing.
        switch (i)
        {
                //For Pause Menu
            case 1:
                
                Gas.GetComponent<Button>().enabled = false;
                Brake.GetComponent<Button>().enabled = false;
                Left.GetComponent<Button>().enabled = false;
                Right.GetComponent<Button>().enabled = false;
                PauseMenu.SetActive(true);
                pauseButton.SetActive(false);
                controlButton.SetActive(false);
                // Time.timeScale is global and stays set across scene loads, so every exit path
                // below sets it back to 1 before loading.
                Time.timeScale = 0;                
                break;

            case 2: //Resume
                Gas.GetComponent<Button>().enabled = true;
                Brake.GetComponent<Button>().enabled = true;
                Left.GetComponent<Button>().enabled = true;
                Right.GetComponent<Button>().enabled = true;
                PauseMenu.SetActive(false);
                pauseButton.SetActive(true);
                controlButton.SetActive(true);
                Time.timeScale = 1;
                break;

            case 3: //Restart
                {                    
                    Time.timeScale = 1;
                    LoadingScreen.SetActive(true);
                    Application.LoadLevelAsync(Application.loadedLevel);
                }
                break;

            case 4: //MovetoMainMenu
                // Saving 0 makes the main menu open on its main panel instead of the level list.
                IsNext = 0;
                PlayerPrefs.SetInt("IsNext", IsNext);
                Time.timeScale = 1;
                LoadingScreen.SetActive(true);
                Application.LoadLevelAsync(0);
                break;

        }



    }

    #endregion

    #region ControlMenuMethods

    public void ControlMenuControlling(int i)
    {
        // Case 1 opens the menu and freezes time; cases 2, 3 and 4 close it and pass controller 1,
        // 2 and 0 to ChangeController.
        switch (i)
        {
            case 1: //Open the ControlMenu
                Gas.GetComponent<Button>().enabled = false;
                Brake.GetComponent<Button>().enabled = false;
                Left.GetComponent<Button>().enabled = false;
                Right.GetComponent<Button>().enabled = false;
                ControlMenu.SetActive(true);
                pauseButton.SetActive(false);
                controlButton.SetActive(false);
                Time.timeScale = 0;
                break;

            case 2://Close ControlMenu OR touchPad
                Gas.GetComponent<Button>().enabled = false;
                Brake.GetComponent<Button>().enabled = false;
                Left.GetComponent<Button>().enabled = false;
                Right.GetComponent<Button>().enabled = false;
                ControlMenu.SetActive(false);
                pauseButton.SetActive(true);
                controlButton.SetActive(true);
                Time.timeScale = 1;
                RCC_MobileButtons.RMBInstance.ChangeController(1);
                break;

            case 3://Close ControlMenu OR Accelerometer
                Gas.GetComponent<Button>().enabled = false;
                Brake.GetComponent<Button>().enabled = false;
                Left.GetComponent<Button>().enabled = false;
                Right.GetComponent<Button>().enabled = false;
                ControlMenu.SetActive(false);
                pauseButton.SetActive(true);
                controlButton.SetActive(true);
                Time.timeScale = 1;
                RCC_MobileButtons.RMBInstance.ChangeController(2);
                break;

            case 4:
                Gas.GetComponent<Button>().enabled = false;
                Brake.GetComponent<Button>().enabled = false;
                Left.GetComponent<Button>().enabled = false;
                Right.GetComponent<Button>().enabled = false;
                ControlMenu.SetActive(false);
                pauseButton.SetActive(true);
                controlButton.SetActive(true);
                Time.timeScale = 1;
                RCC_MobileButtons.RMBInstance.ChangeController(0);
                break;

        }
    }

    #endregion

    #region GameControll Methdos

    /// <summary>
    /// The rank argument is not read; the payout comes from Counter, the number of names StoreName
    /// has written so far.
    /// </summary>
    public void GameOver(int rank)
    {
        RankHeader.SetActive(false);
        pauseButton.gameObject.SetActive(false);
        controlButton.SetActive(false);
        Gas.gameObject.SetActive(false);
        Brake.gameObject.SetActive(false);
        Left.gameObject.SetActive(false);
        Right.gameObject.SetActive(false);
        GameOverMenu.SetActive(true);
        // Counter 1 pays 5000, 2 pays 3500, 3 pays 1500, 4 pays 500 and 5 pays 100; any other
        // value leaves WonMoney as it was.
        switch (Counter)
        {
            case 1:  //When player get first position                
               
                WonMoney = 5000;
                
                int a = PlayerPrefs.GetInt("Unlock");
                // A stored value of 12 blocks any further unlocks.
                if (a != 12)
                {
                    // "Unlock" holds how many levels are open, so this only advances when the
                    // level just played is the newest one. Example: Level 2 with Unlock 3 saves 4;
                    // replaying Level 0 changes nothing.
                    if (PlayerPrefs.GetInt("Level") + 1 == a)
                    {
                        a++;
                        PlayerPrefs.SetInt("Unlock", a);
                    }
                }

                break;

            case 2:
                
                WonMoney = 3500;
               
                a = PlayerPrefs.GetInt("Unlock");
                if (a != 12)
                {
                    if (PlayerPrefs.GetInt("Level") + 1 == a)
                    {
                        a++;
                        PlayerPrefs.SetInt("Unlock", a);
                    }
                }
                break;
            case 3:
                
                WonMoney = 1500;
                break;

            case 4:
                
                WonMoney = 500;
                break;

            case 5:
                
                WonMoney = 100;
                break;


        }

        // Added to the money read in Start and saved at once, so it is kept even if the player
        // quits from the game over menu.
        currentMoney = currentMoney + WonMoney;
        PlayerPrefs.SetInt("Money", currentMoney);

    }

    /// <summary>
    /// IsNext = 1 makes the main menu open on its level list; the scene load here is synchronous.
    /// </summary>
    public void NewLevel()
    {
        Time.timeScale = 1;
        IsNext = 1;
        PlayerPrefs.SetInt("IsNext", IsNext);
        Application.LoadLevel(0);
    }


    /// <summary>
    /// Case 1 reloads the current scene; case 2 saves money and loads scene 0 without changing the
    /// stored IsNext.
    /// </summary>
    public void GameOverButton(int i)
    {
        switch (i)
        {
            case 1:
                LoadingScreen.SetActive(true);
                Application.LoadLevelAsync(Application.loadedLevel);
                break;

            case 2:
                PlayerPrefs.SetInt("Money", currentMoney);
                LoadingScreen.SetActive(true);
                Application.LoadLevelAsync(0);
                break;
        }
    }

    #endregion

    #region Ranking Setting

    public void RankSetter(int i)
    {
        if (RankText)
        {
            // Shows place out of total cars, for example "3/6" when MaxAICar is 5.
            RankText.text = i.ToString() + "/" + (MaxAICar + 1).ToString();
        }

    }
    #endregion



}
