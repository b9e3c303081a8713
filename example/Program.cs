// The host's part for the three games: builds each scene's objects in code, runs frames, and passes on the
// keys, mouse and contacts that are typed as commands on standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Turns text commands into engine calls, one command per line, and holds the builders that make
/// each scene in code.
/// </summary>
public static class Program
{
    /// <summary>
    /// Reads until standard input ends or Application.Quit turns isPlaying false; the flag is
    /// checked before each read, so the command that quits is the last one handled.
    /// </summary>
    public static void Main()
    {
        Open();
        string line;
        while(Application.isPlaying && (line = Console.ReadLine()) != null){
            Handle(line);
        }
    }

    /// <summary>
    /// Registers the four builders under the names LoadScene takes, puts time scale, axes and the
    /// Space key back to rest, then loads the menu, so a call can start a fresh session even after
    /// an earlier one changed time or input.
    /// </summary>
    public static void Open()
    {
        SceneManager.scenes["Main Menu"] = MainMenu;
        SceneManager.scenes["Ninja Object"] = NinjaObject;
        SceneManager.scenes["Edge Dodger"] = EdgeDodger;
        SceneManager.scenes["Urban Rush"] = UrbanRush;
        Time.timeScale = 1;
        Input.axes.Clear();
        Input.Hold(KeyCode.Space, false);
        SceneManager.LoadScene("Main Menu");
    }

    public static void Handle(string line)
    {
        // Only the first space splits: "touch Player, Enemy(Clone)" gives the command "touch",
        // rest "Player, Enemy(Clone)", and names ["Player", "Enemy(Clone)"] for the two-object
        // commands; a one-word line leaves rest empty.
        var words = line.Trim().Split(' ', 2);
        var rest = words.Length > 1 ? words[1] : "";
        var names = rest.Split(", ");
        switch(words[0]){
            case "click":
                // GameObject.Find sees only active objects, so a hidden button such as Restart
                // counts as missing, as does an object without a Button.
                var button = GameObject.Find(rest)?.GetComponent<Button>();
                if(button == null){
                    Console.WriteLine("No active button is named " + rest);
                }else{
                    button.onClick();
                }
                break;
            case "press":
            case "release":
                // A press marks the key for GetKeyDown only if it was not already held.
                if(Enum.TryParse(rest, out KeyCode key)){
                    Input.Hold(key, words[0] == "press");
                }else{
                    Console.WriteLine("No key is named " + rest);
                }
                break;
            case "axis":
                // The split is at the last space, so the axis name may hold spaces: "axis Vertical
                // 1" sets "Vertical" to 1, and the value stays until changed or until Open clears
                // the axes.
                var space = rest.LastIndexOf(' ');
                Input.axes[rest.Substring(0, space)] = Number(rest.Substring(space + 1));
                break;
            case "hover":
                Find(rest)?.SendMessage("OnMouseOver");
                break;
            case "touch":
                // b is looked up only when a exists, so one missing name prints one line; each
                // side then gets its own contact message, naming the other side as its partner.
                GameObject a = Find(names[0]), b;
                if(a != null && (b = Find(names[1])) != null){
                    Touch(a, b);
                    Touch(b, a);
                }
                break;
            case "move":
                var target = Find(names[0]);
                if(target != null){
                    // names[1] holds three numbers split by single spaces, e.g. "0 -11 0".
                    var v = names[1].Split(' ').Select(Number).ToArray();
                    target.transform.position = new Vector3(v[0], v[1], v[2]);
                }
                break;
            case "run":
                // One second is 64 frames, rounded up: "run 0.1" gives 6.4, so 7 frames, while
                // "run 1" gives exactly 64; the 0.001 keeps a product a hair above a whole number
                // from costing an extra frame.
                for(var frames = Math.Ceiling(Number(rest) * 64 - 0.001); frames > 0; frames--){
                    Engine.Frame();
                }
                break;
            case "show":
                Console.WriteLine(SceneManager.GetActiveScene().name);
                foreach(var o in Engine.scene.Where(o => o.activeSelf)){
                    // Null text joins as empty, and TrimEnd drops the trailing space this leaves
                    // for objects without text.
                    Console.WriteLine(("  " + o.name + " " + o.transform.position + " " + o.GetComponent<TextMeshProUGUI>()?.text).TrimEnd());
                }
                break;
            default:
                Console.WriteLine("Unknown command: " + line);
                break;
        }
    }

    /// <summary>
    /// InvariantCulture keeps "0.5" meaning one half whatever the machine's locale.
    /// </summary>
    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    static GameObject Find(string name)
    {
        var found = GameObject.Find(name);
        if(found == null){
            Console.WriteLine("No active object is named " + name);
        }
        return found;
    }

    // A trigger on either side makes the contact a trigger for both.
    static void Touch(GameObject to, GameObject other)
    {
        var trigger = to.GetComponent<Collider>()?.isTrigger == true || other.GetComponent<Collider>()?.isTrigger == true;
        if(trigger){
            // The trigger side receives the other object's Collider, which is null when only this
            // side has a Collider.
            to.SendMessage("OnTriggerEnter", other.GetComponent<Collider>());
        }else{
            to.SendMessage("OnCollisionEnter", new Collision(other));
        }
    }

