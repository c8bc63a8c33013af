/*
 * Memberless MonoBehaviour whose only effect is being attached to an object.
 */
using UnityEngine;

namespace Tiled2Unity
{
    public class SortingLayerExposed : MonoBehaviour
    {
    }
}
