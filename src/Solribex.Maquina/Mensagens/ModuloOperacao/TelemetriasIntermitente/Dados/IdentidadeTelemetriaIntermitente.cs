/*
 * Identity of an intermittent telemetry, built from the applying device, a sequence number and a
 * date. Record equality compares all three members, so two readings from the same device at the
 * same date are still distinct identities when Sequencial differs.
 */
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosAplicando.Dados;
using Solribex.Mathematics.Model.TimeDate;

namespace Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasIntermitente.Dados
{
    /// <summary>
    /// Identidade de uma telemetria intermitente: o dispositivo aplicando, o sequencial e a data.
    /// </summary>
    public sealed record IdentidadeTelemetriaIntermitente
    {
        public IdentidadeTelemetriaIntermitente(IdentidadeDispositivoAplicando identidadeDispositivoAplicando, int sequencial, SolribexEpochDateTime data)
        {
            IdentidadeDispositivoAplicando = identidadeDispositivoAplicando;
            Sequencial = sequencial;
            Data = data;
        }

        public IdentidadeDispositivoAplicando IdentidadeDispositivoAplicando { get; }

        public int Sequencial { get; }

        public SolribexEpochDateTime Data { get; }
    }
}