    static void MainMenu()
    {
        var menu = Add<MenuManager>("Menu Manager");
        MakeButton("Ninja Object", menu.LoadGame1);
        MakeButton("Edge Dodger", menu.LoadGame2);
        MakeButton("Urban Rush", menu.LoadGame3);
        MakeButton("Exit", menu.ExitGame);
        var audio = Add<AudioManager>("Audio Manager");
        audio.audioSource = audio.gameObject.AddComponent<AudioSource>();
    }

    static void NinjaObject()
    {
        var manager = Add<GameManagerScript>("GameManager");
        // GameUI fills manager.gameOver through its out parameter and returns the hidden Restart
        // button.
        manager.restart = GameUI(manager.RestartGame, out manager.gameOver);
        manager.scoreText = Add<TextMeshProUGUI>("Score");
        manager.lifeText = Add<TextMeshProUGUI>("Life");
        manager.life = 3;
        // Engine.Prefab takes the object out of the scene, so Find and frames ignore it until a
        // copy is made; the targets hold its ParticleSystem, and instantiating that component
        // copies the whole Explosion object.
        var explosion = Engine.Prefab(new GameObject("Explosion"));
        explosion.AddComponent<DestroyAfterDelay>();
        var particles = explosion.AddComponent<ParticleSystem>();
        manager.target = new List<GameObject> { TargetPrefab("Good", "Untagged", 5, particles), TargetPrefab("Bad", "Bad", -5, particles) };
        // The Sensor is a trigger, so any touch with it reaches the other object as
        // OnTriggerEnter.
        Add<Collider>("Sensor", "Finish").isTrigger = true;
    }

    static GameObject TargetPrefab(string name, string tag, int points, ParticleSystem explosion)
    {
        var prefab = Engine.Prefab(Body(name, tag));
        var target = prefab.AddComponent<Target>();
        target.points = points;
        target.particleExplosion = explosion;
        return prefab;
    }

    static void EdgeDodger()
    {
        var player = Body("Player", "Player").AddComponent<PlayerMovement>();
        var focalPoint = Add<RotateCamera>("Focal Point");
        focalPoint.rotationSpeed = 50;
        player.focalPoint = focalPoint.gameObject;
        player.speed = 5;
        player.brakes = 5;
        player.powerUpIndicator = new GameObject("Power Indicator");
        player.powerUpIndicator.SetActive(false);
        var spawning = Add<Spwaning>("Game Manager");
        spawning.plane0 = Plane("Plane 0", -8);
        spawning.plane1 = Plane("Plane 1", 8);
        spawning.initWave = 1;
        spawning.enemy = Engine.Prefab(Body("Enemy", "Bad"));
        spawning.enemy.AddComponent<EnemyScript>().speed = 3;
        // The gem has a trigger Collider but no Rigidbody, so frames never move its copies.
        spawning.gem = Engine.Prefab(new GameObject("Gem") { tag = "Power" });
        spawning.gem.AddComponent<Collider>().isTrigger = true;
        var restart = spawning.gameObject.AddComponent<RestartGame>();
        restart.restartButton = GameUI(restart.activateScene, out restart.gameOverText);
    }

    /// <summary>
    /// A flat box 10 wide and 10 deep centred at x: the plane at -8 spans x from -13 to -3 in its
    /// bounds.
    /// </summary>
    static MeshCollider Plane(string name, float x)
    {
        var plane = Add<MeshCollider>(name);
        plane.transform.position = new Vector3(x, 0);
        plane.size = new Vector3(10, 0, 10);
        return plane;
    }

    static void UrbanRush()
    {
        var player = Body("Player", "Player");
        player.AddComponent<Animator>();
        var script = player.AddComponent<PlayerScript>();
        script.restart = GameUI(script.activateScene, out script.gameOver);
        Add<Collider>("Ground", "Ground");
        var background = Add<BackgroundMovement>("Background");
        background.background = background.gameObject;
        background.Player = player;
        var obstacle = Engine.Prefab(new GameObject("Obstacle") { tag = "Obstacle" });
        obstacle.AddComponent<Collider>();
        obstacle.AddComponent<ObstacleMovement>();
        Add<SpawningObstacle>("Spawn Manager").obstacle = obstacle;
    }

    /// <summary>
    /// The object joins the scene in the GameObject constructor, so everything built here is live
    /// unless passed to Engine.Prefab.
    /// </summary>
    static T Add<T>(string name, string tag = "Untagged") where T : Component, new()
    {
        return new GameObject(name) { tag = tag }.AddComponent<T>();
    }

    static GameObject Body(string name, string tag)
    {
        var body = new GameObject(name) { tag = tag };
        body.AddComponent<Rigidbody>();
        body.AddComponent<Collider>();
        return body;
    }

    static Button MakeButton(string name, Action onClick, bool active = true)
    {
        var button = Add<Button>(name);
        button.onClick = onClick;
        // Restart is made with active false, so commands cannot find it until game code shows it.
        button.gameObject.SetActive(active);
        return button;
    }

    // The text "Game Over" and the "Restart" button, both hidden, and the "Menu" button of every game.
    static Button GameUI(Action restart, out TextMeshProUGUI gameOver)
    {
        gameOver = Add<TextMeshProUGUI>("Game Over");
        gameOver.text = "Game Over";
        gameOver.gameObject.SetActive(false);
        var menu = Add<ReturnToMenu>("Menu");
        // The Menu button's click goes to ReturnToMenu on the same object.
        menu.gameObject.AddComponent<Button>().onClick = menu.ReturnToMenuFromgame;
        return MakeButton("Restart", restart, false);
    }
}
