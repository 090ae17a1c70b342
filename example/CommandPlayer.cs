// The Unity player's input and screen: reads the player's taps and drags as typed commands and prints
// the screen. One command a line; each is echoed.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Each Execute call handles one input line. It echoes the line, runs the matching action against
/// the live scene, then ends the frame through EngineHost. Most actions write any problem to the
/// console and return rather than throwing.
/// </summary>
public class CommandPlayer
{
    /// <summary>Carries out one command; false once the game has ended.</summary>
    public bool Execute(string line)
    {
        // At most four parts are kept, so the fourth holds the rest of the line, spaces included.
        // For example, "click Panel Rename two words" gives parts[3] = "two words".
        var parts = line.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
        // A blank line is not echoed and does not end a frame. It only reports whether a quit is
        // pending.
        if (parts.Length == 0) return !EngineHost.QuitRequested;
        Console.WriteLine("> " + line.Trim());
        switch (parts[0])
        {
            case "click": Click(parts); break;
            case "drag": Drag(parts); break;
            // The trimmed line is split again, with a count of three and without dropping empty
            // entries, so the typed text keeps its own spacing. For example, "type Name  a  b"
            // gives parts[2] = " a  b".
            case "type": Type(line.Trim().Split(' ', 3)); break;
            case "key": Key(parts); break;
            // Parsing uses the invariant culture, so "0.5" reads the same in every locale.
            case "wait": Wait(float.Parse(parts[1], CultureInfo.InvariantCulture)); break;
            case "show": Show(parts); break;
            default: Console.WriteLine("unknown command: " + parts[0]); break;
        }
        // The frame ends after every non-empty command, unknown ones included.
        EngineHost.EndOfFrame();
        return !EngineHost.QuitRequested;
    }

    /// <summary>
    /// GameObject.Find sees only active objects, hence the message. Callers stop quietly when this
    /// returns null.
    /// </summary>
    static GameObject Find(string name)
    {
        var go = GameObject.Find(name);
        if (go == null) Console.WriteLine("no active object: " + name);
        return go;
    }

    /// <summary>A tap: the object's Button, or the named handler on the object or its nearest ancestor that has it.</summary>
    static void Click(string[] parts)
    {
        if (parts.Length < 2) return;
        var go = Find(parts[1]);
        if (go == null) return;
        var button = go.GetComponent<Button>();
        // A disabled Button blocks both forms of click, including the handler form.
        if (button != null && !button.interactable)
        {
            Console.WriteLine(parts[1] + " is not interactable");
            return;
        }
        if (parts.Length == 2)
        {
            if (button == null) Console.WriteLine(parts[1] + " has no button");
            else button.onClick.Invoke();
            return;
        }
        // A fourth part means the handler must take exactly one parameter. Otherwise it must take
        // none.
        int argCount = parts.Length > 3 ? 1 : 0;
        // The search climbs from the object to the root. The first public instance method whose
        // name and parameter count match wins, and the return that follows ends the search even if
        // the call threw.
        for (var t = go.transform; t != null; t = t.parent)
        {
            foreach (var component in t.gameObject.GetComponents<MonoBehaviour>())
            {
                var method = component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                    .FirstOrDefault(m => m.Name == parts[2] && m.GetParameters().Length == argCount);
                if (method == null) continue;
                var args = argCount == 0 ? null : new[] { Argument(parts[3], method.GetParameters()[0].ParameterType) };
                try
                {
                    method.Invoke(component, args);
                }
                catch (TargetInvocationException e)
                {
                    // An exception from inside the handler is logged, and the command still
                    // finishes normally.
                    Debug.LogException(e.InnerException);
                }
                return;
            }
        }
        Console.WriteLine("no handler " + parts[2] + " on " + parts[1] + " or above it");
    }

    static object Argument(string text, System.Type type)
    {
        // The parameter's type decides the parsing. Any type other than int, float, bool or string
        // treats the text as an object name, giving the GameObject itself or its component of that
        // type, or null if the object is not active.
        if (type == typeof(int)) return int.Parse(text, CultureInfo.InvariantCulture);
        if (type == typeof(float)) return float.Parse(text, CultureInfo.InvariantCulture);
        if (type == typeof(bool)) return bool.Parse(text);
        if (type == typeof(string)) return text;
        var go = Find(text);
        if (go == null || type == typeof(GameObject)) return go;
        return go.GetComponent(type);
    }

    /// <summary>Presses a bar item, drags it onto an object (or "-": empty space) and lets go.</summary>
    static void Drag(string[] parts)
    {
        if (parts.Length < 3) return;
        var root = DragItemRoot.ins.root;
        // Children of the bar are matched by name prefix, and the first match wins.
        var item = Enumerable.Range(0, root.childCount).Select(i => root.GetChild(i))
            .FirstOrDefault(c => c.name.StartsWith(parts[1]))?.GetComponent<DragItem>();
        if (item == null)
        {
            Console.WriteLine("no item " + parts[1] + " in the bar");
            return;
        }
        // "-" drops far from anything the scene places, so the item lands on no target.
        Vector2 to = new Vector2(10000, 10000);
        if (parts[2] != "-")
        {
            var target = Find(parts[2]);
            if (target == null) return;
            to = target.transform.position;
        }
        // One PointerEventData carries the whole gesture. It starts at the item's image, and its
        // position is moved to the target before OnDrag, so the up and end-drag calls see the drop
        // point.
        var data = new PointerEventData { position = item._image.transform.position };
        item.OnPointerDown(data);
        data.position = to;
        item.OnDrag(data);
        item.OnPointerUp(data);
        item.OnEndDrag(data);
    }

    static void Type(string[] parts)
    {
        var go = parts.Length > 1 ? Find(parts[1]) : null;
        // The text is set directly. With no text given, the field is cleared.
        if (go != null) go.GetComponent<InputField>().text = parts.Length > 2 ? parts[2] : string.Empty;
    }

    static void Key(string[] parts)
    {
        // Enum.Parse matches KeyCode names case-sensitively. The Step that follows lets one frame
        // see the press.
        EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), parts[1]));
        EngineHost.Step();
    }

    static void Wait(float seconds)
    {
        // The time is rounded to whole frames. For example, 0.5 s at 0.02 s per frame gives 25
        // steps, and a pending quit cuts the loop short.
        int frames = (int)Math.Round(seconds / EngineHost.FrameTime);
        for (int i = 0; i < frames && !EngineHost.QuitRequested; i++) EngineHost.Step();
    }

    /// <summary>Prints the active objects, indented, with each Text's text.</summary>
    static void Show(string[] parts)
    {
        if (parts.Length > 1)
        {
            var go = Find(parts[1]);
            if (go != null) Print(go.transform, 0);
            return;
        }
        // Roots are copied before iterating. Only roots that are themselves active are printed.
        foreach (var root in EngineHost.Roots.ToArray())
            if (root.activeSelf) Print(root.transform, 0);
    }

    static void Print(Transform t, int depth)
    {
        var text = t.GetComponent<Text>();
        // Each level indents by two spaces. Children whose own active flag is off are skipped
        // along with their whole subtree.
        Console.WriteLine(new string(' ', depth * 2) + t.name + (text != null ? ": " + text.text : ""));
        for (int i = 0; i < t.childCount; i++)
            if (t.GetChild(i).gameObject.activeSelf) Print(t.GetChild(i), depth + 1);
    }
}
