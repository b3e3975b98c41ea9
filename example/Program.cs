// The start: builds the level for the mission on the command line, then plays it from commands read
// one a line from standard input (see README.md).
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Parses one command line into a command word, an object name and its arguments, then acts on the
/// level through the scene, reflection and the engine's frame loop.
/// </summary>
public static class Commands
{
    const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    /// <summary>
    /// Only key and wait advance time, key by one frame and wait by a whole number of frames; the
    /// other commands act at once, between frames.
    /// </summary>
    public static void Run(string line)
    {
        // Splits only at the first space, so the rest keeps its inner spaces; a blank line gives
        // an empty command and prints nothing.
        string[] words = line.Trim().Split(' ', 2);
        string rest = words.Length > 1 ? words[1] : "";
        try
        {
            if (words[0] == "key")
            {
                // Names come from the KeyCode enum, e.g. "key LeftShift".
                if (!Enum.TryParse(rest, out KeyCode key))
                {
                    Console.WriteLine("unknown key: " + rest);
                    return;
                }
                // Frame clears released at its end, so GetKeyUp sees the key during this one frame
                // only.
                Input.released.Add(key);
                Engine.Frame(1 / 60f);
            }
            else if (words[0] == "wait")
            {
                // Seconds become frames at 60 a second, rounded: "wait 0.5" runs 30 frames, "wait
                // 0.005" none.
                for (int frames = (int)Math.Round(float.Parse(rest, CultureInfo.InvariantCulture) * 60); frames > 0; frames--)
                {
                    Engine.Frame(1 / 60f);
                }
            }
            else if (new[] { "click", "send", "set", "play", "move", "show" }.Contains(words[0]))
            {
                // Object names hold spaces: the longest name that begins the rest of the line.
                GameObject target = Engine.scene.Where(go => rest == go.name || rest.StartsWith(go.name + " ")).OrderByDescending(go => go.name.Length).FirstOrDefault();
                // For "show LOCK PICK TIME" both LOCK PICK and LOCK PICK TIME match and the longer
                // wins; show and click take the name alone, so any word after it is reported as an
                // unknown object.
                if (target == null || (words[0] == "show" || words[0] == "click") && rest != target.name)
                {
                    Console.WriteLine("unknown object: " + rest);
                    return;
                }
                // The words after the name: "set TIMER mission1stTime 60" gives mission1stTime and
                // 60.
                string[] args = rest.Substring(target.name.Length).Split(' ', StringSplitOptions.RemoveEmptyEntries);
                Act(words[0], target, args);
            }
            else if (words[0] != "")
            {
                Console.WriteLine("unknown command: " + words[0]);
            }
        }
        catch (Exception e)
        {
            // A bad number, a missing component or too few arguments throws inside Act and is
            // reported here, and reading goes on with the next line.
            Console.WriteLine("cannot " + line + ": " + e.Message);
        }
    }

    static void Act(string command, GameObject target, string[] args)
    {
        switch (command)
        {
            // A click counts only if the button is interactable, its object is active in hierarchy
            // and each CanvasGroup on it or an ancestor is interactable; an object without a group
            // passes.
            case "click":
                Button button = target.GetComponent<Button>();
                bool interactable = button.interactable && target.activeInHierarchy;
                for (Transform t = target.transform; t != null; t = t.parent)
                {
                    interactable &= t.GetComponent<CanvasGroup>()?.interactable ?? true;
                }
                if (!interactable)
                {
                    Console.WriteLine(target.name + " is not interactable");
                    return;
                }
                button.onClick.Invoke();
                break;
            case "send":
                // Arguments go as strings and Call converts them to the parameter types; a method
                // whose parameter count differs, as when a text argument holds spaces, is skipped
                // without a message.
                target.SendMessage(args[0], args.Skip(1).ToArray<object>());
                break;
            case "set":
                // The first component declaring the field, public or not, takes it; the remaining
                // words are joined back, so a text value may hold spaces.
                Level.Set(target.components.First(c => c.GetType().GetField(args[0], Members) != null), args[0], string.Join(" ", args.Skip(1)));
                break;
            case "play":
                target.GetComponent<Animator>().Play(string.Join(" ", args));
                break;
            case "move":
                // Needs three numbers; fewer throw, and Run reports it.
                float[] xyz = args.Select(arg => float.Parse(arg, CultureInfo.InvariantCulture)).ToArray();
                target.transform.position = new Vector3(xyz[0], xyz[1], xyz[2]);
                break;
            case "show":
                Console.WriteLine(target.name + " active = " + target.activeInHierarchy);
                foreach (Component component in target.components)
                {
                    // Only members declared by Component subclasses: gameObject and transform,
                    // declared on Component itself, and name, from Object, are left out.
                    foreach (MemberInfo member in component.GetType().GetMembers(BindingFlags.Instance | BindingFlags.Public).Where(m => (m is FieldInfo || m is PropertyInfo) && m.DeclaringType.IsSubclassOf(typeof(Component))))
                    {
                        object value = member is FieldInfo field ? field.GetValue(component) : ((PropertyInfo)member).GetValue(component);
                        Console.WriteLine(component.GetType().Name + "." + member.Name + " = " + Format(value));
                    }
                }
                break;
        }
    }

    // Unity objects by name, lists item by item.
    static string Format(object value)
    {
        if (value is IEnumerable list && !(value is string))
        {
            return "[" + string.Join(", ", list.Cast<object>().Select(Format)) + "]";
        }
        return Convert.ToString(value, CultureInfo.InvariantCulture);
    }
}

static class Program
{
    /// <summary>
    /// The mission comes from the first argument, 0 if none; commands run until standard input
    /// ends.
    /// </summary>
    static void Main(string[] args)
    {
        Level.Build(args.Length > 0 ? int.Parse(args[0]) : 0);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Commands.Run(line);
        }
    }
}
