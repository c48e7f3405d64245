// The start of the program: the host's part and no more. It points the client at the server
// (SERVER_URL), hooks scene and resource loading to the layouts, loads "Login", runs frames and
// takes typed commands, one a line.
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Console.OutputEncoding = Encoding.UTF8;
        var session = new Session(Environment.GetEnvironmentVariable("SERVER_URL") ?? "http://127.0.0.1:8000/",
            Environment.GetEnvironmentVariable("PLAYER_DATA"));
        Console.Write(session.Start());
        while (!session.Ended)
        {
            if (!Console.IsInputRedirected) Console.Write("> ");
            string line = Console.ReadLine();
            if (line == null) break;
            Console.Write(session.Execute(line));
        }
        Environment.Exit(0);
    }
}

/// <summary>One run of the program, driven by the commands of a user.</summary>
public class Session
{
    const string Help = "commands: show | type PATH TEXT | click PATH | back | wait SECONDS | gps LAT LON | pick FILE | draw PATH | swipe PATH up|down | quit\n";
    bool quit;
    int loads;

    public Session(string serverUrl, string dataFolder = null)
    {
        CWebServiceClient.serverUrl = serverUrl.EndsWith("/") ? serverUrl : serverUrl + "/";
        if (dataFolder != null) EngineHost.persistentDataPath = dataFolder;
        EngineHost.sceneLoader = Layout.SceneBuilder;
        EngineHost.resourceLoader = Layout.Resource;
        SceneManager.sceneLoaded += (scene, mode) => loads++;
    }

    public bool Ended { get { return quit || EngineHost.quitRequested; } }

    /// <summary>Loads the first scene and shows it.</summary>
    public string Start()
    {
        SceneManager.LoadScene("Login");
        return Settle(() => null) + Show();
    }

    public string Execute(string line)
    {
        string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return "";
        string arg = words.Length > 1 ? words[1] : null;
        string rest = words.Length > 2 ? words[2] : "";
        switch (words[0])
        {
            case "show": return Show();
            case "quit": quit = true; return "";
            case "back": return Settle(() => { EngineHost.PressKey(KeyCode.Escape); return null; });
            case "wait": return Settle(() => { EngineHost.Run(float.Parse(arg ?? "1")); return null; });
            case "gps": return Settle(() => { EngineHost.SetLocation(float.Parse(arg), float.Parse(rest)); return null; });
            case "pick":
                NativeHandle.nextPick = Path.GetFullPath(arg ?? "");
                return File.Exists(NativeHandle.nextPick) ? "the picker will hand over " + NativeHandle.nextPick + "\n" : "no file " + arg + "\n";
            case "type":
            case "click":
            case "draw":
            case "swipe":
                if (words[0] != "type" && rest.Length > 0) arg += " " + rest;
                string way = words[0] == "swipe" ? arg?.Split(' ').Last() : null;
                if (way != null && way != "up" && way != "down") return Help;
                if (way != null) arg = arg.Substring(0, arg.Length - way.Length).Trim();
                GameObject target = string.IsNullOrEmpty(arg) ? null : Find(arg);
                if (target == null) return "no object " + arg + " in the scene\n";
                return Settle(() => words[0] == "type" ? Type(target, rest)
                    : words[0] == "click" ? Click(target) : Draw(target, way == null ? 0 : way == "up" ? 100 : -100));
            default: return Help;
        }
    }

    static string Type(GameObject target, string text)
    {
        InputField input = target.GetComponentInChildren<InputField>();
        if (input == null) return "not an input: " + PathOf(target.transform) + "\n";
        input.text = text;
        return null;
    }

    static string Click(GameObject target)
    {
        EngineHost.Click(target);
        return null;
    }

    /// <summary>A finger stroke: sideways in a zigzag, or straight up or down by rise a frame (a swipe).</summary>
    static string Draw(GameObject target, float rise)
    {
        EngineHost.PointerEnter(target);
        EngineHost.PointerDown(target);
        Vector3 start = EngineHost.mousePosition;
        for (int i = 1; i <= 6; i++)
        {
            EngineHost.mousePosition = rise == 0 ? new Vector3(start.x + 20 * i, start.y + (i % 2) * 15, 0) : new Vector3(start.x, start.y + rise * i, 0);
            EngineHost.Step();
        }
        EngineHost.PointerUp(target);
        EngineHost.PointerExit(target);
        return null;
    }

