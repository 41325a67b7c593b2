// Costruisce in codice le scene "Menu" e "Test" al posto dei file di scena: gli oggetti sono scatole semplici
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds scenes in code. Load registers the input axes and Build with SceneManager, and Click
/// sends a named button press to the action stored for it.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Masks come from these as 1 &lt;&lt; layer. For example, PlatformLayer 8 gives 256 and
    /// HoleLayer 9 gives 512.
    /// </summary>
    public const int PlatformLayer = 8, HoleLayer = 9, AsteroidLayer = 10;
    public static GameObject canvas, resume; //Il menu li nasconde, quindi Find non li trova
    /// <summary>
    /// Maps a button name to its object and action. Build clears it, so only buttons of the current
    /// scene answer. A repeated name replaces the earlier entry.
    /// </summary>
    private static Dictionary<string, (GameObject button, Action click)> buttons = new Dictionary<string, (GameObject, Action)>();

    // Impostazioni del progetto, poi la prima scena
    public static void Load(string scene)
    {
        // The first key is the negative side and the second the positive. GetAxis("Horizontal")
        // gives -1 with A held, 1 with D, and 0 with both or neither.
        Input.axes["Horizontal"] = (KeyCode.A, KeyCode.D);
        Input.axes["Horizontal2"] = (KeyCode.LeftArrow, KeyCode.RightArrow);
        // Must be set before LoadScene, because LoadScene calls build to create the objects.
        SceneManager.build = Build;
        SceneManager.LoadScene(scene);
    }

    // Un bottone risponde solo se e' visibile
    public static void Click(string name)
    {
        if (!buttons.TryGetValue(name, out var b))
        {
            Console.Error.WriteLine("Bottone sconosciuto: " + name);
        }
        else if (b.button.activeInHierarchy)
        {
            // A button under a hidden CanvasMenu is not active in the hierarchy, so the click is
            // dropped without any message.
            b.click();
        }
    }

    // L'ordine conta: i player partono prima del menu, che nasconde il canvas
    private static void Build(string scene)
    {
        // Clearing first keeps the previous scene's destroyed buttons from being clicked.
        buttons.Clear();
        if (scene == "Menu")
        {
            // The menu scene has only PlayButton with no parent, and it returns before any game
            // object is made.
            Button("PlayButton", null, new GameObject("GoToGame").AddComponent<GoToGame>().GoToGameScene);
            return;
        }
        foreach (var source in new[] { "OxygenPowerupSource", "DeathAirSource", "DeathFallSource", "JumpSource", "BreathSource" })
        {
            new GameObject(source).AddComponent<AudioSource>();
        }
        var music = new GameObject("MusicSource").AddComponent<AudioSource>();
        // The lambdas below capture this variable, not its value. It is assigned at the Menu
        // component further down, before any click can run, since clicks only come after Build
        // returns.
        Menu menu = null;
        canvas = new GameObject("CanvasMenu");
        // Kept in a static field so Screen can report it even while the canvas hides it.
        resume = Button("ResumeButton", canvas, () => menu.Resume());
        Button("RetryButton", canvas, () => menu.Restart());
        Button("ExitButton", canvas, () => menu.Exit());
        var hud = new GameObject("HUD");
        var score = Box("ScoreText", hud, 0f, 0f).AddComponent<Text>();
        var time = Box("TimeText", hud, 0f, 0f).AddComponent<Text>();
        // PlayerOne starts at x -5 with W to jump and S to shoot. PlayerTwo starts at x 5 with the
        // arrow keys.
        var one = Player("PlayerOne", -5f, KeyCode.W, KeyCode.S, hud);
        var two = Player("PlayerTwo", 5f, KeyCode.UpArrow, KeyCode.DownArrow, hud);
        one.GetComponent<OxygenController>().hasOxygen = true;

        // Every component here is added while the scene loads, so its Awake runs only after Build
        // returns, in the order the components were added.
        var manager = new GameObject("Manager");
        var level = manager.AddComponent<LevelGenerator>();
        level.mapMovementSpeed = 1f;
        level.spawnRange = 3;
        level.musicSource = music;
        var spawner = manager.AddComponent<PlayerSpawner>();
        spawner.player1 = one;
        spawner.player2 = two;
        var timer = manager.AddComponent<Timer>();
        timer.scoreView = score;
        timer.timeView = time;
        timer.canvas = canvas;
        menu = manager.AddComponent<Menu>();
        menu.canvas = canvas;

        // A 30 by 1 box at y -8, with no parent.
        var deathLine = Box("DeathLine", null, 0f, -8f, 30f, 1f);
        deathLine.tag = "DeathCollider";
        var death = deathLine.AddComponent<DeathController>();
        death.deathLine = deathLine;
        death.canvas = canvas;

        //I prefab: modelli inattivi
        var powerUps = new[] { PowerUp<OxigenPowerUp>("OxygenPowerUp"), PowerUp<DoubleJumpPowerUp>("DoubleJumpPowerUp") };
        // PatternA gets platforms at (2, -0.5) and (-2, 3), plus the bottom one at (0, -4).
        level.patterns.Add(Pattern("PatternA", powerUps, 2f, -0.5f, -2f, 3f));
        level.patterns.Add(Pattern("PatternB", powerUps, -2f, 0f, 2f, 3.5f));
        level.firstWall = Wall("FirstWall", 10f, 0);
        // On HoleLayer, so the players' holeLayer mask can hit it.
        level.hole = Wall("Hole", 2f, HoleLayer);
        level.barriers.Add(Wall("Barrier", 2f, 0));
        // The barrier carries a 0.5 by 0.5 child on AsteroidLayer, which is the layer the
        // asteroidsLayer mask looks for.
        var asteroidBarrier = Wall("AsteroidBarrier", 2f, 0);
        Box("Asteroid", asteroidBarrier, 0f, 0f, 0.5f, 0.5f, AsteroidLayer).AddComponent<Rotation>();
        level.barriers.Add(asteroidBarrier);
    }

    // Una scatola; con una misura ha anche il collider
    private static GameObject Box(string name, GameObject parent, float x, float y, float width = 0f, float height = 0f, int layer = 0)
    {
        // A collider is added only when width is above zero. A width with zero height still gives
        // a flat collider.
        var box = new GameObject(name) { layer = layer };
        // The parent is set before localPosition, so x and y are relative to the parent, or world
        // coordinates when parent is null.
        box.transform.parent = parent?.transform;
        box.transform.localPosition = new Vector3(x, y);
        if (width > 0f)
        {
            box.AddComponent<Collider2D>().size = new Vector2(width, height);
        }
        return box;
    }

    /// <summary>
    /// Buttons get no collider. They are reached only through Click by name.
    /// </summary>
    private static GameObject Button(string name, GameObject parent, Action click)
    {
        var button = Box(name, parent, 0f, 0f);
        buttons[name] = (button, click);
        return button;
    }

    /// <summary>
    /// A 1 by 1 collider with a Rigidbody2D, so the physics step applies gravity and pushes the
    /// player out of solid boxes. platformMask is 1 &lt;&lt; 8 = 256.
    /// </summary>
    private static GameObject Player(string name, float x, KeyCode jumpKey, KeyCode shootKey, GameObject hud)
    {
        var player = Box(name, null, x, 0f, 1f, 1f);
        player.tag = "Player";
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Animator>();
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<LineRenderer>();
        var controller = player.AddComponent<PlayerContoller>();
        controller.jumpKey = jumpKey;
        controller.platformMask = 1 << PlatformLayer;
        // HUD pieces are named after the player, for example "PlayerOneDoubleJumpUI".
        controller.doubleJumpUI = Box(name + "DoubleJumpUI", hud, 0f, 0f);
        var oxygen = player.AddComponent<OxygenController>();
        oxygen.oxygenUI = Box(name + "OxygenUI", hud, 0f, 0f);
        // The bar is a child of OxygenUI, so hiding OxygenUI also makes the bar inactive in the
        // hierarchy.
        oxygen.oxygenBar = Box(name + "OxygenBar", oxygen.oxygenUI, 0f, 0f).AddComponent<Image>();
        var shooting = player.AddComponent<Shooting>();
        shooting.shootKey = shootKey;
        shooting.holeLayer = 1 << HoleLayer;
        shooting.asteroidsLayer = 1 << AsteroidLayer;
        return player;
    }

    /// <summary>
    /// Prefabs are built inactive, so they get no Awake, Start or Update, take no part in physics
    /// and are not found by Find. Copies are made with Instantiate.
    /// </summary>
    private static GameObject Prefab(string name, float width, float height, int layer)
    {
        var prefab = Box(name, null, 0f, 0f, width, height, layer);
        prefab.SetActive(false);
        return prefab;
    }

    /// <summary>
    /// The trigger collider makes contact send OnTriggerEnter2D instead of OnCollisionEnter2D.
    /// </summary>
    private static GameObject PowerUp<T>(string name) where T : MonoBehaviour, new()
    {
        var powerUp = Prefab(name, 0.5f, 0.5f, 0);
        powerUp.GetComponent<Collider2D>().isTrigger = true;
        powerUp.AddComponent<T>();
        return powerUp;
    }

    // Un pezzo del muro centrale
    private static GameObject Wall(string name, float height, int layer)
    {
        var wall = Prefab(name, 1f, height, layer);
        wall.AddComponent<PatternMovement>();
        return wall;
    }

    // La piattaforma piu' bassa sta sotto la radice; le altre sono coppie x, y
    private static GameObject Pattern(string name, GameObject[] powerUps, params float[] platforms)
    {
        // Width 0 means the root itself has no collider. The platforms are children, so they move
        // with the root.
        var pattern = Prefab(name, 0f, 0f, 0);
        pattern.AddComponent<PatternMovement>();
        pattern.AddComponent<PowerUpGenerator>().powerUps = powerUps;
        Box("Platform", pattern, 0f, -4f, 4f, 0.5f, PlatformLayer);
        // i steps by two, so platforms[i] is x and platforms[i + 1] is y. For PatternB that gives
        // (-2, 0) and (2, 3.5).
        for (var i = 0; i < platforms.Length; i += 2)
        {
            Box("Platform", pattern, platforms[i], platforms[i + 1], 4f, 0.5f, PlatformLayer);
        }
        return pattern;
    }
}
