// Does Unity's part for src/: builds a scene in code as the editor would, runs frames with the keys
// read from standard input, and prints the state after each line.
using System;
using System.Linq;
using Cinemachine;
using UnityEngine;

public static class Level
{
    /// <summary>Builds the named scene on an empty engine and returns its player, or null.</summary>
    public static GameObject Build(string scene)
    {
        // Any other name returns null before Engine.Clear, which leaves the loaded scene as it
        // was.
        if (!new[] { "level1", "level2", "follow", "slide" }.Contains(scene)) return null;
        // Each Build starts from an empty scene with time and keys reset.
        Engine.Clear();
        Box("Ground", 20, -1, 80, 1);
        // Each set becomes an object of that name holding three sprites, such as walking0 to
        // walking2. The player's idle sprites are taken from the idle object by name.
        foreach (string set in new[] { "idle", "walking", "jumping" })
            new GameObject(set).AddComponent<spriteList>().sprites = Sprites(set);

        var player = new GameObject("Player");
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<PolygonCollider2D>();
        var movement = player.AddComponent<PlayerMovement>();
        // Only bit 8 is set (value 256), the layer Box gives. The barrier is moved to layer 0,
        // which is outside this mask.
        movement.layerMask = new LayerMask { value = 1 << Ground };
        movement.moveSpeed = 5;
        movement.jumpVelocity = 8;
        movement.midAirControl = 2;
        var animation = player.AddComponent<testAnimationPngs>();
        animation.looping = true;
        animation.changeInterval = 0.1f;
        animation.sprites = GameObject.Find("idle").GetComponent<spriteList>().sprites;
        player.AddComponent<playerAnimationControl>();
        player.AddComponent<CharacterAnimations>();

        var tree = new GameObject("Tree");
        tree.transform.position = new Vector3(18, 0, 0);
        tree.AddComponent<SpriteRenderer>();
        tree.AddComponent<testAnimationPngs>().sprites = Sprites("tree");
        tree.AddComponent<showBranches>();
        Box("Branch 1", 17, 1.5f, 1.5f, 0.2f);
        // Branches 2 and 3 start disabled, so Physics2D.Step and BoxCast skip them until they are
        // enabled.
        Box("Branch 2", 18.5f, 2.2f, 1.5f, 0.2f).enabled = false;
        Box("Branch 3", 20, 2.9f, 1.5f, 0.2f).enabled = false;

        var camera = new GameObject("Main Camera");
        camera.transform.position = new Vector3(0, 3.363937f, -10);
        camera.AddComponent<Camera>();
        var brain = camera.AddComponent<CinemachineBrain>();
        var startCam = new GameObject("StartCam").AddComponent<CinemachineVirtualCamera>();
        var mainCam = new GameObject("MainCam").AddComponent<CinemachineVirtualCamera>();
        // StartCam begins live. With the stub's override, enabling MainCam from off later raises
        // its CameraLive.
        mainCam.enabled = false;
        var barrier = Box("End Barrier", 39, 0, 0.2f, 10);
        barrier.enabled = false;
        barrier.gameObject.layer = 0;

        // For follow, the player gets CameraFollow and the brain stays on. For slide, the camera
        // gets a CinemachineMovement and the brain is turned off. Both levels get a camera-swap
        // script.
        if (scene == "follow") player.AddComponent<CameraFollow>();
        else if (scene == "slide")
        {
            camera.AddComponent<CinemachineMovement>().player = player;
            brain.enabled = false;
        }
        else
        {
            // MoveCameras and MoveCamerasL2 share their members; the editor wires them by name.
            dynamic cameras = scene == "level1" ? player.AddComponent<MoveCameras>() : player.AddComponent<MoveCamerasL2>();
            // These members are bound at run time through dynamic, so a member the chosen script
            // lacks throws RuntimeBinderException here rather than at compile time.
            cameras.endBarrier = barrier.gameObject;
            mainCam.CameraLive += () => cameras.OnMainLive();
            startCam.CameraLive += () => cameras.OnStartLive();
        }
        return player;
    }

