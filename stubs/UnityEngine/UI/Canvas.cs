// Stand-in for Unity's Canvas (namespace UnityEngine): keeps the sorting settings the code sets; nothing is drawn.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        [SerializeField] private bool m_OverrideSorting;
        [SerializeField] private int m_SortingOrder;
        public bool overrideSorting { get { return m_OverrideSorting; } set { m_OverrideSorting = value; } }
        public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
    }
}
