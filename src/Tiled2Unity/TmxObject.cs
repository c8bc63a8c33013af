using UnityEngine;

namespace Tiled2Unity
{
    /// <summary>
    /// Base of the Tiled map objects (circle, polygon, polyline, rectangle, tile); no member of it is used.
    /// </summary>
    public class TmxObject : MonoBehaviour
    {
    }
}
