// Stand-in for the Unity engine (namespace UnityEngine) and the player that runs it: objects,
// components, scripts, input, time, gizmos, and the frame loop with its scene loads.
using System;
using System.Collections.Generic;
using System.Linq;
using static System.FormattableString;

namespace UnityEngine {
    public class Object {
        internal bool destroyed, kept;

        /// <summary>
        /// Only the object passed is marked, and a load keeps just GameObjects marked this way; so
        /// passing a component does not keep its GameObject here, as it does in Unity.
        /// </summary>
        public static void DontDestroyOnLoad (Object target) { target.kept = true; }

        public static implicit operator bool (Object exists) => exists is not null && !exists.destroyed;
    }

    public class GameObject : Object {
        // The live objects, in the order they were made.
        public static readonly List<GameObject> live = new List<GameObject> ();

        internal readonly List<Component> components = new List<Component> ();

        public string name;

        public Transform transform { get; }

        public GameObject (string name) {
            this.name = name;
            transform = new Transform { gameObject = this };
            live.Add (this);
        }

        public static GameObject Find (string name) => live.FirstOrDefault (o => o.name == name);

        public T AddComponent<T> () where T : Component, new () {
            T component = new T { gameObject = this };
            components.Add (component);
            if (component is MonoBehaviour script) {
                Application.scripts.Add (script);
                script.Send ("Awake");
            }
            return component;
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public Component GetComponent (Type type) => gameObject.components.FirstOrDefault (type.IsInstanceOfType);
    }

    public class MonoBehaviour : Component {
        internal bool started;

        // Messages are public methods found by name, as Unity finds them.
        internal void Send (string message) => GetType ().GetMethod (message, Type.EmptyTypes)?.Invoke (this, null);
    }

    public class Transform : Component {
        public Vector3 position;

        public Quaternion rotation = Quaternion.identity;

        public Vector3 forward => rotation * new Vector3 (0, 0, 1);

        public Vector3 TransformDirection (Vector3 direction) => rotation * direction;

        public void Rotate (float x, float y, float z) { rotation = rotation * Quaternion.Euler (x, y, z); }
    }

    public static class Application {
        internal static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour> ();

        static Action[] scenes;

        static int pendingLevel = -1;

        public static int loadedLevel { get; private set; }

        public static int levelCount => scenes.Length;

        public static bool isQuitting { get; private set; }

        // The host hands over the build's scenes, one builder per scene index; scene 0 is built at once.
        public static void Launch (params Action[] build) {
            GameObject.live.Clear ();
            scripts.Clear ();
            Input.frame = new InputFrame<KeyCode> ();
            getReal3D.Input.frame = new InputFrame<string> ();
            scenes = build;
            loadedLevel = 0;
            pendingLevel = -1;
            isQuitting = false;
            scenes[0] ();
        }

        public static void LoadLevel (int level) { pendingLevel = level; }

        /// <summary>
        /// Only raises isQuitting for the host to read, whereas Unity's player closes.
        /// </summary>
        public static void Quit () { isQuitting = true; }

        // Runs one frame; tells whether it ended with a level load.
        public static bool Frame () {
            foreach (MonoBehaviour script in Live ().Where (s => !s.started)) {
                script.started = true;
                script.Send ("Start");
            }
            foreach (MonoBehaviour script in Live ())
                script.Send ("Update");
            foreach (MonoBehaviour script in Live ())
                script.Send ("OnDrawGizmos");
            if (pendingLevel < 0)
                return false;
            foreach (GameObject gone in GameObject.live.Where (o => !o.kept)) {
                gone.destroyed = true;
                gone.components.ForEach (c => c.destroyed = true);
            }
            GameObject.live.RemoveAll (o => o.destroyed);
            scripts.RemoveAll (s => s.destroyed);
            scenes[pendingLevel] ();
            loadedLevel = pendingLevel;
            pendingLevel = -1;
            foreach (MonoBehaviour script in Live ())
                script.Send ("OnLevelWasLoaded");
            return true;
        }

        // A snapshot: destroyed scripts leave the list when their scene unloads.
        static MonoBehaviour[] Live () => scripts.ToArray ();
    }

    public static class Time {
        /// <summary>
        /// Fixed at 0.02 here, whereas in Unity it is the measured length of the previous frame and
        /// changes from frame to frame.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    public enum KeyCode { Tab, Space, LeftControl, LeftShift, C, Escape, PageUp, PageDown }

    // The buttons held and the axis values that the host sets for one frame.
    public class InputFrame<T> {
        HashSet<T> held = new HashSet<T> (), before = new HashSet<T> ();

        Dictionary<string, float> axes = new Dictionary<string, float> ();

        public void Set (IEnumerable<T> buttons, Dictionary<string, float> axisValues) {
            before = held;
            held = new HashSet<T> (buttons);
            axes = axisValues;
        }

        public float Axis (string name) => axes.GetValueOrDefault (name);

        public bool Held (T button) => held.Contains (button);

        public bool Down (T button) => held.Contains (button) && !before.Contains (button);
    }

    public static class Input {
        public static InputFrame<KeyCode> frame = new InputFrame<KeyCode> ();

        public static float GetAxis (string axisName) => frame.Axis (axisName);

        public static bool GetKey (KeyCode key) => frame.Held (key);

        public static bool GetKeyDown (KeyCode key) => frame.Down (key);
    }

    public struct Color {
        public float r, g, b, a;

        public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color magenta => new Color (1, 0, 1, 1);

        public override string ToString () => Invariant ($"RGBA({r:0.000}, {g:0.000}, {b:0.000}, {a:0.000})");
    }

    // Prints what the editor's scene view would draw.
    public static class Gizmos {
        public static Color color;

        public static void DrawWireSphere (Vector3 center, float radius) =>
            Console.WriteLine (Invariant ($"gizmo wire sphere at {center} radius {radius:0.00} color {color}"));
    }
}
