/*
 * Plays the game through the same Program.Start and Run calls the console uses, then checks the
 * objects found by Program.Find and the controllers' static instances. Every test begins with
 * Play, which reseeds Random and reloads Menu, so one seed and the same commands give the same
 * run. The engine's state is static and shared by all tests.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
    static void Play(int seed, params string[] commands)
    {
        Program.Start(seed);
        foreach (string command in commands)
        {
            Program.Run(command);
        }
    }

    static T One<T>() => Program.Find<T>().FirstOrDefault();

    static Transform Player => One<GiocatoreTemp>()?.transform;

    /// <summary>
    /// Places a prefab copy relative to the player: with ahead 1 the two 1-wide boxes first only
    /// touch, which Overlap does not count, and meet once the player moves on; y -0.5 puts a 1-high
    /// box from 0 to 1 against the player's 0.5 to 1.5.
    /// </summary>
    static GameObject Spawn(GameObject prefab, float ahead, float y) => Object.Instantiate(prefab, Player.position + new Vector3(ahead, y, 0), Quaternion.identity);

    [Fact]
    public void MenuReturnPlaysAndEscapeQuits()
    {
        Play(1, "hold Return 1");
        Assert.Equal("Main", Engine.scene);
        // Start clears quit and reloads Menu, so Escape is tested in both scenes.
        Play(1, "hold Escape 1");
        Assert.True(Application.quit);
        Assert.Equal("Menu", Engine.scene);
        Play(1, "hold Return 1", "wait 1", "hold Escape 1");
        Assert.True(Application.quit);
    }

    [Fact]
    public void PlayerRunsScoresAndJumpsOnlyFromTheGround()
    {
        Play(60, "hold Return 1", "wait 10");
        float x = Player.position.x;
        int score = GameController.instance.score;
        Program.Run("wait 10");
        // Ten frames at the expected 6 units per second give 10 × 6 × 0.02 = 1.2 units; the score
        // is expected to rise by one per frame.
        Assert.Equal(x + 10 * 6 * Engine.step, Player.position.x, 3);
        Assert.Equal(1, Player.position.y, 3);
        Assert.Equal(score + 10, GameController.instance.score);
        float top = 0;
        // Space is held on every one of 30 frames, yet the peak must stay near one jump's height,
        // so holding it in the air must not jump again.
        for (int frame = 0; frame < 30; frame++)
        {
            Program.Run("hold Space 1");
            top = System.Math.Max(top, Player.position.y);
        }
        Assert.InRange(top, 4.5f, 5.1f);
        Program.Run("wait 20");
        Assert.Equal(1, Player.position.y, 3);
    }

    [Fact]
    public void CameraKeepsThePlayersXPlusItsOffset()
    {
        Play(60, "hold Return 1", "wait 30");
        float x = Player.position.x;
        Program.Run("wait 1");
        Assert.Equal(x + 4, One<MainCamera>().transform.position.x, 3);
    }

    [Fact]
    public void BackgroundFollowsThePlayerAndTheAxisMovesIt()
    {
        // Seed 60 and the exact frame counts make the run repeat, so the two backgrounds' x values
        // are checked exactly, in Find order, within 0.001.
        Play(60, "hold Return 1", "wait 91", "hold Space 22", "wait 62");
        AssertBackgrounds(-2, 17.9f);
        Program.Run("hold Space 16");
        AssertBackgrounds(17.9f, 37.8f);
        // With the axis held at 1 for 10 frames, both backgrounds are expected at -3 and 16.9, one
        // unit left of the first check.
        Play(1, "hold Return 1", "wait 90", "axis 1 10");
        AssertBackgrounds(-3, 16.9f);
    }

    static void AssertBackgrounds(params float[] x)
    {
        Assert.Equal(x, Program.Find<Background>().Select(b => b.transform.position.x), (a, b) => System.Math.Abs(a - b) < 0.001f);
    }

    [Fact]
    public void TilesLayTheNextSpawnEnemiesAndAPortal()
    {
        Play(60, "hold Return 1", "wait 1");
        // Tiles are 10 wide, so the next one is expected at x 10; after 90 more frames the first
        // is gone and a third sits at 20.
        Assert.Equal(new[] { 0f, 10f }, Program.Find<TileSpawn>().Select(t => t.transform.position.x));
        int enemies = Program.Find<Enemy>().Count();
        Assert.InRange(enemies, 3, 4);
        Assert.Equal(enemies, GameController.instance.enemyCount);
        Program.Run("wait 90");
        Assert.Equal(new[] { 10f, 20f }, Program.Find<TileSpawn>().Select(t => t.transform.position.x));
        Assert.Empty(Program.Find<Portals>());
        Play(60, "hold Return 1", "wait 91", "hold Space 22", "wait 62", "hold Space 16", "wait 82");
        Assert.Single(Program.Find<Portals>());
        Assert.InRange(GameController.instance.enemyCount, 3, 4);
    }

    [Fact]
    public void NextTileIsAtMostOneLevelAway()
    {
        // For each start level and 20 seeds the next tile's y must be within one level and inside
        // 0 to 2: level 0 allows 0 to 1, level 2 allows 1 to 2.
        for (int level = 0; level < 3; level++)
        {
            for (int seed = 0; seed < 20; seed++)
            {
                Play(seed, "hold Return 1");
                One<TileSpawn>().positionCount = level;
                Program.Run("wait 1");
                float next = Program.Find<TileSpawn>().Last().transform.position.y;
                Assert.InRange(next, System.Math.Max(0, level - 1), System.Math.Min(2, level + 1));
            }
        }
    }

    [Fact]
    public void EnemyOfTheWorldsKindIsCollectedTheOtherKills()
    {
        Play(18, "hold Return 1", "wait 10");
        GameObject[] kinds = One<TileSpawn>().newEnemy;
        GameObject collected = Spawn(kinds[0], 1, -0.5f);
        int score = GameController.instance.score;
        Program.Run("wait 1");
        // 101 over one frame, where a plain frame adds 1.
        Assert.Equal(score + 101, GameController.instance.score);
        Assert.False(collected.GetComponent<SpriteRenderer>().enabled);
        // The collected enemy is hidden at once but still present 96 frames after the spawn, and
        // removed by 106.
        Program.Run("hold Return 95");
        Assert.Contains(collected, Engine.objects);
        Program.Run("wait 10");
        Assert.DoesNotContain(collected, Engine.objects);
        // Index 2 is a dead-kind enemy, which is expected to end the game and remove the player.
        Spawn(kinds[2], 1, -0.5f);
        Program.Run("wait 10");
        Assert.Null(Player);
        Assert.True(GUIController.instance.gameOver.gameObject.activeSelf);
        float time = Time.time;
        // Five frames must not advance Time.time: each frame adds 0.02 times timeScale, so
        // timeScale must be 0.
        Program.Run("wait 5");
        Assert.Equal(time, Time.time);
        Program.Run("hold Return 1");
        Program.Run("wait 1");
        Assert.Equal(1, GameController.instance.score);
        Assert.False(GUIController.instance.gameOver.gameObject.activeSelf);
        Assert.NotNull(Player);
    }

    static GameController EnterPortal()
    {
        Play(60, "hold Return 1", "wait 10");
        // The portal object lands at the player's y - 1 = 0; its trigger, centred 2.5 up and 5
        // tall, spans 0 to 5 and so covers the player's box from 0.5 to 1.5.
        Spawn(One<TileSpawn>().newPortal, 1, -1);
        Program.Run("wait 10");
        return GameController.instance;
    }

    [Fact]
    public void RitualInTheShownOrderFlipsTheWorld()
    {
        GameController game = EnterPortal();
        int[] order = game.Elements.ToArray();
        float x = Player.position.x;
        Program.Run("wait 5");
        Assert.True(game.isInPortal);
        Assert.Equal(x, Player.position.x);
        Assert.All(GUIController.instance.ElementImages, image => Assert.False(image.enabled));
        Assert.All(GUIController.instance.ElementToggles, toggle => Assert.True(toggle.gameObject.activeSelf));
        int score = game.score;
        System.IO.StringWriter speaker = new System.IO.StringWriter();
        // Captures the AudioSource stub's sound lines to check which clip played.
        System.Console.SetOut(speaker);
        foreach (int element in order)
        {
            Program.Run("click " + element);
        }
        Program.Run("wait 20");
        Assert.InRange(game.score - score, 1000, 1040);
        Assert.False(One<DeadOrAlive>().Alive.activeSelf);
        Assert.True(One<DeadOrAlive>().Dead.activeSelf);
        Assert.Equal(Color.cyan, Player.GetChild(0).GetComponent<SpriteRenderer>().color);
        Assert.Contains("sound: spirit", speaker.ToString());
        Assert.All(GUIController.instance.ElementToggles, toggle => Assert.True(toggle.enabled && !toggle.isOn));
        Assert.All(GUIController.instance.ElementImages, image => Assert.True(image.enabled));
        Assert.Equal(new[] { -1, -1, -1, -1 }, game.ElementsSelected);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void RitualInAnotherOrderOrOutOfTimeDoesNothing(bool clickReversed)
    {
        GameController game = EnterPortal();
        int score = game.score;
        // Either clicks the shown order reversed, or clicks nothing and waits 270 frames of the
        // 0.02 second step.
        foreach (int element in clickReversed ? game.Elements.Reverse().ToArray() : new int[0])
        {
            Program.Run("click " + element);
        }
        Program.Run(clickReversed ? "wait 20" : "wait 270");
        Assert.False(game.isInPortal);
        Assert.True(game.score - score < 1000);
        Assert.True(game.isAlive);
        Assert.True(One<DeadOrAlive>().Alive.activeSelf);
    }

    [Fact]
    public void DistanceDigitsTakeTheirSlotsAndEveryDigitAlwaysShows()
    {
        Play(60, "hold Return 1");
        for (int frame = 0; frame < 50; frame++)
        {
            Program.Run("wait 1");
            foreach (showDistance digit in Program.Find<showDistance>())
            {
                RectTransform rect = digit.GetComponent<RectTransform>();
                // Slot x is 50 + 100 × (3 − magnitude): magnitude 3 at 50, magnitude 0 at 350.
                Assert.Equal(new Vector2(50 + 100 * (3 - digit.magnitude), -50), rect.anchoredPosition);
                Assert.Equal(new Vector2(100, 100), rect.sizeDelta);
                Assert.NotNull(digit.GetComponent<UnityEngine.UI.Image>().sprite);
            }
        }
    }

    [Fact]
    public void FirstRunnerStepsRightAndSpaceLiftsIt()
    {
        // Play(1) leaves Menu loaded and the runner is added beside it; it is expected at x 3
        // after one frame, then at x 6 and y 2 × 0.02 = 0.04 after one frame with Space.
        Play(1);
        Transform runner = new GameObject("runner").AddComponent<Player>().transform;
        Program.Run("wait 1");
        Assert.Equal(new Vector3(3, 0, 0), runner.position);
        Program.Run("hold Space 1");
        Assert.Equal(6, runner.position.x);
        Assert.Equal(2 * Engine.step, runner.position.y, 4);
    }
}
