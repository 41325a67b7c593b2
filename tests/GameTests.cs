// Un test per lavoro, sulle scene costruite dal codice dell'esempio; una sola classe perche' il motore e' statico
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Tests drive the game scenes through the static engine. Each test calls Load to redirect the
/// console, fix the seed and time scale, and build a scene, then advances frames with Run while
/// holding chosen keys. It asserts on positions, oxygen, UI visibility, time scale and the sound
/// names printed to standard output. Engine, Input, Time and Random are static, so tests share that
/// state; Load must come first, and each test rebuilds its scene instead of relying on an earlier
/// one. The fields one, two and level are set only by Load, so a retry that reloads the scene
/// leaves them pointing at the old objects.
/// </summary>
public class GameTests
{
    /// <summary>
    /// xUnit creates a new instance for each test, so this writer starts empty per test. It then
    /// accumulates across every Load within that test.
    /// </summary>
    private readonly StringWriter sounds = new StringWriter(); //Lo standard output: i suoni
    private GameObject one, two;
    private LevelGenerator level;

    // Carica la scena con un seme fisso e il tempo che scorre
    private void Load(string scene = "Test")
    {
        // Stepping once with no keys empties both Input.held and Input.last. A key left over from
        // an earlier test then reads neither as held nor as just released.
        Run(1);
        System.Console.SetOut(sounds);
        System.Console.SetError(TextWriter.Null);
        // The fixed seed makes LevelGenerator's random choices repeat from run to run, so layouts
        // and distances can be asserted.
        Random.InitState(3);
        // An earlier test may have ended paused or in game over, leaving the time scale at 0.
        Time.timeScale = 1f;
        Scenes.Load(scene);
        one = GameObject.Find("PlayerOne");
        two = GameObject.Find("PlayerTwo");
        level = LevelGenerator.instance;
    }

    /// <summary>
    /// The same key set stays held for every frame of one call. GetKeyDown is therefore true only
    /// on the first frame, unless the previous call already held the key.
    /// </summary>
    private static void Run(int frames, params KeyCode[] keys)
    {
        Input.held = new HashSet<KeyCode>(keys);
        for (var i = 0; i < frames; i++)
        {
            Engine.Step();
        }
    }

    private static float Y(GameObject target) => target.transform.position.y;

    /// <summary>
    /// Returns the first collider on the mask above the point, within 100 units.
    /// </summary>
    private static RaycastHit2D Up(float x, float y, int mask) => Physics2D.Raycast(new Vector2(x, y), new Vector2(0f, 1f), 100f, mask);

    [Fact]
    public void PlayButtonLoadsTheGame()
    {
        Load("Menu");
        Scenes.Click("PlayButton");
        Assert.Equal("Test", SceneManager.GetActiveScene().name);
        Assert.NotNull(GameObject.Find("PlayerOne"));
    }

    [Fact]
    public void LevelWaitsThenScrollsSpawnsHolesAndDestroysOldPieces()
    {
        Load();
        // Mask 1 is layer 0. The first collider above the origin on it is the wall whose scrolling
        // is watched.
        var wall = Up(0f, 0f, 1).collider.transform;
        // The asserts place the start of scrolling and music between frame 170 and frame 250, with
        // 60 frames per game second.
        Run(170);
        Assert.Equal(0f, level.mapMovementSpeed);
        Assert.Equal(0f, Y(level.firstLeftPattern));
        Assert.Equal(0f, wall.position.y);
        Assert.DoesNotContain("MusicSource", sounds.ToString());
        Run(80);
        Assert.Contains("MusicSource", sounds.ToString());
        Assert.InRange(level.mapMovementSpeed, level.startingMapSpeed + 0.001f, level.maxMapSpeed);
        Assert.True(Y(level.firstLeftPattern) < 0f && wall.position.y < 0f);
        foreach (var side in new[] { -5f, 5f })
        {
            // Rays cast down from y 100 on each side must hit a platform above y 20, which shows
            // that new patterns were spawned high up.
            Assert.True(Physics2D.Raycast(new Vector2(side, 100f), Vector2.down, 200f, 1 << Scenes.PlatformLayer).point.y > 20f);
        }

        //A velocita' alta, senza i player
        one.SetActive(false);
        two.SetActive(false);
        // Raising both speed limits to 30 scrolls the map fast, so several holes pass in every
        // 80-frame batch.
        level.startingMapSpeed = level.maxMapSpeed = 30f;
        var holeHeight = level.hole.GetComponent<Collider2D>().size.y;
        for (var i = 0; i < 8; i++)
        {
            Run(80);
            var first = Up(0f, -30f, 1 << Scenes.HoleLayer);
            // The ray starts just above the first hole, so it hits the bottom of the next one.
            var next = Up(0f, first.point.y + holeHeight + 0.01f, 1 << Scenes.HoleLayer);
            // The gap between holes is measured in barrier pieces. For example, with hole height
            // 1, piece height 2 and the next hole 7 higher, (7 - 1) / 2 gives 3 pieces.
            var pieces = (next.point.y - first.point.y - holeHeight) / level.barriers[0].GetComponent<Collider2D>().size.y;
            Assert.InRange(pieces, level.minimumHoleSpawn - 0.01f, level.maximumHoleSpawn + 0.01f);
        }
        // Any hit must lie above -31.5, so no wall or hole piece remains between -100 and -31.5
        // once it has scrolled down.
        Assert.True(Up(0f, -100f, 1 | 1 << Scenes.HoleLayer).point.y > -31.5f);
    }

