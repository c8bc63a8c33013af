/*
 * Empty TmxObject subtype that tags a game object as a polygon object.
 */
using UnityEngine;

namespace Tiled2Unity
{
    public class PolygonObject : TmxObject
    {
    }
}
