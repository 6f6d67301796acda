// The start: does the host's part that Unity would. It builds the one scene in code, as the
// scene file would hold it (no art: blank placeholders), then runs frames on typed commands.
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Room
{
    /// <summary>
    /// Camera poses filled by BuildScene, Default first; Screen names the one nearest the camera,
    /// so Build must run before any screen command.
    /// </summary>
    static Transform[] stations;

    /// <summary>
    /// Builds once, then runs each line of standard input as a command until input ends; frames
    /// pass only inside the commands that run them.
    /// </summary>
    static void Main()
    {
        Build();
        string line;
        while ((line = System.Console.ReadLine()) != null)
            Run(line);
    }

    /// <summary>Loads the scene; its scripts wake on the first frame.</summary>
    public static void Build()
    {
        // Host.Load first clears the old scene, time, input and the cursor; Awake and Start run
        // only in the first Host.Frame, which the first frame-running command triggers.
        Host.Load(BuildScene);
    }

    static void BuildScene()
    {
        // A 13 by 10 rectangle of flat hexes of radius 1; every material is a blank Standard one
        // told apart only by its name, which Screen prints for each renderer without text.
        Grid grid = new GameObject("Grid").AddComponent<Grid>();
        grid.mapShape = Grid.MapShape.Rectangle;
        grid.hexOrientation = HexOrientation.Flat;
        grid.hexRadius = 1f;
        grid.mapWidth = 13;
        grid.mapHeight = 10;
        grid.hexMaterial = Named("Hex");
        grid.lineMaterial = Named("Outline");
        grid.Empty = Named("Empty");
        grid.OutPosts = Named("Outpost");
        grid.AlliesHQ = Named("AlliedHQ");
        grid.EnemyHQ = Named("EnemyHQ");
        grid.CurrentOffice = Named("PlayerHQ");
        grid.Mountains = Named("Mountain");
        grid.FogOfWarMaterial = Named("Fog");

        // The room around the table: Window to the left, the map on the table ahead and below, the
        // perch's paper to the right, the Morse key and the radio behind, the door further back.
        Quad("Window", "Window", new Vector3(-3, 6, -6), new Vector3(0, 0, 4), new Vector3(0, 4, 0));
        // Centre (9, 0.05, 8) with edges 22 along x and 20 along z, so it lies flat over x -2 to
        // 20 and z -2 to 18, just above y 0.
        Quad("Map", "Map", new Vector3(9, 0.05f, 8), new Vector3(22, 0, 0), new Vector3(0, 0, 20));
        Quad("PigeonPaper", "PigeonPaper", new Vector3(21, 6, -6), new Vector3(0, 0, 4), new Vector3(0, 4, 0));
        // A bare placeholder has a renderer but no mesh or collider; Screen places it by its
        // position only.
        Placeholder("Radio", new Vector3(14, 3, -10.5f));
        Placeholder("Door", new Vector3(9, 5, -18));

        // The camera is made at the origin and parented while the rig is still there, so moving
        // the rig afterwards carries the camera along with zero offset.
        GameObject rig = new GameObject("CameraRig");
        new GameObject("Main Camera", typeof(Camera)).transform.parent = rig.transform;
        rig.transform.position = new Vector3(9, 6, -6);
        CameraMovement cm = rig.AddComponent<CameraMovement>();
        MouseInput mouse = rig.AddComponent<MouseInput>();
        // With Step 0.02 this is 50.
        cm.CameraTurnSpeed = 1f / Host.Step;
        cm.XClampMin = 60f;
        cm.XClampMax = 300f;
        cm.ZoomTarget = 30f;
        cm.ZoomingSpeed = 4f;
        // Each entry both sets a CameraMovement target and stores the transform for Screen;
        // Default stays first and matches the rig's start, so the first screen reads Default, 0.00
        // off.
        stations = new Transform[] {
            cm.Default = Station("Default", new Vector3(9, 6, -6), Vector3.zero),
            cm.MorseTarget = Station("Morse", new Vector3(4, 6, -7), new Vector3(45, 180, 0)),
            cm.MapTarget = Station("Map", new Vector3(9, 20, 8), new Vector3(90, 0, 0)),
            cm.RadioTarget = Station("Radio", new Vector3(14, 6, -7), new Vector3(30, 180, 0)),
            cm.BirdTarget = Station("Perch", new Vector3(22, 7, -6), new Vector3(45, 90, 0)),
            cm.DoorTarget = Station("Door", new Vector3(9, 6, -14), new Vector3(0, 180, 0)),
        };

        PigeonScript perch = new GameObject("Perch").AddComponent<PigeonScript>();
        perch.YourPlane = Quad("PerchPaper", "PigeonPaper", new Vector3(26, 3, -6), new Vector3(4, 0, 0), new Vector3(0, 0, 4));
        perch.YourText = Text("PerchText", new Vector3(26, 3.01f, -3.5f), "Draw the bird's route");
        perch.Template = Placeholder("Marker", new Vector3(0, 100, 0));
        // DumbassJeepScript keeps the pose the pigeon has at its first Start, which SetDefault
        // puts back.
        perch.Pigeon = Placeholder("Pigeon", new Vector3(27, 3.5f, -8)).AddComponent<DumbassJeepScript>();
        perch.CM = cm;
        cm.PS = mouse.PS = perch;

        MorseCode morse = new GameObject("MorseKey").AddComponent<MorseCode>();
        morse.Translator = morse.gameObject.AddComponent<StringToMorse>();
        // Starts empty; MorseCode writes the message and its Morse on two lines, which Screen
        // joins with " / ".
        morse.Display = Text("MorseText", new Vector3(4, 3, -10), "");
        cm.MorseMiniGameReference = morse;

        GameManager manager = new GameObject("GameManager").AddComponent<GameManager>();
        manager.FadeToBlacker = HiddenImage("FadeToBlacker");
        manager.Win = HiddenImage("Win");
        manager.Lose = HiddenImage("Lose");
        manager.knockyDoorBoi = AudioClip.Create("DoorKnock", 1, 1, 44100, false);
        manager.CM = cm;

        SoundManager sound = new GameObject("SoundManager").AddComponent<SoundManager>();
        sound.songClips = new AudioClip[] { AudioClip.Create("MainTheme", 1, 1, 44100, false), AudioClip.Create("Tension", 1, 1, 44100, false) };

        new GameObject("FPS").AddComponent<FPS>();
    }

    static Material Named(string name)
    {
        return new Material(Shader.Find("Standard")) { name = name };
    }

    static GameObject Placeholder(string name, Vector3 position)
    {
        GameObject go = new GameObject(name, typeof(MeshRenderer));
        go.transform.position = position;
        go.GetComponent<MeshRenderer>().material = Named(name);
        return go;
    }

    // A flat rectangle with its centre at position, spanning the two edge vectors.
    static GameObject Quad(string name, string tag, Vector3 position, Vector3 width, Vector3 height)
    {
        GameObject go = Placeholder(name, position);
        go.tag = tag;
        Mesh mesh = new Mesh();
        // Corners go around from centre minus both half edges: for the Map's (22,0,0) and (0,0,20)
        // they are (-11,0,-10), (11,0,-10), (11,0,10), (-11,0,10), so the object's position is the
        // centre.
        mesh.vertices = new Vector3[] { (width + height) / -2f, (width - height) / 2f, (width + height) / 2f, (height - width) / 2f };
        mesh.triangles = new int[] { 0, 1, 2, 0, 2, 3 };
        go.AddComponent<MeshFilter>().sharedMesh = mesh;
        // The collider shares the mesh, so unlike a bare placeholder a quad can be hit where it is
        // drawn.
        go.AddComponent<MeshCollider>().sharedMesh = mesh;
        return go;
    }

    static TextMesh Text(string name, Vector3 position, string text)
    {
        TextMesh mesh = Placeholder(name, position).AddComponent<TextMesh>();
        mesh.text = text;
        return mesh;
    }

    static Transform Station(string name, Vector3 position, Vector3 euler)
    {
        // A station has no renderer, so Screen never lists it; it only marks a camera pose.
        Transform t = new GameObject(name + "Station").transform;
        t.position = position;
        t.rotation = Quaternion.Euler(euler);
        return t;
    }

    static Image HiddenImage(string name)
    {
        GameObject go = new GameObject(name);
        // Deactivated before the Image is added: inactive objects get no messages, and Screen
        // lists an image only once it is set active.
        go.SetActive(false);
        return go.AddComponent<Image>();
    }

    /// <summary>Runs one command: wait S | key NAME | type TEXT | mouse DX DY | click X Y |
    /// hold X Y S | right [S] | screen.</summary>
    public static void Run(string line)
    {
        // Extra spaces are ignored and a blank line does nothing; a missing argument or a
        // non-number throws, which Run does not catch.
        string[] p = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        if (p.Length == 0)
            return;
        switch (p[0])
        {
        case "wait":
            Frames(Number(p[1]));
            break;
        case "key":
            // Case is ignored, so "key return" gives KeyCode.Return; an unknown name throws.
            Press(System.Enum.Parse<KeyCode>(p[1], true), 0f);
            break;
        case "type":
            // Cut from the raw line so inner spaces survive: "type  hi there" gives "hi there",
            // seen in Input.inputString for one frame.
            Host.Type(line.TrimStart().Substring(4).TrimStart());
            Host.Frame();
            break;
        case "mouse":
            Host.MoveMouse(Number(p[1]), Number(p[2]));
            Host.Frame();
            break;
        case "click":
        case "hold":
            Host.PointMouse(Number(p[1]), Number(p[2]));
            // The pointer is placed first; "hold 100 200 0.5" keeps the left button down 25
            // frames, a click one.
            Press(KeyCode.Mouse0, p[0] == "hold" ? Number(p[3]) : 0f);
            break;
        case "right":
            Press(KeyCode.Mouse1, p.Length > 1 ? Number(p[1]) : 0f);
            break;
        case "screen":
            System.Console.Write(Screen());
            break;
        default:
            System.Console.WriteLine("unknown command: " + line);
            break;
        }
    }

    static float Number(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    static void Frames(float seconds)
    {
        // Seconds become whole steps of 0.02, at least one: 0.5 runs 25 frames, 0 or 0.001 runs
        // one.
        for (int i = System.Math.Max(1, (int)System.Math.Round(seconds / Host.Step)); i > 0; i--)
            Host.Frame();
    }

    // Down for one frame (or held for the seconds given), then up the next.
    static void Press(KeyCode key, float seconds)
    {
        // The key counts as just pressed in the first of these frames only; with 0 seconds a press
        // takes two frames, one down and one up.
        Host.SetKey(key, true);
        Frames(seconds);
        Host.SetKey(key, false);
        Host.Frame();
    }

    /// <summary>The stand-in renderer: what the camera shows, as text.</summary>
    public static string Screen()
    {
        StringBuilder s = new StringBuilder();
        Camera cam = Camera.main;
        // Starts from Default and switches only on a strictly nearer station, so a tie keeps the
        // earlier one.
        Transform station = stations[0];
        foreach (Transform t in stations)
        {
            if (Vector3.Distance(t.position, cam.transform.position) < Vector3.Distance(station.position, cam.transform.position))
                station = t;
        }
        s.AppendLine(string.Format("camera: {0} ({1:0.00} off), facing {2}, fov {3:0.0}", station.name,
            Vector3.Distance(station.position, cam.transform.position), cam.transform.forward, cam.fieldOfView));
        s.AppendLine("cursor: " + Cursor.lockState + ", " + (Cursor.visible ? "shown" : "hidden"));
        foreach (Renderer r in Object.FindObjectsOfType<Renderer>())
        {
            // Only the object's origin is tested, so a large quad whose centre is behind the
            // camera or off screen is skipped even if partly visible.
            Vector3 p = cam.WorldToScreenPoint(r.transform.position);
            // One line an object: its first renderer (a tile's mesh, not its outline).
            if (r.GetComponent<Renderer>() != r || !r.enabled || p.z <= 0 || p.x < 0 || p.y < 0 || p.x > UnityEngine.Screen.width || p.y > UnityEngine.Screen.height)
                continue;
            TextMesh text = r.GetComponent<TextMesh>();
            s.AppendLine(string.Format("  ({0:0}, {1:0}) {2}{3} {4}", p.x, p.y, r.name, r.tag == "Untagged" ? "" : " [" + r.tag + "]",
                text ? "\"" + text.text.Replace("\n", " / ") + "\"" : r.material.name));
        }
        // Labels come from the last frame's OnGUI; screen runs no frame itself.
        foreach (string label in Host.Labels)
            s.AppendLine("label: " + label);
        foreach (Image image in Object.FindObjectsOfType<Image>())
            s.AppendLine(string.Format("image: {0}, alpha {1:0.00}", image.name, image.canvasRenderer.GetAlpha()));
        return s.ToString();
    }
}
