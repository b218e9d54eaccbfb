/*
 * Holds the point telemetries of one dispositivo aplicando with their legend, painted sensor and
 * visibility, all kept by ColecaoTelemetria.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosAplicando.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasPontual.Dados;
using Solribex.Mathematics.Model.Drawing;

namespace Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasPontual
{
    /// <summary>
    /// Coleção de telemetrias pontuais de um dispositivo aplicando, com legenda, sensor pintado e visibilidade.
    /// </summary>
    public sealed class ColecaoTelemetriaPontual : ColecaoTelemetria<TelemetriaPontual>
    {
        /// <summary>
        /// Items are copied once here, so later changes to the source sequence do not reach this
        /// collection.
        /// </summary>
        public ColecaoTelemetriaPontual(IdentidadeDispositivoAplicando identidadeSessao, LegendWithPaint legenda, IdentidadeSensor identidadeDoSensor, IEnumerable<TelemetriaPontual> telemetrias)
            : base(identidadeSessao, legenda, identidadeDoSensor, telemetrias)
        {
        }

        /// <summary>
        /// Adds and removes on this collection raise CollectionChanged from the shared base
        /// instance.
        /// </summary>
        public ObservableCollection<TelemetriaPontual> Telemetrias => Itens;
    }
}
