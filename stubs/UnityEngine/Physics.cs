/*
 * Plain stand-in for the Unity engine's physics: 2D rigidbodies with gravity and forces, box
 * colliders that send OnTriggerEnter2D when a pair starts to overlap, and 3D raycasts against box
 * colliders. No rotation of colliders, no collision response: the scripts use triggers only.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Axis-aligned box tests: a slab test for 3D rays, and a fixed-step 2D integrator that keeps
    /// trigger pairs between steps to find new overlaps.
    /// </summary>
    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
    }

    public class Collider : Component { }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit();
            float best = float.MaxValue;
            foreach (GameObject go in Engine.objects)
            {
                BoxCollider box = go.GetComponent<BoxCollider>();
                if (box == null || !go.activeInHierarchy) continue;
                Vector3 c = go.transform.position + box.center, s = go.transform.localScale;
                float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
                float[] lo = { c.x - Math.Abs(box.size.x * s.x) / 2, c.y - Math.Abs(box.size.y * s.y) / 2, c.z - Math.Abs(box.size.z * s.z) / 2 };
                float[] hi = { 2 * c.x - lo[0], 2 * c.y - lo[1], 2 * c.z - lo[2] };
                // Because near starts at 0, a ray that begins inside a box hits it at its origin,
                // whereas Unity reports no hit for a collider that contains the origin.
                float near = 0, far = float.MaxValue;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    if (d[i] == 0)
                    {
                        if (o[i] < lo[i] || o[i] > hi[i]) far = -1;
                        continue;
                    }
                    float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near > far || near >= best) continue;
                best = near;
                hit.collider = box;
                hit.point = ray.origin + ray.direction * near;
            }
            return hit.collider != null;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class Rigidbody2D : Component
    {
        public float mass = 1;
        public float gravityScale = 1;
        public Vector2 velocity;
        internal Vector2 force;

        public void AddForce(Vector2 force) { this.force = this.force + force; }

        public void AddRelativeForce(Vector2 relativeForce) { AddForce(transform.rotation * (Vector3)relativeForce); }
    }

    internal static class Physics2D
    {
        const float step = 0.02f;
        static readonly Vector2 gravity = new Vector2(0, -9.81f);
        static float pending;
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        internal static void Clear()
        {
            pending = 0;
            touching.Clear();
        }

        /// <summary>Runs the fixed steps that fit in the frame's scaled time.</summary>
        internal static void Simulate(float deltaTime)
        {
            pending += deltaTime;
            while (pending >= step - 1e-6f)
            {
                pending -= step;
                Integrate();
                Triggers();
            }
        }

        static void Integrate()
        {
            foreach (GameObject go in Engine.objects)
            {
                Rigidbody2D body = go.GetComponent<Rigidbody2D>();
                if (body == null || !go.activeInHierarchy) continue;
                body.velocity = body.velocity + gravity * (body.gravityScale * step) + body.force * (step / body.mass);
                body.force = new Vector2(0, 0);
                go.transform.position = go.transform.position + (Vector3)(body.velocity * step);
            }
        }

        static void Triggers()
        {
            List<BoxCollider2D> boxes = new List<BoxCollider2D>();
            foreach (GameObject go in Engine.objects)
                if (go.activeInHierarchy && go.GetComponent<BoxCollider2D>() is BoxCollider2D b && b.enabled) boxes.Add(b);
            HashSet<(BoxCollider2D, BoxCollider2D)> now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider2D a = boxes[i], b = boxes[j];
                    if (!(a.isTrigger || b.isTrigger) || (Body(a) == null && Body(b) == null) || !Overlap(a, b)) continue;
                    now.Add((a, b));
                    // Only entering is reported: OnTriggerStay2D and OnTriggerExit2D, which Unity
                    // also sends, are never sent here.
                    if (touching.Contains((a, b))) continue;
                    foreach (Component c in a.gameObject.components.ToArray()) Engine.Send(c, "OnTriggerEnter2D", b);
                    foreach (Component c in b.gameObject.components.ToArray()) Engine.Send(c, "OnTriggerEnter2D", a);
                }
            touching = now;
        }

        static Rigidbody2D Body(Collider2D c)
        {
            for (Transform t = c.transform; t != null; t = t.parentTransform)
                if (t.gameObject.GetComponent<Rigidbody2D>() is Rigidbody2D r) return r;
            return null;
        }

        static bool Overlap(BoxCollider2D a, BoxCollider2D b)
        {
            Vector3 pa = a.transform.position, pb = b.transform.position, sa = a.transform.localScale, sb = b.transform.localScale;
            return Math.Abs(pa.x - pb.x) * 2 < Math.Abs(a.size.x * sa.x) + Math.Abs(b.size.x * sb.x)
                && Math.Abs(pa.y - pb.y) * 2 < Math.Abs(a.size.y * sa.y) + Math.Abs(b.size.y * sb.y);
        }
    }
}
