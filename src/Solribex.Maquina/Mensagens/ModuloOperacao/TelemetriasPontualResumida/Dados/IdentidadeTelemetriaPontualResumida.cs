/*
 * Identity of a summarized point telemetry, holding only the applying device and a
 * CoarseSolribexEpochDateTime date, with no sequence number. Record equality over those two
 * members makes every item from one device with the same date value share one identity.
 */
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosAplicando.Dados;
using Solribex.Mathematics.Model.TimeDate;

namespace Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasPontualResumida.Dados
{
    /// <summary>
    /// Identidade de uma telemetria pontual resumida: o dispositivo aplicando e a data.
    /// </summary>
    public sealed record IdentidadeTelemetriaPontualResumida
    {
        public IdentidadeTelemetriaPontualResumida(IdentidadeDispositivoAplicando identidadeDispositivoAplicando, CoarseSolribexEpochDateTime data)
        {
            IdentidadeDispositivoAplicando = identidadeDispositivoAplicando;
            Data = data;
        }

        public IdentidadeDispositivoAplicando IdentidadeDispositivoAplicando { get; }

        public CoarseSolribexEpochDateTime Data { get; }
    }
}
