// Stand-in for the Unity engine: Transform hierarchy and position/rotation maths.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component
    {
        [SerializeField] Vector3 m_LocalPosition;
        [SerializeField] Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField] Vector3 m_LocalScale = Vector3.one;
        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
        Vector3 lossyScale => _parent == null ? m_LocalScale : Vector3.Scale(_parent.lossyScale, m_LocalScale);

        public Vector3 position
        {
            get { return _parent == null ? m_LocalPosition : _parent.position + _parent.rotation * Vector3.Scale(_parent.lossyScale, m_LocalPosition); }
            set { m_LocalPosition = _parent == null ? value : Vector3.Scale(Inverse(_parent.lossyScale), Quaternion.Inverse(_parent.rotation) * (value - _parent.position)); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? m_LocalRotation : _parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public Transform parent { get { return _parent; } set { SetParent(value, true); } }
        public int childCount => _children.Count;
        public Transform GetChild(int index) => _children[index];

        /// <summary>Moves the transform under a new parent (null: scene root), as the last child.</summary>
        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            for (var p = parent; p != null; p = p._parent) if (p == this) return;
            Vector3 pos = position, scale = lossyScale;
            var rot = rotation;
            GameObject.ChangeActivity(gameObject, () =>
            {
                _parent?._children.Remove(this);
                _parent = parent;
                parent?._children.Add(this);
            });
            if (!worldPositionStays) return;
            position = pos;
            rotation = rot;
            m_LocalScale = _parent == null ? scale : Vector3.Scale(scale, Inverse(_parent.lossyScale));
        }

        public void SetSiblingIndex(int index)
        {
            // A root transform keeps its place in this stub. In Unity, this call reorders the
            // scene's root objects.
            if (_parent == null) return;
            _parent._children.Remove(this);
            _parent._children.Insert(Mathf.Clamp(index, 0, _parent._children.Count), this);
        }

        public void Translate(Vector3 translation, Space relativeTo = Space.Self) =>
            position += relativeTo == Space.Self ? rotation * translation : translation;

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            var q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) m_LocalRotation = m_LocalRotation * q;
            else rotation = q * rotation;
        }

        /// <summary>Turns the transform about the axis through point, moving its position along.</summary>
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        static Vector3 Inverse(Vector3 s) => new Vector3(s.x == 0 ? 0 : 1 / s.x, s.y == 0 ? 0 : 1 / s.y, s.z == 0 ? 0 : 1 / s.z);
    }

    /// <summary>The Transform of UI objects; no rect maths.</summary>
    public class RectTransform : Transform { }
}
