/*
 * Drives the game from text. Start prepares the static engine state and loads the Hangar scene. Do
 * turns one typed command into simulated input, a click or elapsed time, and Screen renders the
 * current scene as lines of text. Every accepted command ends by stepping at least one frame and
 * returning Screen's text, so each answer shows the state after the command took effect. Buttons
 * are found through the same ButtonName that Screen prints in brackets, so a printed name can be
 * passed to press.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: builds the prefabs, registers the four scenes, loads Hangar, then runs one typed
/// command at a time and describes the screen.
/// </summary>
public static class Game
{
    /// <summary>
    /// Invariant culture keeps number parsing and printing the same on every machine, so 1.5 is
    /// never read or written as 1,5.
    /// </summary>
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    /// <summary>
    /// Touches start here, the middle of a 1080 by 1920 screen.
    /// </summary>
    static readonly Vector2 Centre = new Vector2(540, 960);

    public const string Help = "Commands: press NAME | key Left|Right|Up|Down | hold Left|Right SECONDS | tap | " +
        "swipe Left|Right|Up|Down|UpLeft|UpRight | type TEXT | wait SECONDS | pause | resume | quit";

    public static void Start(string dataDir)
    {
        // The engine is reset first, so a second Start begins empty. Content.Build must come
        // before the Hangar loads, because the scene builders read its prefabs.
        Engine.Reset();
        // Created before it becomes the persistent data path, so the folder exists from the start.
        System.IO.Directory.CreateDirectory(dataDir);
        Application.persistentDataPath = dataDir;
        QualitySettings.names = new[] { "Low", "Medium", "High" };
        // Level 2 is High among the names set on the line before.
        QualitySettings.SetQualityLevel(2);
        GameStateManager.GameState = GameState.PreMenu;
        // Score state is static, so it is reset by hand; _previousScore starts at -1.
        ScoreManager._score = 0; ScoreManager._coins = 0; ScoreManager._previousScore = -1;
        Content.Build();
        Scenes.Register();
        SceneManager.LoadScene("Hangar");
        Engine.Frame(); // the switch happens at the end of this frame
        Engine.Frame(); // Start
    }

    public static string Do(string command)
    {
        // Splits on whitespace into at most two parts, so press Level 3 keeps Level 3 whole as the
        // argument. Empty or null input yields no parts and returns the help text.
        string[] w = (command ?? "").Trim().Split((char[])null, 2, System.StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return Help;
        string arg = w.Length > 1 ? w[1].Trim() : "";
        // Noted before the command, so that a different canvas afterwards shows a new scene was
        // loaded.
        GameObject canvas = Canvas();
        float secs = 0;
        switch (w[0].ToLowerInvariant())
        {
            case "press":
                Button b = FindButton(arg, out string why);
                if (b == null) return why;
                // Invoking onClick runs the listeners directly, without going through the event
                // system.
                b.onClick.Invoke();
                break;
            case "key":
                if (!Key(arg, out KeyCode k)) return "Unknown key \"" + arg + "\": use Left, Right, Up or Down.";
                // key sends only a key-up for the arrow and leaves no key held; hold is the
                // command that keeps a key down.
                Input.SetKeyUp(k);
                break;
            case "hold":
                string[] h = arg.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
                // Only Left and Right may be held. Up, Down, a wrong word count or a bad number of
                // seconds all give the usage text.
                if (h.Length != 2 || !Key(h[0], out KeyCode hk) || hk == KeyCode.UpArrow || hk == KeyCode.DownArrow || !Seconds(h[1], out secs))
                    return "Usage: hold Left|Right SECONDS";
                // The key stays down for the whole run, then is released and also given a key-up.
                // So hold Left 1.5 steers for 1.5 seconds and ends with the same key-up that key
                // sends.
                Input.SetKey(hk, true);
                Engine.Run(secs);
                Input.SetKey(hk, false);
                Input.SetKeyUp(hk);
                break;
            case "tap":
            case "swipe":
                Vector2 d = Vector2.zero;
                // Tap keeps the zero vector, so it begins and ends at Centre. A swipe ends 200
                // units away, so UpLeft ends near (398.6, 1101.4); 200 is well over the 50-unit
                // minimum SwipeManager gets in Scenes.
                if (w[0].ToLowerInvariant() == "swipe" && !Swipe(arg, out d))
                    return "Unknown swipe \"" + arg + "\": use Left, Right, Up, Down, UpLeft or UpRight.";
                Input.SetTouches(new UnityEngine.Touch { position = Centre, phase = TouchPhase.Began });
                // Each touch phase gets its own frame. The touches are cleared afterwards, so none
                // lingers into later frames.
                Engine.Frame();
                Input.SetTouches(new UnityEngine.Touch { position = Centre + d.normalized * 200f, phase = TouchPhase.Ended });
                Engine.Frame();
                Input.SetTouches();
                break;
            case "type":
                // The first visible, interactable InputField takes the text directly; in the
                // scenes built here that is the promo code field.
                InputField f = Visible<InputField>().FirstOrDefault(x => x.interactable);
                if (f == null) return "No input field is visible.";
                f.text = arg;
                break;
            case "wait":
                if (!Seconds(arg, out secs)) return "Usage: wait SECONDS";
                // One FrameTime is taken off because every command is followed by the shared
                // Engine.Frame below. So wait 2 runs 2 seconds less one frame here, then that last
                // frame.
                Engine.Run(secs - Engine.FrameTime);
                break;
            case "pause":
            case "resume":
                // pause and resume call the same method, with true and false.
                Engine.ApplicationPause(w[0].ToLowerInvariant() == "pause");
                break;
            case "quit":
                // Returns without stepping a frame or describing the screen. Program stops on quit
                // before calling Do.
                return "Bye.";
            default:
                return "Unknown command \"" + w[0] + "\". " + Help;
        }
        // Every accepted command advances at least this one frame before the screen is read.
        Engine.Frame();
        // A scene that loaded at the end of the last frame gets one more frame, so its Start calls have run.
        if (Canvas() != canvas) { Engine.Frame(); Engine.Frame(); }
        return Screen();
    }

    /// <summary>
    /// Each scene builder makes one root object named Canvas, so a different object here means a
    /// different scene.
    /// </summary>
    static GameObject Canvas() => Engine.RootObjects().FirstOrDefault(g => g.name == "Canvas");

    /// <summary>
    /// Left becomes LeftArrow and is parsed ignoring case, so LEFT works too. The name must also
    /// start with a letter and be longer than one character.
    /// </summary>
    static bool Key(string name, out KeyCode k) =>
        System.Enum.TryParse(name + "Arrow", true, out k) && name.Length > 1 && char.IsLetter(name[0]);

    static bool Swipe(string name, out Vector2 d)
    {
        string n = name.ToLowerInvariant();
        // x comes from left or right anywhere in the name, and y from a leading up or down. So
        // upright gives (1, 1) and down gives (0, -1).
        d = new Vector2(n.Contains("left") ? -1 : n.Contains("right") ? 1 : 0, n.StartsWith("up") ? 1 : n.StartsWith("down") ? -1 : 0);
        // Accepted only if some direction was found and the text is made of these four words
        // alone. So upleftx leaves x and is refused, and an empty name gives zero and is refused.
        return d != Vector2.zero && n.Replace("up", "").Replace("down", "").Replace("left", "").Replace("right", "") == "";
    }

    /// <summary>
    /// Seconds must parse in invariant culture and lie from 0 up to but not including 100000. NaN
    /// fails the comparison and is refused.
    /// </summary>
    static bool Seconds(string text, out float s) => float.TryParse(text, NumberStyles.Float, Inv, out s) && s >= 0 && s < 1e5f;

    /// <summary>
    /// Searches under every root object. isActiveAndEnabled drops components on inactive objects or
    /// under inactive parents, so a hidden panel's buttons cannot be pressed.
    /// </summary>
    static IEnumerable<T> Visible<T>() where T : Behaviour =>
        Engine.RootObjects().SelectMany(r => r.GetComponentsInChildren<T>()).Where(x => x.isActiveAndEnabled);

    /// <summary>The name a button goes by: its object's name, or what a script-made button shows.</summary>
    public static string ButtonName(Button b)
    {
        // Unlock item buttons go by _objName when it is set, and level buttons by their level
        // number, such as 3. Every other button goes by its object name, which for B-made buttons
        // is the handler name.
        var item = b.GetComponent<UIShipUnlockButton>();
        if (item != null && !string.IsNullOrEmpty(item._objName)) return item._objName;
        var level = b.GetComponent<UIGameSelectionLevelsButton>();
        if (level != null) return level.level.ToString(Inv);
        return b.name;
    }

    public static Button FindButton(string name, out string why)
    {
        why = null;
        List<Button> all = Visible<Button>().ToList();
        // A leading Level and a space are dropped, so press Level 3 and press 3 both find the
        // button named 3.
        if (name.StartsWith("Level ", System.StringComparison.OrdinalIgnoreCase)) name = name.Substring(6).Trim();
        // An exact match wins, and case is ignored only when none exists. Among the matches, the
        // first interactable one in Visible's order is used, which is why Scenes creates the panel
        // that lies on top first.
        List<Button> found = all.Where(x => ButtonName(x) == name).ToList();
        if (found.Count == 0) found = all.Where(x => string.Equals(ButtonName(x), name, System.StringComparison.OrdinalIgnoreCase)).ToList();
        if (found.Count == 0) { why = "No visible button \"" + name + "\"."; return null; }
        Button b = found.FirstOrDefault(x => x.interactable);
        // When every match is disabled, null comes back with this reason instead of a disabled
        // button.
        if (b == null) why = "Button \"" + name + "\" is not interactable.";
        return b;
    }

    /// <summary>
    /// At most two decimals, with trailing zeros dropped: 3.14159 gives 3.14 and 2.0 gives 2.
    /// </summary>
    static string F(float v) => v.ToString("0.##", Inv);

    /// <summary>The renderer's stand-in: scene, state, the ship during play, and each visible UI element by panel.</summary>
    public static string Screen()
    {
        var sb = new StringBuilder();
        string scene = SceneManager.GetActiveScene().name;
        // The first line is always the scene and game state, such as == Hangar | state PreMenu.
        sb.Append("== ").Append(scene).Append(" | state ").Append(GameStateManager.GameState);
        if (Time.timeScale == 0) sb.Append(" | time stopped");
        sb.Append('\n');
        // The ship line is left out in the Hangar.
        if (scene != "Hangar") Ship(sb);
        foreach (GameObject root in Engine.RootObjects())
            if (root.name == "Canvas" && root.activeInHierarchy)
                foreach (Transform panel in root.transform) Panel(panel, sb);
        // Trailing newlines are trimmed, so the text ends on its last line.
        return sb.ToString().TrimEnd('\n');
    }

    static void Ship(StringBuilder sb)
    {
        // Prefers the ship GameControl is flying and falls back to any FriendlyEntity in the
        // scene.
        FriendlyEntity ship = GameControl._instance != null ? GameControl._instance._inGameShip : null;
        if (ship == null) ship = Object.FindObjectOfType<FriendlyEntity>();
        if (ship == null) return;
        Vector3 p = ship.transform.position;
        // Health and shield are clamped at 0, so heavy damage never prints a negative value.
        sb.Append("Ship ").Append(ship._entityName).Append(": x ").Append(F(p.x)).Append(" z ").Append(F(p.z))
          .Append(" | health ").Append(F(Mathf.Max(ship._currentHealth, 0))).Append('/').Append(F(ship._defaultHealth))
          .Append(" | shield ").Append(F(Mathf.Max(ship._currentShield, 0))).Append('/').Append(F(ship._defaultShield))
          .Append(ship._shieldActivated ? " (raised)" : "");
        // An inactive ship counts as destroyed when _dead is set, and as warped out otherwise.
        if (!ship.gameObject.activeInHierarchy) sb.Append(ship._dead ? " | destroyed" : " | warped out");
        global::Environment env = global::Environment.instance;
        if (env != null && env._activeEnvironment != null) sb.Append(" | scenery ").Append(env._activeEnvironment.name);
        sb.Append('\n');
        Spawner sp = Spawner.instance;
        // Without a spawner, or once the ship is gone, only the ship line is printed.
        if (sp == null || !ship.gameObject.activeInHierarchy) return;
        bool invaders = GameControl._instance._gameType == GameControl.GameType.Invaders;
        var seen = new List<(float z, string name, float x)>();
        // Five spawner containers are scanned. On the lanes only objects from 0.5 behind to 15
        // ahead count: with the ship at z 2, an asteroid at z 10.5 shows as dz 8.5, and one at z
        // 20 is left out. In Invaders every active object counts.
        foreach (Transform box in new[] { sp._spawnedEnemies, sp._spawnedCollectables, sp._spawnedPortal, sp._spawnedBonusEnemy, sp._spawnedEnvironments })
            foreach (Transform t in box)
                if (t.gameObject.activeInHierarchy && (invaders || (t.position.z > p.z - 0.5f && t.position.z < p.z + 15f)))
                    seen.Add((t.position.z - p.z, t.name.Replace("(Clone)", ""), t.position.x));
        if (seen.Count == 0) return;
        // Invaders groups objects by name with a count and the nearest dz, adding x when a kind
        // has one member. The lanes list the 10 nearest one by one. (Clone) is stripped from every
        // name first.
        IEnumerable<string> parts = invaders
            ? seen.GroupBy(s => s.name).Select(g => g.Key + " x" + g.Count() + " (nearest dz " + F(g.Min(s => s.z)) + (g.Count() == 1 ? ", x " + F(g.First().x) : "") + ")")
            : seen.OrderBy(s => s.z).Take(10).Select(s => s.name + " (x " + F(s.x) + ", dz " + F(s.z) + ")");
        sb.Append(invaders ? "Field: " : "Ahead: ").Append(string.Join(", ", parts)).Append('\n');
    }

    static void Panel(Transform panel, StringBuilder sb)
    {
        // Prints one line per panel with its visible elements, then recurses into the nested
        // panels Collect found, so each nested panel's line follows its parent's.
        var items = new List<string>();
        var subs = new List<Transform>();
        Collect(panel, items, subs, true);
        if (items.Count > 0) sb.Append(panel.name).Append(": ").Append(string.Join(" | ", items)).Append('\n');
        foreach (Transform s in subs) Panel(s, sb);
    }

    static void Collect(Transform t, List<string> items, List<Transform> subs, bool top)
    {
        GameObject go = t.gameObject;
        // activeSelf is enough here, because the recursion never descends into an inactive object.
        if (!go.activeSelf) return;
        // A child with a RectTransform and no Button is a nested panel. It is queued for its own
        // line instead of joining this one. The Button test keeps buttons that carry a
        // RectTransform, such as the item button prefab, in the line.
        if (!top && go.GetComponent<RectTransform>() != null && go.GetComponent<Button>() == null) { subs.Add(t); return; }
        string e = Element(go);
        if (go.GetComponent<Button>() != null)
        {
            // A button's own parts (icon, title, lock...) are listed with it.
            var parts = new List<string>();
            // Nested panels found inside a button still go to the shared subs list, not into the
            // button's parentheses.
            foreach (Transform c in t) Collect(c, parts, subs, false);
            if (parts.Count > 0) e += " (" + string.Join(", ", parts) + ")";
            items.Add(e);
            return;
        }
        if (e != null) items.Add(e);
        foreach (Transform c in t) Collect(c, items, subs, false);
    }

    /// <summary>
    /// Picks one description per object, in this order: button, text, slider, input field, image.
    /// An object with none of these gives null and is left out.
    /// </summary>
    static string Element(GameObject go)
    {
        var text = go.GetComponent<Text>();
        var image = go.GetComponent<Image>();
        string label = text != null ? text.text.Replace("\n", " ").Trim() : "";
        var button = go.GetComponent<Button>();
        if (button != null)
        {
            string name = ButtonName(button), s = "[" + name;
            // The label shows only when it differs from the button name, so the ship select button
            // prints as [OnButtonSelectShip "Select"].
            if (label != "" && label != name) s += " \"" + label + "\"";
            if (image != null && image.sprite != null) s += " <" + image.sprite.name + ">";
            return s + (button.interactable ? "]" : " (disabled)]");
        }
        if (text != null) return go.name + " \"" + label + "\"";
        var slider = go.GetComponent<Slider>();
        if (slider != null) return go.name + " " + F(slider.value);
        var input = go.GetComponent<InputField>();
        // The underscore after the text marks where typed text ends.
        if (input != null) return go.name + " [" + input.text + "_]";
        if (image != null && image.sprite != null) return go.name + " <" + image.sprite.name + ">";
        return null;
    }
}
