// Stand-in for the wand input of the getReal3D plug-in (a CAVE device): the buttons held and the
// axis values that the host sets for each frame.
namespace getReal3D {
    public static class Input {
        public static UnityEngine.InputFrame<string> frame = new UnityEngine.InputFrame<string> ();

        public static float GetAxis (string name) => frame.Axis (name);

        public static bool GetButton (string name) => frame.Held (name);

        public static bool GetButtonDown (string name) => frame.Down (name);
    }
}
