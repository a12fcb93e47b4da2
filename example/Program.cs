// The start: does the engine's part for src/, playing a line of standard input at a time (README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    /// <summary>
    /// Builds the scene once, then plays each line until ReadLine returns null at the end of input.
    /// </summary>
    public static void Main()
    {
        Build();
        string line;
        while ((line = Console.ReadLine()) != null)
            Play(line);
    }

    /// <summary>Builds every scripted object in an empty scene, wired as the scripts expect.</summary>
    public static void Build()
    {
        // Clears objects, started scripts, held keys, frame count, cursor lock and loaded scene,
        // so Build can run again, as each test does.
        Engine.Reset();
        var player = Make("Player", 0, 1, 0);
        player.AddComponent<CharacterController>();
        // The camera is parented at world (0, 1.5, 0); SetParent keeps the world position, so its
        // local position is (0, 0.5, 0).
        var camera = Make("Camera", 0, 1.5f, 0, player);
        Make("Hitbox", 0, 1, 1, player).AddComponent<BoxCollider>();
        var bow = Make("bow", 3, 1, 0);
        bow.AddComponent<Animator>();
        bow.AddComponent<BoxCollider>();
        var arrow = Make("arrow", 0, -50, 0);
        arrow.AddComponent<Animator>();
        arrow.AddComponent<Rigidbody>();
        arrow.AddComponent<BoxCollider>();
        // Engine.Frame runs scripts in object creation order, then component order, so Movement
        // runs before Bow and ObjectManagment, and the player's scripts run before those of every
        // object made below.
        var movement = player.AddComponent<Movement>();
        (movement.speed, movement.cam) = (5, camera);
        var playerBow = player.AddComponent<Bow>();
        (playerBow.bow, playerBow.player, playerBow.arrow) = (bow, player, arrow);
        player.AddComponent<ObjectManagment>();

        var doors = Make("Doors", 0, 0, 30);
        var floor = Make("Floor", 0, 0, 0);
        var slidingWall = Make("SlidingWall", 10, 1, 10);
        slidingWall.AddComponent<Animator>();
        slidingWall.AddComponent<BoxCollider>();
        var bridge = Make("Bridge", 10, 0, 20);
        bridge.AddComponent<Animator>();
        bridge.AddComponent<BoxCollider>().enabled = false;
        // Each switch gets a box collider and a ChangeScene script that share the same doors and
        // floor.
        ChangeScene Switch(string name, float x, float z)
        {
            var gameObject = Make(name, x, 1, z);
            gameObject.AddComponent<BoxCollider>();
            var changeScene = gameObject.AddComponent<ChangeScene>();
            (changeScene.doors, changeScene.floor) = (doors, floor);
            return changeScene;
        }
        Switch("scene1", -10, 0);
        var doorLever = Switch("DoorLever", 8, 10);
        (doorLever.animatorObject, doorLever.slidingWallObject) = (slidingWall, slidingWall);
        var rope = Switch("rope", 8, 20);
        (rope.animatorObject, rope.slidingWallObject, rope.bridgeObject) = (bridge, slidingWall, bridge);
        // A single array is shared by all five targets, so they all hold the same three
        // checkmarks.
        var checkmarks = Enumerable.Range(0, 3).Select(i => Make("check" + i, i, 3, 30)).ToArray();
        for (int i = 0; i < 5; i++)
        {
            Switch("crystal" + i, -20 + i, 10).gameObject.AddComponent<Animator>();
            Switch("target" + i, -20 + i, 20).checkmarks = checkmarks;
        }
        foreach (var checkmark in checkmarks)
            checkmark.SetActive(false);

        foreach (var name in new[] { "lever1", "lever2", "lever3", "CageDoor" })
        {
            // z is the name's length: 6 for each lever and 8 for CageDoor.
            var lever = Make(name, 20, 1, name.Length);
            lever.AddComponent<Levers>();
            lever.AddComponent<BoxCollider>();
        }
        foreach (var name in new[] { "Crowbar", "Rock" })
        {
            var item = Make(name, 5, 0, name.Length);
            item.layer = 10;
            item.AddComponent<BoxCollider>();
        }
        Make("UpperLayer", 0, 0, 0).AddComponent<MapSwap>().swapValue = 20;
        Make("LowerLayer", 0, 0, 0).AddComponent<MapSwap>().swapValue = -20;
    }

    /// <summary>
    /// The new object registers itself in Engine.objects; x, y and z are world coordinates even
    /// with a parent, because SetParent keeps the world position.
    /// </summary>
    private static GameObject Make(string name, float x, float y, float z, GameObject parent = null)
    {
        var gameObject = new GameObject(name);
        gameObject.transform.position = new Vector3(x, y, z);
        gameObject.transform.SetParent(parent?.transform);
        return gameObject;
    }

    /// <summary>The newest object of that name, or null.</summary>
    public static GameObject Find(string name) => Engine.Objects.LastOrDefault(o => o.name == name);

    /// <summary>
    /// The first word picks the command; anything else, even an empty line (whose first word is
    /// null), plays one 0.1 s frame holding the named keys, as in "W D" or "mouse 30 0".
    /// </summary>
    public static void Play(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var scene = SceneManager.loadedScene;
        try
        {
            switch (words.FirstOrDefault())
            {
                // Plays a single frame of that length with nothing held: "wait 1.5" is one 1.5 s
                // frame.
                case "wait": Engine.Frame(Number(words[1]), new KeyCode[0]); break;
                case "enter": Meet(words, "OnTriggerEnter"); break;
                case "exit": Meet(words, "OnTriggerExit"); break;
                case "touch": Meet(words, "OnCollisionEnter"); break;
                case "untouch": Meet(words, "OnCollisionExit"); break;
                case "send": Find(words[1]).SendMessage(words[2], int.Parse(words[3])); break;
                case "swap": Objectives.swap = !Objectives.swap; break;
                case "show": Console.WriteLine(Show(words[1])); break;
                default:
                    var keys = new List<KeyCode>();
                    float mouseX = 0, mouseY = 0;
                    // "mouse" takes the next two words as x and y; every other word must match a
                    // KeyCode name exactly, or First throws before any frame plays.
                    for (int i = 0; i < words.Length; i++)
                        if (words[i] == "mouse")
                            (mouseX, mouseY) = (Number(words[++i]), Number(words[++i]));
                        else
                            keys.Add(Enum.GetValues<KeyCode>().First(key => key.ToString() == words[i]));
                    Engine.Frame(0.1f, keys, mouseX, mouseY);
                    break;
            }
        }
        catch (Exception)
        {
            // Bad numbers, missing words, unknown keys and unknown names (Find gives null) end up
            // here; script exceptions do not, since Engine.Call catches and logs them.
            Console.WriteLine("can't read: " + line);
        }
        // Printed even when the command failed.
        if (SceneManager.loadedScene != scene)
            Console.WriteLine("scene loaded: " + SceneManager.loadedScene);
    }

    /// <summary>
    /// Invariant culture, so "1.5" reads the same under any locale.
    /// </summary>
    private static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    /// <summary>Each side's scripts get the other's collider, as the engine's physics would.</summary>
    private static void Meet(string[] words, string message)
    {
        // a is told first; trigger messages carry the other's first collider (null if it has
        // none), and collision messages carry a Collision wrapping the other object.
        GameObject a = Find(words[1]), b = Find(words[2]);
        bool collision = message.StartsWith("OnCollision");
        a.SendMessage(message, collision ? new Collision(b) : b.GetComponent<Collider>());
        b.SendMessage(message, collision ? new Collision(a) : a.GetComponent<Collider>());
    }

    /// <summary>
    /// For example, before any frame: "bow: active True, position (3.00, 1.00, 0.00), euler (0.00,
    /// 0.00, 0.00), parent none, collider on".
    /// </summary>
    private static string Show(string name)
    {
        // Find skips destroyed objects once their frame has ended, so those read as "destroyed or
        // unknown".
        var gameObject = Find(name);
        if (gameObject == null)
            return name + ": destroyed or unknown";
        var transform = gameObject.transform;
        var state = $"{name}: active {gameObject.activeInHierarchy}, position {transform.position}, euler {transform.eulerAngles}, parent {transform.parent?.name ?? "none"}";
        foreach (var parameter in gameObject.GetComponent<Animator>()?.parameters ?? new Dictionary<string, object>())
            state += $", {parameter.Key} {parameter.Value}";
        var collider = gameObject.GetComponent<Collider>();
        if (collider != null)
            state += ", collider " + (collider.enabled ? "on" : "off");
        var rigidbody = gameObject.GetComponent<Rigidbody>();
        return rigidbody == null ? state : state + ", velocity " + rigidbody.velocity;
    }
}
