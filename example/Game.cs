using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part: starts the game on the stand-in engine, feeds the player's actions and runs
/// 60 frames a second. One action a line: tap NAME (then two frames, so that a scene it loads
/// has started), down F X Y, move F X Y, up F (one frame each), wait SECONDS, show.
/// </summary>
public static class Game
{
    static readonly SortedDictionary<int, Touch> fingers = new SortedDictionary<int, Touch>();

    public static void Main()
    {
        Launch();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Do(line);
        }
    }

    /// <summary>
    /// Starts the game anew, as opening the app does, on scene 0.
    /// </summary>
    public static void Launch()
    {
        Host.Reset();
        fingers.Clear();
        Host.buildScene = Scenes.Build;
        SceneManager.LoadScene(0);
        Frames(1);
    }

    public static void Do(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "tap":
                Button button = Object.FindObjectsOfType(typeof(Button)).Cast<Button>().FirstOrDefault(b => b.gameObject.name == words[1]);
                if (!Host.Tap(button))
                {
                    Console.WriteLine("can't tap " + words[1]);
                }
                Frames(2);
                break;
            case "down":
            case "move":
                Finger(int.Parse(words[1]), words[0] == "down" ? TouchPhase.Began : TouchPhase.Moved, new Vector2(Number(words[2]), Number(words[3])));
                break;
            case "up":
                int finger = int.Parse(words[1]);
                Finger(finger, TouchPhase.Ended, fingers[finger].position);
                break;
            case "wait":
                Frames((int)Math.Round(Number(words[1]) * 60f));
                break;
            case "show":
                Show();
                break;
            case null:
                break;
            default:
                Console.WriteLine("unknown action: " + line);
                break;
        }
    }

    static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    static void Finger(int id, TouchPhase phase, Vector2 position)
    {
        Vector2 from = fingers.TryGetValue(id, out Touch touch) ? touch.position : position;
        fingers[id] = new Touch { fingerId = id, position = position, deltaPosition = position - from, phase = phase };
        Frames(1);
    }

    /// <summary>
    /// Runs frames with the fingers held; a finger that ended is lifted after its frame.
    /// </summary>
    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Input.SetTouches(fingers.Values.ToArray());
            Host.Frame();
            foreach (Touch touch in fingers.Values.ToList())
            {
                if (touch.phase == TouchPhase.Ended)
                {
                    fingers.Remove(touch.fingerId);
                }
                else
                {
                    fingers[touch.fingerId] = new Touch { fingerId = touch.fingerId, position = touch.position, phase = TouchPhase.Stationary };
                }
            }
        }
    }

    static bool OnScreen(Camera camera, Vector3 world)
    {
        Vector3 at = camera.WorldToScreenPoint(world);
        return at.x >= 0f && at.x <= Screen.width && at.y >= 0f && at.y <= Screen.height;
    }

    static string Pixel(Camera camera, Vector3 world)
    {
        Vector3 at = camera.WorldToScreenPoint(world);
        return $"{at.x:F0}, {at.y:F0}";
    }

    /// <summary>
    /// Prints what the screen shows: the scene, the visible texts, the buttons, the visible
    /// images, and the sprites, lines and particle effects in the camera's view with their screen
    /// positions.
    /// </summary>
    static void Show()
    {
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
        foreach (Graphic graphic in Object.FindObjectsOfType(typeof(Graphic)).Cast<Graphic>().Where(g => g.enabled && g.color.a > 0f))
        {
            Button button = graphic.GetComponent<Button>();
            string sprite = graphic is Image image && image.sprite != null ? " " + image.sprite.name : string.Empty;
            if (graphic is Text text)
            {
                Console.WriteLine($"text {text.gameObject.name}: {text.text}");
            }
            else if (button != null)
            {
                Console.WriteLine($"button {button.gameObject.name}{sprite}: {(button.enabled && button.interactable ? "can tap" : "can't tap")}");
            }
            else if (sprite.Length > 0)
            {
                Console.WriteLine($"image {graphic.gameObject.name}:{sprite}");
            }
        }
        Camera camera = Camera.main;
        if (camera == null)
        {
            return;
        }
        foreach (SpriteRenderer renderer in Object.FindObjectsOfType(typeof(SpriteRenderer)).Cast<SpriteRenderer>().Where(r => r.enabled && OnScreen(camera, r.transform.position)))
        {
            Console.WriteLine($"sprite {renderer.gameObject.name} {renderer.sprite?.name} at {Pixel(camera, renderer.transform.position)}");
        }
        foreach (LineRenderer line in Object.FindObjectsOfType(typeof(LineRenderer)).Cast<LineRenderer>().Where(l => l.enabled && OnScreen(camera, l.transform.position)))
        {
            Console.WriteLine($"line {line.gameObject.name} from {Pixel(camera, line.GetPosition(0))} to {Pixel(camera, line.GetPosition(1))}");
        }
        foreach (ParticleSystem effect in Object.FindObjectsOfType(typeof(ParticleSystem)).Cast<ParticleSystem>().Where(e => (e.isPlaying || e.particleCount > 0) && OnScreen(camera, e.transform.position)))
        {
            string emitted = effect.particleCount > 0 ? $" ({effect.particleCount} emitted)" : string.Empty;
            Console.WriteLine($"effect {effect.gameObject.name}{emitted} at {Pixel(camera, effect.transform.position)}");
        }
    }
}
