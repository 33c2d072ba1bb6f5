// The start: does the Unity player's part for this app (the start scene built in code, the player
// loop, input from standard input) and starts the game server stand-in at the LoginIp setting's port.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class App
{
    /// <summary>
    /// Each name is looked up with GetType(name, true) in the PisApplication assembly when Start
    /// builds the scene, so a name that is not found there throws. The components are added in this
    /// order.
    /// </summary>
    public static readonly string[] Managers = { "PisApplication", "CoroutineProvider", "AndroidAndIOSManager", "PhoneCameraManager" };

    public static int Main(string[] args)
    {
        GameServer.Server server = null;
        Start();
        if (!args.Contains("--no-server"))
        {
            // The port comes from the LoginIp start setting read as a URI. The state file is kept
            // under persistentDataPath, and the two flags are passed on only when they appear in
            // the arguments.
            server = GameServer.Server.Start(new Uri(StartConfig.GetStartData("LoginIp")).Port, Player.ResourcesRoot,
                System.IO.Path.Combine(Application.persistentDataPath, GameServer.Server.StateFile), args.Contains("--force-update"), args.Contains("--new-version"));
        }
        var lines = new System.Collections.Concurrent.BlockingCollection<string>();
        // ReadLine runs on a background thread, so the loop below never blocks on input and the
        // thread does not keep the process alive. CompleteAdding at end of input lets the loop see
        // IsCompleted.
        new System.Threading.Thread(() => { string l; while ((l = Console.ReadLine()) != null) lines.Add(l); lines.CompleteAdding(); }) { IsBackground = true }.Start();
        Player.Run(0.5f);
        while (!Player.QuitRequested)
        {
            // TryTake waits at most 10 ms. A taken line runs as a command. Once input has ended
            // and the queue is empty, the app quits. Step runs only in rounds where no line was
            // taken.
            if (lines.TryTake(out string line, 10)) Command(line);
            else if (lines.IsCompleted) Application.Quit();
            else Player.Step();
        }
        if (server != null) server.Stop();
        return 0;
    }

    /// <summary>
    /// Holds every settable static field, with a copy of the value it had after its class
    /// constructor ran. It is filled on the first Start only.
    /// </summary>
    static List<KeyValuePair<FieldInfo, object>> initial;

    // A fresh start of the app: the app's static state back to what it was before the first start
    // (as a new scripting domain would have it), then the start scene.
    public static void Start()
    {
        Player.Reset();
        if (initial == null)
        {
            initial = new List<KeyValuePair<FieldInfo, object>>();
            foreach (Type type in typeof(PisApplication).Assembly.GetTypes())
            {
                if (type.IsGenericTypeDefinition) continue;
                // Running the class constructor first makes the recorded value the one the static
                // initializer gives, not the type's default.
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                // DeclaredOnly records each field once, under the type that declares it. Const and
                // readonly fields are left out.
                foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly) initial.Add(new KeyValuePair<FieldInfo, object>(f, Copy(f.GetValue(null))));
            }
        }
        foreach (var pair in initial)
        {
            object v = pair.Value;
            // Lists and dictionaries are copied again on every start. A value of one of the app's
            // own reference types is replaced by a new instance made with its parameterless
            // constructor, which may be non-public. So sInstance fields get a fresh object each
            // start.
            if (v is System.Collections.IList || v is System.Collections.IDictionary) v = Copy(v);
            else if (v != null && v.GetType().Assembly == typeof(PisApplication).Assembly && !v.GetType().IsValueType) v = Activator.CreateInstance(v.GetType(), true);
            pair.Key.SetValue(null, v);
        }
        // Find, Screen and Describe depend on the "UI Root" name and on the Camera sitting under
        // it.
        GameObject app = new GameObject("PisApplication");
        foreach (string name in Managers) app.AddComponent(typeof(PisApplication).Assembly.GetType(name, true));
        GameObject root = new GameObject("UI Root");
        new GameObject("Camera").AddComponent<Camera>().transform.parent = root.transform;
    }

    static object Copy(object v)
    {
        if (v is Array a) return a.Clone();
        // The collection is rebuilt through a constructor that takes the old one as its argument,
        // such as List<T>(IEnumerable<T>). Any other value is returned unchanged.
        if (v is System.Collections.IList || v is System.Collections.IDictionary) return Activator.CreateInstance(v.GetType(), v);
        return v;
    }

    public static GameObject Find(string path)
    {
        // For example, "UI Root/MainWindow/Button" finds "UI Root" with GameObject.Find, then
        // looks up "MainWindow/Button" below it with Transform.Find.
        string[] parts = path.Split(new[] { '/' }, 2);
        GameObject go = GameObject.Find(parts[0]);
        if (go == null || parts.Length == 1) return go;
        Transform t = go.transform.Find(parts[1]);
        return t == null ? null : t.gameObject;
    }

    public static void Click(string path, string method = null)
    {
        GameObject go = Find(path);
        if (go == null) { Console.WriteLine("no object " + path); return; }
        if (method != null)
        {
            // Walks up from the object through its parents. The first MonoBehaviour with a method
            // of that name, public or not, gets the call. The clicked object is passed when the
            // method takes one parameter.
            for (Transform t = go.transform; t != null; t = t.parent)
                foreach (MonoBehaviour mb in t.gameObject.GetComponents<MonoBehaviour>())
                {
                    MethodInfo m = mb.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    if (m == null) continue;
                    m.Invoke(mb, m.GetParameters().Length == 1 ? new object[] { go } : null);
                    return;
                }
            Console.WriteLine("no method " + method + " at " + path);
            return;
        }
        // Without a method name, every NGUI click path on the object fires: the OnClick message,
        // the first UIEventListener, then each UIButton and UIEventTrigger.
        go.SendMessage("OnClick");
        UIEventListener listener = go.GetComponents<UIEventListener>().FirstOrDefault();
        if (listener != null && listener.onClick != null) listener.onClick(go);
        foreach (UIButton b in go.GetComponents<UIButton>()) EventDelegate.Execute(b.onClick);
        foreach (UIEventTrigger t in go.GetComponents<UIEventTrigger>()) EventDelegate.Execute(t.onClick);
    }

    // The renderer's stand-in: the active objects under the UI root and what a person sees on each.
    public static string Screen()
    {
        var sb = new StringBuilder();
        GameObject root = GameObject.Find("UI Root");
        if (root != null) Describe(root.transform, 0, sb);
        return sb.ToString();
    }

    static void Describe(Transform t, int depth, StringBuilder sb)
    {
        // An inactive object is skipped together with all its children, so the text lists only
        // what is showing.
        if (!t.gameObject.activeSelf) return;
        // Each level indents by two spaces: "UI Root" is at depth 0, and "  Camera" below it.
        sb.Append(' ', depth * 2).Append(t.name);
        foreach (UILabel l in t.gameObject.GetComponents<UILabel>()) sb.Append(" label:\"").Append(l.text).Append('"');
        foreach (UISprite s in t.gameObject.GetComponents<UISprite>()) sb.Append(" sprite:").Append(s.spriteName);
        foreach (UITexture x in t.gameObject.GetComponents<UITexture>()) sb.Append(" texture:").Append(x.mainTexture == null ? "" : x.mainTexture.name);
        foreach (UIInput i in t.gameObject.GetComponents<UIInput>()) sb.Append(" input:\"").Append(i.value).Append('"');
        sb.AppendLine();
        for (int i = 0; i < t.childCount; i++) Describe(t.GetChild(i), depth + 1, sb);
    }

    public static void Command(string line)
    {
        // Splitting drops repeated spaces, and rest(n) joins the remaining words with single
        // spaces. So "type X a   b" sets the text "a b".
        string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        Player.StartPending();     // a window shown in this frame has had Start before a person can touch it
        string rest(int n) => string.Join(" ", w.Skip(n));
        switch (w[0])
        {
            case "click": Click(w[1], w.Length > 2 ? w[2] : null); break;
            case "send": Player.SendMessage(w[1], w[2], rest(3)); break;
            case "type":
                GameObject go = Find(w[1]);
                if (go == null) Console.WriteLine("no object " + w[1]); else go.GetComponent<UIInput>().value = rest(2);
                break;
            // Key names are matched without regard to case, so "escape" parses as KeyCode.Escape.
            case "key": Player.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true)); break;
            case "drag": Player.Drag(float.Parse(w[1]), float.Parse(w[2]), float.Parse(w[3]), float.Parse(w[4])); break;
            // These cases return, so they skip the closing Run(0.1f). wait parses with the
            // invariant culture, so "1.5" reads the same in every locale.
            case "wait": Player.Run(float.Parse(w[1], System.Globalization.CultureInfo.InvariantCulture)); return;
            case "screen": Console.Write(Screen()); return;
            case "quit": Application.Quit(); return;
            default: Console.WriteLine("unknown command " + w[0]); return;
        }
        Player.Run(0.1f);
    }
}
