// The start: it does the engine's part for the game's scripts. It registers the build settings,
// builds each scene in code as the editor's scene would hold it, runs frames and turns each line
// of standard input into the player's keys, pointer and buttons.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

public static class Program
{
    /// <summary>
    /// Set by Start. It chooses which movement script the level's Player gets and which handler
    /// names Press and Key call.
    /// </summary>
    static bool ale;
    /// <summary>
    /// The current scene's script whose public parameterless methods the click command calls. It is
    /// set only by the MainMenu, HowToPlay and Credits builders.
    /// </summary>
    static MonoBehaviour buttons;
    /// <summary>
    /// Set by BuildLevel. Object's == treats a destroyed object as null, so once a scene load
    /// removes the Player, Key and Hold see null here.
    /// </summary>
    static GameObject player;

    public static void Main(string[] args)
    {
        // The word ale anywhere among the arguments switches the movement script.
        Start(args.Contains("ale"));
        string line;
        // Stops when a script calls Application.Quit or when input ends, because ReadLine gives
        // null at the end.
        while (!Application.hasQuit && (line = Console.ReadLine()) != null)
        {
            Command(line);
        }
    }

    /// <summary>
    /// Registers the build settings and the clip table, then loads build index 0. With ale, the
    /// level's player walks with PlayerMovementAle in place of MovementC.
    /// </summary>
    public static void Start(bool withAle)
    {
        ale = withAle;
        // Clears the build list first, so build indices follow the AddScene order: MainMenu is 0,
        // HowToPlay 1, CreditsScene 2, and Level1 to Level5 are 3 to 7.
        Host.Reset();
        AddScene("MainMenu", BuildMenu);
        AddScene("HowToPlay", () => buttons = new GameObject("HowToPlay").AddComponent<HowToPlay>());
        AddScene("CreditsScene", () => buttons = new GameObject("Credits").AddComponent<Credits>());
        for (int i = 1; i <= 5; i++)
        {
            AddScene("Level" + i, BuildLevel);
        }
        // Pairs of a state name and the method the animator sends when that state's clip ends, for
        // example bubbleExplosion sends DestroyBubble.
        string[] clips = { "bubbleExplosion", "DestroyBubble", "bubbleFireExplosion", "DestroyBubble", "bigBubbleDown1", "nextLevel",
            "PepeWalkDown", "playIDLEDown", "PlayerWalkUp", "playIDLEUp", "PlayerWalkLeft", "playIDLELeft", "PlayerWalkRight", "playIDLERight" };
        // Reads the table two entries at a time, so it needs an even length or clips[i + 1]
        // throws.
        for (int i = 0; i < clips.Length; i += 2)
        {
            Animator.clipEvents[clips[i]] = clips[i + 1];
        }
        // The load only becomes pending. The Frame below builds the menu at its end, and the menu
        // scripts' Awake and Start wait for the next frame.
        SceneManager.LoadScene(0);
        Host.Frame();
    }

