// The host: starts the game at Title, reads one command a line from standard input, runs frames
// and prints what the screen would show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // UTF-8 output lets the Japanese object names and texts in the screen dump print as
        // characters.
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        // Scenes must be registered before Shell.Start loads Title by name.
        Scenes.Setup();
        Shell.Start();
        // The screen is printed once before any command, so the transcript opens with the Title
        // state.
        Console.Write(Shell.Screen());
        string line;
        // The loop ends in three ways: when input runs out, when Host.QuitRequested is set, or
        // when Execute returns false for the quit command. Each line is echoed with "> " so the
        // output reads as a transcript of input and results.
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            try
            {
                // Only these exception types are caught and printed indented. They come from a
                // missing argument word, a bad number, an unknown KeyCode, or a name Find cannot
                // resolve. The session then goes on, while any other exception still ends Main.
                if (!Shell.Execute(line, Console.Out)) break;
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("  " + e.Message);
            }
        }
    }
}

public static class Shell
{
    /// <summary>
    /// These are the map tile kinds. List counts them instead of listing each one, and Map draws
    /// them even when inactive and orders them beneath other objects.
    /// </summary>
    static readonly string[] tiles = { "Wall", "Wall2", "Wall3", "Room", "Trail", "MapNotObject", "BoundAry", "StartRoom", "GoalDoor" };
    /// <summary>
    /// These are the letters Map draws for each kind; the three wall kinds share '#'. A kind not
    /// listed here falls back to 'E' if it is tagged Enemy, or 'i' if it has an ItemStatus.
    /// </summary>
    static readonly Dictionary<string, char> letters = new Dictionary<string, char>
    {
        ["Wall"] = '#', ["Wall2"] = '#', ["Wall3"] = '#', ["MapNotObject"] = 'X', ["Room"] = '.', ["Trail"] = ',',
        ["BoundAry"] = '-', ["StartRoom"] = 'S', ["GoalDoor"] = 'G',
        ["ドア"] = 'D', ["鉄格子&レバー"] = 'H', ["針トラップ"] = 'T', ["毒トラップ"] = 'P', ["アイテムボックス"] = 'B',
        ["階段"] = '>', ["特効薬"] = '!', ["Player"] = '@', ["Player1"] = '@',
    };

    /// <summary>Loads Title, as the player does at its start.</summary>
    public static void Start()
    {
        Host.LoadScene("Title");
        // One frame follows the load, as after the other commands that change the game.
        Host.Frame();
    }

    /// <summary>
    /// Strips the suffix so an instantiated copy matches its prefab's name, e.g. "Wall(Clone)"
    /// becomes "Wall".
    /// </summary>
    static string Kind(GameObject g) => g.name.Replace("(Clone)", "");

    /// <summary>
    /// The invariant culture makes "0.5" parse the same whatever the machine's locale is.
    /// </summary>
    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>Runs one command; false when the host should end.</summary>
    public static bool Execute(string line, TextWriter output)
    {
        // Runs of spaces count as one separator, and blank lines or lines starting with # do
        // nothing.
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return true;
        switch (w[0])
        {
            case "quit":
                return false;
            case "wait":
                // The argument is in seconds, run at 60 frames a second and rounded. "wait 0.5"
                // runs 30 frames, and "wait 0.01" rounds 0.6 up to one frame. The loop stops early
                // if the game asks to quit.
                for (int i = 0; i < Math.Round(Number(w[1]) * 60) && !Host.QuitRequested; i++) Host.Frame();
                break;
            case "press":
                Host.Press(w[1]);
                Host.Frame();
                break;
            case "release":
                Host.Release(w[1]);
                Host.Frame();
                break;
            case "click":
                // A press and a release, each followed by a frame, so code that reads the button
                // sees it go down and then up.
                Host.Press(w[1]);
                Host.Frame();
                Host.Release(w[1]);
                Host.Frame();
                break;
            case "key":
                Host.Key(Enum.Parse<KeyCode>(w[1]));
                Host.Frame();
                break;
            case "axis":
                // Every word between the command and the last word forms the axis name, so "axis
                // Mouse ScrollWheel 1" sets "Mouse ScrollWheel" to 1. No frame runs, so the value
                // waits for the next command that runs one.
                Host.Axis(string.Join(" ", w.Skip(1).Take(w.Length - 2)), Number(w[w.Length - 1]));
                break;
            case "send":
                // The optional fourth word goes to the method as a string argument; without it the
                // argument is null.
                Find(w[1]).SendMessage(w[2], w.Length > 3 ? w[3] : null);
                Host.Frame();
                break;
            case "enter":
            case "stay":
            case "exit":
                // The command word becomes the callback suffix: "enter" gives "Enter", so each
                // object receives OnTriggerEnter.
                Touch(char.ToUpper(w[0][0]) + w[0].Substring(1), Find(w[1]), Find(w[2]));
                Host.Frame();
                break;
            case "load":
                // The scene manager is called directly, and two frames run afterwards where other
                // commands run one.
                SceneManager.LoadScene(w[1]);
                Host.Frame();
                Host.Frame();
                break;
            case "seed":
                // Seeds UnityEngine.Random so later draws from it repeat from run to run; no frame
                // runs.
                UnityEngine.Random.InitState(int.Parse(w[1]));
                break;
            case "list":
                // list and map print their own view instead of the screen and run no frame.
                output.Write(List(w.Length > 1 ? w[1] : null));
                return !Host.QuitRequested;
            case "map":
                output.Write(Map());
                return !Host.QuitRequested;
            case "show":
                // show runs no frame and only reaches the screen print below.
                break;
            default:
                // An unknown command prints a note and keeps the host running without printing the
                // screen.
                output.WriteLine("unknown command: " + w[0]);
                return true;
        }
        // Every command that leaves the switch by break prints the screen.
        output.Write(Screen());
        return !Host.QuitRequested;
    }

