// The host's part: the scenes Menu and Main as Unity's scenes would hold them, the frame loop and the keys.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Reads commands from standard input until input ends or a frame quits the game; a valid
    /// command runs its frames and prints Status, anything else prints the usage text. Without a
    /// seed argument the tick count seeds Random, so runs differ.
    /// </summary>
    public static void Main(string[] args)
    {
        Start(args.Length > 0 ? int.Parse(args[0]) : System.Environment.TickCount);
        string line;
        // Quit is tested before ReadLine, so no further line is read once a frame has quit.
        while (!Application.quit && (line = System.Console.ReadLine()) != null)
        {
            System.Console.WriteLine(Run(line) ? Status() : "usage: wait N | hold Space|Return|Escape N | axis V N | click I");
        }
        if (Application.quit)
        {
            System.Console.WriteLine("quit");
        }
    }

    /// <summary>
    /// Can be called again, as the tests do: the builders are registered before Load looks them up,
    /// and Load removes every existing object first. Time.time is not reset, and Awake and Start of
    /// the new objects run on the next Engine.Frame.
    /// </summary>
    public static void Start(int seed)
    {
        Random.InitState(seed);
        Application.quit = false;
        Engine.scenes["Menu"] = () => Add<MenuController>("Menu");
        Engine.scenes["Main"] = BuildMain;
        Engine.Load("Menu");
        Time.timeScale = 1;
    }

    /// <summary>
    /// The command sets n, the frames to run, and its input lasts exactly those frames: hold Space
    /// 3 keeps Space down for three frames, then releases it. A negative count runs nothing but
    /// still returns true.
    /// </summary>
    public static bool Run(string command)
    {
        string[] word = command.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        int n = 0;
        // Works only in Main for indexes 0 to 3; the toggle flips only when shown and enabled, and
        // setting isOn calls its listeners at once, before the one frame runs.
        if (word.Length == 2 && word[0] == "click" && int.TryParse(word[1], out int i) && i >= 0 && i < 4 && Engine.scene == "Main")
        {
            Toggle toggle = Find<GUIController>().First().ElementToggles[i];
            if (toggle.gameObject.activeInHierarchy && toggle.enabled)
            {
                toggle.isOn = !toggle.isOn;
            }
            n = 1;
        }
        else if (word.Length == 2 && word[0] == "wait" && int.TryParse(word[1], out n))
        {
        }
        else if (word.Length == 3 && word[0] == "hold" && System.Enum.TryParse(word[1], out KeyCode key) && int.TryParse(word[2], out n))
        {
            Input.held.Add(key);
        }
        else if (!(word.Length == 3 && word[0] == "axis" && float.TryParse(word[1], out Input.horizontal) && int.TryParse(word[2], out n)))
        {
            return false;
        }
        for (int frame = 0; frame < n && !Application.quit; frame++)
        {
            Engine.Frame();
        }
        Input.held.Clear();
        Input.horizontal = 0;
        return true;
    }

    public static string Status()
    {
        string status = $"t={Time.time:0.00} {Engine.scene}";
        if (Engine.scene != "Main")
        {
            return status;
        }
        GUIController gui = Find<GUIController>().First();
        DeadOrAlive world = Find<DeadOrAlive>().First();
        // FirstOrDefault because the player object can be gone after a lost game; the other
        // lookups expect their object to exist in Main.
        GiocatoreTemp player = Find<GiocatoreTemp>().FirstOrDefault();
        status += $" {gui.scoreText.text} world={(world.Alive.activeSelf ? "Alive" : "")}{(world.Dead.activeSelf ? "Dead" : "")}";
        status += player == null ? " player=gone" : $" player={At(player)} {(player.transform.GetChild(0).GetComponent<SpriteRenderer>().color == Color.white ? "white" : "cyan")}";
        status += $" camera={X(Find<MainCamera>().First())} backgrounds={Show<Background>(b => "" + X(b))}";
        status += $" tiles={Show<TileSpawn>(At)} enemies={Show<Enemy>(e => X(e) + e.gameObject.name)} portals={Show<Portals>(p => "" + X(p))} inPortal={Find<GameController>().First().isInPortal}";
        // Shows the last character of each sprite name, e.g. element2 gives 2; a null sprite adds
        // nothing.
        status += gui.ElementImages[0].enabled ? " symbols=" + string.Concat(gui.ElementImages.Select(image => image.sprite?.name.Last())) : " symbols=hidden";
        status += gui.ElementToggles[0].gameObject.activeSelf ? " toggles=" + string.Concat(gui.ElementToggles.Select(t => t.isOn ? 1 : 0)) : "";
        // Highest magnitude first, so digit sprites 0, 0, 4, 2 read 0042; a digit with no sprite
        // shows a dash.
        status += " distance=" + string.Concat(Find<showDistance>().OrderByDescending(d => d.magnitude).Select(d => d.GetComponent<Image>().sprite?.name ?? "-"));
        return status + $" gameOver={gui.gameOver.gameObject.activeSelf}";
    }

    /// <summary>
    /// Searches Engine.objects: live scene objects, inactive ones included, but no prefabs; yields
    /// the first T of each object.
    /// </summary>
    public static IEnumerable<T> Find<T>() => Engine.objects.Select(o => o.GetComponent<T>()).Where(c => c != null);

    static string Show<T>(System.Func<T, string> show) => string.Join(",", Find<T>().Select(show));

    static string X(Component c) => c.transform.position.x.ToString("0.##");

    static string At(Component c) => X(c) + ":" + c.transform.position.y.ToString("0.##");

    static T Add<T>(string name, float x = 0, float y = 0) where T : Component, new()
    {
        GameObject o = new GameObject(name);
        o.transform.position = new Vector3(x, y, 0);
        return o.AddComponent<T>();
    }

    static T Asset<T>(string name) where T : Object, new()
    {
        return new T { name = name };
    }

    static T[] Four<T>(System.Func<int, T> make)
    {
        return Enumerable.Range(0, 4).Select(make).ToArray();
    }

    /// <summary>
    /// A box centred centerY above the object: the portal's 1 by 5 box with centerY 2.5 spans 0 to
    /// 5 above it.
    /// </summary>
    static void Box(Component c, float width, float height, bool trigger, float centerY = 0)
    {
        Collider box = c.gameObject.AddComponent<Collider>();
        box.size = new Vector3(width, height, 1);
        box.center = new Vector3(0, centerY, 0);
        box.isTrigger = trigger;
    }

    /// <summary>
    /// The portal, enemies and three tiles are built here too but made prefabs, which takes them
    /// out of the scene so they serve only as templates, and a further level-0 tile stays live to
    /// stand on.
    /// </summary>
    static void BuildMain()
    {
        GameController game = Add<GameController>("GameController");
        game.gameObject.AddComponent<AudioSource>();
        game.Elements = new int[4];
        game.disposalTime = 5;
        game.daylightClip = Asset<AudioClip>("daylight");
        game.spiritClip = Asset<AudioClip>("spirit");

        GUIController gui = Add<GUIController>("GUIController");
        gui.ElementImages = Four(i => Add<Image>("element image " + i));
        gui.ElementToggles = Four(i => Add<Toggle>("element toggle " + i));
        foreach (Toggle toggle in gui.ElementToggles)
        {
            toggle.onValueChanged.AddListener(on => gui.toggleChange());
        }
        gui.ElementSprites = Four(i => Asset<Sprite>("element" + i));
        gui.scoreText = Add<Text>("score");
        gui.gameOver = Add<Image>("game over");

        DeadOrAlive world = Add<DeadOrAlive>("DeadOrAlive");
        world.Alive = new GameObject("Alive");
        world.Dead = new GameObject("Dead");

        // Its 1 by 1 solid box has its bottom at y 0.5, the top of the level-0 floor, so it starts
        // resting at y 1.
        Rigidbody body = Add<Rigidbody>("Player", -4, 1);
        body.gameObject.tag = "Player";
        Box(body, 1, 1, false);
        body.gameObject.AddComponent<GiocatoreTemp>();
        // This must stay the player's first child: Status reads the sprite colour through
        // GetChild(0).
        Animator sprite = Add<Animator>("sprite");
        sprite.gameObject.AddComponent<SpriteRenderer>();
        sprite.transform.SetParent(body.transform);

        Add<MainCamera>("Main Camera", 4, 2).player = body.transform;
        Background background = Add<Background>("Background", -2);
        background.player = body.gameObject;
        background.speedDivider = 10;
        background.gameObject.AddComponent<RectTransform>().sizeDelta = new Vector2(20, 10);
        Box(background, 1, 100, true);

        Portals portal = Add<Portals>("portal");
        portal.gameObject.AddComponent<AudioSource>();
        portal.AudioPortale = Asset<AudioClip>("portal");
        Box(portal, 1, 5, true, 2.5f);
        Engine.Prefab(portal.gameObject);
        GameObject[] tiles = new GameObject[3];
        // Indexes 0 and 1 are alive-kind enemies, 2 and 3 dead-kind.
        GameObject[] enemies = Four(i => EnemyPrefab(i < 2));
        // Every tile shares the one tiles array, so even the level-0 prefab, built before slots 1
        // and 2 are set, sees all three once the loop ends.
        for (int level = 0; level < 3; level++)
        {
            tiles[level] = Engine.Prefab(Tile(level, tiles, enemies, portal.gameObject));
        }
        Tile(0, tiles, enemies, portal.gameObject);

        Sprite[] digits = Enumerable.Range(0, 10).Select(k => Asset<Sprite>("" + k)).ToArray();
        for (int magnitude = 0; magnitude < 4; magnitude++)
        {
            showDistance distance = Add<showDistance>("distance " + magnitude);
            distance.gameObject.AddComponent<Image>();
            distance.gameObject.AddComponent<RectTransform>();
            distance.magnitude = magnitude;
            for (int k = 0; k < 10; k++)
            {
                // Needs public fields Sprite0 to Sprite9 on showDistance; a missing one makes
                // GetField return null and SetValue throw.
                typeof(showDistance).GetField("Sprite" + k).SetValue(distance, digits[k]);
            }
        }
    }

    static GameObject EnemyPrefab(bool alive)
    {
        Enemy enemy = Add<Enemy>(alive ? "alive" : "dead");
        enemy.enemyIsAlive = alive;
        enemy.enemyGet = Asset<AudioClip>(alive ? "alive enemy" : "dead enemy");
        enemy.gameObject.AddComponent<SpriteRenderer>();
        enemy.gameObject.AddComponent<AudioSource>();
        Box(enemy, 1, 1, true);
        return Engine.Prefab(enemy.gameObject);
    }

    /// <summary>
    /// A tile at y level has a solid floor 10 wide spanning level-0.5 to level+0.5 and a 10 by 10
    /// trigger over it from level+0.5 to level+10.5; positionCount records the level.
    /// </summary>
    static GameObject Tile(int level, GameObject[] tiles, GameObject[] enemies, GameObject portal)
    {
        TileSpawn tile = Add<TileSpawn>("tile", 0, level);
        tile.positionCount = level;
        tile.newTile = tiles;
        tile.newEnemy = enemies;
        tile.newPortal = portal;
        Box(tile, 10, 1, false);
        Box(tile, 10, 10, true, 5.5f);
        MeshRenderer mesh = Add<MeshRenderer>("mesh", 0, level);
        mesh.bounds = new Bounds(mesh.transform.position, new Vector3(1, 1, 1));
        mesh.transform.SetParent(tile.transform);
        return tile.gameObject;
    }
}
