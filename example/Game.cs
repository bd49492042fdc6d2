/*
 * Runs a game scene without a window. Start gives Engine the build list and Scenes.Build, which
 * Engine.Load calls to create the scene. Main then reads standard input line by line and passes
 * each line to Command. Command turns a line into frames, a move, a key press, a message or a
 * printout. A line that throws prints its message and the loop goes on. The inner exception's
 * message comes first, because behaviours receive messages by reflection, which wraps their
 * exceptions.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The start: the engine's part for the game (build list, scenes, frame loop) and a player's input
/// as typed lines. The argument names the scene to load.
/// </summary>
public static class Game
{
    public const float FrameTime = 1 / 32f;
    public static readonly string[] BuildList = { "Splash", "MainMenu", "01", "02", "03", "04", "05", "06", "07", "08", "09" };

    public static void Main(string[] args)
    {
        // With no argument the first level, 01, is loaded.
        Start(args.Length > 0 ? args[0] : "01");
        for (string line; (line = Console.ReadLine()) != null;)
        {
            try
            {
                Command(line);
            }
            catch (Exception e)
            {
                Console.WriteLine((e.InnerException ?? e).Message);
            }
        }
    }

    public static void Start(string scene)
    {
        Engine.Scenes = BuildList;
        Engine.Build = Scenes.Build;
        Engine.Load(scene);
    }

    public static GameObject Find(string name) =>
        Engine.Objects.FirstOrDefault(o => o.name == name) ?? throw new ArgumentException("no object " + name);

    /// <summary>
    /// wait SECONDS, move NAME X Y Z, key O|P, click NAME METHOD, hit NAME SPEED, show NAME.
    /// </summary>
    public static void Command(string line)
    {
        var word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (word.FirstOrDefault())
        {
            case "wait":
                // Seconds become whole 1/32 s frames by rounding, so wait 0.2 gives round(6.4) = 6
                // frames, or 0.1875 s before time scaling.
                for (int i = 0; i < Math.Round(Number(word[1]) / FrameTime); i++)
                {
                    Engine.Frame(FrameTime);
                }
                // After the frames, the timer text of the first GameplayManager on an active
                // object is printed; a scene without one, such as MainMenu, prints nothing.
                var manager = UnityEngine.Object.FindObjectOfType<GameplayManager>();
                if (manager != null)
                {
                    Console.WriteLine("Timer " + manager.levelTimerText.text);
                }
                break;
            case "move":
                Find(word[1]).transform.position = new Vector3(Number(word[2]), Number(word[3]), Number(word[4]));
                break;
            case "key":
                // A name that is not a KeyCode throws, and Main prints it.
                Engine.Press(Enum.Parse<KeyCode>(word[1]));
                break;
            case "click":
                Find(word[1]).SendMessage(word[2]);
                break;
            case "hit":
                var hit = Find(word[1]);
                // An object without a Rigidbody throws here. The velocity is set before the
                // message so that a handler can read the hit's speed, since the Collision it gets
                // is empty.
                hit.GetComponent<Rigidbody>().velocity = Vector3.forward * Number(word[2]);
                hit.SendMessage("OnCollisionEnter", new Collision());
                break;
            case "show":
                var shown = Find(word[1]);
                Console.WriteLine($"{shown.name}: active {shown.activeSelf}, position {shown.transform.position}, rotation {shown.transform.rotation}");
                // Transform is skipped because its position and rotation are already on the line
                // above.
                foreach (var component in shown.GetComponents<Component>().Where(c => !(c is Transform)))
                {
                    var fields = component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance);
                    Console.WriteLine($"  {component.GetType().Name} " + string.Join(", ", fields.Select(f => f.Name + " " + Text(f.GetValue(component)))));
                }
                break;
            // A blank line has no words, so FirstOrDefault gives null and nothing happens; a known
            // command with too few words throws an index error instead.
            case null:
                break;
            default:
                Console.WriteLine("unknown input: " + line);
                break;
        }
    }

    /// <summary>
    /// Invariant culture keeps the dot as the decimal separator on any locale.
    /// </summary>
    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    /// <summary>
    /// Objects and components print as their object's name, and arrays recurse through Text.
    /// Dictionary entries use their own ToString.
    /// </summary>
    static string Text(object value) => value switch
    {
        null => "none",
        GameObject o => o.name,
        Component c => c.gameObject.name,
        IDictionary d => "{" + string.Join(", ", d.Keys.Cast<object>().Select(k => $"{k} {d[k]}")) + "}",
        Array a => "[" + string.Join(", ", a.Cast<object>().Select(Text)) + "]",
        _ => Convert.ToString(value, CultureInfo.InvariantCulture),
    };
}
