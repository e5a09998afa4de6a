// Stand-in for the Unity player as host: it resets the engine, loads scenes, runs frames at a fixed step
// and runs the start program's typed commands. The start program and the tests both use it.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static class UnityHost
{
    public const float Step = 0.1f;
    public static System.Collections.Generic.IReadOnlyList<string> Errors => Engine.errors;
    public static string ActiveScene => SceneManager.GetActiveScene().name;
    public static bool QuitRequested => Engine.quit;
    public static double Time => Engine.time;

    // Forgets every object, timer and error, sets game time to 0, reloads PlayerPrefs (from prefsFile if
    // given, else from UNITY_PLAYERPREFS) and seeds Random. Static fields of the game stay, as in a player.
    public static void Reset(string prefsFile = null, int seed = 1)
    {
        if (prefsFile != null) Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", prefsFile);
        Engine.live = false;
        foreach (var r in Engine.roots.ToList()) Engine.Kill(r);
        Engine.live = true;
        Engine.roots.Clear(); Engine.invokes.Clear(); Engine.coroutines.Clear(); Engine.toStart.Clear();
        Engine.destroyQueue.Clear(); Engine.errors.Clear();
        Engine.time = 0; Engine.frame = 0; Engine.quit = false;
        UnityEngine.Random.rng = new System.Random(seed);
        PlayerPrefs.Load();
        Scenes.Register();
        SceneManager.active = SceneManager.pending = -1;
    }

    // Tells every active component that the app goes to the background (true) or comes back (false).
    public static void Pause(bool paused)
    {
        foreach (var mb in Engine.Active().ToList()) Engine.Send(mb, "OnApplicationPause", paused);
        Engine.EndOfFrame();
    }

    // Loads a scene at once, as the player does at launch.
    public static void LoadScene(int index) { SceneManager.LoadScene(index); Engine.EndOfFrame(); }

    // Runs frames of Step seconds until the given game time has passed (or the game quits).
    public static void Run(float seconds)
    {
        for (int n = (int)Math.Round(seconds / Step); n > 0 && !Engine.quit; n--) Engine.Frame(Step);
    }

    // An object by path from the roots; "name#k" picks the k-th (from 0) of same-named siblings.
    public static GameObject Find(string path)
    {
        var parts = path.Trim('/').Split('/');
        Transform t = null;
        foreach (var p in parts)
        {
            var h = p.LastIndexOf('#');
            var name = h > 0 ? p.Substring(0, h) : p;
            int k = h > 0 ? int.Parse(p.Substring(h + 1)) : 0;
            var list = t == null ? Engine.roots.Select(g => g.transform).ToList() : t.children;
            var next = list.Where(c => c.name == name && !c.dead).Skip(k).FirstOrDefault();
            if (next == null && k == 0 && t != null) next = t.Find(name);
            if (next == null) return null;
            t = next;
        }
        return t?.gameObject;
    }

    public static string PathOf(Transform t)
    {
        var sibs = t.parent == null ? Engine.roots.Select(g => g.transform).ToList() : t.parent.children;
        int k = sibs.TakeWhile(s => s != (object)t).Count(s => s.name == t.name);
        var seg = k > 0 ? t.name + "#" + k : t.name;
        return t.parent == null ? seg : PathOf(t.parent) + "/" + seg;
    }

    // Each active, non-empty Text under the path (all scenes' roots if none), one "path: text" a line.
    public static string Print(string path = null)
    {
        var sb = new StringBuilder("scene " + ActiveScene + "\n");
        var tops = path == null ? Engine.roots.Where(r => r.active).ToList() : new[] { Find(path) }.Where(g => g && g.activeInHierarchy).ToList();
        foreach (var g in tops.SelectMany(r => Engine.Walk(r, false)))
            foreach (var x in g.comps.OfType<Text>())
                if (x.enabled && !x.dead && !string.IsNullOrEmpty(x.text)) sb.Append(PathOf(g.transform)).Append(": ").Append(x.text.Replace("\n", "\\n")).Append('\n');
        return sb.ToString();
    }

    // Calls a public method of a component as a button does, with at most one argument.
    public static void Call(string objectPath, string component, string method, string arg = null)
    {
        var go = Find(objectPath) ?? throw new ArgumentException("no object " + objectPath);
        var c = go.comps.FirstOrDefault(x => !x.dead && TypeNames(x.GetType()).Contains(component)) ?? throw new ArgumentException("no " + component + " on " + objectPath);
        var m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public).FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1))
            ?? throw new ArgumentException("no method " + component + "." + method + (arg == null ? "()" : "(arg)"));
        var args = arg == null ? new object[0] : new[] { Convert(arg, m.GetParameters()[0].ParameterType) };
        try { m.Invoke(c, args); }
        catch (TargetInvocationException e) { Engine.Error(e.InnerException); throw e.InnerException; }
        finally { Engine.EndOfFrame(); }
    }

    static System.Collections.Generic.IEnumerable<string> TypeNames(Type t) { for (; t != null; t = t.BaseType) yield return t.Name; }

    static object Convert(string s, Type t)
    {
        if (t == typeof(string)) return s;
        if (t == typeof(int)) return int.Parse(s);
        if (t == typeof(float)) return float.Parse(s, CultureInfo.InvariantCulture);
        if (t == typeof(bool)) return bool.Parse(s);
        var go = Find(s) ?? throw new ArgumentException("no object " + s);
        return t == typeof(GameObject) ? go : (object)go.GetComponent(t) ?? throw new ArgumentException("no " + t.Name + " on " + s);
    }

    // Sets the value of the InputField, Slider, Toggle or Text at the path (a Text if it has none).
    public static void Set(string path, string value)
    {
        var go = Find(path) ?? throw new ArgumentException("no object " + path);
        switch (go.comps.FirstOrDefault(x => x is InputField || x is Slider || x is Toggle || x is Text) ?? go.AddComponent<Text>())
        {
            case InputField f: f.text = value; break;
            case Slider s: s.value = float.Parse(value, CultureInfo.InvariantCulture); break;
            case Toggle g: g.isOn = bool.Parse(value); break;
            case Text x: x.text = value; break;
        }
    }

    // Feeds one frame of a mouse drag by (dx, dy) in axis units; the press that begins it comes on the same frame.
    public static void Drag(float dx, float dy)
    {
        Input.drag = new Vector2(dx, dy);
        Input.mouseDown = true;
        Event.current = new Event { type = EventType.MouseDrag };
        Engine.Frame(Step);
    }

    // Releases a key (the Android Back key is Escape) for one frame.
    public static void Key(KeyCode key) { Input.keyUp = key; Engine.Frame(Step); }

    // Two fingers on the screen for one frame each step: they begin 200 apart, then move apart (steps > 0)
    // or together (steps < 0) by 10 a frame; then they lift.
    public static void Pinch(int steps)
    {
        for (int i = 0; i <= Math.Abs(steps); i++)
        {
            var phase = i == 0 ? TouchPhase.Began : TouchPhase.Moved;
            Input.touches = new[] { new Touch { fingerId = 0, phase = phase }, new Touch { fingerId = 1, position = new Vector2(200 + Math.Sign(steps) * 10 * i, 0), phase = phase } };
            Engine.Frame(Step);
        }
        Input.touches = new Touch[0];
    }

    // Callbacks that only the platform calls (through the Android stand-in): typed commands may not reach them.
    static readonly string[] platformAnswers = { "GarbenixPay.PaySuccess", "GarbenixPay.ExchangeSuccess" };

    // Runs one typed command line and returns what it prints.
    public static string Command(string line)
    {
        var w = line.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return "";
        try
        {
            switch (w[0])
            {
                case "call" when w.Length >= 3 && w[2].Contains('.'):
                    if (platformAnswers.Contains(w[2])) return "error: " + w[2] + " is the platform's answer to a payment or code, not a player's press\n";
                    var dot = w[2].IndexOf('.');
                    Call(w[1], w[2].Substring(0, dot), w[2].Substring(dot + 1), w.Length > 3 ? w[3] : null);
                    return "";
                case "set" when w.Length >= 2:
                    Set(w[1], line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries).ElementAtOrDefault(2) ?? "");
                    return "";
                case "drag" when w.Length == 3:
                    Drag(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture));
                    return "";
                case "key" when w.Length == 2:
                    Key(Enum.Parse<KeyCode>(w[1]));
                    return "";
                case "pause" when w.Length == 2 && (w[1] == "true" || w[1] == "false"):
                    Pause(w[1] == "true");
                    return "";
                case "pinch" when w.Length == 2:
                    Pinch(int.Parse(w[1]));
                    return "";
                case "wait" when w.Length == 2:
                    Run(float.Parse(w[1], CultureInfo.InvariantCulture));
                    return "";
                case "print":
                    return Print(w.Length > 1 ? line.Trim().Substring(6).Trim() : null);
                case "quit":
                    Engine.quit = true;
                    return "";
            }
            return "error: unknown command: " + line.Trim() + "\n";
        }
        catch (Exception e) { return "error: " + e.Message + "\n"; }
    }
}
