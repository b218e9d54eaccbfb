/*
 * Identifies an indicator by application type plus a byte, allowing identifiers 0 to 255 per type.
 * Under record equality, the same byte under two types names two different indicators.
 */
using Solribex.Maquina.Mensagens.ModuloControlador.TiposAplicacao.Dados;

namespace Solribex.Maquina.Mensagens.ModuloControlador.Indicadores.Dados
{
    /// <summary>
    /// Identidade de um indicador de um tipo de aplicação.
    /// </summary>
    public sealed record IdentidadeIndicador
    {
        public IdentidadeIndicador(IdentidadeTipoAplicacao tipoAplicacao, byte identificador)
        {
            TipoAplicacao = tipoAplicacao;
            Identificador = identificador;
        }

        public IdentidadeTipoAplicacao TipoAplicacao { get; }

        public byte Identificador { get; }
    }
}
