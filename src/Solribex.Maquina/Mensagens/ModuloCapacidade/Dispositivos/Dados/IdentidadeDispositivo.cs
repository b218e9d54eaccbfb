using Solribex.Numerics;

namespace Solribex.Maquina.Mensagens.ModuloCapacidade.Dispositivos.Dados
{
    /// <summary>
    /// Identidade de um dispositivo (veículo ou implemento) da máquina.
    /// </summary>
    public sealed record IdentidadeDispositivo
    {
        public IdentidadeDispositivo(UInt24 valor)
        {
            Valor = valor;
        }

        public IdentidadeDispositivo(int valor)
            : this(new UInt24(valor))
        {
        }

        public UInt24 Valor { get; }
    }
}
