/*
 * Drives the three games end to end through Program.Handle, using the same text commands the host
 * reads from standard input, then checks the scene by object name, position, velocity, text and
 * animator values. Each test starts again from Program.Open, which reloads the menu, and reaches a
 * game by clicking its button. Engine, Time, Input and SceneManager keep their state in static
 * fields shared by every test, which is why the assembly turns off parallel runs. Because "run"
 * steps whole 1/64 s frames, rounded up, waits are set just past a deadline, such as 1.1 s for a
 * launch due each second.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    static void Do(params string[] commands)
    {
        foreach(var command in commands){
            Program.Handle(command);
        }
    }

    static void Open(string game)
    {
        Program.Open();
        Do("click " + game);
    }

    /// <summary>
    /// Sees only active objects, so a hidden or destroyed object gives null; Assert.Null(Find(...))
    /// therefore also passes for UI that is merely hidden.
    /// </summary>
    static GameObject Find(string name) => GameObject.Find(name);
    /// <summary>
    /// Counts inactive objects too, unlike Find, but never prefabs, which are not in the scene.
    /// </summary>
    static int Count(string name) => Engine.scene.Count(o => o.name == name);
    static int Targets() => Count("Good(Clone)") + Count("Bad(Clone)");
    static string Text(string name) => Find(name).GetComponent<TextMeshProUGUI>().text;
    static Vector3 Position(string name) => Find(name).transform.position;
    static Vector3 Velocity(string name) => Find(name).GetComponent<Rigidbody>().velocity;
    static object Animated(string name) => Find("Player").GetComponent<Animator>().values[name];

    /// <summary>
    /// Runs in one-second steps for at most 100 seconds and does not fail by itself; the asserts
    /// after it do.
    /// </summary>
    static void RunUntil(Func<bool> seen)
    {
        for(var i = 0; i < 100 && !seen(); i++){
            Do("run 1");
        }
    }

    [Fact]
    public void MenuOpensEachGameAndExitEnds()
    {
        foreach(var (game, part) in new[] { ("Ninja Object", "GameManager"), ("Edge Dodger", "Focal Point"), ("Urban Rush", "Spawn Manager") }){
            Open(game);
            Assert.Equal(game, SceneManager.GetActiveScene().name);
            Assert.NotNull(Find(part));
            Assert.Null(Find("Exit"));
        }
        Program.Open();
        Do("click Exit");
        Assert.False(Application.isPlaying);
    }

    [Fact]
    public void MenuButtonReturnsFromEachGame()
    {
        foreach(var game in new[] { "Ninja Object", "Edge Dodger", "Urban Rush" }){
            Open(game);
            Do("run 1", "click Menu");
            Assert.Equal("Main Menu", SceneManager.GetActiveScene().name);
            Assert.NotNull(Find("Edge Dodger"));
            Assert.Null(Find("Menu"));
        }
    }

    [Fact]
    public void MenuUnfreezesAFinishedGame()
    {
        // The three hovers use up all three lives. The test then comes back through the Menu and
        // game buttons, not Program.Open, which would set Time.timeScale to 1 itself, so the menu
        // path alone must let the new game launch targets.
        Open("Ninja Object");
        RunUntil(() => Count("Bad(Clone)") >= 3);
        Do("hover Bad(Clone)", "hover Bad(Clone)", "hover Bad(Clone)", "click Menu", "click Ninja Object", "run 1.1");
        Assert.Equal(1, Targets());
    }

    [Fact]
    public void OneMusicSourceLivesAcrossScenes()
    {
        Program.Open();
        Do("run 0.1");
        var music = Find("Audio Manager");
        // The frames let Awake and Start run in each scene; afterwards the first Audio Manager
        // must be the only one and must keep volume 0.5.
        Do("click Urban Rush", "run 0.1", "click Menu", "run 0.1");
        Assert.Equal(1, Count("Audio Manager"));
        Assert.Same(music, Find("Audio Manager"));
        Assert.Equal(0.5f, music.GetComponent<AudioSource>().volume);
    }

    [Fact]
    public void UnknownNamesGetOneLineAndChangeNothing()
    {
        Open("Edge Dodger");
        Do("run 0.1");
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        // Each command must print exactly one line: touch stops at the missing second name, and
        // press fails because no key is named Jump.
        foreach(var command in new[] { "click Nothing", "hover Nothing", "touch Player, Nothing", "press Jump" }){
            Do(command);
        }
        Console.SetOut(console);
        Assert.Equal(4, output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries).Length);
        Assert.Equal("Edge Dodger", SceneManager.GetActiveScene().name);
        Assert.False(Find("Player").GetComponent<PlayerMovement>().hasPower);
        Assert.False(Input.GetKey(KeyCode.Space));
    }

    [Fact]
    public void TargetsAreLaunchedEverySecond()
    {
        Open("Ninja Object");
        // 1.1 s is 71 frames, past the first launch and before the second.
        Do("run 1.1");
        var target = Engine.scene.Single(o => o.name == "Good(Clone)" || o.name == "Bad(Clone)");
        Assert.InRange(target.transform.position.x, -4, 4);
        Assert.InRange(target.transform.position.y, -2, -0.5f);
        Assert.InRange(target.GetComponent<Rigidbody>().velocity.y, 12, 15);
        Do("run 1");
        Assert.Equal(2, Targets());
    }

    [Fact]
    public void SlicingScoresAndLeavesAnExplosion()
    {
        Open("Ninja Object");
        RunUntil(() => Find("Good(Clone)") != null);
        var good = Find("Good(Clone)");
        var at = good.transform.position;
        Do("hover Good(Clone)");
        // The variable still references the destroyed object, so only the overloaded == reports it
        // as null; Assert.Null would compare the bare reference.
        Assert.True(good == null);
        Assert.Equal("Score: 5", Text("Score"));
        Assert.Equal(at, Position("Explosion(Clone)"));
        Do("run 2.1");
        Assert.Null(Find("Explosion(Clone)"));
    }

    [Fact]
    public void BadTargetsTakeLivesUntilTheGameFreezes()
    {
        Open("Ninja Object");
        RunUntil(() => Count("Bad(Clone)") >= 3);
        Do("hover Bad(Clone)");
        Assert.Equal("Life Left: 2", Text("Life"));
        Do("hover Bad(Clone)", "hover Bad(Clone)", "run 0.1");
        // Three bad targets at -5 each give -15 and take all three lives; five more seconds must
        // then leave the target count unchanged.
        Assert.Equal("Score: -15", Text("Score"));
        Assert.Equal("Life Left: 0", Text("Life"));
        Assert.NotNull(Find("Game Over"));
        Assert.NotNull(Find("Restart"));
        var targets = Targets();
        Do("run 5");
        Assert.Equal(targets, Targets());
        Do("click Restart", "run 1.1");
        Assert.Equal("Score: 0", Text("Score"));
        Assert.Equal("Life Left: 3", Text("Life"));
        Assert.Null(Find("Game Over"));
        Assert.Equal(1, Targets());
    }

    [Fact]
    public void SensorRemovesAMissedTarget()
    {
        Open("Ninja Object");
        Do("run 1.1");
        var name = Find("Good(Clone)") != null ? "Good(Clone)" : "Bad(Clone)";
        Do("touch " + name + ", Sensor");
        Assert.Null(Find(name));
        Assert.Equal("Life Left: 3", Text("Life"));
    }

    [Fact]
    public void BallRollsWhereTheCameraFacesAndBrakes()
    {
        Open("Edge Dodger");
        Do("press Space", "run 0.1", "release Space");
        Assert.Equal(Vector3.zero, Position("Player"));
        // Vertical 1 for one second must bring the speed to about 5, the speed set in Program.
        Do("axis Vertical 1", "run 1");
        Assert.InRange(Velocity("Player").z, 4.9f, 5.1f);
        // 1.8 s is 116 frames; the test expects that turn to leave the camera facing almost along
        // x, as 50 × 1.8 = 90 degrees would.
        Do("axis Vertical 0", "axis Horizontal 1", "run 1.8", "axis Horizontal 0");
        Assert.InRange(Find("Focal Point").transform.forward.x, 0.99f, 1);
        Do("axis Vertical 1", "run 1", "axis Vertical 0");
        Assert.InRange(Velocity("Player").x, 4.9f, 5.1f);
        var speed = Velocity("Player").magnitude;
        Do("press Space", "run 1", "release Space");
        Assert.InRange(Velocity("Player").magnitude, speed - 5.1f, speed - 4.9f);
    }

    [Fact]
    public void EnemyWavesGrowAndAlternatePlanes()
    {
        Open("Edge Dodger");
        Do("run 0.1");
        var enemy = Find("Enemy(Clone)");
        Assert.Equal(1, Count("Enemy(Clone)"));
        Assert.Equal(0, enemy.transform.position.y);
        // The first enemy must sit on Plane 0, whose bounds run from x -13 to -3.
        Assert.InRange(enemy.transform.position.x, -13, -3);
        var distance = (Position("Player") - enemy.transform.position).magnitude;
        Do("run 0.5");
        Assert.True((Position("Player") - enemy.transform.position).magnitude < distance);
        // Moving an enemy down to y -11 must end the wave; the next wave has two enemies, one of
        // them over the plane at positive x.
        Do("move Enemy(Clone), 0 -11 0", "run 0.1");
        Assert.Equal(2, Count("Enemy(Clone)"));
        Assert.Single(Engine.scene, o => o.name == "Enemy(Clone)" && o.transform.position.x > 0);
        Do("move Enemy(Clone), 0 -11 0", "run 0.1", "move Enemy(Clone), 0 -11 0", "run 0.1");
        Assert.Equal(3, Count("Enemy(Clone)"));
    }

    [Fact]
    public void GemComesAtTenAndGoesAtEighteen()
    {
        Open("Edge Dodger");
        // The running totals are 9.9, 10.1, 18.1, 25.9 and 26.1 seconds: the gem must appear
        // between the first two, be gone by the third and be back by the last.
        Do("run 9.9");
        Assert.Null(Find("Gem(Clone)"));
        Do("run 0.2");
        Assert.InRange(Math.Abs(Position("Gem(Clone)").x), 3, 13);
        Do("run 8");
        Assert.Null(Find("Gem(Clone)"));
        Do("run 7.8");
        Assert.Null(Find("Gem(Clone)"));
        Do("run 0.2");
        Assert.NotNull(Find("Gem(Clone)"));
    }

    /// <summary>
    /// Returns how much one player contact changes the enemy's velocity.
    /// </summary>
    static float Knock()
    {
        var before = Velocity("Enemy(Clone)");
        Do("touch Player, Enemy(Clone)");
        return (Velocity("Enemy(Clone)") - before).magnitude;
    }

    [Fact]
    public void PowerUpKnocksEnemiesHarderForTenSeconds()
    {
        Open("Edge Dodger");
        Do("run 10.1");
        // Without power the knock is 5 and with it 40, each to three decimals.
        Assert.Equal(5, Knock(), 3);
        Do("touch Player, Gem(Clone)", "run 0.1");
        Assert.Null(Find("Gem(Clone)"));
        Assert.Equal(Position("Player") + new Vector3(0, -0.3f), Position("Power Indicator"));
        Assert.Equal(40, Knock(), 3);
        Do("run 10");
        Assert.Null(Find("Power Indicator"));
        Assert.Equal(5, Knock(), 3);
    }

    [Fact]
    public void SecondPickupLastsItsFullTenSeconds()
    {
        Open("Edge Dodger");
        // The second gem is taken at 26.1 s, before the first power would end at 27 s; the
        // indicator must still show at 35.9 s and be gone by 36.1 s, ten seconds after the second
        // pickup.
        Do("run 17", "touch Player, Gem(Clone)", "run 9.1", "touch Player, Gem(Clone)", "run 9.8");
        Assert.NotNull(Find("Power Indicator"));
        Do("run 0.2");
        Assert.Null(Find("Power Indicator"));
    }

    [Fact]
    public void FallingOffEndsTheGameUntilRestart()
    {
        Open("Edge Dodger");
        // Dropping the player to y -6 must destroy it and show the game over UI, and the next 20 s
        // must bring no gem.
        Do("axis Vertical 1", "run 1", "axis Vertical 0", "move Player, 0 -6 0", "run 0.1");
        Assert.Null(Find("Player"));
        Assert.NotNull(Find("Game Over"));
        Assert.NotNull(Find("Restart"));
        Do("run 20");
        Assert.Null(Find("Gem(Clone)"));
        Do("click Restart", "run 0.1");
        Assert.Equal(Vector3.zero, Position("Player"));
        Assert.Null(Find("Game Over"));
    }

    [Fact]
    public void RunnerJumpsOncePerLanding()
    {
        Open("Urban Rush");
        Do("run 0.1");
        // Once the scene has run, gravity must be twice the engine's default of 9.81.
        Assert.Equal("(0.00, -19.62, 0.00)", Physics.gravity.ToString());
        Do("press Space", "run 0.1", "release Space");
        Assert.Equal(200, Velocity("Player").y);
        Assert.Equal(true, Animated("Jump_trig"));
        Do("press Space", "run 0.1", "release Space");
        Assert.Equal(200, Velocity("Player").y);
        // The engine never applies gravity, so the first jump's 200 is still there, and a jump
        // after landing brings the total to 400.
        Do("touch Player, Ground", "press Space", "run 0.1", "release Space");
        Assert.Equal(400, Velocity("Player").y);
    }

    [Fact]
    public void BackgroundLoopsAndObstaclesComeEveryFourSeconds()
    {
        Open("Urban Rush");
        Do("run 0.5");
        // After 0.5 s the background is at -6, and by 1 s it must have looped to 44.5.
        Assert.Equal(-6f, Position("Background").x, 2);
        Do("run 0.5");
        Assert.Equal(44.5f, Position("Background").x, 2);
        Do("run 3");
        Assert.Null(Find("Obstacle(Clone)"));
        // The runs so far make exactly 256 frames, or 4 s; "run 0.03" adds 2 frames, putting the
        // first obstacle at 4.03125 s.
        Do("run 0.03");
        Assert.Equal(new Vector3(37.8125f, 0), Position("Obstacle(Clone)"));
        Do("run 4");
        Assert.Equal(2, Count("Obstacle(Clone)"));
    }

    [Fact]
    public void CrashStopsTheRunUntilRestart()
    {
        Open("Urban Rush");
        Do("run 4.1", "touch Player, Obstacle(Clone)", "run 0.1");
        Assert.NotNull(Find("Game Over"));
        Assert.NotNull(Find("Restart"));
        Assert.Equal(0f, Animated("Speed_f"));
        Assert.Equal(true, Animated("Death_b"));
        var background = Position("Background");
        var obstacle = Position("Obstacle(Clone)");
        // After the crash, the background and the obstacle must stay put for a full second.
        Do("run 1");
        Assert.Equal(background, Position("Background"));
        Assert.Equal(obstacle, Position("Obstacle(Clone)"));
        Do("click Restart", "run 0.1");
        Assert.Null(Find("Game Over"));
        Assert.Null(Find("Obstacle(Clone)"));
        // Gravity is still 19.62 after the reload, so a restart must not double it again.
        Assert.Equal("(0.00, -19.62, 0.00)", Physics.gravity.ToString());
    }
}
