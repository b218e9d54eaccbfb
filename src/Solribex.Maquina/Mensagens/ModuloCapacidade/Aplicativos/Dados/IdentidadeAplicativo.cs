/*
 * Wraps an int application number; as a record, two instances with the same Valor are equal and
 * hash alike.
 */
namespace Solribex.Maquina.Mensagens.ModuloCapacidade.Aplicativos.Dados
{
    /// <summary>
    /// Identidade de um aplicativo.
    /// </summary>
    public sealed record IdentidadeAplicativo
    {
        public IdentidadeAplicativo(int valor)
        {
            Valor = valor;
        }

        public int Valor { get; }
    }
}
