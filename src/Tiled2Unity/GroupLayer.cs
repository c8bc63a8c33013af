/*
 * Empty Layer subtype that tags a game object as a group layer.
 */
namespace Tiled2Unity
{
    public class GroupLayer : Layer
    {
    }
}
