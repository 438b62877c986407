/*
 * The console host: it plays the Unity player's part for the game's scripts. It registers the
 * scene builders, runs the commands a player's actions come as, and prints what the screen shows.
 * Settings come from the environment (see README): the leaderboard's address and codes, the
 * PlayerPrefs file and the random seed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// The three settings are read once, when Host's static fields are first initialized; changing
    /// the environment later does not affect them.
    /// </summary>
    public static string LeaderboardUrl = Setting("LEADERBOARD_URL", "http://localhost:5180/");
    public static string PrivateCode = Setting("LEADERBOARD_PRIVATE_CODE", "private-code");
    public static string PublicCode = Setting("LEADERBOARD_PUBLIC_CODE", "public-code");

    /// <summary>
    /// An empty variable is treated like an unset one, so both yield the fallback.
    /// </summary>
    public static string Setting(string name, string fallback)
    {
        string value = Environment.GetEnvironmentVariable(name);
        return string.IsNullOrEmpty(value) ? fallback : value;
    }

    /// <summary>The build's scenes: 0 the menu, 1-4 the levels, 5-8 the mini-games, 9 the SecurePlayerPrefs demo.</summary>
    public static void Setup()
    {
        Engine.RegisterScene(0, "0", MainMenuScene.Build);
        for (int i = 1; i <= 4; i++)
        {
            // A for-loop variable is shared by all iterations, so capturing i would make every
            // lambda see 5 after the loop. The copy gives each of scenes 1 to 4 its own level
            // number.
            int level = i;
            Engine.RegisterScene(i, i.ToString(), () => LevelScene.Build(level));
        }
        Engine.RegisterScene(5, "1_MiniGame", BricksScene.Build);
        Engine.RegisterScene(6, "2_MiniGame", SocketsScene.Build);
        Engine.RegisterScene(7, "3_MiniGame", BreadScene.Build);
        Engine.RegisterScene(8, "4_MiniGame", FurnitureScene.Build);
        Engine.RegisterScene(9, "SecurePlayerPrefsDemo", DemoScene.Build);
    }

    /// <summary>Runs one command; false once the game has quit.</summary>
    public static bool Execute(string line)
    {
        // With a count of 3 the third word keeps the rest of the line, spaces included. For
        // example, "press Foo.Bar two words" gives "press", "Foo.Bar" and "two words".
        string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with # do nothing and keep the host running.
        if (words.Length == 0 || words[0].StartsWith("#")) return true;
        string arg = words.Length > 1 ? words[1] : null, rest = words.Length > 2 ? words[2] : null;
        switch (words[0])
        {
            case "load": Engine.Load(arg); break;
            case "run": Engine.Run(Number(arg)); break;
            case "press": Press(arg, rest); break;
            case "click": Click(arg, rest); break;
            case "key":
                // The key name is matched case-insensitively. An unknown name makes Enum.Parse
                // throw, which is not caught here. One engine step follows the key press.
                Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
                Engine.Step();
                break;
            case "mouse":
                // The format is "mouse x y [down]". A third word sets the button down only if it
                // is "down"; without one, the button keeps its current state. For example, "mouse
                // 1.5 2 down" presses at (1.5, 2). A missing y reaches Number with an empty string
                // and throws.
                string[] xy = (rest ?? "").Split(' ');
                Engine.SetMouse(Number(arg), Number(xy[0]), xy.Length > 1 ? xy[1] == "down" : Input.GetMouseButton(0));
                break;
            case "tilt": Engine.Tilt(Number(arg)); break;
            case "show": Console.Write(Show()); break;
            case "quit": return false;
            default: Console.WriteLine("Unknown command: " + words[0]); break;
        }
        // Every command but quit reports whether the engine has been asked to quit, so a button
        // that quits also ends the loop.
        return !Engine.QuitRequested;
    }

    /// <summary>
    /// The invariant culture makes "1.5" parse the same on any system locale.
    /// </summary>
    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static IEnumerable<GameObject> Live { get { return Engine.Objects.Where(o => o.activeInHierarchy); } }

    /// <summary>A UI button's click: the public method of the scene's component, with the button's argument.
    /// Without one, a method that takes one string gets an empty text, as from an emptied input field.</summary>
    static void Press(string target, string argument)
    {
        string[] parts = target.Split('.');
        // Live objects come first, so an active component of the named type wins. Inactive objects
        // are still searched after them, and the first match by simple type name is used.
        Component component = Live.Concat(Engine.Objects).SelectMany(o => o.components).FirstOrDefault(c => c.GetType().Name == parts[0]);
        // Overloads are tried from fewest parameters. With an argument a one-parameter method is
        // taken; without one, a parameterless method or one taking a single string. A target
        // without a dot throws here once a component matches.
        MethodInfo method = component == null ? null : component.GetType().GetMethods().Where(m => m.Name == parts[1]).OrderBy(m => m.GetParameters().Length).FirstOrDefault(m =>
            m.GetParameters().Length == (argument == null ? 0 : 1) || argument == null && m.GetParameters().Select(p => p.ParameterType).SequenceEqual(new[] { typeof(string) }));
        if (method == null)
        {
            Console.WriteLine("No button for " + target);
            return;
        }
        Engine.StartPending();
        object[] args = new object[0];
        if (method.GetParameters().Length == 1)
        {
            argument = argument ?? "";
            Type type = method.GetParameters()[0].ParameterType;
            // A GameObject parameter is looked up by name among all objects, and null is passed if
            // none matches. A string is passed as is. Any other type goes through
            // Convert.ChangeType, so "3" for an int parameter becomes 3, and text that does not
            // convert throws before the call.
            args = new[] { type == typeof(GameObject) ? Engine.Objects.FirstOrDefault(o => o.name == argument) : type == typeof(string) ? argument : Convert.ChangeType(argument, type, CultureInfo.InvariantCulture) };
        }
        // Exceptions thrown inside the handler arrive wrapped by reflection. They are unwrapped
        // and logged, so a failing button does not end the command loop.
        try { method.Invoke(component, args); }
        catch (TargetInvocationException e) { Engine.LogException(e.InnerException); }
    }

    /// <summary>A tap on an object's collider: the N-th live object of that name (the first by default),
    /// counted in the order show lists them.</summary>
    static void Click(string name, string n)
    {
        // Roots are taken in Engine.Objects order and walked depth-first, the same order Show
        // prints. N counts from 1, so "click Bread 2" skips one match. Skip with 0 or less skips
        // nothing, so "0" also picks the first. A non-number N throws.
        GameObject go = Engine.Objects.Where(o => o.transform.parent == null).SelectMany(Shown).Where(o => o.name == name).Skip(n == null ? 0 : int.Parse(n) - 1).FirstOrDefault();
        if (go == null) Console.WriteLine("Nothing to click called " + name);
        else Engine.Click(go);
    }

    static IEnumerable<GameObject> Shown(GameObject go)
    {
        // An inactive object hides its whole subtree, matching Describe.
        if (!go.activeInHierarchy) yield break;
        yield return go;
        // The walk runs over a copy of the children, so a change to the child list while the
        // caller consumes the sequence does not disturb the enumeration.
        foreach (Transform child in go.transform.children.ToArray())
            foreach (GameObject o in Shown(child.gameObject)) yield return o;
    }

    /// <summary>What the screen shows: the live objects with their texts, values and animator
    /// parameters, and the GUI labels.</summary>
    public static string Show()
    {
        StringBuilder sb = new StringBuilder();
        // The header shows the scene index and the seconds since it loaded, for example "-- scene
        // 7, 1.25 s --".
        sb.AppendFormat(CultureInfo.InvariantCulture, "-- scene {0}, {1:0.00} s --\n", Application.loadedLevel, Time.timeSinceLevelLoad);
        foreach (GameObject go in Engine.Objects)
            if (go.transform.parent == null) Describe(go, 0, sb);
        foreach (string label in Engine.guiLabels) sb.Append("GUI: ").Append(label).Append('\n');
        return sb.ToString();
    }

    static void Describe(GameObject go, int depth, StringBuilder sb)
    {
        if (!go.activeInHierarchy) return;
        // Each level of depth indents two spaces.
        sb.Append(' ', depth * 2).Append(go.name);
        foreach (Component c in go.components)
        {
            string state = State(c);
            if (state != null) sb.Append("  ").Append(state);
        }
        // A position is printed only for objects with a 2D body, a collider or a sprite, so pure
        // UI and container objects stay short.
        if (go.GetComponent<Rigidbody2D>() != null || go.GetComponent<Collider2D>() != null || go.GetComponent<Collider>() != null || go.GetComponent<SpriteRenderer>() != null) sb.Append("  @").Append(((Vector2)go.transform.position).ToString());
        float angle = go.transform.rotation.zAngle;
        // Angles within 0.01 of 0 or of 360 count as no rotation. 359.995 prints nothing, while 90
        // prints "rot=90".
        if (Math.Abs(angle) > 0.01f && Math.Abs(angle - 360) > 0.01f) sb.AppendFormat(CultureInfo.InvariantCulture, "  rot={0:0.#}", angle);
        sb.Append('\n');
        foreach (Transform child in go.transform.children) Describe(child.gameObject, depth + 1, sb);
    }

    /// <summary>
    /// State returns null for components with nothing to show, and Describe then prints nothing for
    /// them. A disabled Text is hidden, but a TextMesh is always shown.
    /// </summary>
    static string State(Component c)
    {
        switch (c)
        {
            case Text t: return t.enabled ? "\"" + t.text + "\"" : null;
            case TextMesh m: return "\"" + m.text + "\"";
            case Slider s: return string.Format(CultureInfo.InvariantCulture, "slider={0:0.#}", s.value);
            case Image i:
                // A sprite name and a fill below 1 are joined. A half-filled heart gives
                // "image=Heart1 fill=0.50", and a full image without a sprite gives an empty
                // string and so null.
                string image = ((i.sprite != null ? "image=" + i.sprite.name + " " : "") + (i.fillAmount < 1 ? string.Format(CultureInfo.InvariantCulture, "fill={0:0.00}", i.fillAmount) : "")).Trim();
                return image.Length > 0 ? image : null;
            case SpriteRenderer r: return r.sprite != null ? "sprite=" + r.sprite.name : null;
            case MeshRenderer r: return r.sharedMaterial != null && r.sharedMaterial.mainTexture != null ? "texture=" + r.sharedMaterial.mainTexture.name : null;
            case Animation a: return a.clip != null ? "plays " + a.clip : null;
            // Animator parameters print as {name=value, ...} in invariant culture, and an animator
            // with none prints nothing.
            case Animator a: return a.parameters.Count == 0 ? null : "{" + string.Join(", ", a.parameters.Select(p => p.Key + "=" + Convert.ToString(p.Value, CultureInfo.InvariantCulture))) + "}";
            case AudioSource s: return s.isPlaying ? "(sound)" : null;
            default: return null;
        }
    }
}
