using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: does the host's part for the game's scene, running frames at 60 a second from the
/// commands typed on standard input and printing the screen after each.
/// </summary>
public static class Program
{
    const float FrameTime = 1f / 60f;

    public static void Main()
    {
        Console.WriteLine(Start());
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Run(line));
        }
    }

    /// <summary>
    /// Opens a 1920x1080 window and loads the game's scene.
    /// </summary>
    public static string Start()
    {
        Screen.width = 1920;
        Screen.height = 1080;
        Engine.quit = false;
        GameScene.Register();
        SceneManager.LoadScene(GameScene.Name);
        Engine.Step(0f);
        return Show();
    }

    static bool Number(string text, out float value)
    {
        return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) && float.IsFinite(value);
    }

    /// <summary>
    /// Carries out one command and returns the screen, or one line saying what was wrong with it.
    /// </summary>
    public static string Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0] : "";
        int wanted = command switch { "wait" or "key" or "button" => 2, "click" or "resize" => 3, _ => 0 };
        if (wanted == 0 || words.Length != wanted)
        {
            return "unknown command: " + line + " (wait S, click X Y, key NAME, resize W H, button NAME)";
        }
        float x = 0f, y = 0f;
        if (command is "wait" or "click" or "resize" && (!Number(words[1], out x) || wanted == 3 && !Number(words[2], out y)))
        {
            return "bad number in: " + line;
        }
        switch (command)
        {
            case "wait":
                if (x < 0f)
                {
                    return "bad number in: " + line;
                }
                for (int i = 0; i < Math.Round(x / FrameTime) && !Engine.quit; i++)
                {
                    Engine.Step(FrameTime);
                }
                return Show();
            case "click":
                Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0f));
                Input.mouseDown = true;
                break;
            case "key":
                if (!Enum.TryParse(words[1], true, out KeyCode key) || !Enum.IsDefined(key))
                {
                    return "no such key: " + words[1];
                }
                Input.key = key;
                break;
            case "resize":
                if (x < 1f || y < 1f || x > 1e5f || y > 1e5f)
                {
                    return "bad window size: " + line;
                }
                Screen.width = (int)x;
                Screen.height = (int)y;
                break;
            case "button":
                var button = Engine.scene.Where(o => o.activeInHierarchy && o.name == words[1]).Select(o => o.GetComponent<Button>()).FirstOrDefault(b => b != null && b.enabled);
                if (button == null)
                {
                    return "no " + words[1] + " button is shown";
                }
                button.onClick();
                break;
        }
        Engine.Step(FrameTime);
        return Show();
    }

    /// <summary>
    /// The game time and the main camera's rect, then each sprite shown: object, sprite, world
    /// position, world scale, z rotation and flipX when set.
    /// </summary>
    public static string Show()
    {
        var rect = Camera.main.rect;
        var lines = new List<string> { FormattableString.Invariant($"time {Time.time:0.00} camera rect {rect.x:0.###}, {rect.y:0.###}, {rect.width:0.###}, {rect.height:0.###}") };
        foreach (var o in Engine.scene.Where(o => o.activeInHierarchy))
        {
            var sprite = o.GetComponent<SpriteRenderer>();
            if (sprite != null && sprite.enabled)
            {
                Vector3 p = o.transform.position, s = o.transform.lossyScale;
                lines.Add(FormattableString.Invariant($"  {o.name} {sprite.sprite?.name} at ({p.x:0.00}, {p.y:0.00}) scale ({s.x:0.00}, {s.y:0.00}) rot {o.transform.eulerAngles.z:0.0}{(sprite.flipX ? " flipX" : "")}"));
            }
        }
        return string.Join("\n", lines);
    }
}
