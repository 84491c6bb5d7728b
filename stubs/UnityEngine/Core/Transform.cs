// Stand-in of UnityEngine.Transform: the object tree with local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> m_Children = new List<Transform>();
        Transform m_Parent;
        Vector3 m_LocalPosition;
        Quaternion m_LocalRotation = Quaternion.identity;
        Vector3 m_LocalScale = new Vector3(1f, 1f, 1f);

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get { return m_Parent == null ? this : m_Parent.root; }
        }

        public int childCount
        {
            get { return m_Children.Count; }
        }

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set { m_LocalRotation = value; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return m_LocalRotation.eulerAngles; }
            set { m_LocalRotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get { return m_Parent == null ? m_LocalScale : Mul(m_Parent.lossyScale, m_LocalScale); }
        }

        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
        }

        static Vector3 Mul(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        static Vector3 Div(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            return position + rotation * Mul(lossyScale, point);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            return Div(Quaternion.Inverse(rotation) * (point - position), lossyScale);
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        public void Translate(Vector3 translation)
        {
            Translate(translation, Space.Self);
        }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.Self ? TransformDirection(translation) : translation;
        }

        public void Translate(float x, float y, float z)
        {
            Translate(new Vector3(x, y, z));
        }

        public void Rotate(Vector3 eulers)
        {
            Rotate(eulers, Space.Self);
        }

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self)
            {
                m_LocalRotation = m_LocalRotation * q;
            }
            else
            {
                rotation = q * rotation;
            }
        }

        public void Rotate(float x, float y, float z)
        {
            Rotate(new Vector3(x, y, z));
        }

        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            if (relativeTo == Space.Self)
            {
                m_LocalRotation = m_LocalRotation * q;
            }
            else
            {
                rotation = q * rotation;
            }
        }

        public void LookAt(Transform target)
        {
            LookAt(target.position);
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 dir = worldPosition - position;
            if (dir != Vector3.zero)
            {
                rotation = Quaternion.LookRotation(dir);
            }
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_Parent)
            {
                return;
            }
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            bool inScene = root.gameObject.m_InScene || (m_Parent == null && Engine.IsRoot(gameObject));
            AttachTo(p);
            if (p == null)
            {
                if (inScene)
                {
                    Engine.AddRoot(gameObject);
                }
            }
            else
            {
                Engine.RemoveRoot(gameObject);
            }
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                m_LocalScale = p == null ? scale : Div(scale, p.lossyScale);
            }
            gameObject.RefreshActive();
        }

        // Links this transform under p (or nowhere) without moving it or touching the scene.
        internal void AttachTo(Transform p)
        {
            if (m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
            }
            m_Parent = p;
            if (p != null)
            {
                p.m_Children.Add(this);
            }
        }

        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split(new[] { '/' }, System.StringSplitOptions.RemoveEmptyEntries))
            {
                Transform next = null;
                foreach (Transform child in current.m_Children)
                {
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        public Transform FindChild(string n)
        {
            return Find(n);
        }

        public Transform GetChild(int index)
        {
            return m_Children[index];
        }

        public int GetSiblingIndex()
        {
            // A root always gives 0 here, unlike Unity, which gives its place among the scene's
            // root objects.
            return m_Parent == null ? 0 : m_Parent.m_Children.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            // Does nothing for a root, unlike Unity, which reorders root objects in the scene.
            if (m_Parent == null)
            {
                return;
            }
            List<Transform> siblings = m_Parent.m_Children;
            siblings.Remove(this);
            siblings.Insert(Mathf.Clamp(index, 0, siblings.Count), this);
        }

        public IEnumerator GetEnumerator()
        {
            return new List<Transform>(m_Children).GetEnumerator();
        }
    }

    public enum Space
    {
        World = 0,
        Self = 1
    }
}
