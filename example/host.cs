/*
 * Runs the game scripts as a text console: each line from standard input becomes player input for
 * one or more 1/60 s frames, and each answer is a one-line summary of the screen. boot registers
 * menu and game as build indexes 0 and 1 and loads the menu; both builders wire fresh scene
 * objects into the script fields and button listeners. run turns a command into Input, EventSystem
 * or direct-call state, steps Engine.Frame, then clears keys, taps and hover so they last only
 * that command. screen reads the live scene through FindObjectOfType and the scene list, so it
 * reports whichever scene is loaded.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds the two scenes as the editor would load them, and feeds the scripts
/// one frame of 1/60 s for each command read from standard input.
/// </summary>
public static class host
{
    public static void Main()
    {
        boot();
        System.Console.WriteLine(screen());
        string line;
        // Ends at end of input or once a script has called Application.Quit, which sets
        // Engine.quit here; the command that quit still gets its screen printed before the check.
        while (!Engine.quit && (line = System.Console.ReadLine()) != null)
            System.Console.WriteLine(run(line));
    }

    /// <summary>Registers the scenes by build index, loads the menu and runs its first frame.</summary>
    public static void boot()
    {
        // List position is the build index that SceneManager.LoadScene and Engine.Load use: 0 is
        // the menu, 1 the game.
        Engine.scenes = new List<System.Action> { menu, game };
        // Resets static state that an earlier game may have changed, so boot can be called again
        // for a fresh start: the quit flag, the time scale and a held tilt.
        Engine.quit = false;
        Time.timeScale = 1;
        Input.acceleration = new Vector3(0, 0, 0);
        Engine.Load(0);
        // One frame so the menu behaviours get Start before anything reads the screen.
        Engine.Frame(1f / 60);
    }

    public static void menu()
    {
        var menu = new GameObject("menu");
        var start = menu.AddComponent<startGame>();
        menu.AddComponent<exit>();
        start.highScore = label("high score");
        button("play", start.playGame);
        // EventSystem's constructor makes it EventSystem.current, which run writes hovered into
        // after every command, so each scene builds one.
        new GameObject("EventSystem").AddComponent<EventSystem>();
    }

    public static void game()
    {
        // Each wall's tag equals its name; hit commands look walls up by that tag, and the
        // Renderer carries the material that marks the lit wall.
        foreach (var wall in new[] { "topwall", "lwall", "rwall", "ground" })
            new GameObject(wall) { tag = wall }.AddComponent<Renderer>();

        var ball = new GameObject("ball");
        ball.AddComponent<Rigidbody>();
        var player = ball.AddComponent<movement>();
        // The four sources go straight into movement's fields, since GetComponent<AudioSource>
        // would only ever return the first.
        player.jump = ball.AddComponent<AudioSource>();
        player.point = ball.AddComponent<AudioSource>();
        player.dead = ball.AddComponent<AudioSource>();
        player.gm = ball.AddComponent<AudioSource>();
        player.text = label("score");
        player.stop = label("stop label");
        player.gamestater = label("countdown");
        // Wall materials are told apart by these names.
        player.material = new[] { new Material { name = "plain" }, new Material { name = "lit" } };

        var panel = new GameObject("gManager").AddComponent<gManager>();
        panel.retry = label("retry label");
        panel.restart = label("restart label");
        // The game-over panel and the player share one stop label, so screen's read through
        // player.stop shows what either script writes there.
        panel.stop = player.stop;
        panel.respawn = label("respawn label");
        panel.gameover = label("game over");
        // Starts hidden; screen adds GAME OVER only while this label is active.
        panel.gameover.gameObject.SetActive(false);
        // screen lists active buttons in creation order, so game over reads as "buttons retry
        // restart respawn".
        panel.b1 = button("retry", panel.retryGame);
        panel.b2 = button("restart", panel.Restart);
        panel.b3 = button("stop", player.stopgame);
        panel.b4 = button("respawn", player.secondLife);

        var obstacles = new GameObject("randomGen").AddComponent<randomGen>();
        // Each obstacle template carries its own mover script and is handed to randomGen for
        // copying.
        obstacles.g1 = prefab<moveDown>("obs1");
        obstacles.g2 = prefab<movedown>("obs2");
        obstacles.g3 = prefab<moveRight>("obs3");
        obstacles.g4 = prefab<moveup>("obs4");
        new GameObject("EventSystem").AddComponent<EventSystem>();
    }

    static Text label(string name) => new GameObject(name).AddComponent<Text>();

    static Button button(string name, UnityEngine.Events.UnityAction click)
    {
        var b = new GameObject(name).AddComponent<Button>();
        b.onClick.AddListener(click);
        return b;
    }

    static GameObject prefab<T>(string tag) where T : Component, new()
    {
        var g = new GameObject(tag) { tag = tag };
        g.AddComponent<T>();
        // The GameObject constructor always adds to Engine.scene; removing the template keeps it
        // from getting Start or Update and from being found by tag, while its components stay
        // attached for Instantiate to copy.
        Engine.scene.Remove(g);
        return g;
    }

    /// <summary>
    /// A single touch in the Began phase, shared by the tap and click commands.
    /// </summary>
    static readonly Touch[] tap = { new Touch { phase = TouchPhase.Began } };

    /// <summary>Runs one command, then says what the screen shows.</summary>
    public static string run(string line)
    {
        // Splits on single spaces, so extra inner spaces make a longer array and the length guards
        // send the line to unknown command.
        var word = line.Trim().Split(' ');
        // Every command except frames runs exactly one frame.
        int frames = 1;
        switch (word[0])
        {
            // A count that doesn't parse fails the when clause and falls through to unknown
            // command; zero or a negative count runs no frame but still clears input and reports
            // the screen.
            case "frames" when word.Length == 2 && int.TryParse(word[1], out frames):
                break;
            case "space":
                // The key is in the set for every frame of this command and is cleared afterwards.
                Input.keys.Add(KeyCode.Space);
                break;
            case "escape":
                Input.keys.Add(KeyCode.Escape);
                break;
            case "tap":
                Input.touches = tap;
                break;
            // Invariant culture so "0.5" parses the same on any locale; acceleration isn't cleared
            // after the frames, so the tilt holds until the next tilt or boot.
            case "tilt" when word.Length == 2 && float.TryParse(word[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var tilt):
                Input.acceleration = new Vector3(tilt, 0, 0);
                break;
            case "hit" when word.Length == 2:
                // Collisions are not simulated: the first active object with the tag is handed to
                // movement's OnCollisionEnter directly, then a frame runs.
                var other = GameObject.FindGameObjectWithTag(word[1]);
                var player = Object.FindObjectOfType<movement>();
                if (other == null || player == null)
                    return "nothing tagged " + word[1] + " to hit";
                player.OnCollisionEnter(new Collision { gameObject = other });
                break;
            case "click" when word.Length == 2:
                // Matches by object name among active objects only, so a hidden button can't be
                // clicked.
                var b = Engine.scene.Find(g => g.name == word[1] && g.activeSelf)?.GetComponent<Button>();
                if (b == null)
                    return "no button " + word[1] + " shown";
                // Marks the button as under the pointer and adds a tap for this frame, so scripts
                // that raycast the UI see the tap land on a button; onClick itself is invoked
                // directly.
                EventSystem.current.hovered = b.gameObject;
                Input.touches = tap;
                b.onClick.Invoke();
                break;
            default:
                return "unknown command: " + line;
        }
        for (int i = 0; i < frames; i++)
            Engine.Frame(1f / 60);
        // Clears per-command input so it doesn't carry into the next command; hovered is reset on
        // EventSystem.current, which is the new scene's if a frame loaded one.
        Input.keys.Clear();
        Input.touches = new Touch[0];
        EventSystem.current.hovered = null;
        return screen();
    }

    public static string screen()
    {
        var player = Object.FindObjectOfType<movement>();
        // No active movement means the menu is loaded, whose only line is the high score label.
        if (player == null)
            return "high score " + Object.FindObjectOfType<startGame>().highScore.text;
        // The countdown text leads only while its label is active, as in "4 | score 0 | lit ...".
        var s = player.gamestater.gameObject.activeSelf ? player.gamestater.text + " | " : "";
        s += "score " + player.text.text + " | lit " + player.placeTobeHit
            + " | velocity " + player.GetComponent<Rigidbody>().velocity
            + " | music " + (player.gm.isPlaying ? "on" : "off") + " | " + player.stop.text + " | buttons";
        // Names of active buttons, in scene order.
        foreach (var g in Engine.scene)
            if (g.activeSelf && g.GetComponent<Button>() != null)
                s += " " + g.name;
        if (Object.FindObjectOfType<gManager>().gameover.gameObject.activeSelf)
            s += " | GAME OVER";
        // Templates are out of the scene, so only spawned obstacles are listed, each with its
        // position.
        foreach (var g in Engine.scene)
            if (g.tag.StartsWith("obs"))
                s += " | " + g.tag + " " + g.transform.position;
        return s;
    }
}
