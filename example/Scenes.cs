// The host's part of Unity: each scene's objects built in code (the .unity scenes are not in the repo), with blank placeholder art.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// What a control's event is wired to in the scene.
public class Wire : MonoBehaviour
{
    /// <summary>
    /// Run by Game.Do after a command has changed the control's state. It is left null where
    /// nothing is wired, as for the Lives dropdown.
    /// </summary>
    public Action call;
}

/// <summary>
/// Holds one builder per scene name. Each builder creates its scene's objects under the names that
/// Game commands look up.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Layer number given to the walls. The player's blockingLayer mask is 1 &lt;&lt; 8, which is
    /// 256.
    /// </summary>
    public const int Blocking = 8;
    /// <summary>
    /// Set to the scene's name as its builder starts, and printed first by the show command.
    /// </summary>
    public static string Current;

    public static void Register()
    {
        Add("Menu", Menu);
        Add("Multiplayer", Multiplayer);
        Add("Settings", Settings);
        Add("Interlude", Interlude);
        for (int n = 1; n <= 5; n++)
        {
            // A fresh copy is made on each pass because a for loop shares one n. Without it every
            // lambda would read n after the loop ends, which is 6.
            int level = n;
            Add("Level" + n, () => Level(level));
        }
        Add("endGame", EndGame);
    }

    /// <summary>
    /// Wraps the builder so that Current and the printed [name] line come before any object is
    /// made. Registering the same name again replaces the earlier builder.
    /// </summary>
    static void Add(string name, Action build) => Host.Scenes[name] = () =>
    {
        Current = name;
        Console.WriteLine("[" + name + "]");
        build();
    };

    /// <summary>
    /// Looked up when a button is pressed, not when the scene is built. Only Menu creates an object
    /// named GameController, so a later scene reaches it only if that object is still active then.
    /// </summary>
    static GameController Controller() => GameObject.Find("GameController").GetComponent<GameController>();

    /// <summary>
    /// Places the object at (x, y, 0). With no parent it stays at the root.
    /// </summary>
    static GameObject Obj(string name, string tag = "Untagged", float x = 0, float y = 0, GameObject parent = null)
    {
        GameObject go = new GameObject(name) { tag = tag };
        go.transform.position = new Vector3(x, y, 0);
        go.transform.SetParent(parent?.transform);
        return go;
    }

    /// <summary>
    /// The Wire and the control share one object, and Game.Do runs the call from there after acting
    /// on the control.
    /// </summary>
    static T Control<T>(string name, Action call, string tag = "Untagged", GameObject parent = null) where T : Component
    {
        GameObject go = Obj(name, tag, parent: parent);
        go.AddComponent<Wire>().call = call;
        return go.AddComponent<T>();
    }

    static Text Label(string name, string text = "", GameObject parent = null)
    {
        Text label = Obj(name, parent: parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// Options keep the given order, and value starts at index 0 unless a caller sets it.
    /// </summary>
    static Dropdown Choice(string name, Action call, string tag, params string[] options)
    {
        Dropdown drop = Control<Dropdown>(name, call, tag);
        drop.options = options.Select(o => new Dropdown.OptionData(o)).ToList();
        return drop;
    }

    static Sprite Art(string name) => new Sprite { name = name };

    /// <summary>
    /// Square collider: Box(go, 0.5f) gives a 0.5 by 0.5 box.
    /// </summary>
    static T Box<T>(GameObject go, float size) where T : Collider2D
    {
        T box = go.AddComponent<T>();
        box.size = new Vector2(size, size);
        return box;
    }

    static void Menu()
    {
        GameObject go = Obj("GameController");
        // GameController and Chrono share one object, and the three buttons call into that
        // controller.
        GameController controller = go.AddComponent<GameController>();
        go.AddComponent<Chrono>();
        Control<Button>("Play", () => controller.LoadLevel("Multiplayer"));
        Control<Button>("Settings", () => controller.LoadLevel("Settings"));
        Control<Button>("Exit", controller.Exit);
    }

    static readonly Color[] PlayerColors = { Color.red, Color.blue, Color.green, Color.yellow, Color.magenta, Color.cyan };

    static void Multiplayer()
    {
        Multiplayer multi = Obj("Multiplayer").AddComponent<Multiplayer>();
        // Six options, from 1 player up to 6 players, so the selected index is the player count
        // minus one. Changing it calls AddPlayers.
        Choice("NbPlayers", multi.AddPlayers, "Untagged", Enumerable.Range(1, 6).Select(n => n + (n == 1 ? " player" : " players")).ToArray());
        // Preselects index 1, Lives 3. Nothing is wired to this dropdown.
        Choice("Lifes", null, "Untagged", "Lives 1", "Lives 3", "Lives 5").value = 1;
        Label("PlayersReady");
        Control<Button>("Play", multi.Play);
        for (int i = 0; i < 6; i++)
        {
            string panelName = "Multiplayer (" + i + ")";
            // Only panels 1 to 5 carry the Multiplayer tag, so a tag search finds those five and
            // not the first panel.
            GameObject panel = Obj(panelName, i == 0 ? "Untagged" : "Multiplayer");
            Label("Layer", "Player " + (i + 1), panel).color = PlayerColors[i];
            // Every field is named InputField, so a command names its panel instead, e.g. type
            // "Multiplayer (2)" Bob. panelName is a fresh local on each pass, so each field saves
            // its own panel.
            Control<InputField>("InputField", () => multi.SavePlayers(panelName), parent: panel);
        }
    }

    static void Settings()
    {
        UIController ui = Obj("UIController").AddComponent<UIController>();
        // Each toggle passes its own name, since a foreach variable is new on every pass.
        foreach (string name in new[] { "Fullscreen", "AlarmLight" }) Control<Toggle>(name, () => ui.ToggleSave(name), "Settings");
        Choice("Resolution", () => ui.DropdownSave("Resolution"), "Settings", "1920 * 1080", "1280 * 720", "800 * 600");
        foreach (string name in new[] { "Up", "Down", "Left", "Right", "Action" })
            Label(name, "", Control<Button>(name, () => ui.DisplayControls(name), "Settings").gameObject);
        Label("PressAKey", "Press a key", Obj("Panel"));
        Control<Button>("Reset", ui.Reset);
        Control<Button>("Menu", () => Controller().LoadLevel("Menu"));
    }

    static void Interlude()
    {
        Interlude interlude = Obj("Interlude").AddComponent<Interlude>();
        interlude.LevelTitleText = Label("LevelTitle");
        interlude.DifficultyText = Label("Difficulty");
        interlude.HintText = Label("Hint");
        interlude.HistoryText = Label("History");
        interlude.HintImage = Obj("HintImage").AddComponent<Image>();
        interlude.Illustration = Enumerable.Range(1, 5).Select(n => Art("Illustration " + n)).ToArray();
        Control<Button>("Continue", interlude.LoadGame);
    }

    /// <summary>
    /// Level n uses entry n - 1 as both the name and the tag of its item, so Level1 holds Glasses
    /// and Level5 holds Laser.
    /// </summary>
    static readonly string[] Items = { "Glasses", "Energy", "Blue", "Invisible", "Laser" };

    // A 5 x 5 room: the player starts bottom left; points along the bottom row, up the right column and in the top left corner;
    // the level's item in the bottom right corner; a scientist roams the top row, whose two ends are a pair of doors.
    static void Level(int n)
    {
        Obj("Main Camera").AddComponent<Camera>();
        Obj("Directional Light").AddComponent<Animator>();
        foreach (string name in new[] { "PointNumber", "LifeNumber", "StatutText", "ChronoPlayer", "ChronoTime" }) Label(name);
        // ScoreText starts at 0, and the other labels start empty.
        Label("ScoreText", "0");
        Label("GameOver", "Game Over").gameObject.AddComponent<Animator>();
        GameObject pause = Obj("Pause");
        Label("PauseTitle", "Pause", pause);
        Control<Button>("Resume", () => Controller().Pause(), parent: pause);

        LevelController lvl = Obj("LevelController").AddComponent<LevelController>();
        // Prefabs start inactive, so name and tag lookups skip them.
        lvl.Floor = Prefab("Floor");
        lvl.Wall = Prefab("Wall");
        lvl.WallCorner = Prefab("WallCorner");
        // Only the two wall prefabs get the Border tag, the blocking layer and a 0.62 box; Floor
        // gets none of these.
        foreach (GameObject wall in new[] { lvl.Wall, lvl.WallCorner })
        {
            wall.tag = "Border";
            wall.layer = Blocking;
            Box<BoxCollider2D>(wall, 0.62f);
        }
        lvl.nbCol = 5;
        lvl.TableVariant = new[] { "Wood", "Metal", "Glass" }.Select(m => new Material { name = m }).ToArray();
        // The player spawns at (0, 0), and the one enemy spawn is (2, 4), where the Enemy object
        // below is placed.
        lvl.playerSpawn = new Vector2(0, 0);
        lvl.enemiesSpawn = new[] { new Vector2(2, 4) };

        // The ball is an inactive template with a body, a constant force, a 0.3 box and a Splash
        // sprite. The player is handed it as ballPrefab.
        GameObject ball = Prefab("Ball");
        ball.AddComponent<Rigidbody2D>();
        ball.AddComponent<ConstantForce2D>();
        Box<BoxCollider2D>(ball, 0.3f);
        ball.AddComponent<Ball>().Splash = Art("Splash");

        GameObject go = Obj("Player", "Player");
        go.AddComponent<Rigidbody2D>().isKinematic = true;
        Box<PolygonCollider2D>(go, 0.5f);
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<Animator>();
        Player player = go.AddComponent<Player>();
        player.blockingLayer = 1 << Blocking;
        player.ballPrefab = ball;

        go = Obj("Enemy", "Enemy", 2, 4);
        go.AddComponent<Rigidbody2D>().isKinematic = true;
        Box<PolygonCollider2D>(go, 0.5f);
        go.AddComponent<SpriteRenderer>();
        Enemy enemy = go.AddComponent<Enemy>();
        enemy.AllStatic = new[] { Art("Static") };
        enemy.AllRight = new[] { Art("Right") };
        enemy.AllLeft = new[] { Art("Left") };
        enemy.AllAlert = new[] { Art("Alert") };
        enemy.Blood = Art("Blood");
        enemy.Dead = Art("Dead");

        // Intersections run along the top row at x 0 to 4. Left is false only at x 0 and Right
        // only at x 4, and only the two ends are teleporters, so x 2 is open both ways.
        intersection[] row = Enumerable.Range(0, 5).Select(x =>
        {
            intersection inter = Obj("Intersection " + x, "Intersection", x, 4).AddComponent<intersection>();
            Box<BoxCollider2D>(inter.gameObject, 0.2f);
            inter.Left = x > 0;
            inter.Right = x < 4;
            inter.Teleporter = x == 0 || x == 4;
            return inter;
        }).ToArray();
        // The doors stand at (0, 4) and (4, 4). Each one points at the other door and at the
        // intersection beside that other door, so Door A leads to row[4].
        Porte doorA = Door("Door A", 0), doorB = Door("Door B", 4);
        doorA.otherDoor = doorB.gameObject;
        doorA.otherIntersection = row[4].gameObject;
        doorB.otherDoor = doorA.gameObject;
        doorB.otherIntersection = row[0].gameObject;

        Obj("Table", "Table", 2, 2).AddComponent<MeshRenderer>();
        // Six single points, then one MultiplePoint at (4, 3), and the level's item at (4, 0).
        foreach ((int x, int y) in new[] { (1, 0), (2, 0), (3, 0), (4, 1), (4, 2), (0, 4) }) Box<BoxCollider2D>(Obj("Point", "Point", x, y), 0.5f);
        Box<BoxCollider2D>(Obj("MultiplePoint", "MultiplePoint", 4, 3), 0.5f);
        Box<BoxCollider2D>(Obj(Items[n - 1], Items[n - 1], 4, 0), 0.5f);
    }

    static GameObject Prefab(string name)
    {
        GameObject prefab = Obj(name);
        prefab.AddComponent<SpriteRenderer>();
        prefab.SetActive(false);
        return prefab;
    }

    static Porte Door(string name, float x)
    {
        GameObject door = Obj(name, "Porte", x, 4);
        Box<BoxCollider2D>(door, 0.5f);
        door.AddComponent<Animator>();
        return door.AddComponent<Porte>();
    }

    static void EndGame()
    {
        Score score = Obj("Score").AddComponent<Score>();
        GameObject highScore = Obj("HighScore");
        Label("HighScoreTitle", "New record!", highScore);
        Control<Button>("Submit", score.SaveLink, parent: highScore);
        // Six empty rows, named Ligne 1 to Ligne 6.
        score.Lignes = Enumerable.Range(1, 6).Select(n => Label("Ligne " + n).gameObject).ToArray();
        Control<Button>("Menu", () => Controller().LoadLevel("Menu"));
    }
}
