// Namespaces that the library's using lines name and whose types it does not use. A namespace exists only with a type in it.
namespace Solribex.Presentation.View.Components.Maquina.ViewComponents
{
    internal static class NamespaceMarker { }
}

namespace Solribex.Presentation.View.Components.Maquina.ViewModels
{
    internal static class NamespaceMarker { }
}
