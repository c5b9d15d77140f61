/*
 * Saves and loads player progress as JSON in gameData.dg under Application.persistentDataPath.
 * Values move between the GameManager found by tag and a serializable DataToSave. Save copies the
 * current values and overwrites the file. Load copies them back only if the file exists and
 * parses.
 */
using UnityEngine;
using System.IO;

public class SaveLoadManager : MonoBehaviour
{
    public void Save()
    {
        GameManager gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();

        DataToSave data = new DataToSave();
        data.totalCoins = gameManager.GetTotalNumberOfCoins();
        // The arrays are assigned by reference; ToJson writes whatever they hold when it runs.
        data.levelsUnlocked = gameManager.levelsUnlocked;
        data.starsOfEachLevel = gameManager.starsOfEachLevel;
        data.ballsUnlocked = gameManager.ballsUnlocked;
        data.aimersUnlocked = gameManager.aimersUnlocked;
        data.ballIndex = gameManager.GetBallSelectedIndex();

        File.WriteAllText(Application.persistentDataPath + "/gameData.dg", JsonUtility.ToJson(data));
    }

    public void Load()
    {
        if (File.Exists(Application.persistentDataPath + "/gameData.dg"))
        {
            DataToSave data;
            try
            {
                data = JsonUtility.FromJson<DataToSave>(File.ReadAllText(Application.persistentDataPath + "/gameData.dg"));
            }
            catch (System.ArgumentException)
            {
                return;
            }

            if (data == null)
            {
                return;
            }

            GameManager gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();

            gameManager.SetTotalNumberOfCoins(data.totalCoins);

            // Copied element by element into the GameManager's own arrays, which keep their size;
            // each loop runs over the saved array's length.
            for(int i = 0; i < data.levelsUnlocked.Length; i++)
            {
                gameManager.levelsUnlocked[i] = data.levelsUnlocked[i];
            }

            for(int i = 0; i < data.starsOfEachLevel.Length; i++)
            {
                gameManager.starsOfEachLevel[i] = data.starsOfEachLevel[i];
            }

            for (int i = 0; i < data.ballsUnlocked.Length; i++)
            {
                gameManager.ballsUnlocked[i] = data.ballsUnlocked[i];
            }

            for (int i = 0; i < data.aimersUnlocked.Length; i++)
            {
                gameManager.aimersUnlocked[i] = data.aimersUnlocked[i];
            }

            gameManager.SetBallSelectedIndex(data.ballIndex);
        }
    }
}

/// <summary>
/// Plain serializable container; JsonUtility maps each public field to a JSON key of the same name.
/// </summary>
[System.Serializable]
public class DataToSave
{
    public int totalCoins;
    public int ballIndex;

    public bool[] levelsUnlocked;
    public int[] starsOfEachLevel;

    public bool[] ballsUnlocked;
    public bool[] aimersUnlocked;

    public int[] numberOfCoinsPerLevel;
}
