/*
 * Keeps the player's progress across scenes: unlocked levels, balls and aimers, stars, coins and
 * the chosen ball, saving after each change through the SaveLoadManager on the same object. Awake
 * makes it persistent, destroys duplicates, and either loads saved data or sets first-run
 * defaults. Update turns the public wentToMainMenuScene and gameWonOrLost flags into counters that
 * show an interstitial ad on every fourth menu visit or tenth finished level. A rewarded video
 * grants rewardCoins when watched to the end.
 */
using UnityEngine;
using System.IO;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{   
    //Array that stores all levels unlocked and locked
    public bool[] levelsUnlocked = new bool[49];
    //Array that stores stars obtained on each levels
    public int[] starsOfEachLevel = new int[49];


    //Current level variable

    public int currentLevel;


    //Arrays for the balls

    public bool[] ballsUnlocked = new bool[30];
    public bool[] aimersUnlocked = new bool[12];

    //Array with number of coins per level
    public int[] numberOfCoinsPerLevel = new int[49];

    //Total coins variable
    int totalCoins;

    //Ball index
    int ballIndex;



    //Script References

    MenuUIController menuUIControllerScript;

    //Save and Load reference

    SaveLoadManager slManager;

    //Menu Ball GameObject

    public GameObject menuBall;

    //ADs variables


    int numberOfTimesBeforeAdPopsUp = 4;
    int countMainMenuSceneLoads = 0;
    public bool wentToMainMenuScene = false;

    int numberOfLoadedLevelsUntilAdPopsUp = 10;
    int countLevelsLoaded = 0;
    public bool gameWonOrLost = false;

    int rewardCoins = 50;



    private void Awake()
    {
        // A second copy that arrives with a reloaded scene finds two instances and destroys
        // itself, leaving the first with its state.
        DontDestroyOnLoad(this);

        if(FindObjectsOfType(GetType()).Length > 1)
        {
            Destroy(gameObject);
        }

        menuUIControllerScript = GameObject.FindGameObjectWithTag("UIController").GetComponent<MenuUIController>();
        slManager = GetComponent<SaveLoadManager>();

        // The save file's presence decides between loading and defaults; after Load, the menu ball
        // shows the sprite at ballIndex.
        if(File.Exists(Application.persistentDataPath + "/gameData.dg"))
        {

            slManager.Load();
            menuBall.GetComponent<SpriteRenderer>().sprite = menuUIControllerScript.ballsSprites[ballIndex];

        }
        else
        {
             totalCoins = 0;
             ballIndex = 0;
             // Levels start at index 1, while balls and aimers start at index 0.
             levelsUnlocked[1] = true;
             ballsUnlocked[0] = true;
             aimersUnlocked[0] = true;
        }

    }

    

    public void CompletedLevel()
    {

        SaveToBinaryFile();
        // Passes the next level number to the menu UI after saving.
        menuUIControllerScript.LoadLockedLevelNumber(currentLevel+1);
    }

    public void UnlockNextLevel()
    {
        //Very important that this if statement is put before the second check.
        //If not, if the player finishes first level and is in the second level again, it unlocks the third one
        //Being the second one already opened
        if(currentLevel + 1 < menuUIControllerScript.levelButtons.Length && menuUIControllerScript.levelButtons[currentLevel + 1].interactable == false)
        {
            levelsUnlocked[currentLevel + 1] = true;
            SaveToBinaryFile();
        }

        if(currentLevel + 2 < menuUIControllerScript.levelButtons.Length && menuUIControllerScript.levelButtons[currentLevel + 2].interactable == false)
        {
            levelsUnlocked[currentLevel + 2] = true;
            SaveToBinaryFile();
        }
        

    }

    public void AddCollectedCoins(int nCoins)
    {
      
      totalCoins += nCoins;
      SaveToBinaryFile();

    }


    public int GetTotalNumberOfCoins()
    {

        return totalCoins;

    }


    public void SetTotalNumberOfCoins(int totalCoins)
    {
        
        this.totalCoins = totalCoins;
        SaveToBinaryFile();

    }

    public void SaveToBinaryFile()
    {



        slManager.Save();
        

    }

    public void SetBallSelectedIndex(int index)
    {
        
        ballIndex = index;
        SaveToBinaryFile();

    }

    public int GetBallSelectedIndex()
    {

        return ballIndex;

    }

    //ADS



    public void ShowAd()
    {
        // Without a placement name the default one is checked; if it is not ready, nothing is
        // shown.
        if (UnityEngine.Advertisements.Advertisement.IsReady())
        {
           UnityEngine.Advertisements.Advertisement.Show();
        }

    }

    void Update()
    {
        // Each flag is counted on the frame it is seen and then reset, so one setting counts once;
        // the tenth gameWonOrLost shows an ad and restarts that count at zero.
        if (wentToMainMenuScene)
        {
            countMainMenuSceneLoads++;

            if (countMainMenuSceneLoads >= numberOfTimesBeforeAdPopsUp)
            {
                ShowAd();
                countMainMenuSceneLoads = 0;
            }

            wentToMainMenuScene = false;
        }


        if (gameWonOrLost)
        {

            countLevelsLoaded++;

            if(countLevelsLoaded >= numberOfLoadedLevelsUntilAdPopsUp)
            {
                ShowAd();
                countLevelsLoaded = 0;
            }

            gameWonOrLost = false;

        }


       
    }


    public void ShowRewardedAd()
    {
        // Looks up the UIController object again, because HandleShowResult uses this reference for
        // the reward display.
        menuUIControllerScript = GameObject.FindGameObjectWithTag("UIController").GetComponent<MenuUIController>();

        if(UnityEngine.Advertisements.Advertisement.IsReady("rewardedVideo"))
        {

            //This part assigns the function HandleShowResult which is then called below in the switch statement
            UnityEngine.Advertisements.ShowOptions options = new UnityEngine.Advertisements.ShowOptions
            {
                resultCallback = HandleShowResult
            };


            UnityEngine.Advertisements.Advertisement.Show("rewardedVideo", options);
        }
    }


    void HandleShowResult(UnityEngine.Advertisements.ShowResult result)
    {
        switch(result)
        {
            case 
                UnityEngine.Advertisements.ShowResult.Finished:
                Debug.Log ("The ad was successfully shown.");
                // Only a finished view pays out: rewardCoins, 50, is added and saved by
                // AddCollectedCoins before the UI shows the reward; skipped or failed views only
                // log.
                AddCollectedCoins(rewardCoins);
                menuUIControllerScript.ShowRewardCoinsImageAndText();
                break;
            case 
                UnityEngine.Advertisements.ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case 
                UnityEngine.Advertisements.ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }


    }







}
