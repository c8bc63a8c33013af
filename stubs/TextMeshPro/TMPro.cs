// Stand-in for TextMeshPro (namespace TMPro): the game imports it but uses none of its types. A namespace reaches
// another assembly only through a type in it, hence the internal marker.
namespace TMPro { static class Marker { } }
