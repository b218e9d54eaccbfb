// Namespaces that the map control's using lines name and whose types it does not use.
namespace Solribex.Presentation.View.Components.XamarinForms.View
{
    internal static class NamespaceMarker { }
}
