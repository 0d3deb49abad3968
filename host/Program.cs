using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the Unity player's part: builds scene 0, runs frames at 60 per second of game time and
/// takes touch and clicks from typed commands, one per line; end of input closes the app.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        Commands.Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!Commands.Run(line, Console.Out))
            {
                return 0;
            }
        }
        Commands.Quit();
        return 0;
    }
}

/// <summary>
/// The typed commands, shared by the console and the tests.
/// </summary>
public static class Commands
{
    public const float FrameTime = 1f / 60f;

    const string Help = "commands: wait SECONDS | press [NAME] | release | click NAME | state | screen | quit";

    /// <summary>
    /// Starts the game from scene 0, as the player does (one frame runs, so the boot scene exists).
    /// </summary>
    public static void Start()
    {
        PlayerLoop.ResetWorld();
        Scenes.Install();
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        PlayerLoop.RunFrame(FrameTime);
    }

    /// <summary>
    /// Closes the app (OnApplicationQuit, which saves).
    /// </summary>
    public static void Quit()
    {
        PlayerLoop.Quit();
    }

    public static void Wait(float seconds)
    {
        for (int i = Mathf.RoundToInt(seconds / FrameTime); i > 0; i--)
        {
            PlayerLoop.RunFrame(FrameTime);
        }
    }

