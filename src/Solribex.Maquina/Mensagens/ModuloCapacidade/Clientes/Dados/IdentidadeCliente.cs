namespace Solribex.Maquina.Mensagens.ModuloCapacidade.Clientes.Dados
{
    /// <summary>
    /// Identidade de um cliente.
    /// </summary>
    public sealed record IdentidadeCliente
    {
        public IdentidadeCliente(int valor)
        {
            Valor = valor;
        }

        public int Valor { get; }
    }
}
