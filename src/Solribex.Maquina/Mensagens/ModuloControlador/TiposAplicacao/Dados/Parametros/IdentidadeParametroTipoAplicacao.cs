namespace Solribex.Maquina.Mensagens.ModuloControlador.TiposAplicacao.Dados.Parametros
{
    /// <summary>
    /// Identidade de um parâmetro de um tipo de aplicação.
    /// </summary>
    public sealed record IdentidadeParametroTipoAplicacao
    {
        public IdentidadeParametroTipoAplicacao(IdentidadeTipoAplicacao tipoAplicacao, byte identificador)
        {
            TipoAplicacao = tipoAplicacao;
            Identificador = identificador;
        }

        public IdentidadeTipoAplicacao TipoAplicacao { get; }

        public byte Identificador { get; }
    }
}
