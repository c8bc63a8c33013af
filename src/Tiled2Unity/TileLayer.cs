/*
 * Empty Layer subtype that tags a game object as a tile layer.
 */
namespace Tiled2Unity
{
    public class TileLayer : Layer
    {
    }
}
