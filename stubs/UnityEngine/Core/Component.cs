// Stand-in for UnityEngine's Component and Behaviour (Unity is not available here).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject _gameObject;
        internal bool _awoken;

        public GameObject gameObject => _gameObject;
        public Transform transform => _gameObject?.transform;

        public override string name
        {
            get => _gameObject != null ? _gameObject.name : base.name;
            set { if (_gameObject != null) _gameObject.name = value; else base.name = value; }
        }

        public string tag
        {
            get => _gameObject.tag;
            set => _gameObject.tag = value;
        }

        public bool CompareTag(string tag) => _gameObject.CompareTag(tag);

        public T GetComponent<T>() => _gameObject.GetComponent<T>();
        public Component GetComponent(System.Type type) => _gameObject.GetComponent(type);
        public T[] GetComponents<T>() => _gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentsInChildren<T>(includeInactive);

        /// <summary>Called by the engine when the component becomes active in the hierarchy or stops being.</summary>
        internal virtual void RefreshState() { }
    }

    /// <summary>A component that can be switched on and off.</summary>
    public class Behaviour : Component
    {
        [SerializeField] private bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (_gameObject != null && !_destroyed) RefreshState();
            }
        }
    }
}
