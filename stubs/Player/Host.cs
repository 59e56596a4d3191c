// Stand-in for the Unity player, the host program: it calls the game's start, runs frames in
// real time and carries out typed commands (show the screen, click, type, wait, the phone's
// scans and plate, Back, quit).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;
using Stubs;
using UnityEngine;

public class Host
{
    const float FrameTime = 1f / 30;
    readonly Stopwatch clock = Stopwatch.StartNew();
    double lastFrame;
    public bool quit;
    public GameServer.Server server;
    /// <summary>The build's language (the Config inspector value): ZH_CN, or EN_US for the English build.</summary>
    public Language language = Language.ZH_CN;

    /// <summary>The host setting that points the app stores' names at the store stand-in.</summary>
    static readonly string[] storeHosts = { "mapp.qzone.qq.com", "itunes.apple.com", "store-version.example" };

    public void Start(ServerType server)
    {
        Device.bleEncrypt = AES.BleEncrypt;
        foreach (string name in storeHosts) WWW.hosts[name] = "127.0.0.1:" + GameServer.Http.StorePort;
        Launcher.Start(server);
        Config.instance.language = language;
        Frames(0.3f);
        Settle(5);
    }

    /// <summary>Runs frames in real time for the given seconds.</summary>
    public void Frames(float seconds)
    {
        double end = clock.Elapsed.TotalSeconds + seconds;
        do Frame(); while (clock.Elapsed.TotalSeconds < end);
    }

    public void Frame()
    {
        double now = clock.Elapsed.TotalSeconds;
        double wait = lastFrame + FrameTime - now;
        if (wait > 0) System.Threading.Thread.Sleep(TimeSpan.FromSeconds(wait));
        now = clock.Elapsed.TotalSeconds;
        float dt = lastFrame == 0 ? FrameTime : (float)(now - lastFrame);
        lastFrame = now;
        PlayerLoop.Tick(dt);
    }

    static readonly FieldInfo pending = typeof(Message).GetField("sendList", BindingFlags.NonPublic | BindingFlags.Static);

    /// <summary>
    /// Lets a command take effect: a few frames, and the replies of the servers that are due, up
    /// to a time (below the 2 s after which the game shows its waiting indicator).
    /// </summary>
    void Settle(float max = 1.8f)
    {
        double start = clock.Elapsed.TotalSeconds;
        int quiet = 0;
        while (true)
        {
            Frame();
            double t = clock.Elapsed.TotalSeconds - start;
            bool waiting = ((ICollection)pending.GetValue(null)).Count > 0 || WWW.inFlight > 0;
            quiet = waiting ? 0 : quiet + 1;
            if (t > max || (t > 0.2 && quiet >= 3)) return;
        }
    }

