/*
 * Runs the main menu. It switches between the main, level select, ball select, world select and
 * help canvases, pages through groups of level and ball buttons, loads scenes, toggles sound,
 * shows the pause panel in play, and shows a reward coin image and text that hide after a delay.
 * Progress lives in the GameManager found by tag in Awake, and every handler uses that reference.
 * Unlocked levels and balls, stars per level, coins and the selected ball are read from it and
 * written back to it. Level and ball paging work the same way: find the active panel by
 * activeSelf, show its neighbour, then enable the arrows to match.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuUIController : MonoBehaviour
{
    private GameManager gameManagerScript;

    /// <summary>
    /// One index selects the button, the matching entry in levelsUnlocked and starsOfEachLevel, and
    /// the scene build index that LoadLockedLevelNumber loads.
    /// </summary>
    public Button[] levelButtons;
    public Text totalCoinsText;
    /// <summary>
    /// Indexed by a level's star count from starsOfEachLevel, so it needs one sprite for every
    /// count that can occur.
    /// </summary>
    public Sprite[] levelButtonsSpritesStars;
    public GameObject mainCanvas;
    public GameObject levelSelectCanvas;
    public GameObject projectileSelectCanvas;
    public GameObject WorldSelectCanvas;
    public GameObject helpCanvas;
    public GameObject muteButton;
    /// <summary>
    /// Element 0 is shown while muted and element 1 while sound is on.
    /// </summary>
    public Sprite[] soundMuteSprites;
    private GameObject inGameCanvas;
    private GameObject PausePanel;

    public Button leftArrowLevelButton;
    public Button rightArrowLevelButton;
    public GameObject[] AllLevelSelectPanels;

    /// <summary>
    /// ballButtons, buttonsToUnlockBalls, ballButtonsText and coinsToUnlock are read with the same
    /// ball index as ballsUnlocked in GameManager, and so are ballsSprites and ballTrailParticles.
    /// </summary>
    public Button[] ballButtons;
    public Sprite[] ballsSprites;
    public Image selectedBallImage;
    public Button[] buttonsToUnlockBalls;
    public Text[] ballButtonsText;
    public int[] coinsToUnlock;
    public GameObject menuBall;
    public ParticleSystem[] ballTrailParticles;

    public Button leftArrowButton;
    public Button rightArrowButton;
    public GameObject[] AllBallSelectPanels;

    public Image rewardAdCoinImage;
    public Text rewardText;
    /// <summary>
    /// Seconds the reward coin image and text stay opaque before TimeBeforeFadeOut hides them.
    /// </summary>
    private float timeBeforeFadeOut = 5f;

    private void Awake()
    {
        gameManagerScript = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
    }

    /// <summary>
    /// The index picks the screen: 1 main, 2 level select, 3 ball select, 4 world select, 5 help;
    /// any other value changes nothing. Each case first hides the other canvases. Where the screen
    /// has pages, it goes back to page 0. Then it shows its own canvas and fills it from
    /// GameManager.
    /// </summary>
    public void ChangeToLevelSelectCanvas(int index)
    {
        switch (index)
        {
            case 1:
                levelSelectCanvas.SetActive(false);
                projectileSelectCanvas.SetActive(false);
                WorldSelectCanvas.SetActive(false);
                helpCanvas.SetActive(false);

                // Keeps the menu ball's sprite in step with the ball chosen on the ball select
                // screen.
                menuBall.GetComponent<SpriteRenderer>().sprite = ballsSprites[gameManagerScript.GetBallSelectedIndex()];
                mainCanvas.SetActive(true);
                break;

            case 2:
                mainCanvas.SetActive(false);
                projectileSelectCanvas.SetActive(false);
                WorldSelectCanvas.SetActive(false);
                helpCanvas.SetActive(false);

                // The screen always opens on the first page with the left arrow disabled, whatever
                // page was open before.
                SetEnableDisableLevelSelectPanels(0);
                SetEnableDisableLevelArrowButtons(0);
                
                levelSelectCanvas.SetActive(true);
                DisplayLevelStateButtons();
                break;

            case 3:
                mainCanvas.SetActive(false);
                levelSelectCanvas.SetActive(false);
                WorldSelectCanvas.SetActive(false);
                helpCanvas.SetActive(false);

                SetEnableDisableBallSelectionPanels(0);
                SetEnableDisableArrowButtons(0);

                projectileSelectCanvas.SetActive(true);
                DisplayBallStatusButtons();
                DisplayTextTotalCoins();
                selectedBallImage.sprite = ballsSprites[gameManagerScript.GetBallSelectedIndex()];
                break;

            case 4:
                levelSelectCanvas.SetActive(false);
                projectileSelectCanvas.SetActive(false);
                mainCanvas.SetActive(false);
                helpCanvas.SetActive(false);

                SetEnableDisableBallSelectionPanels(0);
                SetEnableDisableLevelSelectPanels(0);

                WorldSelectCanvas.SetActive(true);
                break;

            case 5:
                levelSelectCanvas.SetActive(false);
                projectileSelectCanvas.SetActive(false);
                mainCanvas.SetActive(false);
                WorldSelectCanvas.SetActive(false);

                helpCanvas.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Only a volume of exactly 1 counts as sound on. Any other value, including a partial one, is
    /// set to 1 and shown with the sound-on sprite.
    /// </summary>
    public void Mute()
    {
        if (AudioListener.volume == 1f)
        {
            AudioListener.volume = 0f;
            muteButton.GetComponent<Image>().sprite = soundMuteSprites[0];
        } else
        {
            AudioListener.volume = 1f;
            muteButton.GetComponent<Image>().sprite = soundMuteSprites[1];
        }
    }

    /// <summary>
    /// The index is a scene build index, with 0 as the main menu. It is also stored in
    /// GameManager.currentLevel, which LoadNextLevel adds one to. timeScale is set back to 1 so a
    /// level loaded from the pause panel does not start frozen.
    /// </summary>
    public void LoadLevelNumber(int index)
    {
        if (index == 0)
        {
            gameManagerScript.wentToMainMenuScene = true;
        }

        gameManagerScript.currentLevel = index;
        Time.timeScale = 1f;
        SceneManager.LoadScene(index);
    }

    public void LoadNextLevel()
    {
        // For example, currentLevel 3 loads build index 4.
        LoadLevelNumber(gameManagerScript.currentLevel + 1);
    }

    /// <summary>
    /// A level whose button is not interactable is first marked unlocked in GameManager and saved
    /// to the binary file, so it stays open on later runs. Unlike LoadLevelNumber, this never sets
    /// wentToMainMenuScene.
    /// </summary>
    public void LoadLockedLevelNumber(int index)
    {
        if (levelButtons[index].interactable == false)
        {
            gameManagerScript.levelsUnlocked[index] = true;
            gameManagerScript.SaveToBinaryFile();
        }

        gameManagerScript.currentLevel = index;
        Time.timeScale = 1f;
        SceneManager.LoadScene(index);
    }

    /// <summary>
    /// Restores timeScale before reloading, so a restart from the pause panel runs at normal speed.
    /// </summary>
    public void ReloadCurrentScene()
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// Index 1 pauses the game (timeScale 0) and shows the panel, 2 resumes it and hides the panel;
    /// other values only do the lookups. The canvas and panel are found by tag on first use and
    /// kept in fields. Unity's null check also treats a destroyed object as null, so after a scene
    /// change they are looked up again.
    /// </summary>
    public void ShowPauseMenu(int index)
    {
        if (inGameCanvas == null)
        {
            inGameCanvas = GameObject.FindGameObjectWithTag("InGameCanvas");
        }

        if (PausePanel == null)
        {
            PausePanel = FindComponentInChildWithTag(inGameCanvas, "PausePanel");
        }

        if (index == 1)
        {
            Time.timeScale = 0f;
            PausePanel.SetActive(true);
        }
        if (index == 2)
        {
            Time.timeScale = 1f;
            PausePanel.SetActive(false);
        }
    }

    /// <summary>
    /// Searches only the direct children of parent, not deeper descendants, and returns the first
    /// one whose tag matches, or null when none does.
    /// </summary>
    private static GameObject FindComponentInChildWithTag(GameObject parent, string tag)
    {
        foreach (Transform transform in parent.transform)
        {
            if (transform.CompareTag(tag))
            {
                return transform.gameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// Starts at 1, so levelButtons[0] is never touched. An unlocked level's button gets the sprite
    /// for its star count, so 2 stars picks levelButtonsSpritesStars[2]. A locked one is only made
    /// non-interactable and keeps its current sprite.
    /// </summary>
    private void DisplayLevelStateButtons()
    {
        bool[] levelButtonStates = gameManagerScript.levelsUnlocked;

        for (int i = 1; i < levelButtons.Length; i++)
        {
            if (levelButtonStates[i] == true)
            {
                levelButtons[i].GetComponent<Image>().sprite = levelButtonsSpritesStars[gameManagerScript.starsOfEachLevel[i]];
                levelButtons[i].interactable = true;
            }
            else
            {
                levelButtons[i].interactable = false;
            }
        }
    }

    /// <summary>
    /// Shows the panel after the active one and hides the rest. On the last page, index + 1 matches
    /// no panel, so every panel would be hidden; SetEnableDisableLevelArrowButtons disables the
    /// right arrow on that page.
    /// </summary>
    public void GoToNextLevelSelectionPage()
    {
        int activePanelIndex = GetIndexOfLevelActivePanel();

        for (int i = 0; i < AllLevelSelectPanels.Length; i++)
        {
            if (i == activePanelIndex + 1)
            {
                AllLevelSelectPanels[i].SetActive(true);
            }
            else
            {
                AllLevelSelectPanels[i].SetActive(false);
            }
        }
        SetEnableDisableLevelArrowButtons(activePanelIndex + 1);
    }

    public void GoToPreviousLevelSelectionPage()
    {
        int activePanelIndex = GetIndexOfLevelActivePanel();

        for (int i = 0; i < AllLevelSelectPanels.Length; i++)
        {
            if (i == activePanelIndex - 1)
            {
                AllLevelSelectPanels[i].SetActive(true);
            }
            else
            {
                AllLevelSelectPanels[i].SetActive(false);
            }
        }
        SetEnableDisableLevelArrowButtons(activePanelIndex - 1);
    }

    /// <summary>
    /// Returns the first active panel, or 0 when none is active, the same result as being on the
    /// first page.
    /// </summary>
    private int GetIndexOfLevelActivePanel()
    {
        for (int i = 0; i < AllLevelSelectPanels.Length; i++)
        {
            if (AllLevelSelectPanels[i].activeSelf == true)
            {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// 0 is tested before the last index, so with a single panel only the first branch runs and the
    /// right arrow stays enabled.
    /// </summary>
    private void SetEnableDisableLevelArrowButtons(int panelIndex)
    {
        if (panelIndex == 0)
        {
            leftArrowLevelButton.enabled = false;
            rightArrowLevelButton.enabled = true;
        }
        else if (panelIndex == AllLevelSelectPanels.Length - 1)
        {
            rightArrowLevelButton.enabled = false;
            leftArrowLevelButton.enabled = true;
        }
        else
        {
            rightArrowLevelButton.enabled = true;
            leftArrowLevelButton.enabled = true;
        }
    }

    /// <summary>
    /// Shows only the panel at index and hides every other one; an index outside the array hides
    /// them all.
    /// </summary>
    private void SetEnableDisableLevelSelectPanels(int index)
    {
        for (int i = 0; i < AllLevelSelectPanels.Length; i++)
        {
            if (i == index)
            {
                AllLevelSelectPanels[i].SetActive(true);
            }
            else
            {
                AllLevelSelectPanels[i].SetActive(false);
            }
        }
    }

    private void DisplayTextTotalCoins()
    {
        // Joining with an empty string turns the coin count into text.
        totalCoinsText.text = string.Empty + gameManagerScript.GetTotalNumberOfCoins();
    }

    /// <summary>
    /// An unlocked ball gets a clickable select button and its unlock button hidden. A locked ball
    /// gets its unlock button shown, enabled and labelled with its price from coinsToUnlock.
    /// </summary>
    private void DisplayBallStatusButtons()
    {
        for (int i = 0; i < ballButtons.Length; i++)
        {
            if (gameManagerScript.ballsUnlocked[i] == true)
            {
                ballButtons[i].interactable = true;
                buttonsToUnlockBalls[i].gameObject.SetActive(false);
            }
            else
            {
                ballButtons[i].interactable = false;
                buttonsToUnlockBalls[i].gameObject.SetActive(true);
                buttonsToUnlockBalls[i].enabled = true;
                ballButtonsText[i].text = string.Empty + coinsToUnlock[i];
            }
        }
    }

    public void SelectBall(int index)
    {
        gameManagerScript.SetBallSelectedIndex(index);
        selectedBallImage.sprite = ballsSprites[index];

        menuBall.GetComponent<SpriteRenderer>().sprite = ballsSprites[index];

        // Only the trail whose index matches the selection just stored in GameManager plays; every
        // other trail is stopped.
        for (int i = 0; i < ballTrailParticles.Length; i++)
        {
            if (i == gameManagerScript.GetBallSelectedIndex())
            {
                ballTrailParticles[i].Play();
            } else
            {
                ballTrailParticles[i].Stop();
            }
        }
    }

    /// <summary>
    /// Does nothing when there are too few coins. For example, with 120 coins and a price of 100,
    /// the ball is unlocked and 20 coins are left. The on-screen total is refreshed afterwards.
    /// </summary>
    public void UnlockBall(int index)
    {
        if (gameManagerScript.GetTotalNumberOfCoins() >= coinsToUnlock[index])
        {
            gameManagerScript.ballsUnlocked[index] = true;
            gameManagerScript.SetTotalNumberOfCoins(gameManagerScript.GetTotalNumberOfCoins() - coinsToUnlock[index]);

            buttonsToUnlockBalls[index].gameObject.SetActive(false);
            ballButtons[index].interactable = true;
            DisplayTextTotalCoins();
        }
    }

    /// <summary>
    /// Same paging as GoToNextLevelSelectionPage, applied to the ball panels and the ball arrows.
    /// </summary>
    public void GoToNextBallSelectionPage()
    {
        int activePanelIndex = GetIndexOfActivePanel();

        for (int i = 0; i < AllBallSelectPanels.Length; i++)
        {
            if (i == activePanelIndex + 1)
            {
                AllBallSelectPanels[i].SetActive(true);
            } else
            {
                AllBallSelectPanels[i].SetActive(false);
            }
        }
        SetEnableDisableArrowButtons(activePanelIndex + 1);
    }

    public void GoToPreviousBallSelectionPage()
    {
        int activePanelIndex = GetIndexOfActivePanel();

        for (int i = 0; i < AllBallSelectPanels.Length; i++)
        {
            if (i == activePanelIndex - 1)
            {
                AllBallSelectPanels[i].SetActive(true);
            }
            else
            {
                AllBallSelectPanels[i].SetActive(false);
            }
        }
        SetEnableDisableArrowButtons(activePanelIndex - 1);
    }

    /// <summary>
    /// Returns 0 when no ball panel is active.
    /// </summary>
    private int GetIndexOfActivePanel()
    {
        for (int i = 0; i < AllBallSelectPanels.Length; i++)
        {
            if (AllBallSelectPanels[i].activeSelf == true)
            {
                return i;
            }
        }
        return 0;
    }

    private void SetEnableDisableArrowButtons(int panelIndex)
    {
        if (panelIndex == 0)
        {
            leftArrowButton.enabled = false;
            rightArrowButton.enabled = true;
        } else if (panelIndex == AllBallSelectPanels.Length - 1)
        {
            rightArrowButton.enabled = false;
            leftArrowButton.enabled = true;
        } else
        {
            rightArrowButton.enabled = true;
            leftArrowButton.enabled = true;
        }
    }

    private void SetEnableDisableBallSelectionPanels(int index)
    {
        for (int i = 0; i < AllBallSelectPanels.Length; i++)
        {
            if (i == index)
            {
                AllBallSelectPanels[i].SetActive(true);
            } else
            {
                AllBallSelectPanels[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Makes the image and text opaque now and starts a coroutine that hides them after
    /// timeBeforeFadeOut seconds. Each call starts its own coroutine, so an earlier call can hide
    /// them before a later call's delay is over. WaitForSeconds counts scaled time, so at timeScale
    /// 0 the hide waits until time runs again.
    /// </summary>
    public void ShowRewardCoinsImageAndText()
    {
        FadeInCoinImage();
        FadeInCoinText();

        StartCoroutine(TimeBeforeFadeOut());
    }

    /// <summary>
    /// Fading sets alpha to 1 or 0 at once and keeps the RGB of the current colour.
    /// </summary>
    private void FadeInCoinImage()
    {
        rewardAdCoinImage.color = new Color(rewardAdCoinImage.color.r, rewardAdCoinImage.color.g, rewardAdCoinImage.color.b, 1f);
    }

    private void FadeOutCoinImage()
    {
        rewardAdCoinImage.color = new Color(rewardAdCoinImage.color.r, rewardAdCoinImage.color.g, rewardAdCoinImage.color.b, 0f);
    }

    private void FadeInCoinText()
    {
        rewardText.color = new Color(rewardText.color.r, rewardText.color.g, rewardText.color.b, 1f);
    }

    private void FadeOutCoinText()
    {
        rewardText.color = new Color(rewardText.color.r, rewardText.color.g, rewardText.color.b, 0f);
    }

    private IEnumerator TimeBeforeFadeOut()
    {
        yield return new WaitForSeconds(timeBeforeFadeOut);

        FadeOutCoinImage();
        FadeOutCoinText();

    }
}
