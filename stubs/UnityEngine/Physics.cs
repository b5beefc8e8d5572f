// Plain stand-in for Unity's trigger physics: box and sphere colliders as axis-aligned shapes (rotation ignored); a new overlap with a trigger sends OnTriggerEnter to both objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool isTrigger;

        protected Collider() => PhysicsWorld.all.Add(this);

        // A box has half extents and no radius; a sphere is a point with a radius.
        internal abstract Vector3 Half(Vector3 scale);
        internal abstract float Radius(Vector3 scale);
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 Half(Vector3 s) => new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) * 0.5f;
        internal override float Radius(Vector3 s) => 0f;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override Vector3 Half(Vector3 s) => Vector3.zero;
        internal override float Radius(Vector3 s) => radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
    }

    internal static class PhysicsWorld
    {
        internal static readonly List<Collider> all = new List<Collider>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static PhysicsWorld() => Engine.Resetting += () => { all.Clear(); touching.Clear(); };

        /// <summary>Called after each fixed step: OnTriggerEnter(other) for each pair that started to overlap.</summary>
        internal static void Step()
        {
            all.RemoveAll(c => c == null);
            List<Collider> live = all.Where(c => c.gameObject.activeInHierarchy).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && Overlap(a, b)) now.Add((a, b));
                }
            var entered = now.Where(p => !touching.Contains(p)).ToList();
            touching = now;
            foreach (var (a, b) in entered)
            {
                // An object deactivated by an earlier callback of this step gets no more messages.
                if (!a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) continue;
                Engine.Invoke(a.gameObject, "OnTriggerEnter", b);
                Engine.Invoke(b.gameObject, "OnTriggerEnter", a);
            }
        }

        // The gap between two boxes (a sphere is a box of no size) compared with the radii.
        static bool Overlap(Collider a, Collider b)
        {
            Vector3 sa = a.transform.lossyScale, sb = b.transform.lossyScale;
            Vector3 d = a.transform.position - b.transform.position, ha = a.Half(sa), hb = b.Half(sb);
            float gx = Math.Max(0f, Math.Abs(d.x) - ha.x - hb.x), gy = Math.Max(0f, Math.Abs(d.y) - ha.y - hb.y), gz = Math.Max(0f, Math.Abs(d.z) - ha.z - hb.z);
            float r = a.Radius(sa) + b.Radius(sb);
            return gx * gx + gy * gy + gz * gz <= r * r;
        }
    }
}
