/*
 * Extension method that returns the game object's existing component of type T, or adds and
 * returns a new one when none is found.
 */
using UnityEngine;

namespace Tiled2Unity
{
    public static class GameObjectExtensions
    {
        public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component
        {
            T comp = gameObject.GetComponent<T>();
            if (comp != null)
            {
                return comp;
            }

            return gameObject.AddComponent<T>();
        }
    }
}
