// Stand-in for UnityEngine.GameObject and Transform (scene objects, hierarchy, components, messages).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keepOnLoad, isAsset;
        bool _active = true;
        Transform _transform;

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components) AddComponent(t, Host.PlaceholderDepth);
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            _transform = new Transform();
            _transform.go = this;
            _transform.awoken = true;
            this.components.Add(_transform);
            if (asset) Host.Assets.Add(this); else Host.Scene.Add(this);
        }

        public Transform transform { get { return _transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return _active; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = _transform; t != null; t = t.parent)
                    if (!t.go._active) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (_active == value) return;
            bool parentActive = _transform.parent == null || _transform.parent.go.activeInHierarchy;
            _active = value;
            if (parentActive && !isAsset) Host.ActiveChanged(this, value);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T), Host.PlaceholderDepth); }

        internal Component AddComponent(Type type, int depth)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            // Unlike Unity, which leaves a new component's object fields null, this fills them
            // with blank placeholders.
            Placeholders.Fill(c, this, isAsset, depth);
            if (!isAsset && activeInHierarchy) Host.Wake(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T && !c.destroyed) return (T)(object)c;
            return default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject g, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !g.activeInHierarchy) return;
            foreach (Component c in g.components) if (c is T && !c.destroyed) list.Add((T)(object)c);
            foreach (Transform child in g.transform.children.ToArray()) Collect(child.go, includeInactive, list);
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject g in Host.Scene.ToArray())
                if (g && g.name == name && g.activeInHierarchy) return g;
            return null;
        }

        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (c.destroyed) continue;
                MethodInfo m = Host.FindMethod(c.GetType(), methodName, value);
                if (m == null) continue;
                received = true;
                Host.Invoke(c, m, m.GetParameters().Length == 1 ? new object[] { value } : null);
            }
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;

        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;

        public Vector3 position
        {
            // Only the parent's position is added here; Unity also applies the parent's rotation
            // and scale.
            get { return _parent == null ? localPosition : _parent.position + localPosition; }
            set { localPosition = _parent == null ? value : value - _parent.position; }
        }

        public Transform parent
        {
            get { return _parent; }
            set
            {
                if (value == _parent) return;
                Vector3 world = position;
                if (_parent != null) _parent.children.Remove(this);
                _parent = value;
                if (value != null) value.children.Add(this);
                position = world;
            }
        }
    }
}
