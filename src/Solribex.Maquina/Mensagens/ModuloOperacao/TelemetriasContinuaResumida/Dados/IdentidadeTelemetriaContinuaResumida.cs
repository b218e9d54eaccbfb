/*
 * Identity of a summarized continuous telemetry: the applying device's identity plus a
 * SolribexEpochDateTime. As a record, its equality and hash combine both members through their own
 * Equals and GetHashCode, so a different date makes a different identity.
 */
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosAplicando.Dados;
using Solribex.Mathematics.Model.TimeDate;

namespace Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasContinuaResumida.Dados
{
    /// <summary>
    /// Identidade de uma telemetria contínua resumida: o dispositivo aplicando e a data.
    /// </summary>
    public sealed record IdentidadeTelemetriaContinuaResumida
    {
        public IdentidadeTelemetriaContinuaResumida(IdentidadeDispositivoAplicando identidadeDispositivoAplicando, SolribexEpochDateTime data)
        {
            IdentidadeDispositivoAplicando = identidadeDispositivoAplicando;
            Data = data;
        }

        public IdentidadeDispositivoAplicando IdentidadeDispositivoAplicando { get; }

        public SolribexEpochDateTime Data { get; }
    }
}
