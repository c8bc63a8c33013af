/*
 * Component type for an imported circle object, adding no members to TmxObject.
 */
using UnityEngine;

namespace Tiled2Unity
{
    public class CircleObject : TmxObject
    {
    }
}
