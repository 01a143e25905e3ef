// The host's input and output: taps, stick drags, swipes, keys and waits typed as commands, and what
// the screen shows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Object = UnityEngine.Object;

public static class Commands
{
    /// <summary>
    /// Splits on spaces and drops empty entries, so runs of spaces read as one and the first word
    /// picks the command. A missing word throws IndexOutOfRangeException, a bad number
    /// FormatException, and an unknown key name ArgumentException. All three are reported with the
    /// whole line, so the input loop goes on to the next command. An empty line also lands in that
    /// handler through w[0].
    /// </summary>
    public static void Run(string line)
    {
        string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (w[0])
            {
                // Words from the fourth on are joined back with single spaces into one argument.
                // For example, "click Shop Buy red hat" passes "red hat". With only three words
                // the argument is null and a method without parameters is looked for.
                case "click": Click(w[1], w[2], w.Length > 3 ? string.Join(" ", w, 3, w.Length - 3) : null); break;
                case "drag": Drag(Number(w[1]), Number(w[2])); break;
                // Release sends a zero offset, so the event position is StickRest itself.
                case "release": Drag(0, 0, true); break;
                case "look": Look(Number(w[1]), Number(w[2])); break;
                case "key":
                    // Enum.Parse ignores case here, so "key space" and "key Space" give the same
                    // KeyCode.
                    Input.keysDown.Add((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
                    Host.Frame();
                    break;
                case "wait": Host.Wait(Number(w[1])); break;
                case "screen": Print(Find("Canvas").transform, 0); break;
                case "show": Show(w[1], w[2]); break;
                default: Console.WriteLine("unknown command: " + w[0] + " (click, drag, release, look, key, wait, screen, show)"); break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
        {
            Console.WriteLine("cannot read '" + line + "': " + e.Message);
        }
    }

    /// <summary>
    /// Invariant culture makes "0.5" read the same on any machine, while "0,5" throws
    /// FormatException and is reported by Run.
    /// </summary>
    static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

    /// <summary>The first object of that name in the scene, active or not, else an active clone made in play.</summary>
    public static GameObject Find(string name)
    {
        // The tree under Scene.Root is searched first, inactive objects included. The
        // FindObjectsOfType loop only fills in when that search found nothing, and its condition
        // keeps the first match even though the loop runs to the end.
        GameObject found = Find(Scene.Root.transform, name);
        foreach (Transform t in Object.FindObjectsOfType(typeof(Transform)))
            if (found == null && t.name == name) found = t.gameObject;
        return found;
    }

    /// <summary>
    /// Depth-first preorder: the object itself, then each child's whole subtree in child order. An
    /// earlier sibling's deep descendant therefore wins over a later sibling.
    /// </summary>
    static GameObject Find(Transform t, string name)
    {
        if (t.name == name) return t.gameObject;
        for (int i = 0; i < t.childCount; i++)
        {
            GameObject found = Find(t.GetChild(i), name);
            if (found != null) return found;
        }
        return null;
    }

    /// <summary>
    /// Appends the components of t and then of every descendant in preorder, whether active or not.
    /// </summary>
    static void All(Transform t, List<Component> list)
    {
        list.AddRange(t.gameObject.GetComponents<Component>());
        for (int i = 0; i < t.childCount; i++) All(t.GetChild(i), list);
    }

    /// <summary>
    /// A tap on a button: METHOD is looked up on the object, then on its parents, then on the rest of
    /// the scene, as a button's OnClick may target another object; then one frame runs.
    /// </summary>
    static void Click(string name, string method, string arg)
    {
        GameObject go = Find(name);
        if (go == null || !go.activeInHierarchy)
        {
            Console.WriteLine(name + " is not on screen");
            return;
        }
        int number;
        // An argument that parses as an int is passed boxed as an int, anything else as a string.
        // So "click Shop Buy 3" can only match a parameter that accepts an int.
        object[] args = arg == null ? new object[0] : new object[] { int.TryParse(arg, out number) ? (object)number : arg };
        var candidates = new List<Component>();
        // The object's own components come first, then its parents' components, then the whole
        // scene. Components near the button therefore win, and the duplicates that All adds later
        // are harmless because the first match returns.
        for (Transform t = go.transform; t != null; t = t.parent) candidates.AddRange(t.gameObject.GetComponents<Component>());
        All(Scene.Root.transform, candidates);
        foreach (Component c in candidates)
            foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
            {
                ParameterInfo[] p = m.GetParameters();
                // Matches on name and argument count. With one argument, the parameter type must
                // accept the boxed value: an int argument fits an int or object parameter but not
                // a float. The first match in GetMethods order is the one invoked.
                if (m.Name != method || p.Length != args.Length || (p.Length == 1 && !p[0].ParameterType.IsInstanceOfType(args[0]))) continue;
                try
                {
                    m.Invoke(c, args);
                }
                catch (TargetInvocationException e)
                {
                    // An exception thrown inside the game's method is logged with its real cause,
                    // and the frame below still runs.
                    Debug.LogException(e.InnerException);
                }
                // Each successful click invokes exactly one method and advances exactly one frame.
                Host.Frame();
                return;
            }
        // No method was called and no frame passed.
        Console.WriteLine("no component has " + method + (arg == null ? "()" : "(" + arg + ")"));
    }

    /// <summary>Holds the stick pushed x, y pixels from its rest (a touch), or lets it go.</summary>
    static void Drag(float x, float y, bool release = false)
    {
        var stick = Object.FindObjectOfType(typeof(Joystick)) as Joystick;
        if (stick == null)
        {
            Console.WriteLine("the stick is not on screen");
            return;
        }
        // The touch count is set before the event, so code running in the next frame sees one
        // touch held, or none after a release.
        Input.touchCount = release ? 0 : 1;
        // Absolute position is the rest point plus the offset, so "drag 40 -20" gives (190, 130).
        // The stick's transform is placed at the same StickRest in Scene.BuildCanvas.
        var data = new PointerEventData { position = Scene.StickRest + new Vector2(x, y) };
        // The stick keeps its last drag across later commands and waits until a release arrives.
        if (release) stick.OnPointerUp(data); else stick.OnDrag(data);
        Host.Frame();
    }

    static void Look(float x, float y)
    {
        // The axes hold for just one frame and are then cleared, so "look 5 0" is a single turn,
        // not a continuous one.
        Input.axes["Mouse X"] = x;
        Input.axes["Mouse Y"] = y;
        Host.Frame();
        Input.axes.Clear();
    }

    /// <summary>Each active UI object in hierarchy order with its text, sprite and colour, or slider value.</summary>
    static void Print(Transform t, int depth)
    {
        // The recursion stops at any inactive object, so children of a hidden panel are never
        // printed.
        if (!t.gameObject.activeSelf) return;
        string line = new string(' ', depth * 2) + t.name;
        var text = t.GetComponent<Text>();
        var image = t.GetComponent<Image>();
        var slider = t.GetComponent<Slider>();
        if (text != null) line += " \"" + text.text + "\"";
        // The sprite name goes in brackets, empty when there is none. A colour is added only when
        // it is not exactly white, with trailing zeros trimmed, so half-transparent red prints
        // rgba(1, 0, 0, 0.5). " off" marks a disabled Image.
        if (image != null) line += " [" + (image.sprite == null ? "" : image.sprite.name) + (image.color.Equals(Color.white) ? "" : string.Format(CultureInfo.InvariantCulture, " rgba({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", image.color.r, image.color.g, image.color.b, image.color.a)) + (image.enabled ? "" : " off") + "]";
        if (slider != null) line += " = " + slider.value.ToString("0.0", CultureInfo.InvariantCulture);
        Console.WriteLine(line);
        // Two spaces of indent per level of depth.
        for (int i = 0; i < t.childCount; i++) Print(t.GetChild(i), depth + 1);
    }

    /// <summary>A field or property of the object or one of its components, by a dotted path (list items by index).</summary>
    static void Show(string name, string path)
    {
        GameObject go = Find(name);
        if (go == null)
        {
            Console.WriteLine("no object named " + name);
            return;
        }
        // The GameObject is tried first, then each component in order. The first target on which
        // the whole dotted path resolves is printed.
        var targets = new List<object> { go };
        targets.AddRange(go.GetComponents<Component>());
        foreach (object target in targets)
        {
            object value = target;
            foreach (string part in path.Split('.'))
            {
                value = Member(value, part);
                // Missing.Value separates "no such member" from a member holding null. A null in
                // the middle of a path ends as missing, because Member finds no type to search,
                // while a null at the end prints "null".
                if (value == Missing.Value) break;
            }
            if (value == Missing.Value) continue;
            Console.WriteLine(name + " " + path + " = " + Format(value));
            return;
        }
        Console.WriteLine("no member " + path + " on " + name);
    }

    static object Member(object target, string name)
    {
        int index;
        var list = target as IList;
        // A numeric part indexes a list, so "Weapons.2.Name" reads the third weapon. An index out
        // of range counts as missing, not as an error.
        if (list != null && int.TryParse(name, out index)) return index >= 0 && index < list.Count ? list[index] : Missing.Value;
        // Walks from the runtime type up through its base classes, with DeclaredOnly at each
        // level, so private members of base classes are found too. A field wins over a property of
        // the same name, and indexers are skipped.
        for (Type t = target == null ? null : target.GetType(); t != null; t = t.BaseType)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            FieldInfo f = t.GetField(name, flags);
            if (f != null) return f.GetValue(target);
            PropertyInfo p = t.GetProperty(name, flags);
            if (p != null && p.GetIndexParameters().Length == 0) return p.GetValue(target);
        }
        return Missing.Value;
    }

    static string Format(object value)
    {
        if (value == null) return "null";
        // Unity objects print by name, lists print recursively in brackets, and anything else
        // prints through invariant culture so numbers use a dot.
        if (value is Object) return ((Object)value).name;
        if (value is IList && !(value is string))
        {
            var items = new List<string>();
            foreach (object item in (IList)value) items.Add(Format(item));
            return "[" + string.Join(", ", items) + "]";
        }
        return Convert.ToString(value, CultureInfo.InvariantCulture);
    }
}
