/*
 * Typed wrapper over ColecaoTelemetria for the intermittent telemetries of one dispositivo
 * aplicando. The base holds the state and raises notices for legend, sensor and visibility.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosAplicando.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasIntermitente.Dados;
using Solribex.Mathematics.Model.Drawing;

namespace Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasIntermitente
{
    /// <summary>
    /// Coleção de telemetrias intermitentes de um dispositivo aplicando, com legenda, sensor pintado e visibilidade.
    /// </summary>
    public sealed class ColecaoTelemetriaIntermitente : ColecaoTelemetria<TelemetriaIntermitente>
    {
        /// <summary>
        /// Identity is fixed here; only legend, sensor and visibility can change afterwards.
        /// </summary>
        public ColecaoTelemetriaIntermitente(IdentidadeDispositivoAplicando identidadeSessao, LegendWithPaint legenda, IdentidadeSensor identidadeDoSensor, IEnumerable<TelemetriaIntermitente> telemetrias)
            : base(identidadeSessao, legenda, identidadeDoSensor, telemetrias)
        {
        }

        /// <summary>
        /// Same instance on every read, so handlers attached to it stay valid for the collection's
        /// life.
        /// </summary>
        public ObservableCollection<TelemetriaIntermitente> Telemetrias => Itens;
    }
}