    /// <summary>
    /// The active objects of that name, or whose name goes on with its quality or bullets
    /// ("カタナ" finds "カタナ +2"): what the player holds last, the others nearest to the player first.
    /// </summary>
    static IEnumerable<GameObject> Named(string name)
    {
        // The player is found only to measure distances. With no player, every distance is 0 and
        // the stable OrderBy keeps the SceneObjects order.
        GameObject player = GameObject.FindWithTag("Player");
        // A match is the exact name, or the name followed by a space or "(". So "ゾンビ" also matches
        // "ゾンビ(銃)". Objects under a Player-tagged root, but not the root itself, sort last, and
        // the rest sort nearest first by squared distance. The query is lazy and is evaluated
        // again on each enumeration.
        return Host.SceneObjects()
            .Where(g => g.activeInHierarchy && (g.name == name || g.name.StartsWith(name + " ") || g.name.StartsWith(name + "(")))
            .OrderBy(g => g.transform.root.tag == "Player" && g.transform.root != g.transform ? 1 : 0)
            .ThenBy(g => player == null ? 0 : (g.transform.position - player.transform.position).sqrMagnitude);
    }

    /// <summary>The first of Named(NAME); NAME#2 is the second one, A/B the child B of A, inactive too.</summary>
    public static GameObject Find(string spec)
    {
        // In a spec such as "ゾンビ#2/Attack", the '#' part is a 1-based index into Named's order,
        // and each '/' part is a child looked up by transform.Find.
        string[] path = spec.Split('/');
        string[] first = path[0].Split('#');
        // ElementAtOrDefault gives null past the end or for "#0" (index -1). So "X#5" with three
        // matches throws the error below.
        GameObject found = Named(first[0]).ElementAtOrDefault(first.Length > 1 ? int.Parse(first[1]) - 1 : 0);
        if (found == null) throw new ArgumentException("no active object named " + path[0]);
        foreach (string part in path.Skip(1))
        {
            // Each path step must exist, or the error names the object reached so far.
            found = found.transform.Find(part)?.gameObject ?? throw new ArgumentException("no child " + part + " in " + found.name);
        }
        return found;
    }

    /// <summary>Each gets OnTrigger(kind) with the other's first collider that is on, if any.</summary>
    static void Touch(string kind, GameObject a, GameObject b)
    {
        // Only enabled colliders count. If one side has none, that side is not passed to the other
        // object, so the other gets no callback.
        Collider ca = a.GetComponents<Collider>().FirstOrDefault(c => c.enabled), cb = b.GetComponents<Collider>().FirstOrDefault(c => c.enabled);
        if (cb != null) a.SendMessage("OnTrigger" + kind, cb);
        if (ca != null) b.SendMessage("OnTrigger" + kind, ca);
    }

