using Solribex.Maquina.Mensagens.ModuloControlador.TiposAplicacao.Dados;

namespace Solribex.Maquina.Mensagens.ModuloControlador.Alarmes.Dados
{
    /// <summary>
    /// Identidade de um alarme de um tipo de aplicação.
    /// </summary>
    public sealed record IdentidadeAlarme
    {
        public IdentidadeAlarme(IdentidadeTipoAplicacao tipoAplicacao, byte identificador)
        {
            TipoAplicacao = tipoAplicacao;
            Identificador = identificador;
        }

        public IdentidadeTipoAplicacao TipoAplicacao { get; }

        public byte Identificador { get; }
    }
}
