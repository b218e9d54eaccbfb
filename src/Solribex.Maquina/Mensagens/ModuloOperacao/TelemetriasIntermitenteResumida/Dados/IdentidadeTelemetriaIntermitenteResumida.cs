/*
 * Works like the intermittent identity but has no sequence number and takes a
 * CoarseSolribexEpochDateTime date. Record equality compares only the device identity and that
 * date, so all items from one device that share that date value get the same identity.
 */
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosAplicando.Dados;
using Solribex.Mathematics.Model.TimeDate;

namespace Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasIntermitenteResumida.Dados
{
    /// <summary>
    /// Identidade de uma telemetria intermitente resumida: o dispositivo aplicando e a data.
    /// </summary>
    public sealed record IdentidadeTelemetriaIntermitenteResumida
    {
        public IdentidadeTelemetriaIntermitenteResumida(IdentidadeDispositivoAplicando identidadeDispositivoAplicando, CoarseSolribexEpochDateTime data)
        {
            IdentidadeDispositivoAplicando = identidadeDispositivoAplicando;
            Data = data;
        }

        public IdentidadeDispositivoAplicando IdentidadeDispositivoAplicando { get; }

        public CoarseSolribexEpochDateTime Data { get; }
    }
}
