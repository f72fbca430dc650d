// The example does Unity's part: it builds the scenes as the editor would wire them, runs one frame
// per line of standard input and prints one status line per frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// Runs the game's scripts without the editor. Example.Start resets the audio singleton and hands
// Engine.Play the menu builder as build index 0 and the level builder as index 1. Each input line
// then goes through Step, which turns it into held keys, mouse axes and queued clicks or contacts,
// runs one Engine.Frame and reads a status line back out of the scene. Run prints those lines
// until input ends or Application.isPlaying turns false.
Example.Run(Console.In);

public static class Example
{
    public static void Run(TextReader input)
    {
        Start();
        // isPlaying is tested before ReadLine, so after a frame that quits, the next input line
        // stays unread. Step prints nothing itself; only this loop writes the status line.
        string line;
        while (Application.isPlaying && (line = input.ReadLine()) != null) Console.WriteLine(Step(line));
    }

    public static void Start()
    {
        // Engine.Play clears the object list but not this static field, so it is reset first.
        // Otherwise a later run in the same process, as each test makes, would still see the
        // previous run's object here.
        AudioManager.instance = null;
        Engine.Play(Menu, Level);
    }

    static void Menu()
    {
        Music();
        new GameObject().AddComponent<MainMenu>();
    }

    static void Level()
    {
        Music();
        var bar = new GameObject().AddComponent<HealthBar>();
        bar.slider = bar.gameObject.AddComponent<Slider>();
        bar.fill = bar.gameObject.AddComponent<Image>();
        // The stub's Evaluate blends red at 0 to green at 1 linearly: at 0.2, the value the tests
        // see for 1 of 5 health, the fill is RGBA(0.8, 0.2, 0, 1).
        bar.gradient = new Gradient { colorKeys = new[] { new GradientColorKey(Color.red, 0), new GradientColorKey(Color.green, 1) } };
        // The player gets no plain Collider, but CharacterController derives from Collider, so
        // Contact's GetComponent<Collider>() on the player returns the CharacterController.
        var player = Make("Player", new Vector3(), false);
        player.AddComponent<CharacterController>();
        player.AddComponent<Animator>();
        player.AddComponent<PlayerController>().healthBar = bar;
        Make("CubeItem", new Vector3(0, 0, 12)).AddComponent<Enemy>().playerController = player;
        var ship = Make("Spaceship", new Vector3(-5, 0, 0));
        ship.AddComponent<Rigidbody>();
        ship.AddComponent<Spaceship>().speed = 6000;
        new GameObject().AddComponent<GameController>().launchText = new GameObject().AddComponent<TextMeshProUGUI>();
        new GameObject().AddComponent<CountdownTimer>().countdownText = new GameObject().AddComponent<TextMeshProUGUI>();
        new GameObject().AddComponent<CameraController>().lookAt = player.transform;
        var x = 0;
        // x += 3 runs before each Make, so the nine pickups sit at x = 3, 6, ..., 27 on z = 3.
        // Their creation order is the order in which FindGameObjectWithTag finds them.
        foreach (var tag in "Health Health Health Health Health Speed Speed Jump Jump".Split())
            Make(tag, new Vector3(x += 3, 0, 3));
    }

    static void Music()
    {
        var clip = new Sound { name = "betterdays", clip = new AudioClip(), volume = 0.5f, pitch = 1, loop = true };
        new GameObject().AddComponent<AudioManager>().sounds = new[] { clip };
    }

    static GameObject Make(string tag, Vector3 position, bool collider = true)
    {
        var o = new GameObject { tag = tag };
        o.transform.position = position;
        if (collider) o.AddComponent<Collider>();
        return o;
    }

    // One frame: the words are the keys held, "mouse X Y", "click start|quit", "touch TAG", "leave TAG".
    public static string Step(string line)
    {
        // "mouse" takes the next two words as floats, and click, touch and leave take one, so a
        // missing word throws IndexOutOfRangeException and a non-number throws FormatException.
        // For "w d mouse 3 -1 touch Health", the keys are w and d, the mouse axes are 3 and -1,
        // and one contact is queued.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var keys = new List<string>();
        float mouseX = 0, mouseY = 0;
        Action events = () => { };
        for (int i = 0; i < words.Length; i++)
        {
            var word = words[i];
            if (word == "mouse") (mouseX, mouseY) = (float.Parse(words[++i]), float.Parse(words[++i]));
            else if (word is "click" or "touch" or "leave")
            {
                // arg and word are declared inside the loop, so each queued lambda keeps its own
                // values. The events run later, inside Engine.Frame after Start and before Update,
                // in line order.
                var arg = words[++i];
                events += word == "click" ? () => Click(arg) : () => Contact(word == "touch" ? "OnTriggerEnter" : "OnTriggerExit", arg);
            }
            else keys.Add(word);
        }
        Input.Set(keys, mouseX, mouseY);
        Engine.Frame(events);
        return Status();
    }

    static void Click(string button)
    {
        var menu = Object.FindObjectOfType<MainMenu>();
        if (button == "start") menu?.StartGame();
        else menu?.QuitGame();
    }

    // The player's contact with the first active object of that tag: both sides get the message.
    static void Contact(string message, string tag)
    {
        // Both lookups take the first active object with the tag in creation order. Nothing is
        // sent if either is missing, for instance once the player object has been removed.
        var (player, other) = (GameObject.FindGameObjectWithTag("Player"), GameObject.FindGameObjectWithTag(tag));
        if (player == null || other == null) return;
        player.SendMessage(message, other.GetComponent<Collider>());
        other.SendMessage(message, player.GetComponent<Collider>());
    }

    static string Status()
    {
        var index = SceneManager.GetActiveScene().buildIndex;
        // Needs AudioManager.instance set and every sound's source assigned, or this line throws.
        var music = string.Join(",", AudioManager.instance.sounds.Where(s => s.source.isPlaying).Select(s => s.name));
        var status = $"frame {Time.frameCount} scene {index} music {music}";
        if (index == 0) return status;
        var player = GameObject.FindGameObjectWithTag("Player");
        var bar = Object.FindObjectOfType<HealthBar>();
        var enemy = GameObject.FindGameObjectWithTag("CubeItem");
        status += player == null ? " | player destroyed" : $" | player {player.transform.position} speed {player.GetComponent<PlayerController>().speed}"
            + $" anim {player.GetComponent<Animator>().GetInteger("AnimationPar")}";
        return status + $" bar {bar.slider.value}/{bar.slider.maxValue} {bar.fill.color}"
            + $" | enemy {enemy.transform.position} line {On(enemy.GetComponent<LineRenderer>().enabled)}"
            + $" | camera {Object.FindObjectOfType<CameraController>().transform.position}"
            + $" | time {Object.FindObjectOfType<CountdownTimer>().countdownText.text}"
            + $" | launch {On(Object.FindObjectOfType<GameController>().launchText.enabled)}"
            + $" | ship {GameObject.FindGameObjectWithTag("Spaceship").transform.position}";
    }

    static string On(bool shown) => shown ? "on" : "off";
}
