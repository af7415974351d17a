// Stand-in for the Unity engine: the transform hierarchy. Children follow their parent's moves.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        Vector3 _position;
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get { return _parent; } }
        public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);

        public Vector3 position
        {
            get { return _position; }
            set
            {
                Vector3 delta = value - _position;
                _position = value;
                foreach (Transform child in children) child.position += delta;
            }
        }

        Vector3 lossyScale
        {
            get
            {
                Vector3 s = localScale;
                return _parent == null ? s : Vector3.Scale(_parent.lossyScale, s);
            }
        }

        /// <summary>
        /// This matrix carries no rotation, unlike Unity's, which includes the transform's
        /// rotation.
        /// </summary>
        public Matrix4x4 localToWorldMatrix { get { return Matrix4x4.TRS(_position, lossyScale); } }

        public void SetParent(Transform parent)
        {
            if (_parent != null) _parent.children.Remove(this);
            _parent = parent;
            if (parent != null) parent.children.Add(this);
        }
    }
}
