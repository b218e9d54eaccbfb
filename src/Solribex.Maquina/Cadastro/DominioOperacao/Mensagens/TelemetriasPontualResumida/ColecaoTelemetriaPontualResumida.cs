/*
 * Typed collection of summarised point telemetries for one dispositivo aplicando. Construction and
 * change notices come from ColecaoTelemetria and MensagemNotificavel.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosAplicando.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasPontualResumida.Dados;
using Solribex.Mathematics.Model.Drawing;

namespace Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasPontualResumida
{
    /// <summary>
    /// Coleção de telemetrias pontuais resumidas de um dispositivo aplicando, com legenda, sensor pintado e visibilidade.
    /// </summary>
    public sealed class ColecaoTelemetriaPontualResumida : ColecaoTelemetria<TelemetriaPontualResumida>
    {
        /// <summary>
        /// Setting Visivel, Legenda or IdentidadeSensor later to an equal value raises no
        /// PropertyChanged.
        /// </summary>
        public ColecaoTelemetriaPontualResumida(IdentidadeDispositivoAplicando identidadeSessao, LegendWithPaint legenda, IdentidadeSensor identidadeDoSensor, IEnumerable<TelemetriaPontualResumida> telemetrias)
            : base(identidadeSessao, legenda, identidadeDoSensor, telemetrias)
        {
        }

        /// <summary>
        /// Exposes the base's single ObservableCollection, so item edits here reach any
        /// CollectionChanged handler.
        /// </summary>
        public ObservableCollection<TelemetriaPontualResumida> Telemetrias => Itens;
    }
}