    [Fact]
    public void PlayersStartAboveTheLowestPlatformOfTheirFirstPattern()
    {
        Load();
        Time.timeScale = 0f; //Start senza fisica
        Run(1);
        foreach (var (player, pattern) in new[] { (one, level.firstLeftPattern), (two, level.firstRightPattern) })
        {
            // The lowest collider of the pattern by y; the player is expected 0.5 above it.
            var lowest = pattern.GetComponentsInChildren<Collider2D>().Select(c => c.transform.position).OrderBy(p => p.y).First();
            Assert.Equal(lowest + new Vector3(0f, 0.5f), player.transform.position);
        }

        Load();
        Time.timeScale = 0f;
        foreach (var pattern in new[] { level.firstLeftPattern, level.firstRightPattern })
        {
            for (var i = 0; i < pattern.transform.childCount; i++)
            {
                // This proves the placement also works when the lowest platform is the pattern
                // object itself rather than a child.
                pattern.transform.GetChild(i).localPosition += new Vector3(0f, 5f); //La radice resta la piu' bassa
            }
        }
        Run(1);
        Assert.Equal(level.firstLeftPattern.transform.position + new Vector3(0f, 0.5f), one.transform.position);
        Assert.Equal(level.firstRightPattern.transform.position + new Vector3(0f, 0.5f), two.transform.position);
    }

    [Fact]
    public void EachPlayerMovesOnlyWithItsOwnKeys()
    {
        Load();
        // The players settle before the positions are measured.
        Run(10);
        var x1 = one.transform.position.x;
        var x2 = two.transform.position.x;
        Run(20, KeyCode.D);
        Assert.True(one.transform.position.x > x1);
        Assert.Equal(x2, two.transform.position.x);
        Run(20, KeyCode.LeftArrow);
        Assert.True(two.transform.position.x < x2);
        Assert.True(two.GetComponent<SpriteRenderer>().flipX);
    }

    [Fact]
    public void GroundedPlayerJumpsLandsAndRidesThePlatform()
    {
        Load();
        Run(10);
        var ground = Y(one);
        Run(1, KeyCode.W);
        Assert.Contains("JumpSource", sounds.ToString());
        Run(20);
        Assert.True(Y(one) > ground + 1f);
        Assert.Null(one.transform.parent);
        Run(1, KeyCode.W);
        // A second W in the air is expected to leave the upward speed below 7.
        Assert.True(one.GetComponent<Rigidbody2D>().velocity.y < 7f); //In aria, senza power-up, niente
        Run(150);
        // After landing, the player is parented to the platform; while it is in the air, its
        // parent is null.
        var platform = one.transform.parent;
        Assert.Equal(ground, Y(one), 0.1);
        var above = Y(one) - platform.position.y;
        Run(60);
        Assert.True(Y(one) < ground - 0.5f);
        // The player sinks with the scrolling map, yet its height above the platform stays the
        // same to three decimals.
        Assert.Equal(above, Y(one) - platform.position.y, 3);
    }