    /// <summary>What the screen would show: texts, gauges, icons, visible effects, the hand.</summary>
    public static string Screen()
    {
        var s = new StringWriter();
        // The header names the active scene and flags Time.timeScale 0.
        s.WriteLine("[" + SceneManager.GetActiveScene().name + "]" + (Time.timeScale == 0 ? " (time stopped)" : ""));
        // Only active objects are shown, in SceneObjects order. A Text shows when it is enabled,
        // non-empty and not fully transparent, with newlines turned into " / " to keep one line
        // per object.
        foreach (GameObject g in Host.SceneObjects().Where(g => g.activeInHierarchy))
        {
            Text text = g.GetComponent<Text>();
            if (text != null && text.enabled && text.text != "" && text.color.a > 0)
                s.WriteLine("  " + g.name + ": " + text.text.Replace("\n", " / "));
            Slider slider = g.GetComponent<Slider>();
            // Sliders print whatever their state, as value / maxValue.
            if (slider != null) s.WriteLine("  " + g.name + ": " + slider.value + " / " + slider.maxValue);
            Image image = g.GetComponent<Image>();
            // An Image with a sprite prints the sprite name. Without one it prints its colour,
            // unless it is an ITEMBOX slot.
            if (image != null && image.enabled && image.sprite != null && image.color.a > 0)
                s.WriteLine("  " + g.name + ": [" + image.sprite.name + "]");
            else if (image != null && image.enabled && image.color.a > 0 && g.tag != "ITEMBOX")
                s.WriteLine("  " + g.name + ": " + image.color);
        }
        // The hand line appears only when a Player-tagged object has a PlayerItemBox. A torch
        // counts as held when TorchEquipPoint has any child.
        PlayerItemBox box = GameObject.FindWithTag("Player")?.GetComponent<PlayerItemBox>();
        if (box != null)
        {
            string torch = box.TorchEquipPoint.transform.childCount > 0 ? ", torch in hand" : "";
            s.WriteLine("  hand: " + (box.GetEquipWeapon() ? box.GetEquipWeapon().name : "nothing") + torch);
        }
        return s.ToString();
    }

    /// <summary>Active objects (named name, in Find's order), with their positions; without a name, the scene's top objects.</summary>
    public static string List(string name)
    {
        var s = new StringWriter();
        IEnumerable<GameObject> all = Host.SceneObjects().Where(g => g.activeInHierarchy);
        // With a name, List uses Named's filter and order. Without one, it shows top-level objects
        // and children of MAP, leaving out tile kinds.
        IEnumerable<GameObject> shown = name != null ? Named(name)
            : all.Where(g => (g.transform.parent == null || g.transform.parent.name == "MAP") && !tiles.Contains(Kind(g)));
        foreach (GameObject g in shown) s.WriteLine("  " + g.name + " " + g.transform.position);
        if (name == null)
        {
            // Tiles are then counted per kind, inactive ones included.
            foreach (var kind in Host.SceneObjects().Where(g => tiles.Contains(Kind(g))).GroupBy(Kind))
                s.WriteLine("  " + kind.Key + " x" + kind.Count());
        }
        return s.ToString();
    }

    /// <summary>The placed map from above: a row for each x, a column for each z, one letter a kind.</summary>
    public static string Map()
    {
        // Cells are 5 units wide in the scene "main" and 4 elsewhere; positions are divided by
        // this and rounded. With size 4, x 8 and z -12 fall in cell (2, -3).
        float size = SceneManager.GetActiveScene().name == "main" ? 5 : 4;
        var cells = new Dictionary<(int, int), char>();
        // The sort puts floors at 0, walls and MapNotObject at 1 and all else at 2. A later write
        // to the same cell wins, so walls cover floors and doors, items or enemies cover both.
        var placed = Host.SceneObjects().Where(g => letters.ContainsKey(Kind(g)) || g.tag == "Enemy" || g.GetComponent<ItemStatus>() != null)
            .OrderBy(g => tiles.Contains(Kind(g)) ? (Kind(g).StartsWith("Wall") || Kind(g) == "MapNotObject" ? 1 : 0) : 2);
        foreach (GameObject g in placed)
        {
            // Inactive non-tile objects are skipped, as is anything held under the player other
            // than the player itself. Tiles are drawn even when inactive.
            if (!tiles.Contains(Kind(g)) && !g.activeInHierarchy || g.transform.root.tag == "Player" && g.tag != "Player") continue;
            char c = letters.TryGetValue(Kind(g), out char l) ? l : g.tag == "Enemy" ? 'E' : 'i';
            cells[((int)Math.Round(g.transform.position.x / size), (int)Math.Round(g.transform.position.z / size))] = c;
        }
        if (cells.Count == 0) return "  (no map)\n";
        // The grid spans only the used bounds.
        int x0 = cells.Keys.Min(k => k.Item1), x1 = cells.Keys.Max(k => k.Item1);
        int z0 = cells.Keys.Min(k => k.Item2), z1 = cells.Keys.Max(k => k.Item2);
        var s = new StringWriter();
        // Rows run along x and columns along z. A cell that nothing wrote prints as a space.
        for (int x = x0; x <= x1; x++)
        {
            s.Write("  ");
            for (int z = z0; z <= z1; z++) s.Write(cells.TryGetValue((x, z), out char c) ? c : ' ');
            s.WriteLine();
        }
        return s.ToString();
    }
}
