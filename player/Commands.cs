// The player's commands (one a line): what a finger, the back key, the OS and the eye do to the
// running game. Only wait, press, drag, tap and key run frames; the others act between frames.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Commands
{
    /// <summary>
    /// Frames a drag takes to move from its start to its end (the press frame, the release frame
    /// and a frame or two until physics has stepped come on top: about a quarter of a second).
    /// </summary>
    public const int DragSteps = 12;

    /// <summary>
    /// Runs one command line and prints what it has to say. Returns false once the player stops:
    /// after quit, or when the game has called Application.Quit (OnApplicationQuit has then been
    /// sent).
    /// </summary>
    public static bool Execute(string line)
    {
        string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
            return true;
        try
        {
            switch (words[0])
            {
                case "wait":
                    EngineHost.Run(Number(words[1]));
                    break;
                case "press":
                    Press(words[1], words.Skip(2).ToArray());
                    break;
                case "drag":
                    Drag(Point(words[1], words[2]), Point(words[3], words[4]));
                    break;
                case "tap":
                    Drag(Point(words[1], words[2]), Point(words[1], words[2]));
                    break;
                case "key":
                    EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                    // The key is down for one frame and up (GetKeyUp) on the next.
                    EngineHost.Frame();
                    EngineHost.Frame();
                    break;
                case "answer":
                    Answer(words[1]);
                    break;
                case "pause":
                    EngineHost.ApplicationPause(true);
                    break;
                case "resume":
                    EngineHost.ApplicationPause(false);
                    break;
                case "show":
                    Console.Out.Write(Show());
                    break;
                case "quit":
                    EngineHost.ApplicationQuit();
                    return false;
                default:
                    Console.Out.WriteLine("unknown command: " + words[0]);
                    break;
            }
        }
        catch (IndexOutOfRangeException)
        {
            Console.Out.WriteLine("missing arguments: " + line.Trim());
        }
        catch (FormatException e)
        {
            Console.Out.WriteLine("bad argument: " + e.Message);
        }
        catch (ArgumentException e)
        {
            Console.Out.WriteLine("bad argument: " + e.Message);
        }
        if (EngineHost.QuitRequested)
        {
            EngineHost.ApplicationQuit();
            return false;
        }
        return true;
    }

    static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    static Vector3 Point(string x, string y)
    {
        return new Vector3(Number(x), Number(y), 0f);
    }

    /// <summary>
    /// Touch down at from, move to `to` over DragSteps frames, release there (then frames until
    /// one physics step has run). A tap is a drag that does not move.
    /// </summary>
    static void Drag(Vector3 from, Vector3 to)
    {
        EngineHost.SetMouse(from, true);
        EngineHost.Frame();
        int steps = from == to ? 0 : DragSteps;
        for (int i = 1; i <= steps; i++)
        {
            EngineHost.SetMouse(Vector3.Lerp(from, to, (float)i / steps), true);
            EngineHost.Frame();
        }
        EngineHost.SetMouse(to, false);
        EngineHost.Frame();
        // The lifted finger stays off the screen until physics has stepped once, so a release
        // that fires the copter is taken before the next touch.
        float released = Time.fixedTime;
        while (Time.fixedTime <= released && !EngineHost.QuitRequested)
            EngineHost.Frame();
    }

    static void Answer(string answer)
    {
        if (AndroidDialog.Current == null)
        {
            Console.Out.WriteLine("answer: no dialog is open");
            return;
        }
        AndroidDialog.Current.Answer((AndroidDialogResult)Enum.Parse(typeof(AndroidDialogResult), answer, true));
    }

    /// <summary>
    /// What a button's onClick does: calls Type.Method on the n-th active instance of the type
    /// (target "Type#n.Method", n from 1), then runs one frame. A button that is not interactable
    /// (an AnimatedButton or Selectable on that object) does nothing. An exception the call
    /// throws is logged, as Unity logs a failing click.
    /// </summary>
    static void Press(string target, string[] args)
    {
        int dot = target.LastIndexOf('.');
        if (dot <= 0)
            throw new FormatException("press wants Type[#n].Method, not " + target);
        string typeName = target.Substring(0, dot), methodName = target.Substring(dot + 1);
        int n = 1;
        int hash = typeName.IndexOf('#');
        if (hash >= 0)
        {
            n = int.Parse(typeName.Substring(hash + 1), CultureInfo.InvariantCulture);
            typeName = typeName.Substring(0, hash);
        }
        Type type = FindType(typeName);
        if (type == null)
        {
            Console.Out.WriteLine("press: no type " + typeName);
            return;
        }
        Object[] found = Object.FindObjectsOfType(type);
        if (found.Length < n || n < 1)
        {
            Console.Out.WriteLine("press: " + found.Length + " active " + typeName + ", not #" + n);
            return;
        }
        MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public)
            .Where(m => m.Name == methodName && !m.IsGenericMethodDefinition
                && m.GetParameters().Count(p => !p.HasDefaultValue) <= args.Length && m.GetParameters().Length >= args.Length)
            .OrderBy(m => m.GetParameters().Length)
            .FirstOrDefault();
        if (method == null)
        {
            Console.Out.WriteLine("press: " + typeName + " has no public " + methodName + " taking " + args.Length + " argument(s)");
            return;
        }
        GameObject button = ((Component)found[n - 1]).gameObject;
        Ricimi.AnimatedButton animated = button.GetComponent<Ricimi.AnimatedButton>();
        Selectable selectable = button.GetComponent<Selectable>();
        if ((animated != null && !animated.interactable) || (selectable != null && !selectable.interactable))
        {
            Console.Out.WriteLine("press: " + typeName + " (" + button.name + ") is not interactable");
            return;
        }
        ParameterInfo[] parameters = method.GetParameters();
        object[] values = new object[parameters.Length];
        for (int i = 0; i < parameters.Length; i++)
            values[i] = i < args.Length ? Convert(args[i], parameters[i].ParameterType) : parameters[i].DefaultValue;
        try
        {
            method.Invoke(found[n - 1], values);
        }
        catch (TargetInvocationException e)
        {
            Debug.LogException(e.InnerException ?? e);
        }
        EngineHost.Frame();
    }

    static object Convert(string text, Type type)
    {
        if (type == typeof(string))
            return text;
        if (type == typeof(int))
            return int.Parse(text, CultureInfo.InvariantCulture);
        if (type == typeof(float))
            return Number(text);
        if (type == typeof(bool))
            return bool.Parse(text);
        if (type.IsEnum)
            return Enum.Parse(type, text, true);
        throw new FormatException("cannot type a " + type.Name + " (" + text + ")");
    }

    /// <summary>
    /// A component type by its name; the game's own types first, then the plugins' and the
    /// engine's.
    /// </summary>
    static Type FindType(string name)
    {
        var assemblies = new[] { typeof(UIController).Assembly, typeof(Commands).Assembly, typeof(Ricimi.Popup).Assembly, typeof(Component).Assembly };
        foreach (Assembly assembly in assemblies)
            foreach (Type type in assembly.GetTypes())
                if ((type.Name == name || type.FullName == name) && typeof(Component).IsAssignableFrom(type))
                    return type;
        return null;
    }

    /// <summary>
    /// The screen as text: the menu page, the open pop-ups and in-game panels, the native
    /// dialog, the game state, then every text on an active object (UI Text and 3-D TextMesh)
    /// as "parent/object: text".
    /// </summary>
    public static string Show()
    {
        var sb = new StringBuilder();
        UIController ui = UIController.Instance;
        if (ui != null)
        {
            UltimateMenu menu = ui.UltimateMenuObject;
            string page = !menu.gameObject.activeInHierarchy ? "closed"
                : string.Join(", ", new[] { "MainMenu", "RootMenuController", "PlayerMenu", "SettingsUI" }
                    .Where(t => Object.FindObjectOfType(FindType(t)) != null).Select(PageName));
            sb.AppendLine("menu: " + page);
        }
        foreach (Ricimi.Popup popup in Object.FindObjectsOfType<Ricimi.Popup>())
            sb.AppendLine("popup: " + MainComponent(popup.gameObject) + " (" + popup.name + ")");
        foreach (string panel in new[] { "ReviveUI", "LevelFailedUI", "LevelCompletedUI", "LevelDescriptionUI", "PlayerLevelUpController" })
            if (Object.FindObjectsOfType(FindType(panel)).Any(o => ((Component)o).GetComponent<Ricimi.Popup>() == null))
                sb.AppendLine("panel: " + panel);
        if (AndroidDialog.Current != null)
            sb.AppendLine("dialog: open (answer yes|no)");
        if (GameModeController.Instance != null && ThemeController.Instance != null && ui != null)
        {
            CopterController copter = Object.FindObjectOfType<CopterController>();
            string place = "hidden";
            if (copter != null && copter.copterHull_object.activeInHierarchy)
            {
                Vector3 p = copter.copterHull.position;
                place = string.Format(CultureInfo.InvariantCulture, "at ({0:0.0}, {1:0.0}) {2}", p.x, p.y,
                    copter.copterHull.velocity.magnitude < 0.5f ? "still" : "moving");
            }
            sb.AppendLine(string.Format("game: {0}, {1}, level {2}, copter {3}", GameModeController.Instance.CurrentMode,
                ui.Paused ? "paused" : "playing", ThemeController.Instance.GetCurrent().LeaderBoardId, place));
        }
        foreach (Text text in Object.FindObjectsOfType<Text>())
            if (text.enabled && text.text.Length > 0)
                sb.AppendLine("  " + PathOf(text.transform) + ": " + text.text.Replace("\n", " / "));
        foreach (TextMesh text in Object.FindObjectsOfType<TextMesh>())
            if (text.text.Length > 0)
                sb.AppendLine("  " + PathOf(text.transform) + ": " + text.text.Replace("\n", " / "));
        return sb.ToString();
    }

    static string PageName(string type)
    {
        switch (type)
        {
            case "MainMenu": return "Home";
            case "RootMenuController": return "Copters";
            case "PlayerMenu": return "Player";
            default: return "Settings";
        }
    }

    /// <summary>
    /// The pop-up's own script: the first of the game's scripts on it.
    /// </summary>
    static string MainComponent(GameObject go)
    {
        foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
            if (mb.GetType().Assembly == typeof(UIController).Assembly && !(mb is MenuLocalization))
                return mb.GetType().Name;
        return "Popup";
    }

    static string PathOf(Transform t)
    {
        return t.parent == null ? t.name : t.parent.name + "/" + t.name;
    }
}