    [Fact]
    public void PowerUpsSpawnOnPlatformsAndGiveTheirBonus()
    {
        Load();
        // The copy goes far above the players so nothing touches it.
        var pattern = Object.Instantiate(level.patterns[0], new Vector3(-5f, 50f), Quaternion.identity).transform;
        pattern.GetComponent<PowerUpGenerator>().Spawn();
        // The only transform two levels down is the spawned power-up, a child of one platform
        // inside the pattern.
        var spawned = pattern.gameObject.GetComponentsInChildren<Transform>().Single(t => t.parent != null && t.parent != pattern);
        Assert.Equal(spawned.parent.position + new Vector3(0f, 0.5f), spawned.position);

        var powerUps = pattern.GetComponent<PowerUpGenerator>().powerUps;
        Run(10);
        // Spawned on PlayerOne, the copy is collected on the next frame, and the new name lets
        // Find confirm it was destroyed.
        Object.Instantiate(powerUps[1], one.transform.position, Quaternion.identity).name = "DoubleJump";
        Run(1);
        Assert.Null(GameObject.Find("DoubleJump"));
        var ui = one.GetComponent<PlayerContoller>().doubleJumpUI;
        Assert.True(ui.activeSelf);
        Run(1, KeyCode.W);
        Run(20);
        // This is a second jump in the air, which only the power-up allows; its speed equals
        // jumpForce exactly.
        Run(1, KeyCode.W);
        Assert.Equal(one.GetComponent<PlayerContoller>().jumpForce, one.GetComponent<Rigidbody2D>().velocity.y);
        Run(1);
        // Once the extra jump is used, the UI is hidden on the following frame.
        Assert.False(ui.activeSelf);

        var oxygen = two.GetComponent<OxygenController>();
        oxygen.oxygenLevel = 4f;
        // The first pickup adds the bonus to 4. The second is capped at maxOxygen.
        foreach (var expected in new[] { 4f + powerUps[0].GetComponent<OxigenPowerUp>().bonusOxigen, oxygen.maxOxygen })
        {
            Object.Instantiate(powerUps[0], two.transform.position, Quaternion.identity).name = "Oxygen";
            Run(1);
            Assert.Equal(expected, oxygen.oxygenLevel);
        }
        Assert.Null(GameObject.Find("Oxygen"));
        Assert.Equal(2, sounds.ToString().Split('\n').Count(l => l.Contains("OxygenPowerupSource")));
    }

