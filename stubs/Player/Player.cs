// Stand-in for the Unity player: it does Unity's part and no more. It builds the scene, runs frames
// (about 60 a second) and reads typed commands from standard input, one a line, standing for a
// user's clicks: click OBJECT METHOD [ARG], pick OBJECT VALUE, wait SECONDS, show.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;

public static class Player
{
    /// <summary>One object a component, named after it, in the order their Start runs in.</summary>
    static readonly string[] scene = { "middlewear", "VirtualDevice", "connectionChecker", "panel_Graph", "VectorLine",
        "panel_currentState", "panel_parent", "panel_popup", "panel_reportMaker", "numberpad", "cameraCapture",
        "exitManager", "FileDialog", "panel_Connect", "panel_adjust", "panel_adjust_liact", "panel_infotable" };

    static readonly string[] hidden = { "panel_adjust", "panel_adjust_liact", "panel_infotable", "panel_popup",
        "panel_reportMaker", "numberpad" };

    [STAThread]
    public static int Main()
    {
        Build();
        ConcurrentQueue<string> typed = new ConcurrentQueue<string>();
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) typed.Enqueue(line);
            typed.Enqueue(null);
        });
        reader.IsBackground = true;
        reader.Start();

        while (!PlayerLoop.quitting)
        {
            PlayerLoop.Frame();
            // Each frame is followed by a fixed 16 ms sleep, so a frame takes at least that long
            // plus its own work, unlike a Unity player, whose pace follows vsync or
            // Application.targetFrameRate.
            Thread.Sleep(16);
            string line;
            if (typed.TryDequeue(out line))
            {
                // A null line marks the end of standard input, and the player quits then; a Unity
                // player takes its input from clicks and does not read standard input.
                if (line == null) Application.Quit();
                else Console.Write(Command(line));
            }
        }
        return 0;
    }

    public static void Build()
    {
        PlayerLoop.Reset();
        PlayerPrefs.Reload();
        foreach (string name in scene)
            new GameObject(name).AddComponent(typeof(Player).Assembly.GetType(name));
        Find("cameraCapture").AddComponent<Camera>();
        Find("panel_adjust_liact").AddComponent<adjust_liact>();
        foreach (string name in new[] { "panel_adjust", "panel_adjust_liact", "panel_infotable" })
            Find(name).AddComponent<btn_openCLose>();

        foreach (GameObject go in GameObject.all.ToArray())
            foreach (Component c in go.components.ToArray())
                Wire(c);

        panel_Graph graph = Find("panel_Graph").GetComponent<panel_Graph>();
        graph.pop_maxvolt_ch1.value = "2 V";
        graph.pop_maxvolt_ch2.value = "2 V";
        graph.pop_xLength.value = "30 ms";
        foreach (string name in hidden) Find(name).SetActive(false);
    }

    /// <summary>Every widget field gets its own object; GameObject fields point at the objects they name.</summary>
    static void Wire(Component c)
    {
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (f.FieldType == typeof(GameObject))
            {
                // References are filled in by matching field names to object names, whereas Unity
                // fills them from the references saved in the scene.
                f.SetValue(c, c is btn_openCLose ? c.gameObject : Find(f.Name == "panel_connection" ? "panel_Connect" : f.Name));
            }
            else if (typeof(Component).IsAssignableFrom(f.FieldType))
            {
                GameObject go = new GameObject(c.GetType().Name + "." + f.Name);
                go.transform.parent = c.transform;
                Component widget = go.AddComponent(f.FieldType);
                f.SetValue(c, widget);
                if (f.Name.StartsWith("input_") || (c is adjust_liact && !f.Name.StartsWith("label_settingInfo")))
                    go.AddComponent<myinput>().label_present = (UILabel)widget;
            }
        }
    }

    public static GameObject Find(string name)
    {
        // Inactive objects are found too, and a missing name throws, unlike Unity's
        // GameObject.Find, which returns null and only finds active objects.
        GameObject go = GameObject.all.Find(o => o.name == name);
        if (go == null) throw new ArgumentException("no object " + name);
        return go;
    }

    /// <summary>Carries out one typed command and returns what it prints.</summary>
    public static string Command(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.Length == 0 ? "" : words[0])
            {
                case "click":
                    string[] call = words[2].Split(new[] { ' ' }, 2);
                    Click(Find(words[1]), call[0], call.Length > 1 ? call[1] : null);
                    return "";
                case "pick":
                    Pick(Find(words[1]), words[2]);
                    return "";
                case "wait":
                    float until = PlayerLoop.time + float.Parse(words[1], CultureInfo.InvariantCulture);
                    while (PlayerLoop.time < until && !PlayerLoop.quitting)
                    {
                        PlayerLoop.Frame();
                        Thread.Sleep(16);
                    }
                    return "";
                case "show":
                    return Show();
                default:
                    return "unknown command: " + line + "\n";
            }
        }
        catch (Exception e)
        {
            return "error: " + (e.InnerException ?? e).Message + "\n";
        }
    }

    static void Click(GameObject go, string method, string arg)
    {
        foreach (Component c in go.components)
            foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
            {
                ParameterInfo[] p = m.GetParameters();
                if (m.Name == method && p.Length == (arg == null ? 0 : 1))
                {
                    m.Invoke(c, arg == null ? null : new[] { Convert.ChangeType(arg, p[0].ParameterType, CultureInfo.InvariantCulture) });
                    return;
                }
            }
        throw new ArgumentException(go.name + " has no " + method);
    }

    static void Pick(GameObject go, string value)
    {
        UIPopupList popup = go.GetComponent<UIPopupList>();
        UIToggle toggle = go.GetComponent<UIToggle>();
        UIProgressBar slider = go.GetComponent<UIProgressBar>();
        if (popup != null) popup.value = value;
        else if (toggle != null) toggle.value = bool.Parse(value);
        else if (slider != null) slider.value = float.Parse(value, CultureInfo.InvariantCulture);
        else throw new ArgumentException(go.name + " is not a popup list, toggle or slider");
    }

    /// <summary>The screen: each object, active or hidden, then what each widget on an active object shows.</summary>
    public static string Show()
    {
        StringBuilder screen = new StringBuilder();
        foreach (GameObject go in GameObject.all)
            if (go.transform.parent == null)
                screen.AppendLine(go.name + ": " + (go.activeSelf ? "active" : "hidden"));
        foreach (GameObject go in GameObject.all)
            if (go.activeInHierarchy)
                foreach (Component c in go.components)
                {
                    string shown = Describe(c);
                    if (shown != null) screen.AppendLine(go.name + ": " + shown);
                }
        return screen.ToString();
    }

    static string Describe(Component c)
    {
        if (c is UILabel) return "text \"" + ((UILabel)c).text.Replace("\n", "\\n") + "\" " + ((UILabel)c).color;
        if (c is UISprite) return "color " + ((UISprite)c).color;
        if (c is UITexture)
        {
            Texture t = ((UITexture)c).mainTexture;
            return t == null ? "no texture" : "texture " + t.width + "x" + t.height;
        }
        if (c is UIProgressBar) return "value " + ((UIProgressBar)c).value.ToString("0.00", CultureInfo.InvariantCulture);
        if (c is UIToggle) return "value " + ((UIToggle)c).value;
        if (c is UIPopupList) return "value " + ((UIPopupList)c).value;
        LineRenderer line = c as LineRenderer;
        if (line == null) return null;
        StringBuilder points = new StringBuilder(line.enabled ? "shown," : "hidden,");
        points.Append(" " + line.positionCount + " points:");
        for (int i = 0; i < line.positionCount; i++)
            points.Append(" " + (line.GetPosition(i).y / VectorLine.Instance.height).ToString("0.00", CultureInfo.InvariantCulture));
        return points.ToString();
    }
}
