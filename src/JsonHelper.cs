/*
 * Lets JsonUtility, which only handles objects at top level, read and write arrays by wrapping
 * them in a private class with one Items field; FromJson expects text shaped {"Items":[...]} as
 * both ToJson overloads produce, not a bare array.
 */
using UnityEngine;

public static class JsonHelper
{
    public static T[] FromJson<T>(string json)
    {
        Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>(json);
        return wrapper.Items;
    }

    public static string ToJson<T>(T[] array)
    {
        Wrapper<T> wrapper = new Wrapper<T>();
        wrapper.Items = array;
        return JsonUtility.ToJson(wrapper);
    }

    public static string ToJson<T>(T[] array, bool prettyPrint)
    {
        Wrapper<T> wrapper = new Wrapper<T>();
        wrapper.Items = array;
        return JsonUtility.ToJson(wrapper, prettyPrint);

    }

    [System.Serializable]
    private class Wrapper<T>
    {
        public T[] Items;
    }
}
