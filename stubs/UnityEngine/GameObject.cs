// Part of the stand-in for the game engine: game objects, components, behaviours and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _active = true, _deferred;
        internal int _layer;
        internal SceneData _scene;
        string _name;

        public GameObject(string name) : this(name, Engine.activeScene, Engine.Deferring) { }
        internal GameObject(string name, SceneData scene, bool defer)
        {
            _name = name;
            _scene = scene;
            transform = new Transform { _go = this };
            _components.Add(transform);
            Engine.Register(this, defer);
        }

        public override string name { get => _name; set => _name = value; }
        public Transform transform { get; private set; }
        /// <summary>
        /// The setter takes any int, while Unity's accepts only layers 0 to 31 and logs an error
        /// for any other value.
        /// </summary>
        public int layer { get => _layer; set => _layer = value; }
        public bool activeSelf => _active;
        public bool activeInHierarchy => _active && (transform._parent is null || transform._parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (_active == value) return;
            _active = value;
            Engine.Refresh(this, true);
        }

        internal void Attach(Component c)
        {
            c._go = this;
            _components.Add(c);
            if (c is Behaviour b) Engine.behaviours.Add(b);
        }

        internal void ReplaceTransform(Transform t)
        {
            Transform old = transform;
            t._go = this;
            t._lp = old._lp; t._lr = old._lr; t._ls = old._ls;
            t._parent = old._parent;
            if (old._parent is not null) old._parent._children[old._parent._children.IndexOf(old)] = t;
            foreach (Transform child in old._children) { child._parent = t; t._children.Add(child); }
            old._children.Clear();
            old._destroyed = true;
            _components[0] = t;
            transform = t;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (!type.IsInstanceOfType(transform)) ReplaceTransform((Transform)Activator.CreateInstance(type, true));
                return transform;
            }
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (r.m_Type0 != null && GetComponent(r.m_Type0) is null) AddComponent(r.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Serializer.ApplyDefaults(c);
            if (c is Behaviour b)
            {
                if (!Engine.Deferring) Engine.RefreshBehaviour(b);
                else if (!_deferred) Engine.Defer(this);
            }
            return c;
        }

        internal Component GetComponent(Type type)
        {
            foreach (Component c in _components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in _components) if (c is T t) return t;
            return default;
        }

        // Like the engine: objects inactive in the hierarchy are skipped unless includeInactive.
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go._components) if (c is T t) list.Add(t);
            foreach (Transform child in go.transform._children) Collect(child.gameObject, includeInactive, list);
        }

        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (Transform t = transform; t is not null; t = t._parent)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }
    }

    public class Component : Object
    {
        internal GameObject _go;
        public GameObject gameObject => _go;
        public Transform transform => _go.transform;
        public override string name { get => _go.name; set => _go.name = value; }
        public T GetComponent<T>() => _go.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => _go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => _go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>(bool includeInactive = false) => _go.GetComponentInParent<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        internal bool _awoken, _live, _started, _startQueued;

        public bool enabled
        {
            get => m_Enabled;
            set { if (m_Enabled == value) return; m_Enabled = value; if (_go is not null) Engine.RefreshBehaviour(this); }
        }
        public bool isActiveAndEnabled => m_Enabled && _go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        // Stops only coroutines started by name; every coroutine here is started from an IEnumerator.
        public void StopCoroutine(string methodName) { }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }

        /// <summary>
        /// Writes straight to standard output, while Unity's print sends the message to its log
        /// through Debug.Log.
        /// </summary>
        public static void print(object message) => Console.WriteLine(message);
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal bool done;
        internal object wait;
        internal int yieldFrame;
        internal double resumeAt;
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// This is a plain class here, not a yield instruction, while Unity's WaitUntil derives from
    /// CustomYieldInstruction and can itself be iterated.
    /// </summary>
    public sealed class WaitUntil
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }
}
