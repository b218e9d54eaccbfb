using Solribex.Maquina.Mensagens.ModuloControlador.TiposAplicacao.Dados;

namespace Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados
{
    /// <summary>
    /// Identidade de um sensor de um tipo de aplicação.
    /// </summary>
    public sealed record IdentidadeSensor
    {
        public IdentidadeSensor(IdentidadeTipoAplicacao tipoAplicacao, byte identificador)
        {
            TipoAplicacao = tipoAplicacao;
            Identificador = identificador;
        }

        public IdentidadeTipoAplicacao TipoAplicacao { get; }

        public byte Identificador { get; }
    }
}
