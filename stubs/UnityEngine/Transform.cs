// Stand-in for Unity's Transform: parent and children, with positions, angles and scales kept as
// plain sums.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        private readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }

        public int childCount => children.Count;

        public Vector3 localPosition { get; set; }

        public Vector3 localEulerAngles { get; set; }

        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        public Vector3 position
        {
            // Adds the parent's position only, whereas Unity also applies the parent's rotation
            // and scale.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Quaternion localRotation
        {
            get => new Quaternion { eulerAngles = localEulerAngles };
            set => localEulerAngles = value.eulerAngles;
        }

        /// <summary>
        /// Keeps localPosition, so the world position shifts with the new parent, whereas Unity's
        /// SetParent keeps the world position.
        /// </summary>
        public void SetParent(Transform p)
        {
            if (parent == null) Player.roots.Remove(gameObject);
            else parent.children.Remove(this);
            parent = p;
            if (p == null) Player.roots.Add(gameObject);
            else p.children.Add(this);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localEulerAngles += new Vector3(xAngle, yAngle, zAngle);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo)
        {
            Rotate(xAngle, yAngle, zAngle);
        }

        public void Translate(float x, float y, float z, Space relativeTo)
        {
            localPosition += new Vector3(x, y, z);
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        internal virtual void CopyFrom(Transform original)
        {
            localPosition = original.localPosition;
            localEulerAngles = original.localEulerAngles;
            localScale = original.localScale;
        }
    }
}
