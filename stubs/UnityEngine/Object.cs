// Stand-in for Unity's UnityEngine.Object (the engine can't be had here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        int id;
        string objName;
        internal bool destroyed;

        public virtual string name
        {
            get => objName;
            set => objName = value;
        }

        /// <summary>
        /// Handed out on first request here, counting up from 1; Unity gives each object its ID
        /// when it is made.
        /// </summary>
        public int GetInstanceID() => id != 0 ? id : id = ++lastId;

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        /// <summary>
        /// Two distinct destroyed objects compare equal here, while Unity compares their instance
        /// IDs and finds them unequal.
        /// </summary>
        public static bool operator ==(Object a, Object b) => (a is null || a.destroyed) ? (b is null || b.destroyed) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        /// <summary>
        /// Identity only, so a destroyed object never equals null here, unlike Unity's Equals.
        /// </summary>
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        public override string ToString() => destroyed ? "null" : $"{name} ({GetType().FullName})";

        public static void Destroy(Object obj, float t = 0f) => Simulation.Destroy(obj, t);

        /// <summary>
        /// Empty here; Unity keeps the target alive through scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent);

        static Object Clone(Object original, Transform parent)
        {
            var src = original as GameObject ?? (original as Component)?.gameObject;
            if (src is null)
            {
                var copy = (Object)original.MemberwiseClone();
                copy.id = 0;
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var go = Copy(src, map);
            foreach (var pair in map)
            {
                if (pair.Key is Component c)
                {
                    // Copies every instance field, private ones too, and shares other reference
                    // objects; Unity copies only serialized fields and deep-copies serializable
                    // classes.
                    foreach (var f in Fields(c.GetType()))
                    {
                        f.SetValue(pair.Value, Remap(f.GetValue(c), map));
                    }
                }
            }
            go.name = src.name + "(Clone)";
            Transform t = go.transform, st = src.transform;
            if (parent != null)
            {
                t.parentRef = parent;
                parent.children.Add(t);
            }
            else
            {
                t.position = st.position;
                t.rotation = st.rotation;
            }
            foreach (var g in go.Subtree())
            {
                g.inWorld = true;
                Simulation.world.Add(g);
            }
            Simulation.Refresh(go);
            return original is Component ? map[original] : go;
        }

        // The hierarchy with new, blank components; their fields are copied once all exist.
        static GameObject Copy(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, false) { tag = src.tag, layer = src.layer, isStatic = src.isStatic, activeSelfRef = src.activeSelfRef };
            Transform t = go.transform, st = src.transform;
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            map[src] = go;
            map[st] = t;
            foreach (var c in src.comps)
            {
                if (c != st)
                {
                    var n = (Component)RuntimeHelpers.GetUninitializedObject(c.GetType());
                    n.go = go;
                    go.comps.Add(n);
                    map[c] = n;
                }
            }
            foreach (var child in st.children)
            {
                var ct = Copy(child.gameObject, map).transform;
                ct.parentRef = t;
                t.children.Add(ct);
            }
            return go;
        }

        // Every instance field below Component (or Transform), public and private.
        static FieldInfo[] Fields(Type type)
        {
            if (!fieldCache.TryGetValue(type, out var fields))
            {
                var list = new List<FieldInfo>();
                for (var k = type; k != typeof(Component) && k != typeof(Transform); k = k.BaseType)
                {
                    list.AddRange(k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
                }
                fieldCache[type] = fields = list.ToArray();
            }
            return fields;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out var copy) ? copy : o;
            }
            if (value is Array a)
            {
                var b = (Array)a.Clone();
                if (!a.GetType().GetElementType().IsValueType)
                {
                    for (int i = 0; i < b.Length; i++)
                    {
                        b.SetValue(Remap(b.GetValue(i), map), i);
                    }
                }
                return b;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            return value;
        }
    }
}
