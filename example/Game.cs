// The host's loop: frames of simulated time, driven by typed commands.
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class Game
{
    /// <summary>
    /// Each Host.Frame call advances the game by this many seconds; Wait turns seconds into a count
    /// of such frames.
    /// </summary>
    public const float Step = 0.02f;

    public const string Help = "commands: click NAME | type NAME TEXT | pick NAME OPTION | toggle NAME | press KEY | release KEY | wait SECONDS | show   (quote a NAME with spaces)";

    /// <summary>
    /// Scenes.Register puts a builder in Host.Scenes under each scene name before the menu is
    /// loaded by name. Two frames of Step then run before the first command is taken.
    /// </summary>
    public Game()
    {
        Host.Reset();
        Scenes.Register();
        UnityEngine.SceneManagement.SceneManager.LoadScene("Menu");
        Host.Frame(Step);
        Host.Frame(Step);
    }

    public void Wait(float seconds)
    {
        // The frame count is seconds / Step rounded, so wait 1 runs 50 frames and wait 0.5 runs
        // 25. The loop stops early once Host.Quit is set, as Application.Quit does.
        for (int i = 0; i < Math.Round(seconds / Step) && !Host.Quit; i++) Host.Frame(Step);
    }

    /// <summary>
    /// Gives null when no active Text is found under that name.
    /// </summary>
    public static string Text(string name) => Control<Text>(name)?.text;

    // An active control by its name, or the first child of the named object that is one (an InputField by its panel's name).
    static T Control<T>(string name) where T : Component
    {
        GameObject go = GameObject.Find(name);
        T control = go?.GetComponent<T>();
        // Only direct children are searched, in order, and the first one holding a T wins.
        for (int i = 0; control == null && go != null && i < go.transform.childCount; i++) control = go.transform.GetChild(i).GetComponent<T>();
        // A control on an inactive object, or under an inactive parent, counts as missing.
        return control != null && control.gameObject.activeInHierarchy ? control : null;
    }

    public string Do(string line)
    {
        // A double-quoted run becomes one word without its quotes, and anything else splits on
        // whitespace: type "Multiplayer (0)" Ann Lee gives type, Multiplayer (0), Ann and Lee.
        string[] words = Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray();
        if (words.Length == 0) return "";
        // With a single word, name is null. rest joins the words from the third on with single
        // spaces, so the example above types Ann Lee, and a run of spaces in unquoted text becomes
        // one.
        string name = words.ElementAtOrDefault(1), rest = string.Join(" ", words.Skip(2));
        Component control = null;
        switch (words[0])
        {
            case "show":
                return Show();
            case "wait":
                // Invariant culture keeps the dot as the decimal point whatever the locale. A
                // missing name fails the parse.
                if (!float.TryParse(name, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) return "no seconds " + name;
                Wait(seconds);
                return "";
            case "press":
            case "release":
                // Key names match without regard to case, so space gives KeyCode.Space. A plain
                // number also parses, as the enum value with that number.
                if (!Enum.TryParse(name, true, out KeyCode key)) return "no key " + name;
                if (words[0] == "press") Host.Press(key);
                else Host.Release(key);
                break;
            case "click":
                control = Control<Button>(name);
                if (control == null) return "no button " + name;
                break;
            case "toggle":
                Toggle toggle = Control<Toggle>(name);
                if (toggle == null) return "no toggle " + name;
                // Here, as for the text and the dropdown value below, the state is set before the
                // wired call runs, so the handler sees the new value.
                toggle.isOn = !toggle.isOn;
                control = toggle;
                break;
            case "type":
                InputField field = Control<InputField>(name);
                if (field == null) return "no input field " + name;
                field.text = rest;
                control = field;
                break;
            case "pick":
                Dropdown drop = Control<Dropdown>(name);
                // A missing dropdown also gives -1, so both cases report no option. The match is
                // on the exact option text, and the first match wins.
                int option = drop?.options.FindIndex(o => o.text == rest) ?? -1;
                if (option < 0) return "no option " + rest + " in " + name;
                drop.value = option;
                control = drop;
                break;
            default:
                return Help;
        }
        try
        {
            // Press and release reach here with no control and call nothing. An exception from the
            // handler is logged, so the command loop goes on.
            control?.GetComponent<Wire>().call?.Invoke();
        }
        catch (Exception e)
        {
            Debug.Log(e.ToString());
        }
        // Each acting command, press and release included, is followed by two frames.
        Wait(2 * Step);
        return "";
    }

    /// <summary>
    /// Active objects are listed in Host.Objects order, one line each. A Text gives name: text with
    /// CRLF turned into a space, and a Player or Enemy tag gives name at (x, y). Other objects give
    /// nothing, and the scene line comes first.
    /// </summary>
    static string Show() => string.Join("\n", Host.Objects.Where(g => g.activeInHierarchy).SelectMany(g =>
        g.GetComponent<Text>() is Text t ? new[] { g.name + ": " + t.text.Replace("\r\n", " ") }
        : g.tag == "Player" || g.tag == "Enemy" ? new[] { g.name + " at " + (Vector2)g.transform.position }
        : new string[0]).Prepend("scene: " + Scenes.Current));
}
