using Solribex.Maquina.Mensagens.ModuloControlador.Alarmes.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.TiposAplicacao.Dados;

namespace Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloVeiculo.Alarmes
{
    /// <summary>
    /// Identidades dos alarmes do próprio veículo.
    /// </summary>
    public static class FabricaIdentidadeAlarmeVeiculo
    {
        /// <summary>
        /// Bandeira marcada pelo operador no mapa.
        /// </summary>
        public static IdentidadeAlarme Bandeira { get; } = new(new IdentidadeTipoAplicacao(0), 1);
    }
}
