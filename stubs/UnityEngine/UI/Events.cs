// Stand-in for Unity's UnityEngine.Events (UnityAction, UnityEvent) and the UIBehaviour base of UnityEngine.EventSystems.
// Listeners are runtime-only (not copied by Object.Instantiate); Invoke calls them in the order they were added.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private List<UnityAction> m_Calls;
        public void AddListener(UnityAction call) { (m_Calls ??= new List<UnityAction>()).Add(call); }
        public void Invoke() { if (m_Calls != null) foreach (var call in m_Calls.ToArray()) call(); }
    }

    public class UnityEvent<T0>
    {
        private List<UnityAction<T0>> m_Calls;
        public void AddListener(UnityAction<T0> call) { (m_Calls ??= new List<UnityAction<T0>>()).Add(call); }
        public void Invoke(T0 arg0) { if (m_Calls != null) foreach (var call in m_Calls.ToArray()) call(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    // Base of the UI components; src only imports this namespace.
    public abstract class UIBehaviour : MonoBehaviour { }
}