    /// <summary>Runs the frames with the keys held.</summary>
    public static void Run(int frames, params KeyCode[] keys)
    {
        // The keys are held for every frame, so GetKeyDown sees a key only in the first frame of a
        // run, and only if the frame before did not hold it.
        for (int i = 0; i < frames; i++) Engine.Frame(keys);
    }

    const int Ground = 8;

    static Sprite[] Sprites(string set) =>
        Enumerable.Range(0, 3).Select(i => new Sprite { name = set + i }).ToArray();

    /// <summary>
    /// Centers the box on (x, y). Ground at (20, -1), sized 80 by 1, spans x -20 to 60 with its top
    /// at -0.5, where a 1 by 1 collider comes to rest at y 0.
    /// </summary>
    static BoxCollider2D Box(string name, float x, float y, float width, float height)
    {
        var box = new GameObject(name) { layer = Ground };
        box.transform.position = new Vector3(x, y, 0);
        var collider = box.AddComponent<BoxCollider2D>();
        collider.size = new Vector2(width, height);
        return collider;
    }
}

public static class Program
{
    public static int Main(string[] args)
    {
        // Needs exactly one argument naming a known scene; otherwise it prints usage and exits
        // with code 1.
        GameObject player = args.Length == 1 ? Level.Build(args[0]) : null;
        if (player == null)
        {
            Console.Error.WriteLine("usage: example level1|level2|follow|slide, then lines of KEYS FRAMES on standard input");
            return 1;
        }
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string keys = parts.Length == 2 && parts[0] != "-" ? parts[0] : "";
            // A wrong part count, negative or non-numeric frames, or letters outside ADWS (lower
            // case included) prints a hint and skips the line. D 120 holds D for 120 frames, and -
            // 0 only prints the state.
            if (parts.Length != 2 || !int.TryParse(parts[1], out int frames) || frames < 0 || !keys.All("ADWS".Contains))
            {
                Console.WriteLine("expected: KEYS FRAMES, KEYS made of A D W S or - for none, for example D 120");
                continue;
            }
            Level.Run(frames, keys.Select(k => Enum.Parse<KeyCode>(k.ToString())).ToArray());
            Console.WriteLine(State(player));
        }
        return 0;
    }

    static string State(GameObject player)
    {
        Vector3 p = player.transform.position, c = Camera.main.transform.position;
        var mainCam = GameObject.Find("MainCam").GetComponent<CinemachineVirtualCamera>();
        string live = mainCam.enabled ? "MainCam" : GameObject.Find("StartCam").GetComponent<Behaviour>().enabled ? "StartCam" : "none";
        // t is the last frame's time: frame n, counted from 0, stamps n times 0.02, so a first
        // line of D 10 prints 0.18.
        return $"t={Time.time:0.00} player=({p.x:0.00},{p.y:0.00}) state={player.GetComponent<PlayerMovement>().playerState}"
            + $" facing={player.transform.localScale.x} sprite={player.GetComponent<SpriteRenderer>().sprite?.name}"
            + $" tree={GameObject.Find("Tree").GetComponent<SpriteRenderer>().sprite?.name ?? "-"}"
            + $" camera=({c.x:0.00},{c.y:0.00},{c.z:0.00}) brain={On<CinemachineBrain>("Main Camera")} vcam={live}"
            + $" follow={(mainCam.Follow == player.transform ? "Player" : "-")}"
            + $" branch2={On<Collider2D>("Branch 2")} branch3={On<Collider2D>("Branch 3")}"
            + $" barrier={On<Collider2D>("End Barrier")}";
    }

    /// <summary>
    /// Find gives null for an unknown name and this call then throws; State passes only names that
    /// Build creates.
    /// </summary>
    static string On<T>(string name) where T : Behaviour =>
        GameObject.Find(name).GetComponent<T>().enabled ? "on" : "off";
}
