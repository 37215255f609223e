/*
 * Reads text commands and carries them out against the scene: tap a button, hold and drop a touch
 * on an object, wait some seconds, or print part of the object tree. Time moves only through
 * Frames, which calls every active behaviour's Update once per 0.05-second frame; hold, drop and
 * wait all move it. Objects are named by path: a name anywhere in the tree, optionally followed by
 * a slash path below it. Bad input prints a message instead of ending the input loop.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Plays the part of Unity's player loop and of the player's fingers: runs frames and carries out typed commands.
public static class Commands
{
    public const float frameTime = 0.05f;
    /// <summary>
    /// Object the current hold started on; Drop sends it the pointer-up and then clears it.
    /// </summary>
    static GameObject held;

    public static void Run(string line)
    {
        var args = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Blank lines are skipped without being echoed.
        if (args.Length == 0)
        {
            return;
        }
        Console.WriteLine("> " + line);
        try
        {
            switch (args[0])
            {
                case "tap":
                    Tap(Target(args).GetComponent<Button>());
                    break;
                case "hold":
                    Hold(Target(args), Seconds(args[2]));
                    break;
                case "drop":
                    Drop(Target(args));
                    break;
                case "wait":
                    Frames(Seconds(args[1]));
                    break;
                case "show":
                    // Without a path, every active root is listed in turn.
                    foreach (var root in args.Length > 1 ? new[] { Target(args) } : GameObject.roots.Where(r => r.activeSelf).ToArray())
                    {
                        Show(root, "");
                    }
                    break;
                default:
                    // Caught below, like other bad input.
                    throw new ArgumentException("unknown command");
            }
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
        {
            // Only argument, format and index errors are reported here; for example, "hold" with
            // no seconds ends up as an index error. Other exceptions leave Run.
            Console.WriteLine($"Cannot run {line}: {e.Message}");
        }
    }

    static GameObject Target(string[] args) => Find(args[1]) ?? throw new ArgumentException($"no active object named {args[1]}");

    public static GameObject Find(string path)
    {
        // "Shop/HardTab/gems1" splits into "Shop" and "HardTab/gems1"; a path with no slash is a
        // bare name.
        var parts = path.Split('/', 2);
        foreach (var t in GameObject.roots.ToList().SelectMany(r => r.GetComponentsInChildren<Transform>()))
        {
            // The first part must equal the object's name; the rest is resolved below that object
            // with Transform.Find.
            var found = t.gameObject.name != parts[0] ? null : parts.Length == 1 ? t : t.Find(parts[1]);
            // Matches that are not active in the hierarchy are skipped and the search goes on, so
            // the first active match in tree order wins.
            if (found != null && found.gameObject.activeInHierarchy)
            {
                return found.gameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// Uses the invariant culture, so "0.5" parses the same way on every locale.
    /// </summary>
    static float Seconds(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    static void Tap(Button button)
    {
        // For a button that is not interactable, or an object without a button, only a note is
        // printed.
        if (button != null && button.interactable)
        {
            button.onClick.Invoke();
        }
        else
        {
            Console.WriteLine("Not an interactable button");
        }
    }

    static void Hold(GameObject target, float seconds)
    {
        held = target;
        // One touch for finger 0 at the target's position; no phase is set here, and Drop is what
        // sets Ended.
        Input.touches = new[] { new Touch { fingerId = 0, position = target.transform.position } };
        var data = new PointerEventData { pointerId = 0, position = target.transform.position };
        // Pointer-down goes to every handler on the target, such as SimpleRepeatArea, before any
        // frame runs.
        target.components.OfType<IPointerDownHandler>().ToList().ForEach(h => h.OnPointerDown(data));
        Frames(seconds);
    }

    static void Drop(GameObject target)
    {
        // The touch ends at the drop target's position, so a dragged block's raycast lands there.
        Input.touches = new[] { new Touch { fingerId = 0, position = target.transform.position, phase = TouchPhase.Ended } };
        var data = new PointerEventData { pointerId = 0, position = target.transform.position };
        // Pointer-up goes to the held object, not to the drop target.
        held?.components.OfType<IPointerUpHandler>().ToList().ForEach(h => h.OnPointerUp(data));
        held = null;
        // One frame lets Update see the release before the touch list is emptied.
        Frames(frameTime);
        Input.touches = new Touch[0];
    }

    public static void Frames(float seconds)
    {
        Time.unscaledDeltaTime = frameTime;
        // The frame count is seconds / 0.05, rounded: "wait 1" runs 20 frames, and "wait 0.01"
        // runs none.
        for (var i = 0; i < Math.Round(seconds / frameTime); i++)
        {
            // Behaviours are collected before any Update runs, so objects added during a frame
            // start updating on the next frame.
            foreach (var b in GameObject.roots.ToList().SelectMany(r => r.GetComponentsInChildren<MonoBehaviour>()).ToList())
            {
                if (b.enabled && b.gameObject.activeInHierarchy)
                {
                    // Update is found by reflection, public or not; a type without one is skipped.
                    b.GetType().GetMethod("Update", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, null);
                }
            }
        }
    }

    static void Show(GameObject g, string indent)
    {
        // After the name, it prints only what differs from plain: text in quotes, sprite name, a
        // color other than white, not interactable, disabled components, and a scale other than
        // one.
        var line = indent + g.name;
        foreach (var c in g.components)
        {
            if (c is Text text) line += $" \"{text.text}\"";
            if (c is Image image && image.sprite != null) line += $" sprite={image.sprite.name}";
            if (c is Graphic graphic && !graphic.color.Equals(Color.white)) line += $" color={graphic.color}";
            if (c is Selectable selectable && !selectable.interactable) line += " not-interactable";
            if (c is Behaviour behaviour && !behaviour.enabled) line += $" {c.GetType().Name}-disabled";
        }
        if (!g.transform.localScale.Equals(new Vector3(1, 1, 1))) line += $" scale={g.transform.localScale}";
        Console.WriteLine(line);
        // Recurses only into children that are active themselves, indenting two more spaces per
        // level.
        foreach (var child in g.transform.children.Where(t => t.gameObject.activeSelf))
        {
            Show(child.gameObject, indent + "  ");
        }
    }
}
