/*
 * Layer subtype for object layers that adds a Color value.
 */
using UnityEngine;

namespace Tiled2Unity
{
    public class ObjectLayer : Layer
    {
        public Color Color;
    }
}