    /// <summary>Runs the action, then a simulated second, and tells what changed: a scene, a page, a message box, an error.</summary>
    string Settle(Func<string> action)
    {
        int loadsBefore = loads, errorsBefore = EngineHost.errors.Count;
        string pageBefore = Page(), boxBefore = Box();
        string said = action();
        EngineHost.Run(1f);
        var sb = new StringBuilder(said);
        for (int i = errorsBefore; i < EngineHost.errors.Count; i++) sb.Append("error: ").Append(EngineHost.errors[i]).Append('\n');
        if (loads != loadsBefore) sb.Append("scene loaded: ").Append(SceneManager.GetActiveScene().name).Append('\n');
        else if (Page() != pageBefore) sb.Append("page back: ").Append(string.Join(", ", Roots().SelectMany(r => r.transform.Cast<Transform>().Select(PathOf)))).Append('\n');
        string box = Box();
        if (box != null && box != boxBefore) sb.Append(box).Append('\n');
        if (EngineHost.quitRequested) sb.Append("the program quits\n");
        return sb.ToString();
    }

    static IEnumerable<GameObject> Roots()
    {
        return SceneManager.GetActiveScene().GetRootGameObjects().Where(r => r.activeSelf);
    }

    static string Page()
    {
        return string.Join(",", Roots().Select(r => r.GetHashCode()));
    }

    /// <summary>The open message box: its kind, title and text.</summary>
    static string Box()
    {
        foreach (GameObject root in Roots())
        {
            foreach (Text title in root.GetComponentsInChildren<Text>())
            {
                if (title.name != "TitleText") continue;
                Transform box = title.transform.parent;
                Text content = box.GetComponentsInChildren<Text>().FirstOrDefault(t => t.name == "ContentText");
                string kind = box.FindChild("CancelButton") != null ? "question" : "message";
                return kind + ": " + content?.text + "  (" + title.text + ")";
            }
        }
        return null;
    }

    static GameObject Find(string path)
    {
        string[] parts = path.Split('/');
        foreach (GameObject root in Roots())
        {
            GameObject found = Find(root.transform, parts);
            if (found != null) return found;
        }
        return null;
    }

    static GameObject Find(Transform node, string[] parts)
    {
        if (!node.gameObject.activeSelf) return null;
        if (Named(node, parts[0]))
        {
            Transform t = node;
            for (int i = 1; i < parts.Length && t != null; i++)
                t = t.Cast<Transform>().FirstOrDefault(c => c.gameObject.activeSelf && Named(c, parts[i]));
            if (t != null) return t.gameObject;
        }
        foreach (Transform child in node)
        {
            GameObject found = Find(child, parts);
            if (found != null) return found;
        }
        return null;
    }

    /// <summary>An object by its name, or one that can be clicked by the label it shows (list rows, wheel items and check boxes share a name).</summary>
    static bool Named(Transform t, string part)
    {
        string line = Describe(t.gameObject);
        return t.name == part || line != null && line.StartsWith("[") && line.EndsWith("] " + part);
    }

    static string PathOf(Transform t)
    {
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }

    /// <summary>The active scene: each active object that shows a value or can be clicked.</summary>
    public static string Show()
    {
        var sb = new StringBuilder("scene " + SceneManager.GetActiveScene().name + "\n");
        foreach (GameObject root in Roots()) Show(root.transform, sb);
        return sb.ToString();
    }

    static void Show(Transform node, StringBuilder sb)
    {
        GameObject go = node.gameObject;
        if (!go.activeSelf) return;
        string line = Describe(go);
        if (line != null) sb.Append(PathOf(node)).Append("  ").Append(line).Append('\n');
        foreach (Transform child in node) Show(child, sb);
    }

    static string Describe(GameObject go)
    {
        var input = go.GetComponent<InputField>();
        if (input != null) return "[input] \"" + (input.textComponent != null ? input.textComponent.text : input.text) + "\"";
        var toggle = go.GetComponent<Toggle>();
        if (toggle != null) return (toggle.isOn ? "[x] " : "[ ] ") + LabelOf(go);
        if (go.GetComponent<Button>() != null) return "[button] " + LabelOf(go);
        var text = go.GetComponent<Text>();
        Transform parent = go.transform.parent;
        bool partOfControl = parent != null && (parent.GetComponent<Button>() != null || parent.GetComponent<Toggle>() != null || parent.GetComponent<InputField>() != null);
        string shown = text != null && !partOfControl && text.text.Length > 0 ? "\"" + text.text + "\"" : null;
        if (Clickable(go)) return "[click] " + (shown ?? LabelOf(go));
        return shown;
    }

    static bool Clickable(GameObject go)
    {
        return go.GetComponentsInChildren<MonoBehaviour>().Any(c => c.gameObject == go && c.enabled && (c is IPointerClickHandler || c is IPointerDownHandler));
    }

    static string LabelOf(GameObject go)
    {
        Text label = go.GetComponentInChildren<Text>();
        return label != null ? label.text : "";
    }
}
