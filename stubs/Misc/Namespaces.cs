// Namespaces that the game's files name in a using directive but call nothing from: Stores
// (MapEngine.cs), Assets.Scripts (Util.cs) and DG.Tweening, the tween library (InGameConnectionErrorPopup.cs).
// A namespace of a referenced assembly exists only through a type, so each holds one empty marker.
namespace Stores
{
    internal static class NamespaceMarker { }
}

namespace Assets.Scripts
{
    internal static class NamespaceMarker { }
}

namespace DG.Tweening
{
    internal static class NamespaceMarker { }
}