    [Fact]
    public void OnlyTheHolderKeepsOxygenAndRunningOutEndsTheGame()
    {
        Load();
        var holder = one.GetComponent<OxygenController>();
        var other = two.GetComponent<OxygenController>();
        Run(170);
        Assert.Equal(other.maxOxygen, other.oxygenLevel);
        Run(70);
        Assert.Equal(holder.maxOxygen, holder.oxygenLevel);
        Assert.True(holder.oxygenUI.activeSelf);
        // With drain rate r, the level is max - r * 59 / 60: 59 frames of 1/60 s of drain.
        Assert.Equal(other.maxOxygen - other.oxygenDecreaseRate * 59 / 60f, other.oxygenLevel, 3);
        Assert.True(other.oxygenBar.fillAmount < 0.99f);
        // With 0.01 left, the oxygen runs out within five frames. The game-over menu hides Resume
        // and plays one DeathAirSource.
        other.oxygenLevel = 0.01f;
        Run(5);
        Assert.True(Scenes.canvas.activeSelf);
        Assert.False(Scenes.resume.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.Single(sounds.ToString().Split('\n'), l => l.Contains("DeathAirSource"));
    }

    [Fact]
    public void OxygenPassesThroughAHoleUnlessAnAsteroidIsInTheWay()
    {
        Load();
        var beam = one.GetComponent<LineRenderer>();
        var holder = one.GetComponent<OxygenController>();
        var asteroidBarrier = level.barriers.Single(b => b.transform.childCount > 0);
        // S fires PlayerOne's beam, whose end stays parked at (1000, 1000) until the beam is
        // ready.
        Run(10, KeyCode.S);
        Assert.Equal(new Vector3(1000f, 1000f), beam.GetPosition(1)); //Prima della ricarica
        Run(190, KeyCode.DownArrow);
        Assert.Equal(new Vector3(1000f, 1000f), two.GetComponent<LineRenderer>().GetPosition(1)); //Senza ossigeno
        // The asteroid barrier sits at PlayerOne's height between the players. The beam then stops
        // at the asteroid's left edge, center.x - extents.x.
        var rock = Object.Instantiate(asteroidBarrier, new Vector3(0f, Y(one)), Quaternion.identity);
        Run(1, KeyCode.S);
        var asteroid = rock.transform.GetChild(0).GetComponent<Collider2D>().bounds;
        Assert.Equal(asteroid.center.x - asteroid.extents.x, beam.GetPosition(1).x, 3);
        Object.Destroy(rock);
        var x = one.transform.position.x;
        // While S is held, the beam reaches PlayerTwo, and PlayerOne does not move even with D
        // held.
        Run(10, KeyCode.S, KeyCode.D);
        Assert.Equal(two.transform.position.x, beam.GetPosition(1).x);
        Assert.Equal(x, one.transform.position.x);
        Run(1);
        Assert.True(holder.hasOxygen); //Nessun buco: rimbalza

        // With no wait between shots, each S below fires at once.
        one.GetComponent<Shooting>().coolDown = 0f; //Da qui senza ricarica
        Object.Instantiate(level.hole, new Vector3(0f, Y(one)), Quaternion.identity);
        rock = Object.Instantiate(asteroidBarrier, new Vector3(0f, Y(one)), Quaternion.identity);
        Run(1, KeyCode.S);
        Run(1);
        Assert.True(holder.hasOxygen);
        Object.Destroy(rock);
        Run(1, KeyCode.S);
        Run(1);
        Assert.False(holder.hasOxygen);
        var taker = two.GetComponent<OxygenController>();
        Assert.True(taker.hasOxygen && taker.oxygenUI.activeSelf); //Chi lo riceve mostra di nuovo la barra
        Assert.Contains("BreathSource", sounds.ToString());
        // PlayerTwo shoots straight back while its own wait still runs, since only PlayerOne's
        // coolDown was zeroed.
        Run(1, KeyCode.DownArrow);
        Run(1);
        Assert.True(taker.hasOxygen); //Durante la ricarica non passa
        Run(1, KeyCode.S);
        Run(1);
        Assert.Single(Regex.Matches(sounds.ToString(), "BreathSource")); //Senza ossigeno non passa
    }

    [Fact]
    public void TouchingTheDeathLineEndsTheGame()
    {
        // The untagged pass checks DeathController alone: Resume stays visible and no fall sound
        // plays. The tagged pass hides Resume and plays DeathFallSource.
        foreach (var tagged in new[] { false, true })
        {
            Load();
            Run(10);
            var deathLine = GameObject.Find("DeathLine");
            if (!tagged)
            {
                deathLine.tag = "Untagged"; //Risponde solo DeathController
            }
            // Placed 0.9 above the death line, the player touches it on the next frame.
            one.transform.position = deathLine.transform.position + new Vector3(0f, 0.9f);
            Run(1);
            Assert.True(Scenes.canvas.activeSelf);
            Assert.Equal(!tagged, Scenes.resume.activeSelf);
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal(tagged, sounds.ToString().Contains("DeathFallSource"));
        }
    }

    [Fact]
    public void PauseMenuResumesRetriesAndExits()
    {
        Load();
        Run(10);
        Run(1, KeyCode.Escape);
        Assert.True(Scenes.canvas.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Scenes.Click("ResumeButton");
        Assert.False(Scenes.canvas.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        // One frame without Escape releases the key, so the next press counts as key-down again.
        Run(1);
        Run(1, KeyCode.Escape);
        Scenes.Click("RetryButton");
        // Retry rebuilds the scene, so Find returns a new object, and the time scale is back to 1.
        Assert.NotSame(one, GameObject.Find("PlayerOne"));
        Assert.Equal(1f, Time.timeScale);
        var quit = false;
        // The handler stays on the static event after this test ends.
        Application.quitting += () => quit = true;
        Run(1);
        Run(1, KeyCode.Escape);
        Scenes.Click("ExitButton");
        Assert.True(quit);
    }

    [Fact]
    public void TimeAndScoreCountOnlyWhileTheMenuIsHidden()
    {
        Load();
        var timer = GameObject.Find("Manager").GetComponent<Timer>();
        // 330 frames of 1/60 s make 5.5 s, which the view shows as 0:05.
        Run(330);
        Assert.Equal("Time: 0:05", timer.timeView.text);
        Assert.True(timer.score > 0);
        // Escape shows the menu; for the next 10 frames the score must not grow.
        Run(1, KeyCode.Escape);
        var score = timer.score;
        Run(10);
        Assert.Equal(score, timer.score);
    }

    [Fact]
    public void AsteroidTurns25DegreesASecond()
    {
        Load();
        var barrier = Object.Instantiate(level.barriers.Single(b => b.transform.childCount > 0), new Vector3(0f, 50f), Quaternion.identity);
        Run(60);
        // Over 60 frames of 1/60 s, one game second, the asteroid child turns 25 degrees around z.
        Assert.Equal(25f, barrier.transform.GetChild(0).eulerAngles.z, 3);
    }
}
