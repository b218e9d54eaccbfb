using Solribex.Maquina.Mensagens.ModuloCapacidade.Dispositivos.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.TiposControlador.Dados;

namespace Solribex.Maquina.Mensagens.ModuloControlador.DispositivosControlando.Dados
{
    /// <summary>
    /// Identidade de um dispositivo controlando: o dispositivo e o tipo do seu controlador.
    /// </summary>
    public sealed record IdentidadeDispositivoControlando
    {
        public IdentidadeDispositivoControlando(IdentidadeDispositivo identidadeDispositivo, IdentidadeTipoControlador tipoControlador)
        {
            IdentidadeDispositivo = identidadeDispositivo;
            TipoControlador = tipoControlador;
        }

        public IdentidadeDispositivo IdentidadeDispositivo { get; }

        public IdentidadeTipoControlador TipoControlador { get; }
    }
}
