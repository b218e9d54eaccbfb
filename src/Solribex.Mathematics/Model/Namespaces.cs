// Namespaces that the library's using lines name and whose types it does not use.

namespace Solribex.Mathematics.Model.Algebra.DoublePrecision
{
    /// <summary>
    /// Empty and internal, so the namespace exists without exposing anything outside the assembly.
    /// </summary>
    internal static class NamespaceMarker { }
}

namespace Solribex.Mathematics.Model.Angle
{
    internal static class NamespaceMarker { }
}

namespace Solribex.Mathematics.Model.GraphTheory
{
    internal static class NamespaceMarker { }
}
