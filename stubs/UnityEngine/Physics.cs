// Stand-in for Unity's UnityEngine.Physics, Rigidbody, Collision and Bounds (the engine can't be had here): plain physics.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        internal static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static bool Live(Component c) => c.go.inWorld && !c.destroyed && c.go.activeInHierarchy;

        /// <summary>
        /// Much less than Unity's physics: contacts come from overlapping bounds, only Enter
        /// messages are sent, never Stay or Exit, and the only response is lifting a falling body
        /// onto a solid box.
        /// </summary>
        internal static void Step(float dt)
        {
            var all = Simulation.world.ToArray().SelectMany(g => g.comps).Where(Live).ToList();
            var colliders = all.OfType<Collider>().Where(c => c.enabled).ToList();
            foreach (var body in all.OfType<Rigidbody>().Where(b => !b.isKinematic))
            {
                Move(body, dt, colliders);
            }
            var now = new HashSet<(Collider, Collider)>();
            var started = new List<(Collider a, Collider b)>();
            foreach (var a in colliders)
            {
                foreach (var b in colliders)
                {
                    if (a.GetInstanceID() >= b.GetInstanceID() || a.go == b.go)
                    {
                        continue;
                    }
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((ra == null && rb == null) || ra == rb || !Touch(a.bounds, b.bounds))
                    {
                        continue;
                    }
                    now.Add((a, b));
                    if (!touching.Contains((a, b)))
                    {
                        started.Add((a, b));
                    }
                }
            }
            touching.Clear();
            touching.UnionWith(now);
            foreach (var (a, b) in started)
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Simulation.SendAll(a.go, "OnTriggerEnter", b);
                    Simulation.SendAll(b.go, "OnTriggerEnter", a);
                }
                else
                {
                    Simulation.SendAll(a.go, "OnCollisionEnter", new Collision(b));
                    Simulation.SendAll(b.go, "OnCollisionEnter", new Collision(a));
                }
            }
        }

        static void Move(Rigidbody body, float dt, List<Collider> colliders)
        {
            Vector3 v = body.velocity;
            if (body.useGravity)
            {
                v += gravity * dt;
            }
            v *= Math.Max(0, 1 - body.drag * dt);
            var t = body.transform;
            var own = body.GetComponent<Collider>();
            float before = own != null ? own.bounds.min.y : t.position.y;
            t.position += v * dt;
            float after = own != null ? own.bounds.min.y : t.position.y;
            Vector3 p = t.position;
            float top = float.NegativeInfinity;
            foreach (var box in colliders.OfType<BoxCollider>())
            {
                var b = box.bounds;
                // Example: a bottom falling from 1.2 to 0.9 over a box top at 1.0 is raised 0.1
                // and loses its downward speed; only the pivot must lie over the box.
                if (!box.isTrigger && !box.transform.IsChildOf(t) && p.x >= b.min.x && p.x <= b.max.x && p.z >= b.min.z && p.z <= b.max.z
                    && after < b.max.y && before >= b.max.y - 0.5f && b.max.y > top)
                {
                    top = b.max.y;
                }
            }
            if (top > float.NegativeInfinity)
            {
                t.position += new Vector3(0, top - after, 0);
                if (v.y < 0)
                {
                    v.y = 0;
                }
            }
            body.velocity = v;
        }

        // Touching counts, so a body resting on a box keeps its contact.
        static bool Touch(Bounds a, Bounds b)
        {
            Vector3 d = a.center - b.center, e = a.extents + b.extents + Vector3.one * 1e-3f;
            return Math.Abs(d.x) <= e.x && Math.Abs(d.y) <= e.y && Math.Abs(d.z) <= e.z;
        }
    }

    public enum RigidbodyConstraints
    {
        FreezeRotation = 112
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public float drag;
        public bool useGravity = true;
        public bool isKinematic;
        public RigidbodyConstraints constraints;

        /// <summary>
        /// Changes velocity at once; Unity gathers the force and applies it in the next physics
        /// step.
        /// </summary>
        public void AddForce(Vector3 force) => velocity += force / mass * Time.fixedDeltaTime;
    }

    public class Collision
    {
        internal Collision(Collider other)
        {
            collider = other;
        }

        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
    }

    public struct Bounds
    {
        public Vector3 center, size;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }

        public Vector3 extents => size * 0.5f;
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;
    }
}
