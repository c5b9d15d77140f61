/*
 * Runs one level: spawns the ball chosen in GameManager at the slingshot, tracks lives and coins
 * caught with their labels, and grades stars on completion by the share of the level's coins
 * collected. Completion then passes coins and unlocks to GameManager. Running out of lives freezes
 * time and shows the game-over panel. Both outcomes set GameManager.gameWonOrLost, which feeds its
 * ad counter.
 */
using UnityEngine;

using UnityEngine.UI;

using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour

{
    public GameObject[] balls;


    public int currentNumberOfLives = 10;
    int nCoinsCaught;

    public Text nLivesText;

    public Text nCoinsCaughtOnLevelText;

    public Sprite[] ballSprites;

    public Image ballLivesImage;

    GameManager gameManagerScript;

    public GameObject gameOverPanel;

    public GameObject levelCompletedPanel;

    public Sprite[] starSprites;

    public Image starsImage;

    public Text levelText;
    GameObject ball;
    Rigidbody2D rb;
    public Button repositionBallButton;
    GameObject slingShot;

    private void Awake()

    {
      // A GameManager-tagged object must exist when this Awake runs, since Start needs the
      // reference.
      gameManagerScript = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
      slingShot = GameObject.FindGameObjectWithTag("Catapulte");
      nCoinsCaught = 0;

      UpdateCoinText();

      UpdateLivesText();

      
      
    }
      
    // Start is called before the first frame update

      void Start()
    {
      // ballIndex selects both the prefab and the lives icon, so balls and ballSprites must share
      // order.
      int ballIndex = gameManagerScript.GetBallSelectedIndex();
      Instantiate(balls[ballIndex], slingShot.transform.position, Quaternion.identity);
      


      ballLivesImage.sprite = ballSprites[ballIndex];

      levelText.text = string.Empty + SceneManager.GetActiveScene().name;

      // Finds a Projectile-tagged object after the spawn; if several exist, any one of them may be
      // returned.
      ball = GameObject.FindGameObjectWithTag("Projectile");
      rb = ball.GetComponent<Rigidbody2D>();

      

    }



    // Update is called once per frame

    void Update()

    {

      // The reposition button is usable only while the ball is simulated, not while it is
      // kinematic.
      if(rb.isKinematic)

      {

        repositionBallButton.interactable = false;
      } 
       else

      {

        repositionBallButton.interactable = true;
      }
      
      

    }



    public void UpdateCoinText()

    {

        nCoinsCaughtOnLevelText.text = string.Empty + nCoinsCaught;

    }


    public void UpdateLivesText()
    {
      nLivesText.text = "x " + currentNumberOfLives;
    }




    public void SubtractLive()
    {
      currentNumberOfLives -= 1;

      UpdateLivesText();

      // Each call at or below zero calls LevelFailed again.
      if (currentNumberOfLives <= 0)

      {

        LevelFailed();

      }

    }




    public void AddCoin()

    {

        nCoinsCaught++;

        UpdateCoinText();

    }


    public void AddTenCoins()
    {

      nCoinsCaught += 10;
      UpdateCoinText();

    }



    public void LevelCompleted()

    {
     
        

        int starsObtained;

        int numberOfCoinsOnLevel;
        numberOfCoinsOnLevel = gameManagerScript.numberOfCoinsPerLevel[gameManagerScript.currentLevel];
        // 7 of 10 coins is 70%, which is under 75 and gives 2 stars. With 0 coins listed, the
        // float division gives infinity or NaN, and both fall through to 3 stars.
        float percentageNumberOfCollectedCoins = 100.0f * nCoinsCaught/numberOfCoinsOnLevel;

        if (percentageNumberOfCollectedCoins < 25f)
        {
            starsImage.sprite = starSprites[0];
            starsObtained = 0;
        }
        else if (percentageNumberOfCollectedCoins < 50f)
        {
            starsImage.sprite = starSprites[1];
            starsObtained = 1;
        }
        else if (percentageNumberOfCollectedCoins < 75f)
        {
            starsImage.sprite = starSprites[2];
            starsObtained = 2;
        }
        else
        {
            starsImage.sprite = starSprites[3];
            starsObtained = 3;
        }

        // Only a better result is kept; the AddCollectedCoins call below triggers a save.
        if(gameManagerScript.starsOfEachLevel[gameManagerScript.currentLevel] < starsObtained)
        {
          gameManagerScript.starsOfEachLevel[gameManagerScript.currentLevel] = starsObtained;
        }

        gameManagerScript.AddCollectedCoins(nCoinsCaught);

        gameManagerScript.UnlockNextLevel();
        levelCompletedPanel.SetActive(true);

        gameManagerScript.gameWonOrLost = true;

    }
     
    public void LevelFailed()
    {
      // A timeScale of 0 pauses physics and scaled timers, and nothing here restores it.
      Time.timeScale = 0f;
      gameOverPanel.SetActive(true);

      gameManagerScript.gameWonOrLost = true;

    }


}
