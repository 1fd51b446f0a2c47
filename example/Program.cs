// The start: does the engine's part for the game's scripts. It builds the two scenes in code with
// blank placeholder art, loads scene 0 as a phone starting the game would, then takes its
// arguments as steps (wait, click, touch, hit, ad) and prints one line of state after each.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    // GameController's GameObject fields that are not menus or buttons.
    static readonly string[] Scenery = { "SectorParent", "SpawnPoint", "Player", "MainCam", "WildCardSector" };
    /// <summary>
    /// Of the menu and button objects BuildGame makes, these start active and every other one
    /// starts hidden.
    /// </summary>
    static readonly string[] ShownAtLoad = { "mainMenuParent", "playBtn", "optionBtn", "soundOnBtn", "sfxOnBtn" };

    public static void Main(string[] args)
    {
        Boot();
        foreach (string step in args)
        {
            // Application.Quit sets this flag; the remaining arguments are then dropped without a
            // state line.
            if (Engine.quit)
                break;
            Step(step);
        }
    }

    public static void Boot()
    {
        // The stand-ins print numbers, so they print them the same everywhere.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.Reset();
        Engine.AddScene("Intro", () => new GameObject("Intro").AddComponent<Intro>());
        Engine.AddScene("Game", BuildGame);
        Engine.LoadFirstScene();
    }

    public static void Step(string step)
    {
        // The limit of 2 splits at the first colon only, so touch:1,2,Began keeps its commas; a
        // step with no colon gets an empty argument, which wait rejects with FormatException.
        string[] parts = step.Split(':', 2);
        string arg = parts.Length > 1 ? parts[1] : "";
        try
        {
            switch (parts[0])
            {
                case "wait":
                    // Seconds become whole frames of 1/60 s, rounded: wait:0.5 is 30 frames and
                    // wait:0.01 is 0.6, rounded to 1; zero or a negative time runs none.
                    for (int f = (int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) / Engine.FrameTime); f > 0 && !Engine.quit; f--)
                        Engine.Frame();
                    break;
                case "click":
                    Click(arg);
                    break;
                case "touch":
                    // Each finger is held for exactly one frame and then lifted, so a Began touch
                    // reaches one Update pass; while the camera sits at x 0, y 0,
                    // touch:960,540,Began maps to x 0, y 0 through ScreenToWorldPoint.
                    Engine.SetFingers(arg.Split('+').Select(Finger).ToArray());
                    Engine.Frame();
                    Engine.SetFingers();
                    break;
                case "hit":
                    Hit(arg);
                    break;
                case "ad":
                    // Ready is set before the parse, so a refused ad step still leaves an ad
                    // ready.
                    Advertisement.ready = arg != "none";
                    if (Advertisement.ready)
                        Advertisement.result = Enum.Parse<ShowResult>(arg);
                    break;
                default:
                    throw new FormatException();
            }
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
        {
            Console.WriteLine("Step '" + step + "' refused: the steps are wait:SECONDS, click:METHOD, touch:X,Y,PHASE[+X,Y,PHASE], hit:TAG and ad:Finished|Skipped|Failed|none");
            return;
        }
        PrintState();
    }

    // A button calls a public method of GameController by name.
    static void Click(string method)
    {
        // GetMethod sees only public instance methods, and the frame below runs whether or not one
        // was found, so even an unknown click moves the clock on by 1/60 s.
        GameController game = Object.FindObjectOfType<GameController>();
        MethodInfo listener = typeof(GameController).GetMethod(method, BindingFlags.Public | BindingFlags.Instance);
        if (game == null || listener == null)
            Console.WriteLine("No button calls GameController." + method + " here");
        else
            listener.Invoke(game, null);
        Engine.Frame();
    }

    static Touch Finger(string finger)
    {
        string[] f = finger.Split(',');
        var position = new Vector2(float.Parse(f[0], CultureInfo.InvariantCulture), float.Parse(f[1], CultureInfo.InvariantCulture));
        return new Touch { position = position, phase = Enum.Parse<TouchPhase>(f[2]) };
    }

    // The contact the physics engine would report to the ship.
    static void Hit(string tag)
    {
        Ship ship = Object.FindObjectOfType<Ship>();
        // The first active object in creation order wins. For hit:spike in a fresh Game scene that
        // is Spikes: the sector obstacles made before it sit under hidden prefabs, so they are not
        // active in hierarchy.
        Collider2D other = Engine.Objects.Where(o => o.tag == tag && o.activeInHierarchy)
            .Select(o => o.GetComponent<Collider2D>()).FirstOrDefault(c => c != null);
        if (ship == null)
            Console.WriteLine("No contact: no active ship");
        else if (other == null)
            Console.WriteLine("No contact: no active collider tagged " + tag);
        else
            ship.OnTriggerEnter2D(other);
    }

    static void PrintState()
    {
        GameController game = Object.FindObjectOfType<GameController>();
        // The same field filter as BuildGame, so this names every menu or button object active
        // right now, and is empty where no GameController exists.
        string shown = game == null ? "" : string.Join(" ", typeof(GameController).GetFields()
            .Where(f => f.FieldType == typeof(GameObject) && !Scenery.Contains(f.Name))
            .Select(f => (GameObject)f.GetValue(game)).Where(o => o != null && o.activeInHierarchy).Select(o => o.name));
        GameObject spikes = Engine.Objects.FirstOrDefault(o => o.name == "Spikes");
        Console.WriteLine(
            $"t={Time.time:F2} scene={SceneManager.GetActiveScene().name} score={game?.scoreTxt.text} shown=[{shown}] Time.timeScale={Time.timeScale}"
            + $" Staticchecks: isGameOver={Staticchecks.isGameOver} isStopped={Staticchecks.isStopped} fromRetryBt={Staticchecks.fromRetryBt} fromWatchAd={Staticchecks.fromWatchAd}"
            + $" sectors={Count<sector>()} wild={Count<WildSector>()} chunks={Engine.Objects.Count(o => o.name == "Chunk" && o.activeInHierarchy)}"
            + $" spikes={spikes?.transform.position} camera={Camera.main?.transform.position}");
    }

    static int Count<T>() where T : Component
    {
        // Counts objects, not components: an object with two T components counts once.
        return Engine.Objects.Count(o => o.activeInHierarchy && o.GetComponent<T>() != null);
    }

    static void BuildGame()
    {
        // Camera.main finds the camera by this tag.
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 0, -10);
        new GameObject("EventSystem").AddComponent<EventSystem>();
        new GameObject("LocalSoundManager").AddComponent<LocalSoundManager>().BgMusic = new AudioClip { name = "BgMusic" };
        SoundManager.sfxClips = new[] { new AudioClip { name = "ButtonClick" }, new AudioClip { name = "ShipDestroyedSound" } };

        GameController game = new GameObject("GameController").AddComponent<GameController>();
        // Each GameObject field outside Scenery gets an empty object named after the field, and
        // each Text field gets a Text on a new object; Scenery fields are set by hand below.
        foreach (FieldInfo field in typeof(GameController).GetFields())
        {
            if (field.FieldType == typeof(GameObject) && !Scenery.Contains(field.Name))
            {
                var menu = new GameObject(field.Name);
                menu.SetActive(ShownAtLoad.Contains(field.Name));
                field.SetValue(game, menu);
            }
            else if (field.FieldType == typeof(Text))
                field.SetValue(game, new GameObject(field.Name).AddComponent<Text>());
        }
        game.optionBtn.AddComponent<Image>();
        game.optionExploreAnimator = game.parentAllOptionBtn.AddComponent<Animator>();
        game.optionBtnSp1 = Sprite.Create(Blank(8, 8), new Rect(0, 0, 8, 8), new Vector2(0.5f, 0.5f), 100);
        game.optionBtnSp2 = Sprite.Create(Blank(8, 8), new Rect(0, 0, 8, 8), new Vector2(0.5f, 0.5f), 100);
        game.MainCam = camera;
        game.SpawnPoint = new GameObject("SpawnPoint");
        // With the camera at x 0, 100 pixels a unit and a 1920-pixel-wide screen, the view spans x
        // -9.6 to 9.6, so x 15 starts off the right edge.
        game.SpawnPoint.transform.position = new Vector3(15, 0, 0);
        game.SectorParent = new GameObject("SectorParent");
        // Three prefabs, one obstacle each, at heights -2, 0 and 2 with rotspeed 90, -120 and 180.
        game.Sectors = new[] { Sector(-2, 90), Sector(0, -120), Sector(2, 180) };
        game.WildCardSector = new GameObject("WildCardSector");
        game.WildCardSector.AddComponent<WildSector>();
        game.WildCardSector.SetActive(false);

        var ship = new GameObject("Ship");
        ship.transform.position = new Vector3(-6, 0, 0);
        // A 64 by 32 texture at 100 pixels a unit gives a 0.64 by 0.32 unit sprite.
        ship.AddComponent<SpriteRenderer>().sprite = Sprite.Create(Blank(64, 32), new Rect(0, 0, 64, 32), new Vector2(0.5f, 0.5f), 100);
        ship.AddComponent<BoxCollider2D>();
        ship.AddComponent<Ship>();
        SpriteSlicer slicer = ship.AddComponent<SpriteSlicer>();
        slicer.explosionForceRange = new Vector2(100, 200);
        slicer.explosionUpliftRange = new Vector2(1, 2);
        slicer.angularVelocityRange = new Vector2(50, 100);
        game.PlayerAnim = ship.AddComponent<Animator>();
        game.Player = ship;

        var spikes = new GameObject("Spikes") { tag = "spike" };
        spikes.transform.position = new Vector3(-3, 0, 0);
        // Rigidbody2D.Step adds gravity times gravityScale each frame, so 0 keeps Spikes from
        // falling; it starts 3 units right of the ship.
        spikes.AddComponent<Rigidbody2D>().gravityScale = 0;
        spikes.AddComponent<BoxCollider2D>();
        spikes.AddComponent<SpikeController>();
        // The PlayerController's Spikes field points back at its own object.
        spikes.AddComponent<PlayerController>().Spikes = spikes;
    }

    // A prefab, kept hidden so only its spawned copies run.
    static GameObject Sector(float obstacleY, float spin)
    {
        var prefab = new GameObject("Sector");
        prefab.AddComponent<sector>();
        var obstacle = new GameObject("Obstacle") { tag = "spike" };
        obstacle.AddComponent<Rotation>().rotspeed = spin;
        obstacle.AddComponent<BoxCollider2D>();
        obstacle.transform.SetParent(prefab.transform);
        obstacle.transform.localPosition = new Vector3(0, obstacleY, 0);
        prefab.SetActive(false);
        return prefab;
    }

    // Blank opaque placeholder art.
    static Texture2D Blank(int width, int height)
    {
        var texture = new Texture2D(width, height);
        // A new Texture2D holds all-zero colours, so every pixel is set to opaque white here.
        texture.SetPixels(Enumerable.Repeat(new Color(1, 1, 1, 1), width * height).ToArray());
        return texture;
    }
}
