// Part of the stand-in for the game engine: the base object (its null semantics, Instantiate, Destroy,
// FindObjectOfType), the serialization attributes, and the field copier Instantiate and AddComponent use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal readonly int _id = ++nextId;
        internal bool _destroyed;
        string _name = "";

        public virtual string name { get => _name; set => _name = value; }

        // A destroyed object equals null, but its fields stay readable.
        static bool Same(Object a, Object b)
        {
            if (a is null) return b is null || b._destroyed;
            if (b is null) return a._destroyed;
            return ReferenceEquals(a, b);
        }
        public static bool operator ==(Object a, Object b) => Same(a, b);
        public static bool operator !=(Object a, Object b) => !Same(a, b);
        public static implicit operator bool(Object o) => !Same(o, null);
        public override bool Equals(object o) => (o is null || o is Object) && Same(this, o as Object);
        public override int GetHashCode() => _id;
        public override string ToString() => $"{name} ({GetType().FullName})";

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Serializer.Clone(original, parent, false, default, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Serializer.Clone(original, null, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => Serializer.Clone(original, parent, true, position, rotation);

        public static void Destroy(Object obj) => Engine.QueueDestroy(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go is not null) go.transform.root.gameObject._scene = Engine.ddolScene;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Engine.Live())
                foreach (Component c in go._components)
                    if (c is T t) return t;
            return null;
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        /// <summary>
        /// Takes a single type, while Unity's RequireComponent also has constructors for two or
        /// three required types.
        /// </summary>
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    // What the engine's serializer would keep: public or [SerializeField] instance fields of serializable types.
    static class Serializer
    {
        static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static FieldInfo[] Fields(Type t)
        {
            if (cache.TryGetValue(t, out FieldInfo[] found)) return found;
            var list = new List<FieldInfo>();
            for (Type x = t; x != null && x != typeof(Object) && x != typeof(object); x = x.BaseType)
                foreach (FieldInfo f in x.GetFields(Flags))
                    if (!f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Kept(f.FieldType))
                        list.Add(f);
            return cache[t] = list.ToArray();
        }

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        /// <summary>
        /// Generic classes are never treated as plain here, though Unity serializes generic classes
        /// marked [Serializable].
        /// </summary>
        static bool IsPlainClass(Type t) => t.IsClass && !t.IsAbstract && !t.IsGenericType && !t.IsArray && t.IsDefined(typeof(SerializableAttribute), false)
            && t != typeof(string) && !typeof(Delegate).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t);
        /// <summary>
        /// Every value type is kept here, while Unity needs [Serializable] on custom structs. A
        /// list or array whose elements are lists or arrays is kept too, though Unity's serializer
        /// skips such nested containers.
        /// </summary>
        static bool Kept(Type t) => t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || IsPlainClass(t)
            || (t.IsArray && t.GetArrayRank() == 1 && Kept(t.GetElementType())) || (IsList(t) && Kept(t.GetGenericArguments()[0]));

        static object New(Type t) => t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
            ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);

        static object DefaultFor(Type t, int depth)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (IsList(t)) return Activator.CreateInstance(t);
            // Nesting stops at depth 8 here, while Unity's serializer goes down to a depth of 10.
            if (IsPlainClass(t) && depth < 8) { object o = New(t); ApplyDefaults(o, depth + 1); return o; }
            return null;
        }

        internal static void ApplyDefaults(object o, int depth = 0)
        {
            foreach (FieldInfo f in Fields(o.GetType()))
            {
                object v = f.GetValue(o);
                if (v == null) { v = DefaultFor(f.FieldType, depth); if (v != null) f.SetValue(o, v); }
                else if (IsPlainClass(f.FieldType) && depth < 8) ApplyDefaults(v, depth + 1);
            }
        }

        static object Copy(object v, Type t, Dictionary<Object, Object> map, int depth)
        {
            if (typeof(Object).IsAssignableFrom(t)) return v is Object o && map.TryGetValue(o, out Object m) ? m : v;
            if (v == null) return DefaultFor(t, depth);
            if (t.IsValueType || t == typeof(string)) return v;
            if (t.IsArray)
            {
                Type e = t.GetElementType();
                var src = (Array)v;
                Array dst = Array.CreateInstance(e, src.Length);
                for (int i = 0; i < src.Length; i++) dst.SetValue(Copy(src.GetValue(i), e, map, depth), i);
                return dst;
            }
            if (IsList(t))
            {
                Type e = t.GetGenericArguments()[0];
                var dst = (IList)Activator.CreateInstance(t);
                foreach (object x in (IList)v) dst.Add(Copy(x, e, map, depth));
                return dst;
            }
            if (depth >= 8) return null;
            object n = New(t);
            CopyFields(v, n, map, depth + 1);
            return n;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in Fields(src.GetType())) f.SetValue(dst, Copy(f.GetValue(src), f.FieldType, map, depth));
        }

        internal static T Clone<T>(T original, Transform parent, bool posed, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            // Only GameObjects and components can be cloned here, while Unity's Instantiate also
            // copies other Objects such as ScriptableObjects.
            if (src is null || original._destroyed) throw new ArgumentException("The Object you want to instantiate is null or not a GameObject/component.");
            var map = new Dictionary<Object, Object>();
            GameObject root = CloneObjects(src, null, map);
            root.name = src.name + "(Clone)";
            CloneComponents(src, root, map);
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component c) CopyFields(c, pair.Value, map, 0);

            Transform st = src.transform, rt = root.transform;
            if (parent is not null)
            {
                rt._parent = parent;
                parent._children.Add(rt);
                if (posed) { rt.position = position; rt.rotation = rotation; }
            }
            else
            {
                root._scene = Engine.activeScene;
                rt._lp = posed ? position : st.position;
                rt._lr = posed ? rotation : st.rotation;
            }
            if (!Engine.DeferClones) Engine.Refresh(root, true);
            return original is GameObject ? (T)(Object)root : (T)map[original];
        }

        static GameObject CloneObjects(GameObject s, GameObject parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(s.name, Engine.activeScene, Engine.DeferClones) { _active = s._active, _layer = s._layer };
            if (s.transform is RectTransform) g.ReplaceTransform(new RectTransform());
            Transform st = s.transform, gt = g.transform;
            gt._lp = st._lp; gt._lr = st._lr; gt._ls = st._ls;
            if (parent is not null) { gt._parent = parent.transform; parent.transform._children.Add(gt); }
            map[s] = g;
            map[st] = gt;
            foreach (Transform child in st._children) CloneObjects(child.gameObject, g, map);
            return g;
        }

        static void CloneComponents(GameObject s, GameObject g, Dictionary<Object, Object> map)
        {
            foreach (Component c in s._components)
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                g.Attach(n);
                ApplyDefaults(n);
                map[c] = n;
            }
            for (int i = 0; i < s.transform._children.Count; i++)
                CloneComponents(s.transform._children[i].gameObject, g.transform._children[i].gameObject, map);
        }
    }
}
