// Stand-in for Unity's Transform and RectTransform: a parent/child hierarchy with positions and scales
// (rotation is kept but does not turn child positions; nothing is rendered).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [SerializeField] Vector3 m_LocalPosition;
        [SerializeField] Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField] Vector3 m_LocalScale = Vector3.one;
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
        public Quaternion rotation
        {
            get { return parentTransform == null ? m_LocalRotation : parentTransform.rotation * m_LocalRotation; }
            set { m_LocalRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }
        public Vector3 lossyScale { get { return parentTransform == null ? m_LocalScale : Vector3.Scale(parentTransform.lossyScale, m_LocalScale); } }
        public Vector3 position
        {
            get { return parentTransform == null ? m_LocalPosition : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, m_LocalPosition); }
            set { m_LocalPosition = parentTransform == null ? value : Divide(value - parentTransform.position, parentTransform.lossyScale); }
        }

        public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }
        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            bool before = gameObject.activeInHierarchy;
            Vector3 worldPosition = position, worldScale = lossyScale;
            Quaternion worldRotation = rotation;
            SetParentRaw(p);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                m_LocalScale = p == null ? worldScale : Divide(worldScale, p.lossyScale);
            }
            if (gameObject.activeInHierarchy != before) EngineLoop.ActiveChanged(gameObject, !before);
        }

        internal void SetParentRaw(Transform p)
        {
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = p;
            if (p != null) p.children.Add(this);
        }

        internal void CopyPlacement(Transform other)
        {
            m_LocalPosition = other.m_LocalPosition;
            m_LocalRotation = other.m_LocalRotation;
            m_LocalScale = other.m_LocalScale;
        }

        public bool IsChildOf(Transform p) { return this == p || (parentTransform != null && parentTransform.IsChildOf(p)); }
        /// <summary>
        /// A transform with no parent gives 0 in this stub, unlike Unity, which gives its index
        /// among the scene's root objects.
        /// </summary>
        public int GetSiblingIndex() { return parentTransform == null ? 0 : parentTransform.children.IndexOf(this); }
        public void Translate(Vector3 translation) { position += translation; }

        static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
        }
    }

    public class RectTransform : Transform
    {
        [SerializeField] Vector2 m_SizeDelta = new Vector2(100, 100);
        [SerializeField] Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        public Vector2 anchoredPosition
        {
            // In this stub anchoredPosition is simply the local position; Unity measures it from
            // the anchors.
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
        public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
        /// <summary>
        /// Both setters are empty in this stub, so assigning offsetMin or offsetMax changes
        /// nothing, unlike Unity, which moves the rectangle's edges.
        /// </summary>
        public Vector2 offsetMin { get { return anchoredPosition - Vector2.Scale(m_SizeDelta, m_Pivot); } set { } }
        public Vector2 offsetMax { get { return anchoredPosition + Vector2.Scale(m_SizeDelta, Vector2.one - m_Pivot); } set { } }
    }
}
