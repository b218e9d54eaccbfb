// Namespaces that callers name in using directives but whose types they do not use.

namespace Solribex.Mathematics.Model.Algebra.DoublePrecision
{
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
