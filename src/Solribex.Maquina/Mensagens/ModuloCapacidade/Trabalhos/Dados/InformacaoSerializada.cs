namespace Solribex.Maquina.Mensagens.ModuloCapacidade.Trabalhos.Dados
{
    /// <summary>
    /// Informação adicional de um trabalho, serializada.
    /// </summary>
    public sealed class InformacaoSerializada
    {
        InformacaoSerializada(byte[] dados)
        {
            Dados = dados;
        }

        public byte[] Dados { get; }

        /// <summary>
        /// Sem informação.
        /// </summary>
        public static InformacaoSerializada Null { get; } = new(System.Array.Empty<byte>());
    }
}
