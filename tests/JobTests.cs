// One test a job, through the example's scenes and the stand-in frame loop, fed input lines as the
// example feeds them.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class JobTests {
    /// <summary>
    /// xUnit makes a new instance for each test, so every test starts from a fresh Launch; the
    /// engine state is static, which is also why parallel runs are turned off.
    /// </summary>
    public JobTests () { Start (); }

    // Launches the build; its first frame leaves scene 0 for scene 1.
    static void Start () {
        Application.Launch (Example.Scenes);
        Run (1, "");
    }

    /// <summary>
    /// The same line is fed on every frame, so its keys stay held and count as pressed down only on
    /// the first frame.
    /// </summary>
    static void Run (int frames, string line) {
        for (int i = 0; i < frames; i++) {
            Example.Feed (line);
            Application.Frame ();
        }
    }

    static Transform Player => GameObject.Find ("Player").transform;

    static HEX_Pilot Pilot => (HEX_Pilot)Player.GetComponent (typeof (HEX_Pilot));

    static void At (string position) { Assert.Equal (position, Player.position.ToString ()); }

    static void Near (float expected, float actual) { Assert.InRange (actual, expected - 0.01f, expected + 0.01f); }

    [Fact]
    public void Walking () {
        // Ten frames moving 0.5 is 0.05 a frame. The height stays 1.5 above the top below: 2.00 on
        // Step (top 0.5) and -0.50 on LowerFloor (top -2).
        Run (10, "Vertical=1");
        At ("(0.00, 1.50, 0.50)");
        Run (50, "Vertical=1");
        At ("(0.00, 2.00, 3.00)");
        Run (180, "Vertical=1");
        At ("(0.00, -0.50, 12.00)");
        // LowerFloor lies below -height: standing up from a crouch there lifts the player back.
        Run (20, "C");
        Run (1, "");
        At ("(0.00, -0.50, 12.00)");
    }

    [Fact]
    public void WalkingIsRefusedByBlockAndStoppedByWall () {
        // Block's face is at x -2 and Wall's at x 4, so the player ends within 0.1 of the first
        // and at least the radius short of the second.
        Run (60, "Horizontal=-1");
        Assert.InRange (Player.position.x, -2f, -1.9f);
        Run (200, "Horizontal=1");
        Assert.InRange (Player.position.x, 3f, 4f - Pilot.radius);
    }

    [Fact]
    public void Flying () {
        Run (2, "Tab");
        Assert.True (Pilot.isFlying);
        // Space raises and LeftControl lowers by 0.1 a frame, and with both held the player goes
        // down. The empty frames before each Tab make it a new press.
        Run (10, "Space");
        At ("(0.00, 2.50, 0.00)");
        Run (10, "");
        At ("(0.00, 2.50, 0.00)");
        Run (5, "LeftControl");
        At ("(0.00, 2.00, 0.00)");
        Run (5, "Space,LeftControl");
        At ("(0.00, 1.50, 0.00)");
        Run (1, "");
        Run (1, "Tab");
        Assert.False (Pilot.isFlying);
        Pilot.canToggleFlightWalk = false;
        Run (1, "");
        Run (1, "Tab");
        Assert.False (Pilot.isFlying);
    }

    // Under Overhang the floor's upward ray hits, so a walking step is set back to where it started.
    [Fact]
    public void WalkingUnderOverhangKeepsPosition () {
        Run (2, "Tab");
        // Six frames at 0.1 bring y from 1.5 to 0.9, under Overhang's underside at 1.3, and forty
        // frames back reach z -4 inside its span.
        Run (6, "LeftControl");
        Run (40, "Vertical=-1");
        Run (1, "Tab");
        At ("(0.00, 0.90, -4.00)");
        Run (10, "Vertical=1");
        At ("(0.00, 0.90, -4.00)");
    }

    [Fact]
    public void Boost () {
        // One boosted frame moves 1.0, twenty times the 0.05 of a plain walking frame.
        Run (1, "Vertical=1,LeftShift");
        At ("(0.00, 1.50, 1.00)");
    }

    [Fact]
    public void Crouch () {
        // Crouching halves the height to 0.75, low enough to pass under Overhang. After the
        // relaunch a standing player walking back stops between z -2.7 and 0, short of Overhang's
        // edge at z -3.
        Run (20, "C");
        At ("(0.00, 0.75, 0.00)");
        Run (80, "C,Vertical=-1");
        At ("(0.00, 0.75, -4.00)");
        Start ();
        Run (80, "Vertical=-1");
        Assert.InRange (Player.position.z, -2.7f, 0f);
    }

    [Fact]
    public void Look () {
        Run (10, "Mouse X=1");
        // Ten frames at Mouse X=1 turn 20 degrees (pi/9), so 2 degrees a frame. The last check
        // asserts that the right vector stays level, so no roll builds up.
        Near (MathF.Sin (MathF.PI / 9), Player.forward.x);
        Run (10, "Mouse Y=1");
        Near (MathF.Sin (MathF.PI / 9), Player.forward.y);
        Run (20, "Mouse X=1,Mouse Y=1");
        Near (0, (Player.rotation * new Vector3 (1, 0, 0)).y);
    }

    [Fact]
    public void Wand () {
        Run (10, "wand:Forward=1");
        Run (10, "wand:Strafe=1");
        At ("(0.50, 1.50, 0.50)");
        // With ChangeWand pressed, one Forward frame moves 1.0 instead of 0.05. Reset lowers the
        // player to 0.75 as C does, and Pitch=1 tilts forward downward, unlike Mouse Y=1.
        Run (1, "wand:ChangeWand,wand:Forward=1");
        At ("(0.50, 1.50, 1.50)");
        Run (20, "wand:Reset");
        At ("(0.50, 0.75, 1.50)");
        Run (10, "wand:Yaw=1");
        Near (MathF.Sin (MathF.PI / 9), Player.forward.x);
        Run (10, "wand:Pitch=1");
        Assert.True (Player.forward.y < -0.3f);
        Run (1, "wand:WandButton");
        Assert.True (Pilot.isFlying);
    }

    [Fact]
    public void Scenes () {
        Assert.Equal (1, Application.loadedLevel);
        Run (10, "Vertical=1");
        // Plain has no StartPoint and the player keeps its place, while Rooms puts it back at (0,
        // 1.5, 0). Persistent survives the loads and Rooms' boxes do not.
        Run (1, "PageDown");
        Assert.Equal (2, Application.loadedLevel);
        At ("(0.00, 1.50, 0.50)");
        Assert.True (GameObject.Find ("Persistent") && GameObject.Find ("Floor"));
        Assert.False (GameObject.Find ("StartPoint") || GameObject.Find ("Step"));
        Run (1, "PageUp");
        Assert.Equal (1, Application.loadedLevel);
        At ("(0.00, 1.50, 0.00)");
        Run (1, "wand:WandLook");
        Assert.Equal (2, Application.loadedLevel);
        Run (1, "wand:NavSpeed");
        Assert.Equal (1, Application.loadedLevel);
        Run (1, "PageUp");
        SceneJumper jumper = (SceneJumper)Player.GetComponent (typeof (SceneJumper));
        jumper.dontReturnToStartScene = false;
        // Awake is called again by hand after the field is cleared. The empty frame then makes the
        // next PageUp a fresh press, which this time ends in scene 0.
        jumper.Awake ();
        Run (1, "");
        Run (1, "PageUp");
        Assert.Equal (0, Application.loadedLevel);
    }

    [Fact]
    public void Quit () {
        Run (1, "");
        Assert.False (Application.isQuitting);
        Run (1, "Escape");
        Assert.True (Application.isQuitting);
    }

    [Fact]
    public void Gizmo () {
        StringWriter drawn = new StringWriter ();
        // Output goes to a StringWriter for one frame, so the line drawn by OnDrawGizmos can be
        // compared; a new auto-flushing standard output is set back afterwards.
        Console.SetOut (drawn);
        Run (1, "Vertical=1");
        Console.SetOut (new StreamWriter (Console.OpenStandardOutput ()) { AutoFlush = true });
        Assert.Equal ("gizmo wire sphere at (0.00, 1.50, 0.05) radius 0.30 color RGBA(1.000, 0.000, 1.000, 1.000)", drawn.ToString ().Trim ());
    }
}
