// The start of the game: plays Unity's part. It builds the scenes the game loads, runs the
// stand-in engine's frame loop and reads one command a line from standard input (see README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        // The first argument names the scene to start in, and IntroScene is used when there is
        // none; 0 is returned whenever Run returns, because command errors are written as output
        // lines rather than thrown.
        Run(args.Length > 0 ? args[0] : "IntroScene", Console.In, Console.Out);
        return 0;
    }

    public static void Run(string firstScene, TextReader input, TextWriter output)
    {
        // Debug logging goes to the same writer as command replies, so log lines and replies come
        // out in one stream in the order they happen.
        Debug.output = output;
        // Register fills PlayerLoop.sceneBuilders by scene name, and it runs before the first
        // LoadScene so that the start scene can be built.
        Scenes.Register();
        PlayerLoop.LoadScene(firstScene);
        string line;
        while ((line = input.ReadLine()) != null)
        {
            line = line.Trim();
            // The line is trimmed first, so an indented "# note" is skipped as well as blank
            // lines; this lets an input script carry comments.
            if (line.Length == 0 || line.StartsWith("#")) continue;
            // The quit flag is checked only as each new line is read, so a command that sets
            // Application.quit finishes and the loop stops before the next command; end of input
            // also ends the loop.
            if (line == "exit" || Application.quit) break;
            // Each command runs in its own try, so one bad line prints "error: message" and the
            // loop goes on. Calls made through reflection wrap the game's exception in
            // TargetInvocationException, so the inner message is shown instead; setting HOST_TRACE
            // also prints the whole exception.
            try { Execute(line, output); }
            catch (Exception e) { output.WriteLine("error: " + (e is TargetInvocationException t ? t.InnerException : e).Message); if (Environment.GetEnvironmentVariable("HOST_TRACE") != null) output.WriteLine(e); }
        }
    }

    /// <summary>
    /// Splits a line into at most count words: the first count-1 are separated by spaces or wrapped
    /// in double quotes, and whatever remains is one last word with its outer quotes trimmed. For
    /// example, Words("set Car Rigidbody velocity 0,0,5", 5) gives set, Car, Rigidbody, velocity
    /// and 0,0,5, and Words("gui Start Race", 2) gives gui and "Start Race".
    /// </summary>
    static string[] Words(string line, int count)
    {
        var parts = new List<string>();
        var rest = line;
        while (parts.Count < count - 1 && rest.Length > 0)
        {
            rest = rest.TrimStart();
            int end;
            string word;
            if (rest.StartsWith("\""))
            {
                // A quoted word runs to the next double quote, so it may hold spaces; end is moved
                // past the closing quote so the rest of the line starts after it.
                end = rest.IndexOf('"', 1);
                word = rest.Substring(1, end - 1);
                end++;
            }
            else
            {
                end = rest.IndexOf(' ');
                if (end < 0) end = rest.Length;
                word = rest.Substring(0, end);
            }
            parts.Add(word);
            rest = rest.Substring(end);
        }
        // The rest of the line is taken whole, so the last word keeps its inner spaces. When the
        // line has fewer words than count the array comes out shorter, which is why the commands
        // check w.Length.
        rest = rest.Trim();
        if (rest.Length > 0) parts.Add(rest.Trim('"'));
        return parts.ToArray();
    }

    /// <summary>
    /// Gives how many words each verb's line splits into, counting the verb itself; the last word
    /// takes the rest of the line, so "input Name some text" types "some text". A verb not listed
    /// here splits into two words: the verb and one argument made of the rest of the line.
    /// </summary>
    static readonly Dictionary<string, int> argCount = new Dictionary<string, int>
    {
        ["send"] = 4, ["click"] = 4, ["input"] = 3, ["select"] = 3, ["toggle"] = 3, ["slide"] = 3, ["trigger"] = 3,
        ["collide"] = 4, ["set"] = 5, ["get"] = 4, ["axis"] = 3, ["message"] = 3, ["gui"] = 2, ["activate"] = 3,
    };

    public static void Execute(string line, TextWriter output)
    {
        // The verb is taken before splitting because its word count has to be looked up first.
        var verb = line.Split(' ')[0];
        var w = Words(line, argCount.TryGetValue(verb, out var n) ? n : 2);
        switch (verb)
        {
            case "frames":
                // PlayerLoop.Step runs the given number of times, and a count of zero or less runs
                // none.
                for (int i = int.Parse(w[1]); i > 0; i--) PlayerLoop.Step();
                break;
            case "send":
                // Clicks the on-screen button wired to run method w[2] on object w[1], with the
                // optional argument w[3]. click does the same, but its first word names the button
                // object itself and it matches only calls that take no string argument.
                Click(Button(null, w[1], w[2], w.Length > 3 ? w[3] : null));
                break;
            case "click":
                Click(Button(w[1], w[2], w[3], null));
                break;
            case "press":
            case "release":
                // Every MonoBehaviour on the named object gets OnPress(true) for press or
                // OnPress(false) for release, and the object must be active.
                foreach (var mb in Behaviours(OnScreen(w[1]))) PlayerLoop.Call(mb, "OnPress", verb == "press");
                break;
            case "input":
                // When no text is given, an empty string is typed.
                Component<UIInput>(w[1]).Type(w.Length > 2 ? w[2] : "");
                break;
            case "select":
                {
                    var list = Component<UIPopupList>(w[1]);
                    // A value the popup does not list is refused rather than set, so a script can
                    // only pick items that the menu offers.
                    if (!list.items.Contains(w[2])) throw new ArgumentException(w[1] + " offers no " + w[2]);
                    list.value = w[2];
                    break;
                }
            case "toggle":
                Component<UIToggle>(w[1]).value = bool.Parse(w[2]);
                break;
            case "slide":
                // The number is read with the invariant culture, so 0.5 works whatever the
                // machine's locale.
                Component<UIProgressBar>(w[1]).value = Parse<float>(w[2]);
                break;
            case "trigger":
                {
                    var other = Object(w[2]);
                    // The other object is given a Collider if it has none, because OnTriggerEnter
                    // receives the collider that entered, not the object.
                    var col = (Collider)other.GetComponent(typeof(Collider)) ?? other.AddComponent<Collider>();
                    foreach (var mb in Behaviours(Object(w[1]))) PlayerLoop.Call(mb, "OnTriggerEnter", col);
                    break;
                }
            case "collide":
                {
                    // The impact speed is one number placed on the z axis: "collide Truck Wall 12"
                    // passes relativeVelocity (0,0,12) with Wall as the object hit.
                    var hit = new Collision { gameObject = Object(w[2]), relativeVelocity = new Vector3(0, 0, Parse<float>(w[3])) };
                    foreach (var mb in Behaviours(Object(w[1]))) PlayerLoop.Call(mb, "OnCollisionEnter", hit);
                    break;
                }
            case "set":
                Set(Object(w[1]), w[2], w[3], w[4]);
                break;
            case "get":
                // The reply repeats the question, as in "Truck Rigidbody.mass = 1000", so the
                // output can be read line by line.
                output.WriteLine(w[1] + " " + w[2] + "." + w[3] + " = " + Get(Object(w[1]), w[2], w[3]));
                break;
            case "tilt":
                // Only the x axis of the tilt is set, and y and z become 0.
                Moga_Input.acceleration = new Vector3(Parse<float>(w[1]), 0, 0);
                break;
            case "axis":
                Moga_Input.axes[w[1]] = Parse<float>(w[2]);
                break;
            case "key":
                // A number is tried first and cast straight to KeyCode; any other word is parsed
                // as a KeyCode name.
                Moga_Input.keysDown.Add(int.TryParse(w[1], out var k) ? (KeyCode)k : (KeyCode)Enum.Parse(typeof(KeyCode), w[1]));
                break;
            case "show":
                Show(output);
                break;
            case "activate":
                {
                    var target = Object(w[1]);
                    // With no second word the command looks for a button that shows the target,
                    // and "false" looks for one that hides it; only an active button whose
                    // UIButtonActivate has exactly that target and state is clicked.
                    var state = w.Length < 3 || bool.Parse(w[2]);
                    Click(PlayerLoop.SceneObjects.FirstOrDefault(b => b.activeInHierarchy && b.GetComponent<UIButtonActivate>() is UIButtonActivate a && a.target == target && a.state == state)
                        ?? throw new ArgumentException("no button on screen " + (state ? "shows " : "hides ") + w[1]));
                    break;
                }
            case "load":
                PlayerLoop.LoadScene(w[1]);
                break;
            case "gui":
                // The optional word is stored in GUI.clicked before this one OnGUI pass runs, and
                // the lines drawn are cleared beforehand so that only this pass's lines are
                // printed.
                GUI.clicked = w.Length > 1 ? w[1] : null;
                GUI.lines.Clear();
                PlayerLoop.Gui();
                foreach (var l in GUI.lines) output.WriteLine(l);
                break;
            case "room":
                // room is not in argCount, so w would hold just two words; the line is split again
                // into three so that the subcommand and the ID are separate.
                Room(Words(line, 3));
                break;
            case "message":
                GPGMultiplayerManager.MessageReceived(w[1], w[2]);
                break;
            default:
                // An unknown verb prints its own line instead of throwing, so it never shows up as
                // "error:".
                output.WriteLine("unknown command: " + verb);
                break;
        }
    }

    /// <summary>The Play Games stand-in's room: join ID, connected, leave ID, disconnect ID, disconnected, invite ID, me ID.</summary>
    static void Room(string[] w)
    {
        // The ID is the third word; connected and disconnected take none, and "me" given without
        // an ID sets localId to null.
        var id = w.Length > 2 ? w[2] : null;
        switch (w[1])
        {
            case "me": GPGMultiplayer.localId = id; break;
            case "join": GPGMultiplayer.Join(id); break;
            case "connected": GPGMultiplayerManager.RoomConnected(); break;
            case "leave": GPGMultiplayerManager.PeerLeft(id); break;
            case "disconnect": GPGMultiplayerManager.PeerDisconnected(id); break;
            case "disconnected": GPGMultiplayerManager.Disconnected(); break;
            case "invite": GPGMultiplayerManager.InvitationReceived(id); break;
            default: throw new ArgumentException("room " + w[1]);
        }
    }

    /// <summary>An active object by name or path; else any object in the scene of that name.</summary>
    public static GameObject Object(string name)
    {
        // GameObject.Find is tried first. After that, scene objects match by name or by a path
        // tail after a slash, and active objects sort first, so a visible object wins over a
        // hidden one with the same name.
        var go = GameObject.Find(name) ?? PlayerLoop.SceneObjects.Where(g => g.name == name || Path(g).EndsWith("/" + name))
            .OrderBy(g => g.activeInHierarchy ? 0 : 1).FirstOrDefault();
        return go ?? throw new ArgumentException("no object " + name);
    }

    static GameObject OnScreen(string name)
    {
        var go = Object(name);
        // Commands that act as a player would go through here, so their input only reaches objects
        // in an active hierarchy.
        return go.activeInHierarchy ? go : throw new ArgumentException(name + " is not on screen");
    }

    static T Component<T>(string name) where T : Component =>
        OnScreen(name).GetComponent<T>() ?? throw new ArgumentException(name + " has no " + typeof(T).Name);

    /// <summary>
    /// ToList takes a copy of the component list first, so a handler that adds or removes
    /// components during the calls does not change the list being looped over.
    /// </summary>
    static IEnumerable<MonoBehaviour> Behaviours(GameObject go) => go.GetComponents(typeof(MonoBehaviour)).Cast<MonoBehaviour>().ToList();

    /// <summary>
    /// Matches a full path or a tail made of whole segments: "Main Menu/Single" matches "UI Root
    /// (2D)/Main Menu/Single", but "gle" does not match "Single", because the tail must follow a
    /// slash.
    /// </summary>
    static bool Named(GameObject go, string name) => Path(go) == name || Path(go).EndsWith("/" + name);

    /// <summary>
    /// The button on screen (named COLLIDER where given) whose click runs METHOD(ARG) on OBJECT, on
    /// that component where named: a call its onClick holds, or the button's own OnClick.
    /// </summary>
    static GameObject Button(string collider, string target, string method, string arg)
    {
        // The target may be written OBJECT:Type to pick one component class on that object;
        // without a colon, any behaviour on OBJECT counts.
        var parts = target.Split(':');
        bool Runs(MonoBehaviour mb) => mb && Named(mb.gameObject, parts[0]) && (parts.Length < 2 || mb.GetType().Name == parts[1]);
        // An onClick delegate counts when its behaviour and method match. With no ARG its
        // parameter must not be a string; otherwise a Unity object parameter is compared by its
        // name and a string by its value, so a rim button wired with itself is found by ARG Red.
        // For OnClick with no ARG, a behaviour other than UIButton or UIButtonActivate that has an
        // OnClick method also counts, because Click sends OnClick to every behaviour.
        bool Wired(GameObject b) =>
            b.GetComponent<UIButton>() is UIButton ui && ui.onClick.Any(d => Runs(d.target) && d.methodName == method
                && (arg == null ? !(d.parameter is string) : (d.parameter is UnityEngine.Object o ? o.name : d.parameter as string) == arg))
            || method == "OnClick" && arg == null && Behaviours(b).Any(mb => !(mb is UIButton || mb is UIButtonActivate) && Runs(mb) && mb.GetType().GetMethod("OnClick") != null);
        // The first matching active scene object with a collider wins. The optional COLLIDER name
        // is what separates buttons that share the same target and method.
        return PlayerLoop.SceneObjects.FirstOrDefault(b => b.activeInHierarchy && b.GetComponent(typeof(Collider)) != null
                && (collider == null || Named(b, collider)) && Wired(b))
            ?? throw new ArgumentException("no button on screen runs " + target + " " + method + (arg == null ? "" : " " + arg) + (collider == null ? "" : " from " + collider));
    }

    /// <summary>What a click on the button does: UICamera.lastHit on its collider and its OnClick message.</summary>
    static void Click(GameObject button)
    {
        // lastHit is set before any OnClick runs, so a handler that reads UICamera.lastHit sees
        // this button's collider, just as after a real tap.
        UICamera.lastHit = new RaycastHit { collider = (Collider)button.GetComponent(typeof(Collider)) };
        // OnClick goes to every behaviour on the button, so UIButton's onClick delegates and
        // UIButtonActivate both act on the same click.
        foreach (var mb in Behaviours(button)) PlayerLoop.Call(mb, "OnClick");
    }

    static object Value(Type type, string text)
    {
        // Vector3 and Quaternion both take three comma-separated numbers, and the Quaternion's are
        // Euler angles in degrees; enums are parsed by name, and everything else goes through
        // Convert with the invariant culture, so "1.5" set on a float gives 1.5f.
        if (type == typeof(Vector3)) { var v = text.Split(','); return new Vector3(Parse<float>(v[0]), Parse<float>(v[1]), Parse<float>(v[2])); }
        if (type == typeof(Quaternion)) { var v = text.Split(','); return Quaternion.Euler(new Vector3(Parse<float>(v[0]), Parse<float>(v[1]), Parse<float>(v[2]))); }
        if (type.IsEnum) return Enum.Parse(type, text);
        return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    static T Parse<T>(string text) => (T)Value(typeof(T), text);

    /// <summary>What the physics engine sets: a member of one component (a wheel's isGrounded, a body's velocity, ...).</summary>
    static void Set(GameObject go, string component, string member, string text)
    {
        // The component is matched by the simple name of its class and the first match wins. A
        // property is preferred over a field of the same name, and non-public members are
        // included.
        var c = go.GetComponents(typeof(Component)).FirstOrDefault(x => x.GetType().Name == component) ?? throw new ArgumentException(go.name + " has no " + component);
        var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        var prop = c.GetType().GetProperty(member, flags);
        if (prop != null) { prop.SetValue(c, Value(prop.PropertyType, text)); return; }
        var field = c.GetType().GetField(member, flags) ?? throw new ArgumentException(component + " has no " + member);
        field.SetValue(c, Value(field.FieldType, text));
    }

    static object Get(GameObject go, string component, string member)
    {
        var c = go.GetComponents(typeof(Component)).FirstOrDefault(x => x.GetType().Name == component) ?? throw new ArgumentException(go.name + " has no " + component);
        var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        var prop = c.GetType().GetProperty(member, flags);
        var value = prop != null ? prop.GetValue(c) : (c.GetType().GetField(member, flags) ?? throw new ArgumentException(component + " has no " + member)).GetValue(c);
        // Any collection other than a string is joined with commas, so a float array prints as
        // "1,2,3"; a string stays whole rather than being split into characters.
        return value is System.Collections.IEnumerable e && !(value is string) ? string.Join(",", e.Cast<object>()) : value;
    }

    /// <summary>
    /// Built by walking up the parents, as in "UI Root (2D)/Main Menu/Single".
    /// </summary>
    public static string Path(GameObject go) => go.transform.parent == null ? go.name : Path(go.transform.parent.gameObject) + "/" + go.name;

    /// <summary>What the screen shows: the scene, active panels, labels and text lists.</summary>
    public static void Show(TextWriter output)
    {
        output.WriteLine("scene: " + Application.loadedLevelName);
        // Only active objects are listed, in scene order. Newlines in a label become spaces, so
        // each label takes one output line, and empty or disabled labels are skipped.
        foreach (var go in PlayerLoop.SceneObjects.Where(g => g.activeInHierarchy))
        {
            if (go.tag == Kit.PanelTag) output.WriteLine("panel: " + Path(go));
            foreach (var label in go.GetComponents(typeof(UILabel)).Cast<UILabel>())
                if (label.enabled && label.text.Length > 0) output.WriteLine(Path(go) + ": " + label.text.Replace("\n", " "));
            foreach (var list in go.GetComponents(typeof(UITextList)).Cast<UITextList>())
                foreach (var l in list.lines) output.WriteLine(Path(go) + ": " + l);
        }
    }
}
