namespace Solribex.Maquina.Mensagens.ModuloCapacidade.Safras.Dados
{
    /// <summary>
    /// Identidade de um planejamento de safra.
    /// </summary>
    public sealed record IdentidadePlanejamento
    {
        IdentidadePlanejamento(byte valor)
        {
            Valor = valor;
        }

        public byte Valor { get; }

        public static IdentidadePlanejamento Planejamento1 { get; } = new(1);
    }
}
