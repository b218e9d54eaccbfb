namespace Solribex.Mathematics.Infraestrutura
{
    /// <summary>Marca o namespace, que os arquivos nomeiam em <c>using</c> sem usar tipo dele.</summary>
    internal static class NamespaceMarker { }
}
