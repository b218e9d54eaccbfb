/*
 * Record that identifies a summarized alarm entry by the applying device, the alarm and a coarse
 * date. Record equality compares all three values through their own Equals, so two identities
 * built from equal parts are interchangeable as keys.
 */
using Solribex.Maquina.Mensagens.ModuloControlador.Alarmes.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosAplicando.Dados;
using Solribex.Mathematics.Model.TimeDate;

namespace Solribex.Maquina.Mensagens.ModuloOperacao.ApontamentosAlarmeResumido.Dados
{
    /// <summary>
    /// Identidade de um apontamento de alarme resumido: o dispositivo aplicando, o alarme e a data.
    /// </summary>
    public sealed record IdentidadeApontamentoAlarmeResumido
    {
        /// <summary>
        /// No argument is checked, so a null component is stored as given and then takes part in
        /// equality.
        /// </summary>
        public IdentidadeApontamentoAlarmeResumido(IdentidadeDispositivoAplicando identidadeDispositivoAplicando, IdentidadeAlarme identidadeAlarme, CoarseSolribexEpochDateTime data)
        {
            IdentidadeDispositivoAplicando = identidadeDispositivoAplicando;
            IdentidadeAlarme = identidadeAlarme;
            Data = data;
        }

        public IdentidadeDispositivoAplicando IdentidadeDispositivoAplicando { get; }

        public IdentidadeAlarme IdentidadeAlarme { get; }

        public CoarseSolribexEpochDateTime Data { get; }
    }
}
