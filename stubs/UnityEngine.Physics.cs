// Stand-in for the Unity engine's physics queries (namespace UnityEngine): rays and sphere casts
// against the axis-aligned BoxColliders that the host puts into scenes.
using System.Linq;

namespace UnityEngine {
    public class BoxCollider : Component {
        public Vector3 size;
    }

    public struct Ray {
        public Vector3 origin, direction;

        public Ray (Vector3 origin, Vector3 direction) {
            this.origin = origin;
            float length = direction.magnitude;
            this.direction = length > 0 ? direction * (1 / length) : Vector3.zero;
        }
    }

    public struct RaycastHit {
        public Vector3 point, normal;
    }

    public static class Physics {
        public static bool Raycast (Ray ray, out RaycastHit hitInfo, float maxDistance) =>
            Cast (ray, 0, out hitInfo, maxDistance);

        public static bool SphereCast (Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance) =>
            Cast (new Ray (origin, direction), radius, out hitInfo, maxDistance);

        // The nearest box within maxDistance, each grown by the radius; a start inside a box does not hit it.
        static bool Cast (Ray ray, float radius, out RaycastHit hitInfo, float maxDistance) {
            hitInfo = default (RaycastHit);
            float nearest = float.PositiveInfinity;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            foreach (BoxCollider box in GameObject.live.SelectMany (g => g.components).OfType<BoxCollider> ()) {
                Vector3 p = box.transform.position;
                // Every box is grown by the radius on each side and its rotation is ignored. Unity
                // sweeps a round sphere against the rotated collider instead, so a cast near an
                // edge or corner hits sooner here.
                float[] c = { p.x, p.y, p.z }, h = { box.size.x / 2 + radius, box.size.y / 2 + radius, box.size.z / 2 + radius };
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                int axis = -1;
                for (int i = 0; i < 3; i++) {
                    if (d[i] == 0) {
                        if (o[i] < c[i] - h[i] || o[i] > c[i] + h[i])
                            exit = float.NegativeInfinity;
                        continue;
                    }
                    float t1 = (c[i] - h[i] - o[i]) / d[i], t2 = (c[i] + h[i] - o[i]) / d[i];
                    if (System.Math.Min (t1, t2) > enter) {
                        enter = System.Math.Min (t1, t2);
                        axis = i;
                    }
                    exit = System.Math.Min (exit, System.Math.Max (t1, t2));
                }
                if (enter < 0 || enter > exit || enter > maxDistance || enter >= nearest)
                    continue;
                nearest = enter;
                float[] n = new float[3];
                n[axis] = -System.Math.Sign (d[axis]);
                hitInfo.normal = new Vector3 (n[0], n[1], n[2]);
                hitInfo.point = ray.origin + ray.direction * enter - hitInfo.normal * radius;
            }
            return nearest <= maxDistance;
        }
    }
}