    public string Execute(string line)
    {
        string[] w = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return "";
        string arg = w.Length > 1 ? line.Trim().Substring(w[0].Length).Trim() : "";
        string result = "";
        switch (w[0])
        {
            case "show": return Show();
            case "wait": Frames(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture)); return "";
            case "click": result = Click(arg); break;
            case "type":
                if (w.Length < 2) return "usage: type PATH TEXT";
                result = Type(w[1], w.Length > 2 ? w[2] : ""); break;
            case "key":
                if (arg != "back") return "only 'key back' is known";
                Input.Press(KeyCode.Escape); break;
            case "qr": Device.ScanQR(arg); break;
            case "nfc": Device.ReadNfc(arg); break;
            case "plate":
                if (arg == "on") Device.Plate(true);
                else if (arg == "off") Device.Plate(false);
                else Device.PlateTop(arg);
                break;
            case "qq":
                if (w.Length < 2) cn.sharesdk.unity3d.ShareSDK.SignInAs(null, null);
                else cn.sharesdk.unity3d.ShareSDK.SignInAs(w[1], w.Length > 2 ? w[2] : w[1]);
                return "";
            case "server":
                if (server == null || w.Length < 3 || w[1] != "delay") return "usage: server delay SECONDS (with the server in this run)";
                server.delay = float.Parse(w[2], System.Globalization.CultureInfo.InvariantCulture);
                return "";
            case "quit":
                Application.Quit();
                quit = true;
                return "";
            default: return "unknown command: " + w[0] + " (show, click, type, wait, key back, qr, nfc, plate, qq, server delay, quit)";
        }
        Settle();
        if (Application.quitting) quit = true;
        return result;
    }

    static GameObject UIRoot { get { return GameObject.Find("UI Root"); } }

    /// <summary>An active object by its path under the UI root, or by the end of its path;
    /// PATH[N] is the Nth of several (list rows of one name).</summary>
    public static GameObject Find(string path, out string error)
    {
        error = null;
        GameObject root = UIRoot;
        int nth = 0;
        if (path.EndsWith("]") && path.LastIndexOf('[') > 0 && int.TryParse(path.Substring(path.LastIndexOf('[') + 1).TrimEnd(']'), out nth))
            path = path.Substring(0, path.LastIndexOf('['));
        Transform t = root == null || nth > 0 ? null : root.transform.Find(path);
        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
        List<GameObject> found = new List<GameObject>();
        if (root != null) Collect(root.transform, "", path, found);
        if (nth > 0 && nth <= found.Count) return found[nth - 1];
        if (found.Count == 1 && nth == 0) return found[0];
        error = found.Count == 0 ? "nothing visible at " + path : "more than one " + path + ": " + string.Join(", ", found.Select(PathOf));
        return null;
    }

    static void Collect(Transform t, string prefix, string path, List<GameObject> found)
    {
        foreach (Transform c in t)
        {
            if (!c.gameObject.activeSelf) continue;
            string p = prefix + c.name;
            if (p == path || p.EndsWith("/" + path) || (path.Contains("[") && Matches(c, path.Split('/')))) found.Add(c.gameObject);
            Collect(c, p + "/", path, found);
        }
    }

    /// <summary>
    /// Whether the path ends at t, where a part NAME[N] is the Nth visible one of that name
    /// among its siblings (list rows that all have one name).
    /// </summary>
    static bool Matches(Transform t, string[] parts)
    {
        for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
        {
            string name = parts[i];
            int n = 0, b = name.LastIndexOf('[');
            if (b > 0 && name.EndsWith("]") && int.TryParse(name.Substring(b + 1, name.Length - b - 2), out n)) name = name.Substring(0, b);
            if (t == null || t.name != name) return false;
            if (n > 0 && t.parent.Cast<Transform>().Where(x => x.gameObject.activeSelf && x.name == name).ToList().IndexOf(t) != n - 1) return false;
        }
        return true;
    }

    static string PathOf(GameObject go)
    {
        string p = go.name;
        for (Transform t = go.transform.parent; t != null && t.name != "UI Root"; t = t.parent) p = t.name + "/" + p;
        return p;
    }

    /// <summary>Clicks as NGUI does: an OnClick message to the object, unless it takes no clicks.</summary>
    string Click(string path)
    {
        string error;
        GameObject go = Find(path, out error);
        if (go == null) return error;
        Collider c = go.GetComponent<Collider>();
        UIButton b = go.GetComponent<UIButton>();
        if ((c != null && !c.enabled) || (b != null && !b.isEnabled)) return PathOf(go) + " is disabled";
        go.SendMessage("OnClick");
        return "";
    }

    string Type(string path, string text)
    {
        string error;
        GameObject go = Find(path, out error);
        if (go == null) return error;
        UIInput input = go.GetComponent<UIInput>();
        if (input == null) return PathOf(go) + " is no input";
        input.value = text;
        return "";
    }

    /// <summary>The screen: the visible windows as a tree, with texts, inputs and sprites.</summary>
    public static string Show()
    {
        StringBuilder sb = new StringBuilder();
        GameObject root = UIRoot;
        if (root != null)
            foreach (Transform t in root.transform) Print(t, 0, sb);
        return sb.ToString().TrimEnd('\n');
    }

    static void Print(Transform t, int depth, StringBuilder sb)
    {
        GameObject go = t.gameObject;
        // Nothing is seen of an object scaled to nothing (a collapsed menu).
        if (!go.activeSelf || t.localScale.x == 0 || t.localScale.y == 0) return;
        sb.Append(' ', depth * 2).Append(go.name);
        UILabel label = go.GetComponent<UILabel>();
        if (label != null) sb.Append(" \"").Append(label.text.Replace("\n", "\\n")).Append('"');
        UIInput input = go.GetComponent<UIInput>();
        if (input != null) sb.Append(" [").Append(input.value).Append(']');
        UISprite sprite = go.GetComponent<UISprite>();
        if (sprite != null && sprite.spriteName.Length > 0) sb.Append(" (").Append(sprite.spriteName).Append(')');
        UIProgressBar bar = go.GetComponent<UIProgressBar>();
        if (bar != null) sb.Append(" ").Append(Math.Round(bar.value * 100)).Append('%');
        Collider c = go.GetComponent<Collider>();
        UIButton b = go.GetComponent<UIButton>();
        if ((c != null && !c.enabled) || (b != null && !b.isEnabled)) sb.Append(" disabled");
        sb.Append('\n');
        foreach (Transform child in t) Print(child, depth + 1, sb);
    }
}
