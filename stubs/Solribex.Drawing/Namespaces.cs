// Stand-in for the maker's renderer (Solribex.Drawing): namespaces that the library's using lines name and
// whose types it does not use. A namespace exists only with a type in it.
namespace Solribex.Drawing.Application.Maping
{
    internal static class NamespaceMarker { }
}

namespace Solribex.Drawing.Presentation.Screens.XF
{
    internal static class NamespaceMarker { }
}
