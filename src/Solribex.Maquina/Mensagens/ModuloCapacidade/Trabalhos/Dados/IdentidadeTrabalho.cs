/*
 * Keys a trabalho by device, safra and number. IdentidadeDispositivo and IdentidadeSafra are
 * records too, so separately built keys with equal parts are equal, while numbers 1 and 2 on the
 * same device and safra differ.
 */
using Solribex.Maquina.Mensagens.ModuloCapacidade.Dispositivos.Dados;
using Solribex.Maquina.Mensagens.ModuloCapacidade.Safras.Dados;

namespace Solribex.Maquina.Mensagens.ModuloCapacidade.Trabalhos.Dados
{
    /// <summary>
    /// Identidade de um trabalho de um dispositivo numa safra.
    /// </summary>
    public sealed record IdentidadeTrabalho
    {
        public IdentidadeTrabalho(IdentidadeDispositivo identidadeDispositivo, IdentidadeSafra identidadeSafra, int numero)
        {
            IdentidadeDispositivo = identidadeDispositivo;
            IdentidadeSafra = identidadeSafra;
            Numero = numero;
        }

        public IdentidadeDispositivo IdentidadeDispositivo { get; }

        public IdentidadeSafra IdentidadeSafra { get; }

        public int Numero { get; }
    }
}
