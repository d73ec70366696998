// Stand-in for the Unity engine (UnityEngine): Transform and RectTransform (hierarchy, local and world space).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1
    }

    public class Transform : Component
    {
        internal Vector3 m_localPosition = Vector3.zero;
        internal Quaternion m_localRotation = Quaternion.identity;
        internal Vector3 m_localScale = Vector3.one;
        internal Transform m_parent;
        internal List<Transform> m_children = new List<Transform>();

        public Vector3 localPosition
        {
            get { return m_localPosition; }
            set { m_localPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return m_localRotation; }
            set { m_localRotation = Quaternion.Normalize(value); }
        }

        public Vector3 localScale
        {
            get { return m_localScale; }
            set { m_localScale = value; }
        }

        public Vector3 position
        {
            get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
            set { localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
            set { localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        // Scale in world space, ignoring skew from rotated parents (as Unity's lossyScale is approximate).
        public Vector3 lossyScale
        {
            get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = m_localPosition + m_localRotation * Vector3.Scale(m_localScale, p);
            return m_parent == null ? v : m_parent.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (m_parent != null)
            {
                p = m_parent.InverseTransformPoint(p);
            }
            Vector3 v = Quaternion.Inverse(m_localRotation) * (p - m_localPosition);
            return DivideScale(v, m_localScale);
        }

        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

        static Vector3 DivideScale(Vector3 v, Vector3 s)
        {
            return new Vector3(s.x == 0f ? 0f : v.x / s.x, s.y == 0f ? 0f : v.y / s.y, s.z == 0f ? 0f : v.z / s.z);
        }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.World ? translation : TransformDirection(translation);
        }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self)
            {
                localRotation = m_localRotation * q;
            }
            else
            {
                Quaternion world = rotation;
                rotation = q * world;
            }
        }
        public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self); }
        public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
        public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 dir = worldPosition - position;
            if (dir.sqrMagnitude < 1e-12f)
            {
                return;
            }
            rotation = Quaternion.LookRotation(dir, worldUp);
        }

        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.m_parent != null)
                {
                    t = t.m_parent;
                }
                return t;
            }
        }

        public int childCount { get { return m_children.Count; } }

        public Transform GetChild(int index) { return m_children[index]; }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == m_parent)
            {
                return;
            }
            for (Transform t = parent; t != null; t = t.m_parent)
            {
                if (t == this)
                {
                    Debug.LogError("Cannot parent a transform to itself or its child: " + name);
                    return;
                }
            }
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;

            if (m_parent != null)
            {
                m_parent.m_children.Remove(this);
            }
            m_parent = (object)parent == null || parent.m_destroyed ? null : parent;
            if (m_parent != null)
            {
                m_parent.m_children.Add(this);
                if (m_parent.gameObject.m_isAsset)
                {
                    Resources.MarkAsset(gameObject);
                }
            }

            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = m_parent == null ? Vector3.one : m_parent.lossyScale;
                m_localScale = DivideScale(scale, ps);
            }
           
            EngineHost.SyncTree(gameObject);
        }

        // Copies the local values into another transform (used when a RectTransform replaces a Transform).
        internal void CopyLocalTo(Transform t)
        {
            t.m_localPosition = m_localPosition;
            t.m_localRotation = m_localRotation;
            t.m_localScale = m_localScale;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100f, 100f);

        public Vector2 anchoredPosition
        {
            // With no anchors or pivot in this stub, anchoredPosition is just the local x and y.
            // In Unity it is the pivot's offset from the anchor reference point, so it matches
            // localPosition only when that point sits at the parent's pivot.
            get { return new Vector2(m_localPosition.x, m_localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, m_localPosition.z); }
        }
    }
}
