// Namespaces that `using` lines of the map name but whose types nobody uses: one marker each so that they exist.

namespace Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.Dados
{
    /// <summary>
    /// A namespace exists only once it contains a type. This empty internal class is enough for the
    /// using lines to compile, and nothing refers to it.
    /// </summary>
    internal static class NamespaceMarker { }
}

namespace Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloCamera.Dados
{
    internal static class NamespaceMarker { }
}

namespace Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloFases.Dados
{
    internal static class NamespaceMarker { }
}

namespace Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloVeiculo.Dados
{
    internal static class NamespaceMarker { }
}

namespace Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ItensBase.ApontamentoEstatisticas.Telemetrias
{
    internal static class NamespaceMarker { }
}

namespace Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.Controladores.Secoes.FlagColor
{
    internal static class NamespaceMarker { }
}
