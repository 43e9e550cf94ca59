/*
 * Drives the game from text. Main loads the scene, then hands each standard-input line to Run.
 * After the load, and after each line, it prints every live Text whose contents differ from what
 * it last printed, so the output shows only changes. Run parses a command word, resolves up to two
 * object names with Find, and acts on the scene or on the shared input and GUI state. It then
 * advances one frame with EngineLoop.Step, while "wait" steps its own number of frames and "show"
 * prints a full report without stepping. The seen dictionary is the only state kept between lines.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: `dotnet run --project example [WIDTH HEIGHT [SEED]]` builds the scene and reads a
/// player's commands from standard input, one a line, each acting within a frame of game time.
/// A seed makes the game's random draws the same at every start.
/// </summary>
public static class GameCommands
{
    /// <summary>
    /// The contents last printed for each Text. A Text not yet in it counts as changed, so it is
    /// printed once when first seen, then again only after its text differs.
    /// </summary>
    static readonly Dictionary<Text, string> seen = new Dictionary<Text, string>();

    public static void Main(string[] args)
    {
        // The seed is set before the scene loads, so random draws made during loading and the
        // first frame already follow it.
        if (args.Length > 2)
        {
            UnityEngine.Random.InitState(int.Parse(args[2]));
        }
        // Width and height are read only when both are given. With a single argument, 1080 by 1920
        // is used and that argument is ignored.
        GameScene.Load(args.Length > 1 ? int.Parse(args[0]) : 1080, args.Length > 1 ? int.Parse(args[1]) : 1920);
        // Reports the labels filled in by the load's first frame, before any command arrives.
        PrintChanges();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Run(line);
            PrintChanges();
        }
    }

    /// <summary>
    /// Carries out one command; an unknown command or object is reported.
    /// </summary>
    public static void Run(string line)
    {
        // Splits on runs of spaces. A blank or all-space line returns here without stepping a
        // frame.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        // rest is everything after the command word with inner spaces kept, so "press Buy Now"
        // sets GUILayout.pressed to "Buy Now".
        string rest = line.Trim().Substring(words[0].Length).Trim();
        // Only click also searches hidden objects, so a button on an inactive panel can be
        // clicked. Tap and hit see live objects only.
        GameObject target = words.Length > 1 ? Find(words[1], words[0] == "click") : null;
        GameObject other = words.Length > 2 ? Find(words[2], false) : null;
        // Missing objects are reported before the switch, so no frame is stepped for them. For
        // example, "hit player ghost" with no live ghost prints "no such object: player ghost".
        if ((words[0] == "click" || words[0] == "tap" || words[0] == "hit") && (target == null || (words[0] == "hit" && other == null)))
        {
            Console.WriteLine("no such object: " + rest);
            return;
        }
        switch (words[0])
        {
            case "wait" when words.Length > 1:
                // Seconds are rounded to whole frames of GameScene.Frame: "wait 1" runs 50 steps
                // and "wait 0.005" rounds to 0 and runs none. It returns, so no further frame
                // follows.
                for (int frames = (int)Math.Round(Number(words[1]) / GameScene.Frame); frames > 0; frames--)
                {
                    EngineLoop.Step(GameScene.Frame);
                }
                return;
            case "show":
                Show();
                return;
            // Without a method name the guard fails and the line falls to default as an unknown
            // command; the same holds for wait, drag and axis without a number.
            case "click" when words.Length > 2:
                if (!Click(target, words[2], words.Length > 3 ? words[3] : null))
                {
                    Console.WriteLine(words[1] + " has no method " + words[2]);
                }
                break;
            case "tap":
                target.SendMessage("OnMouseDown");
                break;
            case "hit":
                EngineLoop.Touch(target, other);
                break;
            case "drag" when words.Length > 1:
                Input.touches.Add(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(Number(words[1]), 0) });
                break;
            case "axis" when words.Length > 1:
                Input.axes["Horizontal"] = Number(words[1]);
                break;
            case "type":
                GUILayout.typed = rest;
                break;
            case "press":
                GUILayout.pressed = rest;
                break;
            default:
                Console.WriteLine("unknown command: " + line.Trim());
                return;
        }
        // Every command that acted gets one frame, so its effects run before Main calls
        // PrintChanges.
        EngineLoop.Step(GameScene.Frame);
    }

    /// <summary>
    /// The first live object of that name; with hidden, a hidden one of the scene too.
    /// </summary>
    public static GameObject Find(string name, bool hidden)
    {
        // Live objects are searched first, so a live object wins over a hidden one of the same
        // name. Returns null when neither matches.
        return EngineLoop.Live().Find(o => o.name == name) ?? (hidden ? EngineLoop.Scene().Find(o => o.name == name) : null);
    }

    /// <summary>
    /// A button press: the method of one of the object's components, or of the object itself, with
    /// the argument read as its parameter's type.
    /// </summary>
    static bool Click(GameObject target, string methodName, string argument)
    {
        // Receivers are tried in GetComponents order with the GameObject last. Only the first that
        // EngineLoop.Method finds with the right parameter count (0 without an argument, 1 with
        // one) is called.
        List<object> receivers = new List<object>(target.GetComponents<Component>()) { target };
        foreach (object receiver in receivers)
        {
            MethodInfo method = EngineLoop.Method(receiver, methodName, argument == null ? 0 : 1);
            if (method != null)
            {
                try
                {
                    // The argument is converted to the single parameter's type with invariant
                    // culture, e.g. "2" to an int for StartGame. A failure prints the inner
                    // exception's message when reflection wrapped it, and still returns true, so
                    // no "has no method" line follows.
                    method.Invoke(receiver, argument == null ? null
                        : new[] { Convert.ChangeType(argument, method.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) });
                }
                catch (Exception error)
                {
                    Console.WriteLine((error.InnerException ?? error).Message);
                }
                return true;
            }
        }
        return false;
    }

    static float Number(string text)
    {
        // Invariant culture makes "0.5" parse the same under every locale.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Prints the live Texts whose contents changed since the last call.
    /// </summary>
    static void PrintChanges()
    {
        foreach (GameObject shown in EngineLoop.Live())
        {
            Text text = shown.GetComponent<Text>();
            if (text != null && (!seen.TryGetValue(text, out string before) || before != text.text))
            {
                seen[text] = text.text;
                Console.WriteLine(shown.name + ": " + text.text);
            }
        }
    }

    /// <summary>
    /// Prints the full state without reading or updating seen, so the next PrintChanges still
    /// reports only real changes.
    /// </summary>
    static void Show()
    {
        List<GameObject> live = EngineLoop.Live();
        foreach (GameObject shown in live)
        {
            if (shown.GetComponent<Text>() != null)
            {
                Console.WriteLine(shown.name + ": " + shown.GetComponent<Text>().text);
            }
        }
        // Live panels are listed in GameScene.Panels order.
        Console.WriteLine("panels: " + string.Join(" ", Array.FindAll(GameScene.Panels, p => live.Exists(o => o.name == p))));
        Console.WriteLine("hearts: " + string.Join(" ", live.FindAll(o => o.name.StartsWith("heart") && o.GetComponent<SpriteRenderer>().enabled).ConvertAll(o => o.name)));
        foreach (GameObject shown in live.FindAll(o => o.GetComponent<Camera>() != null))
        {
            Camera camera = shown.GetComponent<Camera>();
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0}: rect ({1:F3}, {2:F3}, {3:F3}, {4:F3}) size {5:F2}", shown.name,
                camera.rect.x, camera.rect.y, camera.rect.width, camera.rect.height, camera.orthographicSize));
        }
        Console.WriteLine("sound: pause " + AudioListener.pause + ", volume " + AudioListener.volume.ToString(CultureInfo.InvariantCulture));
        Console.WriteLine("timeScale: " + Time.timeScale.ToString(CultureInfo.InvariantCulture));
        Console.Write("prefs:");
        foreach (string key in new[] { "spareparts", "currentship", "ship2", "ship3", "HighScore_1", "HighScore_2", "HighScore_3", "sounds" })
        {
            // Unset keys print the defaults given here: 1 for currentship and sounds, 0 for the
            // rest.
            Console.Write(" " + key + "=" + PlayerPrefs.GetInt(key, key == "currentship" || key == "sounds" ? 1 : 0));
        }
        Console.WriteLine();
        // Labels appear as drawn, text fields in square brackets and buttons in angle brackets, as
        // GUILayout records them.
        Console.WriteLine("facebook: " + string.Join(" ", GUILayout.drawn));
        // Root objects only, each with its world position.
        foreach (GameObject shown in live.FindAll(o => o.transform.parent == null))
        {
            Console.WriteLine("  " + shown.name + " " + shown.transform.position);
        }
    }
}
