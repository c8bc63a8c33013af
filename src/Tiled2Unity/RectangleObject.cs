/*
 * Empty TmxObject subtype that tags a game object as a rectangle object.
 */
namespace Tiled2Unity
{
    public class RectangleObject : TmxObject
    {
    }
}
