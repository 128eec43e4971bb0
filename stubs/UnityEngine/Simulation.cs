// Stand-in for Unity's player loop (the engine can't be had here): the host and tests run frames with it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Simulation
    {
        internal const float FrameTime = 1f / 60;
        internal static readonly List<GameObject> world = new List<GameObject>();
        internal static double now;
        static int tick;
        static double fixedTime;
        static readonly List<(Object obj, double at)> doomed = new List<(Object, double)>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        public static IEnumerable<GameObject> Objects => world.Where(g => !g.destroyed).ToArray();

        public static void Frame()
        {
            Input.NewFrame();
            tick++;
            // Each frame advances the simulated clock by exactly 1/60 s, however long it takes to
            // run, while Unity's frames follow real time.
            now += FrameTime;
            StartAll();
            // Example: with a fixed step of 0.02 s, six frames run FixedUpdate 0, 1, 1, 1, 1 and 1
            // times, and the 1e-6 slack keeps float rounding from putting the sixth step off a
            // frame.
            for (fixedTime += FrameTime; fixedTime >= Time.fixedDeltaTime - 1e-6; fixedTime -= Time.fixedDeltaTime)
            {
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
            }
            Time.deltaTime = FrameTime;
            StartAll();
            Broadcast("Update");
            Resume(false);
            Broadcast("LateUpdate");
            Resume(true);
            for (var due = Due(); due.Count > 0; due = Due())
            {
                due.ForEach(Kill);
            }
            Time.frameCount++;
        }

        public static void Run(float seconds)
        {
            // Example: Run(0.1) gives ceil(6 - 1e-4) = 6 frames and Run(0.02) gives 2, so time
            // always moves in whole 1/60 s frames.
            for (int i = (int)Math.Ceiling(seconds / FrameTime - 1e-4); i > 0; i--)
            {
                Frame();
            }
        }

        public static void Reset()
        {
            foreach (var g in world.Where(g => g.transform.parent == null).ToArray())
            {
                Kill(g);
            }
            world.Clear();
            doomed.Clear();
            routines.Clear();
            Physics.touching.Clear();
            Resources.assets.Clear();
            Input.Reset();
            now = fixedTime = 0;
            tick = Time.frameCount = 0;
        }

        internal static void Destroy(Object obj, float t)
        {
            if (!(obj is null))
            {
                doomed.Add((obj, now + t));
            }
        }

        static List<Object> Due()
        {
            var due = doomed.Where(d => d.at <= now + 1e-6).Select(d => d.obj).ToList();
            doomed.RemoveAll(d => d.at <= now + 1e-6);
            return due;
        }

        static void Kill(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is Component c)
            {
                Off(c);
                End(c);
                c.go.comps.Remove(c);
                return;
            }
            if (!(obj is GameObject go))
            {
                obj.destroyed = true;
            }
            else
            {
                go.transform.parentRef?.children.Remove(go.transform);
                var all = go.Subtree().ToList();
                all.ForEach(g => g.comps.ToList().ForEach(Off));
                foreach (var g in all)
                {
                    g.comps.ToList().ForEach(End);
                    g.destroyed = true;
                    world.Remove(g);
                }
            }
        }

        static void Off(Component c)
        {
            if (c is MonoBehaviour m)
            {
                m.StopAllCoroutines();
            }
            if (c.isOn)
            {
                c.isOn = false;
                Send(c, "OnDisable");
            }
        }

        static void End(Component c)
        {
            if (c.awoken)
            {
                Send(c, "OnDestroy");
            }
            c.destroyed = true;
        }

        // Brings one object's subtree in line with its activation: Awake, OnEnable or OnDisable.
        internal static void Refresh(GameObject go)
        {
            foreach (var c in go.comps.ToArray())
            {
                Refresh(c);
            }
            foreach (var child in go.transform.children.ToArray())
            {
                Refresh(child.gameObject);
            }
        }

        internal static void Refresh(Component c)
        {
            var go = c.go;
            if (c.destroyed)
            {
                return;
            }
            if (go.inWorld && !go.destroyed && go.activeInHierarchy)
            {
                if (!c.awoken)
                {
                    c.awoken = true;
                    Send(c, "Awake");
                }
                bool on = !(c is Behaviour b) || b.enabled;
                if (on && !c.isOn && go.activeInHierarchy && !c.destroyed)
                {
                    c.isOn = true;
                    Send(c, "OnEnable");
                }
                else if (!on && c.isOn)
                {
                    c.isOn = false;
                    Send(c, "OnDisable");
                }
            }
            else
            {
                Off(c);
            }
        }

        // Calls a message by name on the most derived declaration, private ones of base classes included.
        internal static void Send(Component c, string name, object arg = null)
        {
            var type = c.GetType();
            if (!messages.TryGetValue((type, name), out var method))
            {
                for (var k = type; k != null && method == null; k = k.BaseType)
                {
                    method = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == (arg == null ? 0 : 1));
                }
                messages[(type, name)] = method;
            }
            if (method == null)
            {
                return;
            }
            try
            {
                var result = method.Invoke(c, BindingFlags.DoNotWrapExceptions, null, arg == null ? null : new[] { arg }, null);
                // Any message returning an IEnumerator becomes a coroutine here, Update included,
                // while Unity does this only for some messages, such as Start, and logs an error
                // for Update.
                if (result is IEnumerator routine && c is MonoBehaviour m)
                {
                    m.StartCoroutine(routine);
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
            }
        }

        internal static void SendAll(GameObject go, string name, object arg)
        {
            foreach (var c in go.comps.ToArray())
            {
                if (c.awoken && !c.destroyed && go.activeInHierarchy)
                {
                    Send(c, name, arg);
                }
            }
        }

        static List<Component> Live() => world.ToArray().SelectMany(g => g.comps.ToArray()).Where(c => c.isOn).ToList();

        static void StartAll()
        {
            foreach (var c in Live())
            {
                if (c.isOn && !c.started)
                {
                    c.started = true;
                    Send(c, "Start");
                }
            }
        }

        static void Broadcast(string name)
        {
            foreach (var c in Live())
            {
                if (c.isOn && c.started)
                {
                    Send(c, name);
                }
            }
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { routine = routine, owner = owner };
            routines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopRoutines(Predicate<Coroutine> match) => routines.FindAll(match).ForEach(c => c.done = true);

        static void Step(Coroutine co)
        {
            bool more = false;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
            }
            if (!more || co.done)
            {
                co.done = true;
                return;
            }
            var wait = co.routine.Current;
            co.wait = wait is IEnumerator nested ? StartRoutine(co.owner, nested) : wait;
            co.tick = tick;
            if (wait is WaitForSeconds w)
            {
                co.until = now + w.seconds;
            }
        }

        static void Resume(bool endOfFrame)
        {
            foreach (var co in routines.ToArray())
            {
                // A routine whose owner is gone never resumes, even one started in OnDestroy.
                co.done |= co.owner == null;
                if (!co.done && Ready(co, endOfFrame))
                {
                    Step(co);
                }
            }
            routines.RemoveAll(c => c.done);
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            if (co.wait is WaitForEndOfFrame || endOfFrame)
            {
                return co.wait is WaitForEndOfFrame && endOfFrame;
            }
            if (co.wait is Coroutine nested)
            {
                return nested.done;
            }
            return co.tick < tick && (!(co.wait is WaitForSeconds) || now >= co.until - 1e-6);
        }
    }
}
