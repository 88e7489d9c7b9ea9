// The host's part, in place of Unity's player and its scenes: builds the scenes in code, sets the
// serialized fields as Unity's loader does, runs the frames and reads input from standard input.
using System;
using System.Linq;
using System.Reflection;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Index of the loaded scene; 3 stops the loops in Main and Run, since Load builds nothing for
    /// it.
    /// </summary>
    public static int scene;

    public static void Main()
    {
        Load(0);
        Console.WriteLine(State());
        string line;
        while (scene != 3 && (line = Console.ReadLine()) != null) Console.WriteLine(Run(line));
    }

    // A line: an optional frame count, then the keys a, d, w, "mouse", "at X Y" and "play".
    public static string Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).ToList();
        // A leading whole number is the frame count, else one frame runs: "50 d" holds d for 50
        // frames, and "at 700 500" runs one.
        int frames = words.Count > 0 && int.TryParse(words[0], out var n) ? n : 1;
        int at = words.IndexOf("at");
        // Set only where "at" appears, so the mouse position carries over to later lines.
        if (at >= 0) Input.mousePosition = new Vector3(float.Parse(words[at + 1]), float.Parse(words[at + 2]), 0);
        // Every word, the count and "mouse" included, is a held key until the next line replaces
        // the set.
        Input.keys = words.ToHashSet();
        bool mouse = words.Contains("mouse");
        for (int i = 0; i < frames && scene != 3; i++)
        {
            // mouseHeld carries over, so "mouse" on two lines in a row makes one press; a new
            // click needs a line without it in between.
            Input.mouseDown = mouse && !Input.mouseHeld;
            Input.mouseHeld = mouse;
            // Pressed once, before the first frame, and skipped where no Play object exists.
            if (i == 0 && words.Contains("play")) GameObject.Find("Play")?.GetComponent<playgamebutton>().OnButtonPress();
            Engine.Frame(0.02f);
            // toLoad is cleared before loading so the scene loads once; the line's remaining
            // frames run in the new scene, or stop if it is 3.
            if (SceneManager.toLoad is int next)
            {
                SceneManager.toLoad = null;
                Load(next);
            }
        }
        return State();
    }

    // Scene 0 is the menu, 1 the level; the end scene, 3, is not written.
    public static void Load(int index)
    {
        // Time.time is not reset here, so it keeps counting across scenes.
        Engine.Unload();
        scene = index;
        if (index == 0) Set(Make("Play").AddComponent<playgamebutton>(), "SceneIndex", 1);
        if (index == 1) Level();
    }

    static void Level()
    {
        // The ground's top edge is at y 0, where the lizard's box, 0.4 high around y 0.2, rests;
        // layer 8 sets it apart from the other colliders on layer 0.
        Box(Make("Ground", null, 0, -0.5f), 60, 1).gameObject.layer = 8;
        var timer = Make("Timer").AddComponent<Text>();
        timer.text = "0";
        var tracker = Make("GoalTracker").AddComponent<GoalTracker>();
        Set(tracker, "counterText", Make("Counter").AddComponent<Text>(), "timerText", timer);

        var lizard = Make("Lizard", null, 0, 0.2f);
        lizard.AddComponent<Rigidbody2D>();
        Box(lizard, 1, 0.4f);
        lizard.AddComponent<Animator>();
        var head = Make("Head", lizard, -0.6f, 0.3f);
        head.AddComponent<SkeletonAnimation>();
        head.AddComponent<PolygonCollider2D>();
        var jaw = Make("Jaw", head, -0.3f, -0.2f);
        // Positions add through the parents, putting the jaw box at x -1.2 to -0.6 and y 0 to 0.6,
        // over Hedge1 from the start.
        Box(jaw, 0.6f, 0.6f).isTrigger = true;
        var hedgeGroup = Make("HedgeGroup");
        Set(jaw.AddComponent<JawTrigger>(), "mouthPosition", new Vector2(-0.1f, 0), "HedgeGroup", hedgeGroup);
        var headController = head.AddComponent<HeadController>();
        Set(headController, "jawTrigger", jaw.GetComponent<JawTrigger>(), "audioSource", head.AddComponent<AudioSource>());
        Set(lizard.AddComponent<LizardControls>(), "headController", headController, "speed", 3f, "jumpForce", 300f);

        // Pieces lie to the left of the lizard, their goals to the right.
        for (int i = 1; i <= 7; i++)
        {
            // Hedge i starts at x 0.5 - 1.5 i and Goal i at 0.5 + 1.5 i: Hedge1 at -1.0, Goal1 at
            // 2.0.
            var goal = Make("Goal" + i, null, 0.5f + 1.5f * i, 0.5f);
            Box(goal, 1, 1).isTrigger = true;
            var piece = Make("Hedge" + i, hedgeGroup, 0.5f - 1.5f * i, 0.2f);
            piece.tag = "Hedge";
            piece.AddComponent<Rigidbody2D>();
            Box(piece, 0.4f, 0.4f);
            // The HedgeGoal is added here so the next line can fetch it.
            Set(piece.AddComponent<HedgeTrigger>(), "goal", goal.AddComponent<HedgeGoal>());
            // The tests expect Hedge1 placed at (2.00, 0.20), which is Goal1's (2, 0.5) plus this
            // offset.
            Set(goal.GetComponent<HedgeGoal>(), "placementPos", new Vector2(0, -0.3f), "rotation", 90f, "tracker", tracker);
        }

        var camera = Make("Main Camera");
        camera.AddComponent<Camera>();
        Set(camera.AddComponent<FollowPlayer>(), "objectToFollow", lizard);
    }

    public static string State()
    {
        if (scene != 1) return $"scene {scene}";
        var lizard = GameObject.Find("Lizard").transform;
        var v = lizard.GetComponent<Rigidbody2D>().velocity;
        var skeleton = GameObject.Find("Head").GetComponent<SkeletonAnimation>().Skeleton;
        // The held piece is any object whose parent is Jaw.
        var held = Engine.objects.Find(o => o.transform.parent == GameObject.Find("Jaw").transform);
        string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;
        return $"scene 1 | lizard {lizard.position.x:F2},{lizard.position.y:F2} v {v.x:F2},{v.y:F2} facing {(lizard.localScale.x < 0 ? "right" : "left")}"
            + $" | {string.Join(" ", lizard.GetComponent<Animator>().values.Select(p => $"{p.Key} {p.Value}"))}"
            + $" | head {skeleton.FindBone("bone").Rotation:F1} jaw {skeleton.FindBone("bone2").Rotation:F1} | holds {held?.name ?? "nothing"}"
            + $" sound {GameObject.Find("Head").GetComponent<AudioSource>().isPlaying} | {Text("Counter")} {Text("Timer")}";
    }

    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        var o = new GameObject(name);
        // The parent goes first because its setter keeps the world position; in the other order x
        // and y would end up as world coordinates.
        o.transform.parent = parent?.transform;
        o.transform.localPosition = new Vector3(x, y, 0);
        return o;
    }

    static BoxCollider2D Box(GameObject o, float width, float height)
    {
        var box = o.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        return box;
    }

    // Sets serialized fields, given as name and value pairs.
    static void Set(object script, params object[] fields)
    {
        // Only non-public instance fields are looked up.
        for (int i = 0; i < fields.Length; i += 2)
            script.GetType().GetField((string)fields[i], BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, fields[i + 1]);
    }
}
