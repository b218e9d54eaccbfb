/*
 * Closed set of controller types: the constructor is private, so outside code gets only Gps (1),
 * Veiculo (2) and Fertil (3). This Fertil is 3, unlike IdentidadeTipoAplicacao.Fertil, which is 2.
 */
namespace Solribex.Maquina.Mensagens.ModuloControlador.TiposControlador.Dados
{
    /// <summary>
    /// Identidade de um tipo de controlador (GPS, veículo, fertilizante...).
    /// </summary>
    public sealed record IdentidadeTipoControlador
    {
        IdentidadeTipoControlador(byte valor)
        {
            Valor = valor;
        }

        public byte Valor { get; }

        public static IdentidadeTipoControlador Gps { get; } = new(1);

        public static IdentidadeTipoControlador Veiculo { get; } = new(2);

        public static IdentidadeTipoControlador Fertil { get; } = new(3);
    }
}
