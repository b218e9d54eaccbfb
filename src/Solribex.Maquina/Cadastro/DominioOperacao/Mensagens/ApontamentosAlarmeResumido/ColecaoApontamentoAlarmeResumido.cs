/*
 * Holds the summarised alarm records of one dispositivo aplicando, each a position with an
 * occurrence count. ColecaoTelemetria stores the identity, legend and painted sensor, and copies
 * the items once.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosAplicando.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.ApontamentosAlarmeResumido.Dados;
using Solribex.Mathematics.Model.Drawing;

namespace Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.ApontamentosAlarmeResumido
{
    /// <summary>
    /// Coleção de apontamentos de alarme resumidos de um dispositivo aplicando, com legenda, sensor pintado e visibilidade.
    /// </summary>
    public sealed class ColecaoApontamentoAlarmeResumido : ColecaoTelemetria<ApontamentoAlarmeResumido>
    {
        /// <summary>
        /// The legend and sensor can be replaced later through the base setters, which notify only
        /// when the new value differs.
        /// </summary>
        public ColecaoApontamentoAlarmeResumido(IdentidadeDispositivoAplicando identidadeSessao, LegendWithPaint legenda, IdentidadeSensor identidadeDoSensor, IEnumerable<ApontamentoAlarmeResumido> telemetrias)
            : base(identidadeSessao, legenda, identidadeDoSensor, telemetrias)
        {
        }

        /// <summary>
        /// Same instance as the base's Itens on every read, so item edits here raise
        /// CollectionChanged.
        /// </summary>
        public ObservableCollection<ApontamentoAlarmeResumido> Alarmes => Itens;
    }
}
