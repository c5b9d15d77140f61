using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game anew through the example, on a save folder of its own, and fails
/// when a script throws.
/// </summary>
public abstract class PlayTest : IDisposable
{
    /// <summary>
    /// The README's drag: a lob through two coins and the pink coin into the goal.
    /// </summary>
    protected const string Lob = "270 147";

    readonly string data = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
    readonly TextWriter console = Console.Error;
    readonly StringWriter errors = new StringWriter();

    protected PlayTest()
    {
        Application.persistentDataPath = data;
        Console.SetError(errors);
        Game.Launch();
    }

    public void Dispose()
    {
        Host.Reset();
        Console.SetError(console);
        if (Directory.Exists(data))
        {
            Directory.Delete(data, true);
        }
        Assert.Equal(string.Empty, errors.ToString());
    }

    protected string SaveFile => Path.Combine(data, "gameData.dg");
    protected static GameManager Manager => GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
    protected static MenuUIController Menu => GameObject.FindGameObjectWithTag("UIController").GetComponent<MenuUIController>();
    protected static LevelManager Level => GameObject.FindGameObjectWithTag("LevelManager").GetComponent<LevelManager>();
    protected static GameObject Ball => GameObject.FindGameObjectWithTag("Projectile");
    protected static Rigidbody2D BallBody => Ball.GetComponent<Rigidbody2D>();
    protected static Transform Camera => UnityEngine.Camera.main.transform;

    protected static void Do(params string[] actions)
    {
        foreach (string action in actions)
        {
            Game.Do(action);
        }
    }

    protected static string Output(params string[] actions)
    {
        TextWriter standard = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            Do(actions);
        }
        finally
        {
            Console.SetOut(standard);
        }
        return output.ToString();
    }

    /// <summary>
    /// An active object by name.
    /// </summary>
    protected static GameObject Named(string name)
    {
        return Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>().Select(t => t.gameObject).FirstOrDefault(go => go.name == name);
    }

    protected static T Get<T>(string name)
    {
        return Named(name).GetComponent<T>();
    }

    protected static void EnterLevel1(bool waitForIntro = true)
    {
        Do("tap Play", "tap Level1", waitForIntro ? "wait 6" : "wait 0.0167");
    }

    /// <summary>
    /// Drags the ball from where it rests at the slingshot to a screen point and lets go.
    /// </summary>
    protected static void Shoot(string to)
    {
        Do("down 0 319 329", "move 0 " + to, "up 0");
    }

    /// <summary>
    /// Sets the ball loose off its spring, at a place and with a velocity.
    /// </summary>
    protected static void Throw(float x, float y, float vx, float vy)
    {
        Ball.GetComponent<SpringJoint2D>().enabled = false;
        BallBody.isKinematic = false;
        Ball.transform.position = new Vector3(x, y, 0f);
        BallBody.velocity = new Vector2(vx, vy);
    }

    /// <summary>
    /// Writes a save file and starts the game on it.
    /// </summary>
    protected void Save(int coins, int ball = 0)
    {
        DataToSave save = new DataToSave { totalCoins = coins, ballIndex = ball, levelsUnlocked = new bool[49], starsOfEachLevel = new int[49], ballsUnlocked = new bool[30], aimersUnlocked = new bool[12] };
        save.levelsUnlocked[1] = save.ballsUnlocked[0] = save.ballsUnlocked[ball] = true;
        File.WriteAllText(SaveFile, JsonUtility.ToJson(save));
        Game.Launch();
    }
}
