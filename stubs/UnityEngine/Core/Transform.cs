// Stand-in for UnityEngine's Transform (Unity is not available here).
// Keeps local position, rotation and scale; world values follow the parent chain.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Vector3 _localPosition = Vector3.zero;
        internal Quaternion _localRotation = Quaternion.identity;
        internal Vector3 _localScale = Vector3.one;
        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();

        public Vector3 localPosition { get => _localPosition; set => _localPosition = value; }
        public Quaternion localRotation { get => _localRotation; set => _localRotation = value; }
        public Vector3 localScale { get => _localScale; set => _localScale = value; }

        public Vector3 position
        {
            get => _parent == null ? _localPosition : _parent.TransformPoint(_localPosition);
            set => _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => _parent == null ? _localRotation : _parent.rotation * _localRotation;
            set => _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        /// <summary>World scale, ignoring the skew a rotated parent may add.</summary>
        public Vector3 lossyScale => _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale);

        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 forward => rotation * Vector3.forward;

        public Transform parent
        {
            get => _parent;
            set => SetParent(value, true);
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t._parent != null) t = t._parent;
                return t;
            }
        }

        public int childCount => _children.Count;

        /// <summary>
        /// An index out of range throws ArgumentOutOfRangeException here, from the list. Unity
        /// throws a UnityException ("Transform child out of bounds").
        /// </summary>
        public Transform GetChild(int index) => _children[index];

        public IEnumerator GetEnumerator() => _children.ToArray().GetEnumerator();

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = _localPosition + _localRotation * Vector3.Scale(_localScale, p);
            return _parent == null ? local : _parent.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = _parent == null ? p : _parent.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(_localRotation) * (local - _localPosition);
            return new Vector3(Div(v.x, _localScale.x), Div(v.y, _localScale.y), Div(v.z, _localScale.z));
        }

        private static float Div(float a, float b) => b != 0f ? a / b : 0f;

        public void SetParent(Transform parent) => SetParent(parent, true);

        /// <summary>Moves this transform under parent (null: to the root), keeping its world placement if asked.</summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == _parent) return;
            for (Transform p = parent; p != null; p = p._parent)
                if (p == this) return; // would make a cycle
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            Attach(parent);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = _parent == null ? Vector3.one : _parent.lossyScale;
                _localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            _gameObject.RefreshTree();
        }

        /// <summary>Re-links this transform under parent without touching local values or waking anything.</summary>
        internal void Attach(Transform parent)
        {
            _parent?._children.Remove(this);
            _parent = parent is null || parent._destroyed ? null : parent;
            _parent?._children.Add(this);
        }

        /// <summary>Moves along the transform's own axes.</summary>
        public void Translate(Vector3 translation) => position += rotation * translation;

        /// <summary>Turns by the given Euler angles about the transform's own axes.</summary>
        public void Rotate(Vector3 eulers) => _localRotation = _localRotation * Quaternion.Euler(eulers);

        /// <summary>Puts another transform (a RectTransform) in this one's place on the same object.</summary>
        internal void ReplaceWith(Transform other)
        {
            other._gameObject = _gameObject;
            other._localPosition = _localPosition;
            other._localRotation = _localRotation;
            other._localScale = _localScale;
            other._parent = _parent;
            if (_parent != null) _parent._children[_parent._children.IndexOf(this)] = other;
            foreach (var child in _children)
            {
                child._parent = other;
                other._children.Add(child);
            }
            _children.Clear();
            _parent = null;
            _gameObject._components[0] = other;
            _destroyed = true;
        }

        /// <summary>Copies local placement (and, in RectTransform, layout values) onto a clone.</summary>
        internal virtual void CopyValuesTo(Transform clone)
        {
            clone._localPosition = _localPosition;
            clone._localRotation = _localRotation;
            clone._localScale = _localScale;
        }
    }
}
