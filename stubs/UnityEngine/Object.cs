// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour):
// objects live in the engine loop's lists, destroyed objects compare equal to null, Instantiate clones a hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }
        public override bool Equals(object o) { return o is Object other ? this == other : o == null && destroyed; }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (obj) EngineLoop.ScheduleDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { if (obj) EngineLoop.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // Unity keeps only root GameObjects and warns for a child; this stub marks the root of
            // whatever hierarchy the target sits in, so passing a child keeps its whole tree
            // alive.
            if (go != null) go.transform.root.gameObject.persistent = true;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
        public static Object Instantiate(Object original) { return Clone(original, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, (position, rotation)); }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
        public static Object[] FindObjectsOfType(Type type)
        {
            return EngineLoop.LiveObjects().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.Where(c => type.IsInstanceOfType(c)).Cast<Object>()
                    .Concat(type.IsInstanceOfType(g) ? new Object[] { g } : new Object[0])).ToArray();
        }

        // Clones a GameObject hierarchy (or the one holding a component), copying the fields Unity serializes and
        // pointing references inside the hierarchy at their copies; Awake and OnEnable then run on the copy.
        static Object Clone(Object original, (Vector3, Quaternion)? place)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            // Unity clones any Object passed to Instantiate, such as a ScriptableObject; this stub
            // copies only GameObjects and components and hands every other Object back unchanged,
            // so both references then point at the same instance.
            if (!(original is GameObject) && !(original is Component)) return original;
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy;
            EngineLoop.deferAwake++;
            try
            {
                copy = CloneTree(source, map);
                foreach (var pair in map.Where(p => p.Key is Component).ToList())
                    CopyFields(pair.Key, pair.Value, map);
                copy.name = source.name + "(Clone)";
                if (place.HasValue) { copy.transform.position = place.Value.Item1; copy.transform.rotation = place.Value.Item2; }
            }
            finally { EngineLoop.deferAwake--; }
            EngineLoop.WakeTree(copy);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, source.transform is RectTransform);
            go.tag = source.tag;
            go.activeFlag = source.activeFlag;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                map[c] = go.AttachNew(c.GetType());
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.SetParentRaw(go.transform);
            }
            return go;
        }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(f)) continue;
                    object value = CloneValue(f.GetValue(from), map, 0);
                    if (value != Skip) f.SetValue(to, value);
                }
            }
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsNotSerialized || f.IsLiteral) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        static readonly object Skip = new object();

        static object CloneValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            Type t = value.GetType();
            if (t.IsValueType || value is string) return value;
            if (depth > 8) return Skip;
            if (value is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Unskip(CloneValue(a.GetValue(i), map, depth + 1)), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value) list.Add(Unskip(CloneValue(item, map, depth + 1)));
                return list;
            }
            if (!t.IsDefined(typeof(SerializableAttribute), false) || typeof(Delegate).IsAssignableFrom(t)) return Skip;
            object clone = NewInstance(t);
            CopyFields(value, clone, map);
            return clone;
        }

        static object Unskip(object v) { return v == Skip ? null : v; }

        internal static object NewInstance(Type t)
        {
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true)
                : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeFlag = true;
        internal bool persistent;
        internal readonly bool isAsset;
        public Transform transform { get; private set; }
        public string tag = "Untagged";

        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] types) : this(name, types.Contains(typeof(RectTransform)))
        {
            foreach (Type t in types) if (t != typeof(Transform) && t != typeof(RectTransform)) AddComponent(t);
        }
        internal GameObject(string name, bool rect)
        {
            this.name = name;
            isAsset = EngineLoop.IsBuildingAsset;
            transform = rect ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            EngineLoop.Register(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeFlag; } }
        public bool activeInHierarchy
        {
            get { return activeFlag && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (activeFlag == value) return;
            bool before = activeInHierarchy;
            activeFlag = value;
            if (activeInHierarchy != before) EngineLoop.ActiveChanged(this, !before);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform))
            {
                if (!(transform is RectTransform)) ReplaceTransform(new RectTransform());
                return transform;
            }
            Component c = AttachNew(type);
            if (c is MonoBehaviour || c is Behaviour) EngineLoop.Wake(c);
            return c;
        }

        internal Component AttachNew(Type type)
        {
            var c = (Component)NewInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb) EngineLoop.Register(mb);
            return c;
        }

        void ReplaceTransform(Transform t)
        {
            Transform old = transform;
            t.gameObject = this;
            t.CopyPlacement(old);
            if (old.parent != null) { int index = old.GetSiblingIndex(); old.parent.children[index] = t; t.parentTransform = old.parent; }
            foreach (Transform child in old.children) { child.parentTransform = t; t.children.Add(child); }
            components[components.IndexOf(old)] = t;
            transform = t;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
        public T[] GetComponents<T>() { return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }
        static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            found.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform.children) Collect(child.gameObject, includeInactive, found);
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
        /// <summary>
        /// Unity throws when the tag is not defined in the project; this stub has no tag list, so
        /// an unknown tag gives an empty array here and null from FindWithTag.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return EngineLoop.LiveObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject gameObjectRef;
        public GameObject gameObject { get { return gameObjectRef; } internal set { gameObjectRef = value; } }
        public Transform transform { get { return gameObjectRef.transform; } }
        public string tag { get { return gameObjectRef.tag; } set { gameObjectRef.tag = value; } }
        public override string name { get { return gameObjectRef.name; } set { gameObjectRef.name = value; } }
        public T GetComponent<T>() { return gameObjectRef.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObjectRef.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (gameObject != null && gameObject.activeInHierarchy && this is MonoBehaviour mb && mb.awoken)
                    EngineLoop.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartCoroutine(this, routine); }
        public void StopCoroutine(IEnumerator routine) { EngineLoop.StopCoroutines(this, c => c.root == routine); }
        public void StopCoroutine(Coroutine routine) { EngineLoop.StopCoroutines(this, c => c == routine); }

        public void Invoke(string methodName, float time) { EngineLoop.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineLoop.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { EngineLoop.CancelInvoke(this); }
        public static void print(object message) { Debug.Log(message); }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    /// <summary>
    /// Unity adds the named component automatically when a class carrying this attribute is added;
    /// this stub discards the type, so AddComponent attaches only the requested component.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
}