    /// <summary>
    /// Runs one command; false once the app is closed.
    /// </summary>
    public static bool Run(string line, TextWriter output)
    {
        string[] words = line.Trim().Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
        string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
        float seconds;
        switch (words.Length > 0 ? words[0] : string.Empty)
        {
            case "":
                break;
            case "wait":
                if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                {
                    Wait(seconds);
                }
                else
                {
                    output.WriteLine(Help);
                }
                break;
            case "press":
                if (arg.Length == 0)
                {
                    Input.SetMouse(true, new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f));
                }
                else if (LegacyElement(arg))
                {
                    Input.SetMouse(true, LegacyElement(arg).ScreenCenter);
                }
                else
                {
                    output.WriteLine("no legacy GUI element named " + arg);
                }
                break;
            case "release":
                Input.SetMouse(false, Input.mousePosition);
                break;
            case "click":
                Click(arg, output);
                break;
            case "state":
                output.WriteLine(State());
                break;
            case "screen":
                foreach (string item in ScreenLines())
                {
                    output.WriteLine(item);
                }
                break;
            case "quit":
                Quit();
                return false;
            default:
                output.WriteLine(Help);
                break;
        }
        return true;
    }

    /// <summary>
    /// Clicks the active button or toggle on the active object of that name, else touches its legacy GUI element.
    /// </summary>
    public static void Click(string name, TextWriter output)
    {
        foreach (Button button in UnityEngine.Object.FindObjectsOfType<Button>())
        {
            if (button.name == name && button.enabled)
            {
                if (button.interactable)
                {
                    button.onClick.Invoke();
                }
                else
                {
                    output.WriteLine(name + " is not interactable");
                }
                return;
            }
        }
        foreach (Toggle toggle in UnityEngine.Object.FindObjectsOfType<Toggle>())
        {
            if (toggle.name == name && toggle.enabled)
            {
                toggle.isOn = !toggle.isOn;
                return;
            }
        }
        GUIElement element = LegacyElement(name);
        if (element)
        {
            // Pressed and released a frame apart, so InputManager hit-tests both.
            Input.SetMouse(true, element.ScreenCenter);
            PlayerLoop.RunFrame(FrameTime);
            Input.SetMouse(false, element.ScreenCenter);
            PlayerLoop.RunFrame(FrameTime);
            return;
        }
        output.WriteLine("no button or toggle named " + name);
    }

    /// <summary>
    /// The enabled legacy GUI element (GUITexture or GUIText) on the active object of that name.
    /// </summary>
    static GUIElement LegacyElement(string name)
    {
        foreach (GUIElement element in UnityEngine.Object.FindObjectsOfType<GUIElement>())
        {
            if (element.name == name && element.enabled)
            {
                return element;
            }
        }
        return null;
    }

    /// <summary>
    /// One line: scene, mode and its state, time left, score, best score, territory, the wolf.
    /// </summary>
    public static string State()
    {
        int scene = Scenes.Current;
        string line = "scene " + scene + " " + (scene >= 0 ? Scenes.Names[scene] : "-");
        GameMode mode = GameModeManager.Singleton ? GameModeManager.Singleton.CurrentGameMode : null;
        line += " | mode " + (mode ? mode.GetModeName() + " " + mode.eGameModeState : "-");
        GMTimeRun timeRun = mode as GMTimeRun;
        line += " | time " + (timeRun ? Mathf.Max(0f, timeRun.GameTimeLeft).ToString("0.0", CultureInfo.InvariantCulture) : "-");
        line += " | score " + (ScoreManager.Singleton ? ScoreManager.Singleton.Score().ToString() : "-");
        line += " | best " + (App.Singleton ? App.Singleton.Data.Score.BestScore.ToString() : "-");
        ShuttlePlayerController player = ShuttlePlayerController.Instance();
        if (player)
        {
            Vector3 pos = player.GetTransform().position;
            float speed = Time.deltaTime > 0f ? player.Pawn.DeltaPosition.magnitude / Time.deltaTime : 0f;
            line += " | territory " + player.Pawn.NbLevels
                + string.Format(CultureInfo.InvariantCulture, " | wolf x {0:0.0} y {1:0.0} speed {2:0.0}", pos.x, pos.y, speed)
                + " | " + (player.Pawn.bOnGround ? "on ground" : "in the air");
        }
        else
        {
            line += " | territory - | wolf -";
        }
        return line;
    }

    /// <summary>
    /// What the screen shows: every active text, button or toggle and legacy GUI texture, top object first, then the
    /// legacy GUI labels and the fade colour when it covers the screen.
    /// </summary>
    public static List<string> ScreenLines()
    {
        List<string> lines = new List<string>();
        foreach (Transform transform in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            if (transform.parent == null)
            {
                AddScreenLines(transform, lines);
            }
        }
        foreach (string label in GUILayout.ScreenLabels)
        {
            lines.Add("label: " + Plain(label));
        }
        if (CameraFade.Singleton && CameraFade.Singleton.CurrentColor.a > 0f)
        {
            Color c = CameraFade.Singleton.CurrentColor;
            lines.Add(string.Format(CultureInfo.InvariantCulture, "fade: rgba {0:0.##} {1:0.##} {2:0.##} {3:0.##}", c.r, c.g, c.b, c.a));
        }
        return lines;
    }

    static void AddScreenLines(Transform transform, List<string> lines)
    {
        GameObject go = transform.gameObject;
        if (!go.activeInHierarchy)
        {
            return;
        }
        Canvas canvas = go.GetComponent<Canvas>();
        if (canvas && !canvas.enabled)
        {
            return;
        }
        string name = go.name;
        foreach (TextMeshProUGUI text in go.GetComponents<TextMeshProUGUI>())
        {
            AddText(lines, name, text.enabled ? text.text : null);
        }
        foreach (Text text in go.GetComponents<Text>())
        {
            AddText(lines, name, text.enabled ? text.text : null);
        }
        foreach (GUIText text in go.GetComponents<GUIText>())
        {
            AddText(lines, name, text.enabled ? text.text : null);
        }
        GUITexture texture = go.GetComponent<GUITexture>();
        if (texture && texture.enabled)
        {
            lines.Add("legacy " + name + (texture.texture ? " (" + texture.texture.name + ")" : string.Empty));
        }
        Button button = go.GetComponent<Button>();
        if (button && button.enabled)
        {
            Image image = go.GetComponent<Image>();
            lines.Add("button " + name + (image && image.sprite ? " (" + image.sprite.name + ")" : string.Empty) + (button.interactable ? string.Empty : " (disabled)"));
        }
        Toggle toggle = go.GetComponent<Toggle>();
        if (toggle && toggle.enabled)
        {
            lines.Add("toggle " + name + (toggle.isOn ? " on" : " off"));
        }
        for (int i = 0; i < transform.childCount; i++)
        {
            AddScreenLines(transform.GetChild(i), lines);
        }
    }

    static void AddText(List<string> lines, string name, string text)
    {
        if (!string.IsNullOrEmpty(text))
        {
            lines.Add("text " + name + ": " + Plain(text));
        }
    }

    /// <summary>
    /// Rich text as a line: sprites as [name], struck-through (done) goals between ~, lines joined by " / ".
    /// </summary>
    static string Plain(string text)
    {
        text = Regex.Replace(text, "<sprite name=\"([^\"]*)\">", "[$1]");
        text = Regex.Replace(text, "</?s>", "~");
        text = Regex.Replace(text, "<[^>]*>", string.Empty);
        return Regex.Replace(text.Trim(), @"\s*\n\s*", " / ");
    }
}
