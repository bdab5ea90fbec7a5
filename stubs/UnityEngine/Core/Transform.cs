// Stand-in for Unity's engine core (UnityEngine.Transform, RectTransform): hierarchy and local/world space.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }

    public class Transform : Component, IEnumerable
    {
        internal Vector3 m_lp, m_ls = Vector3.one;
        internal Quaternion m_lr = Quaternion.identity;
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();

        internal Transform() { }

        // Local position as stored; RectTransform derives it from its anchors.
        internal virtual Vector3 LP { get => m_lp; set => m_lp = value; }

        public Vector3 localPosition { get => LP; set => LP = value; }
        public Quaternion localRotation { get => m_lr; set => m_lr = value; }
        public Vector3 localScale { get => m_ls; set => m_ls = value; }
        public Vector3 localEulerAngles { get => m_lr.eulerAngles; set => m_lr = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => m_parent == null ? LP : m_parent.TransformPoint(LP);
            set => LP = m_parent == null ? value : m_parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => m_parent == null ? m_lr : m_parent.rotation * m_lr;
            set => m_lr = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value;
        }

        public Vector3 eulerAngles => rotation.eulerAngles;
        internal Vector3 LossyScale => m_parent == null ? m_ls : Vector3.Scale(m_parent.LossyScale, m_ls);

        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        /// <summary>
        /// Built from world position, rotation and lossy scale, so under a rotated parent with
        /// non-uniform scale it lacks the shear that Unity's localToWorldMatrix keeps.
        /// </summary>
        public Matrix4x4 localToWorldMatrix => Matrix4x4.TRS(position, rotation, LossyScale);

        public Transform parent { get => m_parent; set => SetParent(value); }

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            if (parent == m_parent) return;
            for (var p = parent; p != null; p = p.m_parent)
                if (p == this) { Debug.LogError("Cannot make a transform a child of itself or of its children."); return; }
            Vector3 pos = position, scale = LossyScale;
            Quaternion rot = rotation;
            if (parent == null) m_go.m_scene = Root.m_go.m_scene;
            m_parent?.m_children.Remove(this);
            m_parent = parent;
            parent?.m_children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                m_ls = parent == null ? scale : Div(scale, parent.LossyScale);
            }
            CoreRuntime.Refresh(m_go);
        }

        internal Transform Root { get { var t = this; while (t.m_parent != null) t = t.m_parent; return t; } }

        public int childCount => m_children.Count;
        /// <summary>
        /// An out-of-range index throws the list's ArgumentOutOfRangeException here; Unity throws a
        /// UnityException.
        /// </summary>
        public Transform GetChild(int index) => m_children[index];

        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < m_children.Count; i++) yield return m_children[i];
        }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (var part in n.Split('/'))
            {
                Transform next = null;
                foreach (var c in t.m_children) if (c.m_go.m_name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        List<Transform> Siblings => m_parent?.m_children;
        /// <summary>
        /// A root transform always gives 0 here, and SetSiblingIndex leaves it in place; Unity
        /// orders root objects among the scene's roots.
        /// </summary>
        public int GetSiblingIndex() => Siblings?.IndexOf(this) ?? 0;

        public void SetSiblingIndex(int index)
        {
            var s = Siblings;
            if (s == null) return;
            s.Remove(this);
            s.Insert(index < 0 ? 0 : index > s.Count ? s.Count : index, this);
        }

        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = LP + m_lr * Vector3.Scale(m_ls, p);
            return m_parent == null ? v : m_parent.TransformPoint(v);
        }

        public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(new Vector3(x, y, z));

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = m_parent == null ? p : m_parent.InverseTransformPoint(p);
            return Div(Quaternion.Inverse(m_lr) * (v - LP), m_ls);
        }

        public Vector3 InverseTransformVector(Vector3 v)
        {
            Vector3 l = m_parent == null ? v : m_parent.InverseTransformVector(v);
            return Div(Quaternion.Inverse(m_lr) * l, m_ls);
        }

        public void Translate(Vector3 translation, Space relativeTo = Space.Self) =>
            position += relativeTo == Space.World ? translation : rotation * translation;

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) m_lr = m_lr * q;
            else rotation = q * rotation;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self) =>
            Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo);

        public void Rotate(Vector3 axis, float angle) => m_lr = m_lr * Quaternion.AngleAxis(angle, axis);

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(d);
        }
    }

    public sealed class RectTransform : Transform
    {
        public enum Edge { Left = 0, Right = 1, Top = 2, Bottom = 3 }

        internal Vector2 m_anchorMin = new Vector2(0.5f, 0.5f), m_anchorMax = new Vector2(0.5f, 0.5f), m_pivot = new Vector2(0.5f, 0.5f);
        internal Vector2 m_sizeDelta = new Vector2(100f, 100f), m_anchored;

        internal RectTransform() { }

        public Vector2 anchorMin { get => m_anchorMin; set => m_anchorMin = value; }
        public Vector2 anchorMax { get => m_anchorMax; set => m_anchorMax = value; }
        public Vector2 pivot { get => m_pivot; set => m_pivot = value; }
        public Vector2 sizeDelta { get => m_sizeDelta; set => m_sizeDelta = value; }
        public Vector2 anchoredPosition { get => m_anchored; set => m_anchored = value; }

        // The parent's rect; a RectTransform without a RectTransform parent fills the screen.
        bool HasRectParent => m_parent is RectTransform;
        Rect ParentRect => m_parent is RectTransform p ? p.rect : new Rect(0, 0, Screen.width, Screen.height);

        Vector2 Size
        {
            get
            {
                // Without a RectTransform parent, this stub sizes the rect to the screen and
                // ignores sizeDelta and the anchors; Unity uses sizeDelta as the size unless a
                // component such as a Canvas drives the rect.
                if (!HasRectParent) return new Vector2(Screen.width, Screen.height);
                Rect p = ParentRect;
                return new Vector2(p.width * (m_anchorMax.x - m_anchorMin.x) + m_sizeDelta.x, p.height * (m_anchorMax.y - m_anchorMin.y) + m_sizeDelta.y);
            }
        }

        public Rect rect { get { Vector2 s = Size; return new Rect(-m_pivot.x * s.x, -m_pivot.y * s.y, s.x, s.y); } }

        // Where the pivot sits in the parent's space when anchoredPosition is zero.
        Vector2 AnchorRef
        {
            get
            {
                if (!HasRectParent) return Vector2.zero;
                Rect p = ParentRect;
                return new Vector2(p.x + p.width * (m_anchorMin.x + (m_anchorMax.x - m_anchorMin.x) * m_pivot.x),
                                   p.y + p.height * (m_anchorMin.y + (m_anchorMax.y - m_anchorMin.y) * m_pivot.y));
            }
        }

        internal override Vector3 LP
        {
            get { Vector2 a = AnchorRef; return new Vector3(a.x + m_anchored.x, a.y + m_anchored.y, m_lp.z); }
            set { Vector2 a = AnchorRef; m_anchored = new Vector2(value.x - a.x, value.y - a.y); m_lp = value; }
        }

        public Vector2 offsetMin
        {
            get => new Vector2(m_anchored.x - m_sizeDelta.x * m_pivot.x, m_anchored.y - m_sizeDelta.y * m_pivot.y);
            set
            {
                Vector2 o = offsetMin, d = new Vector2(value.x - o.x, value.y - o.y);
                m_sizeDelta = new Vector2(m_sizeDelta.x - d.x, m_sizeDelta.y - d.y);
                m_anchored = new Vector2(m_anchored.x + d.x * (1 - m_pivot.x), m_anchored.y + d.y * (1 - m_pivot.y));
            }
        }

        public Vector2 offsetMax
        {
            get => new Vector2(m_anchored.x + m_sizeDelta.x * (1 - m_pivot.x), m_anchored.y + m_sizeDelta.y * (1 - m_pivot.y));
            set
            {
                Vector2 o = offsetMax, d = new Vector2(value.x - o.x, value.y - o.y);
                m_sizeDelta = new Vector2(m_sizeDelta.x + d.x, m_sizeDelta.y + d.y);
                m_anchored = new Vector2(m_anchored.x + d.x * m_pivot.x, m_anchored.y + d.y * m_pivot.y);
            }
        }

        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            bool y = edge == Edge.Top || edge == Edge.Bottom, end = edge == Edge.Top || edge == Edge.Right;
            float anchor = end ? 1 : 0, p = y ? m_pivot.y : m_pivot.x;
            float pos = end ? -inset - size * (1 - p) : inset + size * p;
            if (y) { m_anchorMin.y = m_anchorMax.y = anchor; m_sizeDelta.y = size; m_anchored.y = pos; }
            else { m_anchorMin.x = m_anchorMax.x = anchor; m_sizeDelta.x = size; m_anchored.x = pos; }
        }
    }
}
