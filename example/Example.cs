// Plays the Unity player's part for the scripts in src/: builds the three scenes of the build,
// runs one frame for each line of standard input and prints the player's state.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Example {
    /// <summary>
    /// Index in this array is the scene index: Launch builds Startup as scene 0 at once, and
    /// LoadLevel(n) builds Scenes[n] at the end of that frame, so Rooms is 1 and Plain is 2.
    /// </summary>
    public static readonly Action[] Scenes = { Startup, Rooms, Plain };

    /// <summary>
    /// These are the axis names that Feed accepts in Name=value items, and any other name makes the
    /// item unreadable. WandAxes and WandButtons do the same for items after the wand: prefix.
    /// </summary>
    static readonly string[] Axes = { "Vertical", "Horizontal", "Mouse X", "Mouse Y" };

    static readonly string[] WandAxes = { "Forward", "Strafe", "Pitch", "Yaw" };

    static readonly string[] WandButtons = { "WandButton", "ChangeWand", "Reset", "WandLook", "NavSpeed" };

    // Scene 0: the player and what stays across loads.
    static void Startup () {
        GameObject player = new GameObject ("Player");
        player.transform.position = new Vector3 (0, 1.5f, 0);
        player.AddComponent<HEX_Navigator_NormalInput> ();
        player.AddComponent<HEX_Navigator_RealInput> ();
        player.AddComponent<HEX_Pilot> ();
        player.AddComponent<SceneJumper> ();
        new GameObject ("Persistent").AddComponent<DontDestroy> ();
    }

    static void Rooms () {
        new GameObject ("StartPoint").transform.position = new Vector3 (0, 1.5f, 0);
        // Each box is given as min and max per axis. The tops are Floor 0, Step 0.5, Block 1 and
        // LowerFloor -2, which starts where Floor ends at z 10, and Overhang's underside is at
        // 1.3.
        Box ("Floor", -10, 10, -1, 0, -10, 10);
        Box ("Step", -1, 1, 0, 0.5f, 2, 4);
        Box ("Block", -4, -2, 0, 1, -1, 1);
        Box ("Wall", 4, 5, 0, 4, -10, 10);
        Box ("Overhang", -1, 1, 1.3f, 2.3f, -5, -3);
        Box ("LowerFloor", -10, 10, -3, -2, 10, 20);
    }

    static void Plain () {
        Box ("Floor", -50, 50, -1, 0, -50, 50);
    }

    /// <summary>
    /// Turns the min/max corners into a center and a size: Step (-1, 1, 0, 0.5, 2, 4) gives center
    /// (0, 0.25, 3) and size (2, 0.5, 2).
    /// </summary>
    static void Box (string name, float x0, float x1, float y0, float y1, float z0, float z1) {
        BoxCollider box = new GameObject (name).AddComponent<BoxCollider> ();
        box.transform.position = new Vector3 ((x0 + x1) / 2, (y0 + y1) / 2, (z0 + z1) / 2);
        box.size = new Vector3 (x1 - x0, y1 - y0, z1 - z0);
    }

    // Sets one frame's input from a line: keys held, Name=value axes, wand:Name buttons and wand:Name=value axes.
    public static void Feed (string line) {
        List<KeyCode> keys = new List<KeyCode> ();
        List<string> buttons = new List<string> ();
        Dictionary<string, float> axes = new Dictionary<string, float> (), wandAxes = new Dictionary<string, float> ();
        // Commas separate the items and blanks around them are trimmed; an empty line gives no
        // items, which releases every key and sets every axis to 0.
        foreach (string item in line.Split (',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)) {
            bool wand = item.StartsWith ("wand:");
            string[] parts = (wand ? item.Substring (5) : item).Split ('=');
            // Values are read with the invariant culture, so 0.5 parses in any locale; names are
            // matched with case, and a name repeated in one line keeps its last value.
            if (parts.Length == 2 && (wand ? WandAxes : Axes).Contains (parts[0])
                && float.TryParse (parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
                (wand ? wandAxes : axes)[parts[0]] = value;
            else if (parts.Length == 1 && wand && WandButtons.Contains (parts[0]))
                buttons.Add (parts[0]);
            else if (parts.Length == 1 && !wand && Enum.IsDefined (typeof (KeyCode), parts[0]))
                keys.Add (Enum.Parse<KeyCode> (parts[0]));
            else
                Console.Error.WriteLine ("unreadable input item: " + item);
        }
        // Each Set replaces the whole frame, so anything not named on this line counts as
        // released, and the previous line becomes the one a key-down is measured against.
        Input.frame.Set (keys, axes);
        getReal3D.Input.frame.Set (buttons, wandAxes);
    }

    public static void Main () {
        Application.Launch (Scenes);
        string line;
        for (int frame = 1; (line = Console.ReadLine ()) != null; frame++) {
            Feed (line);
            // The result is read after the new scene is built, so the line printed next already
            // shows the loaded level.
            bool loaded = Application.Frame ();
            Transform player = GameObject.Find ("Player").transform;
            HEX_Pilot pilot = (HEX_Pilot)player.GetComponent (typeof (HEX_Pilot));
            Console.WriteLine ($"frame {frame} level {Application.loadedLevel} position {player.position} forward {player.forward} flying {pilot.isFlying}");
            if (loaded)
                Console.WriteLine ($"level {Application.loadedLevel} objects {string.Join (", ", GameObject.live.Select (o => o.name))}");
            // Checked after printing, so the frame that quits is still reported.
            if (Application.isQuitting) {
                Console.WriteLine ("quit");
                return;
            }
        }
    }
}
