// Stand-in for the Unity engine, which is not rebuilt here: raycasts against the two colliders
// the scene uses, mesh colliders (both faces) and capsules.
namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    /// <summary>
    /// Only point and collider are filled; Unity's RaycastHit also reports distance, normal and
    /// more, for which this stub has no fields.
    /// </summary>
    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;

        // The distance along the ray to the first hit, or a negative value for none.
        internal abstract float Cast(Ray ray);
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;

        /// <summary>
        /// Unity's raycasts by default pass through a mesh triangle seen from behind; this test
        /// accepts a hit from either side, because it rejects only a near-zero |det| and never
        /// checks det's sign.
        /// </summary>
        internal override float Cast(Ray ray)
        {
            float best = -1f;
            if (sharedMesh == null) { return best; }
            int[] t = sharedMesh.triangles;
            for (int i = 0; i + 2 < t.Length; i += 3)
            {
                Vector3 v0 = World(t[i]), e1 = World(t[i + 1]) - v0, e2 = World(t[i + 2]) - v0;
                Vector3 p = Vector3.Cross(ray.direction, e2);
                float det = Vector3.Dot(e1, p);
                if (Mathf.Abs(det) < 1e-9f) { continue; }
                Vector3 s = ray.origin - v0, q = Vector3.Cross(s, e1);
                float u = Vector3.Dot(s, p) / det, v = Vector3.Dot(ray.direction, q) / det, d = Vector3.Dot(e2, q) / det;
                if (u >= 0 && v >= 0 && u + v <= 1 && d > 1e-5f && (best < 0 || d < best)) { best = d; }
            }
            return best;
        }

        Vector3 World(int vertex) { return transform.position + transform.rotation * sharedMesh.vertices[vertex]; }
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;

        internal override float Cast(Ray ray)
        {
            Vector3 axis = transform.rotation * (direction == 0 ? Vector3.right : direction == 1 ? Vector3.up : Vector3.forward);
            Vector3 half = axis * System.Math.Max(0f, height / 2f - radius);
            Vector3 a = transform.position - half, b = transform.position + half;
            Vector3 ba = b - a, oa = ray.origin - a, d = ray.direction;
            float baba = Vector3.Dot(ba, ba), bard = Vector3.Dot(ba, d), baoa = Vector3.Dot(ba, oa);
            float k2 = baba - bard * bard, k1 = baba * Vector3.Dot(oa, d) - baoa * bard;
            float k0 = baba * Vector3.Dot(oa, oa) - baoa * baoa - radius * radius * baba;
            float h = k1 * k1 - k2 * k0;
            if (h < 0) { return -1f; }
            // The side of the cylinder between the two ends, else the sphere at the nearer end.
            float t = (-k1 - Mathf.Sqrt(h)) / k2, y = baoa + t * bard;
            if (y > 0 && y < baba && t > 0) { return t; }
            Vector3 oc = y <= 0 ? oa : ray.origin - b;
            float sb = Vector3.Dot(d, oc), sh = sb * sb - Vector3.Dot(oc, oc) + radius * radius;
            return sh > 0 ? -sb - Mathf.Sqrt(sh) : -1f;
        }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float best = -1f;
            foreach (Collider collider in Object.FindObjectsOfType<Collider>())
            {
                float d = collider.enabled ? collider.Cast(ray) : -1f;
                if (d > 0 && (best < 0 || d < best))
                {
                    best = d;
                    hitInfo = new RaycastHit { point = ray.origin + ray.direction * d, collider = collider };
                }
            }
            return best > 0;
        }
    }
}
