// Stand-in for the Unity engine's vector and rotation math (namespace UnityEngine); the rotation
// math is handed to System.Numerics.
using System;
using N = System.Numerics;
using static System.FormattableString;

namespace UnityEngine {
    public struct Vector3 {
        public float x, y, z;

        public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new Vector3 (0, 0, 0);

        public static Vector3 up => new Vector3 (0, 1, 0);

        public float magnitude => MathF.Sqrt (x * x + y * y + z * z);

        internal N.Vector3 numerics => new N.Vector3 (x, y, z);

        internal static Vector3 From (N.Vector3 v) => new Vector3 (v.X, v.Y, v.Z);

        public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 operator - (Vector3 a) => new Vector3 (-a.x, -a.y, -a.z);

        public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);

        public static Vector3 ClampMagnitude (Vector3 vector, float maxLength) =>
            vector.magnitude > maxLength ? vector * (maxLength / vector.magnitude) : vector;

        public static Vector3 Reflect (Vector3 inDirection, Vector3 inNormal) =>
            From (N.Vector3.Reflect (inDirection.numerics, inNormal.numerics));

        public override string ToString () => Invariant ($"({x:0.00}, {y:0.00}, {z:0.00})");
    }

    public struct Quaternion {
        internal N.Quaternion numerics;

        public static Quaternion identity => new Quaternion { numerics = N.Quaternion.Identity };

        public static Quaternion operator * (Quaternion a, Quaternion b) => new Quaternion { numerics = a.numerics * b.numerics };

        public static Vector3 operator * (Quaternion rotation, Vector3 point) =>
            Vector3.From (N.Vector3.Transform (point.numerics, rotation.numerics));

        // Turns about z, then x, then y, in degrees.
        public static Quaternion Euler (float x, float y, float z) =>
            new Quaternion { numerics = N.Quaternion.CreateFromYawPitchRoll (y * Deg, x * Deg, z * Deg) };

        /// <summary>
        /// A zero forward leaves Normalize with NaN here, while Unity returns the identity rotation
        /// for it.
        /// </summary>
        public static Quaternion LookRotation (Vector3 forward, Vector3 upwards) {
            N.Vector3 f = N.Vector3.Normalize (forward.numerics);
            N.Vector3 r = N.Vector3.Normalize (N.Vector3.Cross (upwards.numerics, f));
            N.Vector3 u = N.Vector3.Cross (f, r);
            N.Matrix4x4 m = new N.Matrix4x4 (r.X, r.Y, r.Z, 0, u.X, u.Y, u.Z, 0, f.X, f.Y, f.Z, 0, 0, 0, 0, 1);
            return new Quaternion { numerics = N.Quaternion.CreateFromRotationMatrix (m) };
        }

        public static Quaternion RotateTowards (Quaternion from, Quaternion to, float maxDegreesDelta) {
            float dot = Math.Min (Math.Abs (N.Quaternion.Dot (from.numerics, to.numerics)), 1f);
            float angle = 2 * MathF.Acos (dot) / Deg;
            if (angle <= maxDegreesDelta)
                return to;
            return new Quaternion { numerics = N.Quaternion.Slerp (from.numerics, to.numerics, maxDegreesDelta / angle) };
        }

        const float Deg = MathF.PI / 180;
    }

    public static class Mathf {
        public static float MoveTowards (float current, float target, float maxDelta) =>
            Math.Abs (target - current) <= maxDelta ? target : current + Math.Sign (target - current) * maxDelta;

        public static float Clamp (float value, float min, float max) => Math.Max (min, Math.Min (max, value));
    }
}
