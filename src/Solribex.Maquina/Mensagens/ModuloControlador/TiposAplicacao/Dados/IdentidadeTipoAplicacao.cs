namespace Solribex.Maquina.Mensagens.ModuloControlador.TiposAplicacao.Dados
{
    /// <summary>
    /// Identidade de um tipo de aplicação (fertilizante, semente...).
    /// </summary>
    public sealed record IdentidadeTipoAplicacao
    {
        public IdentidadeTipoAplicacao(byte valor)
        {
            Valor = valor;
        }

        public byte Valor { get; }

        /// <summary>
        /// Aplicação de fertilizante.
        /// </summary>
        public static IdentidadeTipoAplicacao Fertil { get; } = new(2);
    }
}
