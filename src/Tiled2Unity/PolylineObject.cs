/*
 * Empty TmxObject subtype that tags a game object as a polyline object.
 */
namespace Tiled2Unity
{
    public class PolylineObject : TmxObject
    {
    }
}
