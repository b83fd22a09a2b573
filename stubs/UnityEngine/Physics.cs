// Stand-in for the game engine's physics (UnityEngine: colliders, Rigidbody2D, Physics.Raycast and the
// 2D trigger/collision messages); plain axis-aligned box overlap, nothing is pushed. Not the vendor's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Empty here, unlike Unity's Collider, which has enabled and isTrigger of its own.
    /// </summary>
    public class Collider : Component
    {
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;

        public BoxCollider()
        {
            Physics.boxes.Add(this);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 center { get; set; } = Vector2.zero;
        public Vector2 size { get; set; } = Vector2.one;

        public BoxCollider2D()
        {
            Physics.boxes2D.Add(this);
        }

        // World box: position + center scaled by the transform, size scaled by |lossyScale|.
        internal void WorldBox(out Vector2 mid, out Vector2 half)
        {
            // Rotation is ignored, so the box stays axis-aligned; Unity turns a BoxCollider2D with
            // its transform.
            Vector3 scale = transform.lossyScale;
            mid = transform.position + Vector3.Mul(center, scale);
            half = new Vector2(Math.Abs(size.x * scale.x) * 0.5f, Math.Abs(size.y * scale.y) * 0.5f);
        }
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    /// <summary>
    /// Step2D never reads these values or checks for a Rigidbody2D; in Unity they drive motion
    /// under gravity.
    /// </summary>
    public sealed class Rigidbody2D : Component
    {
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public bool fixedAngle { get; set; }
        public float gravityScale { get; set; } = 1f;
    }

    public struct Ray
    {
        private Vector3 rayOrigin;
        private Vector3 rayDirection;

        public Ray(Vector3 origin, Vector3 direction)
        {
            rayOrigin = origin;
            rayDirection = direction.normalized;
        }

        public Vector3 origin { get { return rayOrigin; } }
        public Vector3 direction { get { return rayDirection; } }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        internal static List<BoxCollider> boxes = new List<BoxCollider>();
        internal static List<BoxCollider2D> boxes2D = new List<BoxCollider2D>();
        private static HashSet<long> touching = new HashSet<long>();

        // Nearest 3D BoxCollider (axis-aligned) hit by the ray; a box around the origin is not hit.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float best = float.MaxValue;
            foreach (BoxCollider box in boxes.ToArray())
            {
                // No layer test: Unity's default mask skips the Ignore Raycast layer, while this
                // stub can hit boxes on any layer.
                if (box.destroyed || box.go == null || !box.go.IsLive)
                    continue;
                Vector3 scale = box.transform.lossyScale;
                Vector3 mid = box.transform.position + Vector3.Mul(box.center, scale);
                Vector3 half = Vector3.Abs(Vector3.Mul(box.size, scale)) * 0.5f;
                float t;
                if (HitBox(ray.origin, ray.direction, mid - half, mid + half, out t) && t < best)
                {
                    best = t;
                    hitInfo.collider = box;
                }
            }
            return best < float.MaxValue;
        }

        private static bool HitBox(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float hit)
        {
            float near = float.NegativeInfinity;
            float far = float.PositiveInfinity;
            hit = 0f;
            for (int i = 0; i < 3; i++)
            {
                float oi = i == 0 ? o.x : (i == 1 ? o.y : o.z);
                float di = i == 0 ? d.x : (i == 1 ? d.y : d.z);
                float lo = i == 0 ? min.x : (i == 1 ? min.y : min.z);
                float hi = i == 0 ? max.x : (i == 1 ? max.y : max.z);
                if (Math.Abs(di) < 1e-8f)
                {
                    if (oi < lo || oi > hi)
                        return false;
                    continue;
                }
                float t1 = (lo - oi) / di;
                float t2 = (hi - oi) / di;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            if (near > far || near < 0f)
                return false;
            hit = near;
            return true;
        }

        // One frame of 2D contacts: Enter the first frame two boxes overlap, Stay afterwards.
        internal static void Step2D()
        {
            List<BoxCollider2D> live = new List<BoxCollider2D>();
            foreach (BoxCollider2D c in boxes2D)
            {
                if (!c.destroyed && c.go != null && c.enabled && c.go.IsLive)
                    live.Add(c);
            }
            HashSet<long> now = new HashSet<long>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    BoxCollider2D a = live[i];
                    BoxCollider2D b = live[j];
                    if (!Usable(a) || !Usable(b) || SameBody(a.transform, b.transform) || Physics2D.Ignored(a.go.layer, b.go.layer))
                        continue;
                    Vector2 ma, ha, mb, hb;
                    a.WorldBox(out ma, out ha);
                    b.WorldBox(out mb, out hb);
                    if (Math.Abs(ma.x - mb.x) >= ha.x + hb.x || Math.Abs(ma.y - mb.y) >= ha.y + hb.y)
                        continue;
                    long key = PairKey(a, b);
                    now.Add(key);
                    bool stay = touching.Contains(key);
                    // No Rigidbody2D is needed for a contact here; Unity sends these messages only
                    // when at least one of the two colliders has one.
                    if (a.isTrigger || b.isTrigger)
                    {
                        string message = stay ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                        EngineCore.SendMessage(a.go, message, b);
                        EngineCore.SendMessage(b.go, message, a);
                    }
                    else
                    {
                        string message = stay ? "OnCollisionStay2D" : "OnCollisionEnter2D";
                        EngineCore.SendMessage(a.go, message, new Collision2D { gameObject = b.go });
                        EngineCore.SendMessage(b.go, message, new Collision2D { gameObject = a.go });
                    }
                }
            }
            // Pairs that stopped overlapping just drop out of the set: this stub sends no
            // OnTriggerExit2D or OnCollisionExit2D, which Unity sends when contact ends.
            touching = now;
        }

        private static bool Usable(BoxCollider2D c)
        {
            return !c.destroyed && c.enabled && c.go.IsLive;
        }

        private static bool SameBody(Transform a, Transform b)
        {
            for (Transform t = a; t != null; t = t.parentLink)
            {
                if (ReferenceEquals(t, b))
                    return true;
            }
            for (Transform t = b; t != null; t = t.parentLink)
            {
                if (ReferenceEquals(t, a))
                    return true;
            }
            return false;
        }

        private static long PairKey(Collider2D a, Collider2D b)
        {
            long x = Math.Min(a.instanceId, b.instanceId);
            long y = Math.Max(a.instanceId, b.instanceId);
            return (x << 32) | y;
        }

        internal static void Reset()
        {
            Physics2D.ignored.Clear();
            boxes.Clear();
            boxes2D.Clear();
            touching.Clear();
        }

        internal static void Compact()
        {
            boxes.RemoveAll(c => c.destroyed);
            boxes2D.RemoveAll(c => c.destroyed);
        }
    }

    // The project's 2D layer collision matrix: pairs of layers whose colliders never meet.
    public static class Physics2D
    {
        internal static HashSet<int> ignored = new HashSet<int>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            int key = Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2);
            if (ignore)
                ignored.Add(key);
            else
                ignored.Remove(key);
        }

        internal static bool Ignored(int layer1, int layer2)
        {
            return ignored.Contains(Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2));
        }
    }
}
