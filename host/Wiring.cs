// Fills the fields a scene or prefab would set in Unity's inspector: each empty GameObject, UI element or art
// field gets a placeholder child or asset named after the field; arrays get the length the code indexes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Wiring
{
    // Objects named in `inactive` start hidden, as closed panels do; `lengths` gives "field=count" for arrays.
    public static T Fill<T>(T c, string inactive = "", string lengths = "") where T : Component
    {
        var hidden = new HashSet<string>(inactive.Split(' ', StringSplitOptions.RemoveEmptyEntries));
        Dictionary<string, int> sizes = lengths.Split(' ', StringSplitOptions.RemoveEmptyEntries)
            .Select(s => s.Split('=')).ToDictionary(s => s[0], s => int.Parse(s[1]));
        for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                Type type = f.FieldType;
                if (type.IsArray && sizes.TryGetValue(f.Name, out int n) && (f.GetValue(c) as Array)?.Length != n)
                {
                    Type element = type.GetElementType();
                    Array array = Array.CreateInstance(element, n);
                    for (int i = 0; i < n; i++) array.SetValue(Make(element, f.Name + i, c.transform, hidden.Contains(f.Name)), i);
                    f.SetValue(c, array);
                }
                else if (f.GetValue(c) == null)
                {
                    object value = Make(type, f.Name, c.transform, hidden.Contains(f.Name)) ?? Empty(type);
                    if (value != null) f.SetValue(c, value);
                }
            }
        }
        return c;
    }

    // Game classes (no namespace) are wired by the builders themselves; engine and plug-in types get placeholders.
    static object Make(Type type, string name, Transform parent, bool hidden)
    {
        if (type == typeof(GameObject)) return Child(name, parent, hidden);
        if (typeof(Component).IsAssignableFrom(type) && type.Namespace != null && !type.IsAbstract)
        {
            GameObject go = Child(name, parent, hidden);
            return type == typeof(Transform) ? go.transform : go.AddComponent(type);
        }
        if (typeof(Object).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type) && type != typeof(Object) && !type.IsAbstract)
        {
            var asset = (Object)Activator.CreateInstance(type);
            asset.name = name;
            return asset;
        }
        return null;
    }

    // A scene never holds null in a serialized array, list, string or [Serializable] class field.
    static object Empty(Type type)
    {
        if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
        if (type == typeof(string)) return "";
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
        if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && type.GetConstructor(Type.EmptyTypes) != null)
            return Activator.CreateInstance(type);
        return null;
    }

    // Nests the placeholders of the named fields (single objects or arrays) under a panel, as the scene does.
    public static void Into(Component owner, GameObject panel, string fields)
    {
        foreach (string name in fields.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            object value = Field(owner, name);
            foreach (object o in value as Array ?? new[] { value }) Of(o).transform.SetParent(panel.transform, false);
        }
    }

    // Nests the i-th placeholder of each named array under the i-th object of the `rows` array, as a list's rows
    // (the slots the code shows and hides) hold their parts.
    public static void IntoEach(Component owner, string rows, string fields)
    {
        var slots = (Array)Field(owner, rows);
        for (int i = 0; i < slots.Length; i++)
            foreach (string name in fields.Split(' '))
                Of(((Array)Field(owner, name)).GetValue(i)).transform.SetParent(Of(slots.GetValue(i)).transform, false);
    }

    static object Field(Component owner, string name)
    {
        return owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(owner);
    }

    static GameObject Of(object o) { return o as GameObject ?? ((Component)o).gameObject; }

    // The buttons the code turns off or hides, each wired to its handler as the scene's onClick is; a `call` of that
    // handler taps through them (Commands.Call).
    public static readonly List<(Button button, UnityAction handler)> Taps = new List<(Button, UnityAction)>();

    public static void OnClick(GameObject go, UnityAction handler)
    {
        Button button = go.GetComponent<Button>() ?? go.AddComponent<Button>();
        button.onClick.AddListener(handler);
        Taps.RemoveAll(t => t.button == null);
        Taps.Add((button, handler));
    }

    public static GameObject Child(string name, Transform parent, bool hidden = false)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        if (hidden) go.SetActive(false);
        return go;
    }

    public static T Add<T>(string name, Transform parent = null) where T : Component
    {
        return Child(name, parent).AddComponent<T>();
    }
}
