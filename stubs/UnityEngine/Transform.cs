// Stand-in for Unity's Transform, RectTransform and RectTransformUtility: hierarchy, sibling order and plain 2D/3D geometry.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal List<Transform> m_children = new List<Transform>();
        Vector3 m_localPosition;
        Quaternion m_localRotation = Quaternion.identity;
        Vector3 m_localScale = Vector3.one;
        protected Transform() { }

        internal virtual void CopyFrom(Transform o)
        {
            m_parent = o.m_parent;
            m_children = o.m_children;
            m_localPosition = o.m_localPosition;
            m_localRotation = o.m_localRotation;
            m_localScale = o.m_localScale;
        }

        public bool hasChanged { get; set; }
        public Transform parent { get => m_parent; set => SetParent(value, true); }
        public Transform root => m_parent == null ? this : m_parent.root;
        public int childCount => m_children.Count;

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= m_children.Count) throw new UnityException("Transform child out of bounds");
            return m_children[index];
        }

        public IEnumerator GetEnumerator() => m_children.ToList().GetEnumerator();
        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            bool was = gameObject.activeInHierarchy;
            SetParentRaw(p, worldPositionStays);
            Lifecycle.HierarchyChanged(gameObject, was);
        }

        internal void SetParentRaw(Transform p, bool worldPositionStays)
        {
            for (Transform t = p; t != null; t = t.m_parent)
            {
                if (t == this) throw new InvalidOperationException("Cannot make a transform a child of itself.");
            }
            Vector3 wp = position;
            Quaternion wr = rotation;
            Vector3 ws = lossyScale;
            m_parent?.m_children.Remove(this);
            m_parent = p;
            p?.m_children.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                m_localScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
        }

        static float Div(float a, float b) => b == 0 ? a : a / b;

        public void DetachChildren()
        {
            foreach (Transform c in m_children.ToList()) c.SetParent(null, true);
        }

        public Transform Find(string n)
        {
            Transform cur = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                cur = cur.m_children.FirstOrDefault(c => c.name == part);
                if (cur == null) return null;
            }
            return cur;
        }

        public int GetSiblingIndex() => m_parent == null ? Player.RootIndex(gameObject) : m_parent.m_children.IndexOf(this);

        /// <summary>
        /// This stub leaves root objects where they are, unlike Unity, which reorders them among
        /// the scene's root objects.
        /// </summary>
        public void SetSiblingIndex(int index)
        {
            if (m_parent == null) return;
            List<Transform> list = m_parent.m_children;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }

        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public Vector3 localPosition
        {
            get { return m_localPosition; }
            set { m_localPosition = value; hasChanged = true; }
        }

        public Quaternion localRotation
        {
            get { return m_localRotation; }
            set { m_localRotation = value; hasChanged = true; }
        }

        public Vector3 localScale
        {
            get { return m_localScale; }
            set { m_localScale = value; hasChanged = true; }
        }

        public Vector3 position { get => m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); set => localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        public Quaternion rotation { get => m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; set => localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        public Vector3 lossyScale => m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale);
        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = m_localPosition + m_localRotation * Vector3.Scale(m_localScale, p);
            return m_parent == null ? local : m_parent.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 inParent = m_parent == null ? p : m_parent.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(m_localRotation) * (inParent - m_localPosition);
            return new Vector3(Div(v.x, m_localScale.x), Div(v.y, m_localScale.y), Div(v.z, m_localScale.z));
        }

    }

    public sealed class RectTransform : Transform
    {
        Vector2 m_anchorMin = new Vector2(0.5f, 0.5f);
        Vector2 m_anchorMax = new Vector2(0.5f, 0.5f);
        Vector2 m_sizeDelta = new Vector2(100f, 100f);
        Vector2 m_pivot = new Vector2(0.5f, 0.5f);
        RectTransform() { }
        internal override void CopyFrom(Transform o) => base.CopyFrom(o);

        Rect ParentRect
        {
            get
            {
                if (m_parent is RectTransform p) return p.rect;
                return new Rect(0, 0, Screen.width, Screen.height);
            }
        }

        public Rect rect
        {
            get
            {
                Vector2 size = m_sizeDelta;
                if (m_anchorMin != m_anchorMax || m_parent == null && GetComponent<Canvas>() != null)
                {
                    Rect pr = ParentRect;
                    Vector2 span = m_parent == null ? Vector2.one : m_anchorMax - m_anchorMin;
                    size = new Vector2(pr.width * span.x, pr.height * span.y) + (m_parent == null ? Vector2.zero : m_sizeDelta);
                }
                return new Rect(-m_pivot.x * size.x, -m_pivot.y * size.y, size.x, size.y);
            }
        }

        Vector2 AnchorReference
        {
            get
            {
                if (m_parent == null) return Vector2.zero;
                Rect pr = ParentRect;
                float ax = Mathf.Lerp(m_anchorMin.x, m_anchorMax.x, m_pivot.x);
                float ay = Mathf.Lerp(m_anchorMin.y, m_anchorMax.y, m_pivot.y);
                return new Vector2(pr.x + pr.width * ax, pr.y + pr.height * ay);
            }
        }

        public Vector2 anchoredPosition
        {
            get { Vector3 lp = localPosition; return new Vector2(lp.x, lp.y) - AnchorReference; }
            set { Vector2 r = AnchorReference + value; localPosition = new Vector3(r.x, r.y, localPosition.z); }
        }

        public Vector2 sizeDelta { get => m_sizeDelta; set => Change(() => m_sizeDelta = value); }
        public Vector2 anchorMin { get => m_anchorMin; set => Change(() => m_anchorMin = value); }
        public Vector2 anchorMax { get => m_anchorMax; set => Change(() => m_anchorMax = value); }

        /// <summary>
        /// This stub notifies only this object's awoken MonoBehaviours, and only when sizeDelta or
        /// an anchor is set; unlike Unity, children whose rect depends on this one are not
        /// notified.
        /// </summary>
        void Change(Action set)
        {
            Rect before = rect;
            set();
            if (rect != before && gameObject != null && gameObject.activeInHierarchy)
            {
                foreach (Component c in gameObject.m_components.ToList())
                {
                    if (c is MonoBehaviour mb && mb.m_awoken) Lifecycle.Call(mb, "OnRectTransformDimensionsChange");
                }
            }
        }

    }

    public static class RectTransformUtility
    {
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint) => RectangleContainsScreenPoint(rect, screenPoint, null);

        /// <summary>
        /// This stub ignores cam and maps the screen point straight into the rect's local space as
        /// if it were a world point, whereas Unity projects it through the camera when one is
        /// given.
        /// </summary>
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            if (rect == null) return false;
            Vector3 local = rect.InverseTransformPoint(new Vector3(screenPoint.x, screenPoint.y, 0));
            return rect.rect.Contains(new Vector2(local.x, local.y));
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 local = rect.InverseTransformPoint(new Vector3(screenPoint.x, screenPoint.y, 0));
            localPoint = new Vector2(local.x, local.y);
            // This stub always returns true; Unity returns false when the screen ray misses the
            // rectangle's plane.
            return true;
        }

        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            // This stub returns the screen point with the rect's z and does no projection, unlike
            // Unity, which casts a ray through the camera onto the rectangle's plane.
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect != null ? rect.position.z : 0);
            return true;
        }
    }
}