    /// <summary>
    /// One line of input. A line, button or key that the scene has nothing for is reported and
    /// skipped.
    /// </summary>
    public static void Command(string line)
    {
        // Repeated spaces give no empty words. A blank line gives a null first word, which falls
        // to the default case and is reported.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.FirstOrDefault())
            {
                case "move":
                    // A missing word throws and is reported below. Press holds the key for 0.1 s,
                    // which is 5 frames at 0.02 s each. Run(0.5) then adds 25 frames for the move
                    // to finish.
                    Press(Direction(words[1]), 0.1f);
                    Host.Run(0.5f);
                    break;
                case "pick":
                    // No frame runs here, so the pick-up shows at the next command that runs
                    // frames.
                    Key("PickUp", new InputAction.CallbackContext { performed = true });
                    break;
                case "drop":
                    Key("PickUp", new InputAction.CallbackContext { canceled = true });
                    Host.Run(0.5f);
                    break;
                case "menu":
                    Key("ExitToMenu", new InputAction.CallbackContext { performed = true });
                    // One frame, so a scene load requested by the handler takes effect.
                    Host.Frame();
                    break;
                case "click":
                    Click(words[1]);
                    break;
                case "mouse":
                    // Screen pixels with the origin at the bottom left of a 1920x1080 screen. No
                    // frame runs.
                    Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0f);
                    break;
                case "wait":
                    // Seconds become whole frames: wait 1 runs 50 frames, and a negative number
                    // runs none.
                    Host.Run(Number(words[1]));
                    break;
                case "show":
                    Show();
                    break;
                default:
                    throw new ArgumentException("unknown command");
            }
        }
        catch (Exception e)
        {
            // Reflection's Invoke wraps a handler's exception in TargetInvocationException, so the
            // inner message is the one shown.
            Console.WriteLine("Skipped '" + line + "': " + (e.InnerException ?? e).Message);
        }
    }

    /// <summary>
    /// The movement key goes down with the given input and comes up after the given seconds.
    /// </summary>
    public static void Press(Vector2 input, float seconds)
    {
        string method = ale ? "Movement" : "movementInput";
        // The new input is set before started so the handler reads it. It is reset to zero before
        // canceled so the release reads no input.
        Hold(input);
        Key(method, new InputAction.CallbackContext { started = true });
        Host.Run(seconds);
        Hold(Vector2.zero);
        Key(method, new InputAction.CallbackContext { canceled = true, duration = seconds });
    }

    static void Hold(Vector2 input)
    {
        Input.SetAxis("Horizontal", input.x);
        Input.SetAxis("Vertical", input.y);
        if (ale && player != null)
        {
            // Only an ale player gets a PlayerInput; BuildLevel adds its Movement action, which
            // here receives the same vector as the axes.
            player.GetComponent<PlayerInput>().actions.FindAction("Movement").value = input;
        }
    }

    static void Key(string method, InputAction.CallbackContext context)
    {
        // Null when no level has been built or its Player was destroyed, which leads to the error
        // below.
        MonoBehaviour script = player == null ? null : ale ? player.GetComponent<PlayerMovementAle>() : player.GetComponent<MovementC>();
        // GetMethod without flags looks only at public methods, matched by name with case.
        MethodInfo handler = script?.GetType().GetMethod(method);
        if (handler == null)
        {
            throw new ArgumentException("the scene has nothing for this key");
        }
        // The handler gets the context as its single argument.
        handler.Invoke(script, new object[] { context });
    }

    static void Click(string name)
    {
        // Any public parameterless method on the current script counts as a button, and the name
        // must match exactly, with case.
        MethodInfo handler = buttons == null ? null : buttons.GetType().GetMethod(name, Type.EmptyTypes);
        if (handler == null)
        {
            throw new ArgumentException("the scene has no button " + name);
        }
        handler.Invoke(buttons, null);
        // One frame, so a scene load or panel change made by the button takes effect.
        Host.Frame();
    }

    static Vector2 Direction(string name)
    {
        switch (name)
        {
            case "up": return Vector2.up;
            case "down": return Vector2.down;
            case "left": return Vector2.left;
            case "right": return Vector2.right;
            default: throw new ArgumentException("no direction " + name);
        }
    }

    /// <summary>
    /// Invariant culture, so a dot is always the decimal separator. Bad text throws
    /// FormatException, which Command reports.
    /// </summary>
    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    static void Show()
    {
        Console.WriteLine(SceneManager.GetActiveScene().name);
        // Prefabs were taken out of Host.Objects, so only live, active objects are listed.
        foreach (GameObject go in Host.Objects.Where(o => o.activeInHierarchy))
        {
            Sprite sprite = go.GetComponent<SpriteRenderer>()?.sprite;
            // Vector3.ToString prints each coordinate with two decimals.
            Console.WriteLine("  " + go.name + " " + go.transform.position + (sprite == null ? "" : " " + sprite.name));
        }
    }

    static void AddScene(string name, Action build)
    {
        Host.AddScene(name, () =>
        {
            // Printed when the load actually runs, at the end of a frame.
            Console.WriteLine("Scene " + name);
            build();
        });
    }

    static void BuildMenu()
    {
        AddCamera();
        // The order matters for the field pairs below. Indices 1 to 3 start hidden, while
        // MainPanel and CreditsButton stay active.
        GameObject[] panels = { Make("MainPanel", 0, 0), Make("PanelLevels", 0, 0), Make("PanelCredits", 0, 0), Make("PanelHowToPlay", 0, 0), Make("CreditsButton", 0, 0) };
        for (int i = 1; i < 4; i++)
        {
            panels[i].SetActive(false);
        }
        buttons = Set(Make("MainMenuManager", 0, 0).AddComponent<MainMenuManager>(), "_mainPanel", panels[0], "_panelLevels", panels[1],
            "_creditsLevels", panels[2], "_howToPlayManager", panels[3], "_creditsButton", panels[4]);
        GameObject music = Make("Music", 0, 0, "Music");
        music.AddComponent<MusicManager>();
        music.AddComponent<AudioSource>();
        GameObject bubble = Make("MenuBubble", 0, 0);
        bubble.AddComponent<Bubble>();
        bubble.AddComponent<Rigidbody2D>();
        bubble.AddComponent<BoxCollider2D>();
        bubble.AddComponent<SpriteRenderer>().sprite = new Sprite("bubble");
        // Taken out of the scene so it neither updates nor collides; RandomSpawnMainMenu gets it
        // to clone.
        Host.Prefab(bubble);
        // Spawns at y = -6, just below the camera's view, which reaches from y = -5 to 5 at size
        // 5.
        Set(Make("RandomSpawnMainMenu", 0, -6).AddComponent<RandomSpawnMainMenu>(), "_bubblePrefab", bubble);
        // Just above the view: centred at y = 6, 40 wide and 1 tall.
        Make("Ceiling", 0, 6, "Block").AddComponent<BoxCollider2D>().size = new Vector2(40f, 1f);
        GameObject cursor = Make("Cursor", 0, 0);
        cursor.AddComponent<Rigidbody2D>();
        cursor.AddComponent<FollowMouse>();
    }

    /// <summary>
    /// The one level all five build entries share: x to the right, y up, 1x1 tiles.
    /// </summary>
    static void BuildLevel()
    {
        AddCamera();
        AddBlock("Fire", 1, 2);
        // Layer 6 is the layer that MovementC's obstacles mask (1 << 6 = 64) selects; the blocks
        // and the bubble share it.
        Box(Make("Plant", 2, 2, "Plant", 6), 0.9f).gameObject.AddComponent<PlantScript>();
        AddBlock("Glass", 3, 2);
        AddBlock("Glass", 4, 2);
        AddBlock("Cloud", 5, 2);
        AddBlock("Fire", 6, -1);

        GameObject bubble = Make("Bubble", 0, 0, "Bubble", 6);
        Box(bubble, 0.9f);
        bubble.AddComponent<SpriteRenderer>().sprite = new Sprite("emptyBubble");
        bubble.AddComponent<Animator>().enabled = false;
        bubble.AddComponent<AudioSource>();
        Sprites(bubble.AddComponent<BubbleScript>(), "emptyBubble", "fireBubble", "cloudBubble", "glassBubble");
        Host.Prefab(bubble);
        // Sits one tile above the player's start and spawns every 1 s; its SpawnPoint child is at
        // the same world point.
        GameObject spawner = Make("BubbleSpawner", 0, 1);
        Set(spawner.AddComponent<BubbleSpawner>(), "bubblePrefab", bubble, "delay", 1f);
        spawner.AddComponent<AudioSource>();
        Make("SpawnPoint", 0, 1, parent: spawner.transform);

        GameObject bigBubble = Make("BigBubble", -1, 0);
        bigBubble.AddComponent<BigBubble>();
        bigBubble.AddComponent<Animator>();
        // The Goal shares (-1, 0) with BigBubble, one tile left of the player's start.
        Set(Box(Make("Goal", -1, 0), 0.9f).gameObject.AddComponent<WinScript>(), "bigBubble", bigBubble);

        player = Make("Player", 0, 0, "Player", 3);
        Box(player, 0.9f);
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<Animator>();
        player.AddComponent<AudioSource>();
        if (ale)
        {
            // Set stores values by reflection, which does not convert types, so these must be
            // float literals to match the fields.
            Set(player.AddComponent<PlayerMovementAle>(), "playerSpeed", 5f, "moveTime", 0.2f);
            player.AddComponent<Rigidbody2D>();
            player.AddComponent<PlayerInput>().actions.Add("Movement");
        }
        else
        {
            // The casts to LayerMask are needed because a boxed int cannot be stored in a
            // LayerMask field through reflection.
            Set(player.AddComponent<MovementC>(), "obstacles", (LayerMask)(1 << 6), "clouds", (LayerMask)(1 << 7), "speed", 2f, "breakGlass", new AudioClip("breakGlass"));
        }
        // As a child it moves with the player. Its trigger is half a tile square, offset one tile
        // down, so at the start it covers (0, -1).
        GameObject reach = Make("PickUp", 0, 0, parent: player.transform);
        reach.AddComponent<PlayerPickUpCollisionHandler>();
        BoxCollider2D box = Box(reach, 0.5f);
        box.isTrigger = true;
        box.offset = new Vector2(0f, -1f);
    }

    /// <summary>
    /// A block with its property and four sprites; its child 0 is the flames one tile above it.
    /// </summary>
    static void AddBlock(string property, float x, float y)
    {
        // Tag Block and layer 6 put each block among the obstacles.
        GameObject block = Make("Block", x, y, "Block", 6);
        Sprites(Set(block.AddComponent<BlockScript>(), "_propertys", property), "emptyBlock", "fireBlock", "cloudBlock", "glassBlock");
        block.AddComponent<SpriteRenderer>();
        Box(block, 1f);
        // Made after the block with the block as parent, so it is the block's first child. Make
        // keeps the world point (x, y + 1).
        Box(Make("Flames", x, y + 1, "Fire", 0, block.transform), 0.5f).gameObject.AddComponent<FireScript>();
    }

    static void AddCamera()
    {
        // Placed at z = -10; ScreenToWorldPoint adds the given z to this.
        Make("Camera", 0, 0).AddComponent<Camera>().transform.position = new Vector3(0f, 0f, -10f);
    }

    static GameObject Make(string name, float x, float y, string tag = "Untagged", int layer = 0, Transform parent = null)
    {
        GameObject go = new GameObject(name) { tag = tag, layer = layer };
        go.transform.position = new Vector3(x, y, 0f);
        // SetParent keeps the world position, so x and y are world coordinates even under a
        // parent.
        go.transform.SetParent(parent);
        return go;
    }

    static BoxCollider2D Box(GameObject go, float size)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(size, size);
        return box;
    }

    /// <summary>
    /// Sets serialized fields as a scene would: names and values in turn.
    /// </summary>
    static T Set<T>(T script, params object[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2)
        {
            // Looks the field up on the static type T, so private fields of a base class are not
            // found. A missing name makes GetField give null and the call throw. An odd count
            // makes fields[i + 1] throw.
            typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(script, fields[i + 1]);
        }
        return script;
    }

    /// <summary>
    /// Blank placeholder sprites, each named after its field.
    /// </summary>
    static void Sprites<T>(T script, params string[] fields)
    {
        // For example, fields emptyBubble and fireBubble become Set(script, "emptyBubble", new
        // Sprite("emptyBubble"), "fireBubble", new Sprite("fireBubble")).
        Set(script, fields.SelectMany(f => new object[] { f, new Sprite(f) }).ToArray());
    }
}
