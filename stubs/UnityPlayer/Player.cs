// Stand-in for the Unity player: loads the scenes, runs the frame loop and plays typed commands (one per line).
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Player
{
    private const int SettleFrames = 5;
    private const string Help = "commands: show [name] | click name | hold name seconds | type name text | key escape | drag x1 y1 x2 y2 | pinch d1 d2 | zoom delta | wait seconds | quit\n";

    public static void Start()
    {
        EngineLoop.Reset();
        EngineLoop.RegisterScene("SceneMainMenu", SceneMainMenu.Build);
        EngineLoop.RegisterScene("SceneSelectBoard", SceneSelectBoard.Build);
        EngineLoop.RegisterScene("SceneMatch", SceneMatch.Build);
        EngineLoop.RegisterScene("SceneHowToPlay", SceneHowToPlay.Build);
        EngineLoop.LoadSceneNow("SceneMainMenu");
        Frames(SettleFrames);
    }

    public static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Console.Write(Execute(line));
            if (EngineLoop.QuitRequested) { Console.WriteLine("(the game quit)"); break; }
        }
    }

    /// <summary>Runs one typed command and returns what it printed.</summary>
    public static string Execute(string commandLine)
    {
        var words = commandLine.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0] == "quit") { return ""; }
        try
        {
            string output = Run(words, commandLine.Trim());
            // Frames run only when a command asks for them, so the game stands still between typed
            // lines, unlike the Unity player, whose frame loop runs without pause.
            if (words[0] != "show") { Frames(SettleFrames); }
            return output;
        }
        catch (UsageException e)
        {
            return e.Message + "\n" + Help;
        }
        catch (Exception e)
        {
            // As Unity's event system does, a handler's exception goes to the log and the game goes on.
            Debug.LogException(e);
            return "error: " + e.Message + "\n";
        }
    }

    private static string Run(string[] w, string line)
    {
        switch (w[0])
        {
            case "show":
                if (w.Length == 1) { return Tree(EngineLoop.RootObjects.Where(go => go.activeSelf)); }
                return WithObject(w[1], go => Tree(new[] { go }));
            case "click":
                Need(w, 2);
                return WithObject(w[1], Click);
            case "hold":
                Need(w, 3);
                float seconds = Number(w[2]);
                return WithObject(w[1], go => Hold(go, seconds));
            case "type":
                Need(w, 2);
                return WithObject(w[1], go => Type(go, line.Substring(line.IndexOf(w[1], 4) + w[1].Length).Trim()));
            case "key":
                Need(w, 2);
                if (!Enum.TryParse(w[1], true, out KeyCode key)) { throw new UsageException("unknown key: " + w[1]); }
                Input.SimulateKeyDown(key);
                return "";
            case "drag":
                Need(w, 5);
                return Drag(new Vector3(Number(w[1]), Number(w[2]), 0f), new Vector3(Number(w[3]), Number(w[4]), 0f));
            case "pinch":
                Need(w, 3);
                return Pinch(Number(w[1]), Number(w[2]));
            case "zoom":
                Need(w, 2);
                Input.SimulateScroll(Number(w[1]));
                return "";
            case "wait":
                Need(w, 2);
                EngineLoop.RunSeconds(Number(w[1]));
                return "";
        }
        throw new UsageException("unknown command: " + w[0]);
    }

    private static void Need(string[] w, int count)
    {
        if (w.Length < count) { throw new UsageException("missing arguments for " + w[0]); }
    }

    private static float Number(string s)
    {
        if (!float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float value)) { throw new UsageException("not a number: " + s); }
        return value;
    }

    private class UsageException : Exception
    {
        public UsageException(string message) : base(message) { }
    }

    private static void Frames(int count)
    {
        for (int i = 0; i < count; i++) { EngineLoop.RunFrame(); }
    }

    // Names: the first active object with that name (depth-first, roots in order); "Parent/Child" narrows by parents.

    private static string WithObject(string path, Func<GameObject, string> action)
    {
        var go = Find(path);
        return go == null ? "no active object named " + path + "\n" : action(go);
    }

    private static GameObject Find(string path)
    {
        var names = path.Split('/');
        foreach (var root in EngineLoop.RootObjects)
        {
            var found = Find(root.transform, names);
            if (found != null) { return found; }
        }
        return null;
    }

    private static GameObject Find(Transform t, string[] names)
    {
        if (!t.gameObject.activeSelf) { return null; }
        if (Matches(t, names)) { return t.gameObject; }
        foreach (Transform child in t)
        {
            var found = Find(child, names);
            if (found != null) { return found; }
        }
        return null;
    }

    private static bool Matches(Transform t, string[] names)
    {
        for (int i = names.Length - 1; i >= 0; i--, t = t.parent)
        {
            if (t == null || t.gameObject.name != names[i]) { return false; }
        }
        return true;
    }

    // Input.

    private static string Click(GameObject go)
    {
        for (var t = go.transform; t != null; t = t.parent)
        {
            // Like a raycast, the click goes to the nearest button or trigger up the hierarchy.
            var button = t.GetComponent<Button>();
            // onClick is invoked without checking the Button's state, while Unity's Button ignores
            // a click unless it is active, enabled and interactable.
            if (button != null) { button.onClick.Invoke(); return ""; }
            if (t.GetComponent<EventTrigger>() != null) { return Hold(t.gameObject, 0f); }
        }
        if (go.GetComponent<SpriteRenderer>() != null && Camera.main != null)
        {
            var screen = Camera.main.WorldToScreenPoint(go.transform.position);
            Input.SimulateMouse(screen, true);
            EngineLoop.RunFrame();
            Input.SimulateMouse(screen, false);
            return "";
        }
        return go.name + " is not clickable\n";
    }

    private static string Hold(GameObject go, float seconds)
    {
        if (go.GetComponent<EventTrigger>() == null) { return go.name + " has no EventTrigger\n"; }
        ExecuteEvents.Execute(go, new PointerEventData(EventSystem.current), ExecuteEvents.pointerDownHandler);
        EngineLoop.RunFrame();
        EngineLoop.RunSeconds(seconds);
        ExecuteEvents.Execute(go, new PointerEventData(EventSystem.current), ExecuteEvents.pointerUpHandler);
        return "";
    }

    private static string Type(GameObject go, string text)
    {
        var input = go.GetComponent<InputField>();
        if (input == null) { return go.name + " is not an InputField\n"; }
        input.text = text;
        return "";
    }

    private static string Drag(Vector3 from, Vector3 to)
    {
        const int steps = 10;
        Input.SimulateMouse(from, true);
        EngineLoop.RunFrame();
        for (int i = 1; i <= steps; i++)
        {
            Input.SimulateMouse(Vector3.Lerp(from, to, (float)i / steps), true);
            EngineLoop.RunFrame();
        }
        Input.SimulateMouse(to, false);
        return "";
    }

    /// <summary>Two fingers about the middle of the screen, from d1 to d2 pixels apart; as Unity does, the first also drives the mouse.</summary>
    private static string Pinch(float from, float to)
    {
        const int steps = 10;
        var middle = new Vector2(Screen.width / 2f, Screen.height / 2f);
        var first = middle;
        for (int i = 0; i <= steps; i++)
        {
            float half = (from + (to - from) * i / steps) / 2f;
            first = new Vector2(middle.x - half, middle.y);
            Input.SimulateTouches(first, new Vector2(middle.x + half, middle.y));
            Input.SimulateMouse(first, true);
            EngineLoop.RunFrame();
        }
        Input.SimulateTouches();
        Input.SimulateMouse(first, false);
        return "";
    }

    // Screen output: active objects as an indented tree.

    private static string Tree(System.Collections.Generic.IEnumerable<GameObject> roots)
    {
        var sb = new StringBuilder();
        foreach (var root in roots) { Tree(root.transform, 0, sb); }
        return sb.ToString();
    }

    private static void Tree(Transform t, int depth, StringBuilder sb)
    {
        if (!t.gameObject.activeSelf) { return; }
        sb.Append(' ', depth * 2).Append(t.gameObject.name).Append(Describe(t.gameObject)).Append('\n');
        foreach (Transform child in t) { Tree(child, depth + 1, sb); }
    }

    private static string Describe(GameObject go)
    {
        var sb = new StringBuilder();
        if (go.GetComponent<Button>() != null) { sb.Append(" (button)"); }
        if (go.GetComponent<EventTrigger>() != null) { sb.Append(" (trigger)"); }
        var text = go.GetComponent<Text>();
        if (text != null) { sb.Append(" \"").Append((text.text ?? "").Replace("\n", "\\n")).Append('"'); Colour(sb, text.color); }
        var input = go.GetComponent<InputField>();
        if (input != null) { sb.Append(" input=\"").Append(input.text).Append('"'); }
        var image = go.GetComponent<Image>();
        if (image != null && !image.enabled) { sb.Append(" enabled=false"); }
        else if (image != null)
        {
            SpriteName(sb, go, image.sprite);
            Colour(sb, image.color);
            if (image.fillAmount < 1f) { sb.Append(" fill=").Append(image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture)); }
        }
        var renderer = go.GetComponent<SpriteRenderer>();
        if (renderer != null && !renderer.enabled) { sb.Append(" enabled=false"); }
        else if (renderer != null)
        {
            SpriteName(sb, go, renderer.sprite);
            Colour(sb, renderer.color);
        }
        return sb.ToString();
    }

    private static void SpriteName(StringBuilder sb, GameObject go, Sprite sprite)
    {
        // A blank sprite named after its own object says nothing more.
        if (sprite == null) { sb.Append(" [no sprite]"); }
        else if (sprite.name != go.name) { sb.Append(" [").Append(sprite.name).Append(']'); }
    }

    private static void Colour(StringBuilder sb, Color c)
    {
        if (c.r == 1f && c.g == 1f && c.b == 1f && c.a == 1f) { return; }
        sb.Append(string.Format(CultureInfo.InvariantCulture, " color=({0:0.##},{1:0.##},{2:0.##},{3:0.##})", c.r, c.g, c.b, c.a));
    }
}
