// Stand-in for UnityEngine's GameObject (Unity is not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        // _components[0] is always the object's Transform (or RectTransform).
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;

        /// <summary>
        /// Any int is kept here, whereas Unity accepts only layers 0 to 31 and logs an error for
        /// other values.
        /// </summary>
        public int layer;
        /// <summary>
        /// Any string can be assigned, and CompareTag below only compares strings, whereas Unity
        /// logs an error for a tag missing from the project's tag list.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, typeof(Transform)) { }

        internal GameObject(string name, Type transformType)
        {
            this.name = name;
            var t = (Transform)Activator.CreateInstance(transformType, true);
            t._gameObject = this;
            _components.Add(t);
            Engine.Objects.Add(this);
        }

        public Transform transform => (Transform)_components[0];

        public GameObject gameObject => this;

        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy
        {
            get
            {
                if (_destroyed) return false;
                for (Transform t = transform; t != null; t = t.parent)
                    if (!t._gameObject._activeSelf) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value || _destroyed) return;
            _activeSelf = value;
            RefreshTree();
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(transform is RectTransform))
                    transform.ReplaceWith(new RectTransform());
                return transform;
            }
            var c = AttachNew(type);
            (c as Collider)?.FitToMesh();
            c.RefreshState();
            return c;
        }

        /// <summary>Creates and attaches a component without waking it (Instantiate wakes the tree once it is wired).</summary>
        internal Component AttachNew(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c._gameObject = this;
            _components.Add(c);
            Engine.OnComponentAdded(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in _components)
                if (!c._destroyed && c is T t) return t;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in _components)
                if (!c._destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in _components)
                if (!c._destroyed && c is T t) list.Add(t);
            return list.ToArray();
        }

        /// <summary>This object first, then its children depth first; inactive objects only when asked.</summary>
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            foreach (var go in Subtree(includeInactive))
            {
                T found = go.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            foreach (var go in Subtree(includeInactive)) list.AddRange(go.GetComponents<T>());
            return list.ToArray();
        }

        /// <summary>This object and its descendants, depth first (skipping inactive branches unless asked).</summary>
        internal List<GameObject> Subtree(bool includeInactive = true)
        {
            var result = new List<GameObject>();
            void Walk(GameObject go)
            {
                if (go._destroyed || (!includeInactive && !go.activeInHierarchy)) return;
                result.Add(go);
                foreach (var child in go.transform._children.ToArray()) Walk(child._gameObject);
            }
            Walk(this);
            return result;
        }

        /// <summary>Brings every component of this branch to the state its activity asks for (Awake, OnEnable, OnDisable).</summary>
        internal void RefreshTree()
        {
            foreach (var go in Subtree())
                foreach (var c in go._components.ToArray())
                    if (!go._destroyed) c.RefreshState();
        }
    }
}
