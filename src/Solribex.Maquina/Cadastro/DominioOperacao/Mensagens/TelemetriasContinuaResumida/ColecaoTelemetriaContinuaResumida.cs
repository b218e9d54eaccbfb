/*
 * Keeps the summarised continuous telemetry geometries of one dispositivo aplicando, adding only a
 * typed name for the base's item collection. Identity, legend, painted sensor and visibility live
 * in ColecaoTelemetria.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosAplicando.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasContinuaResumida.Dados;
using Solribex.Mathematics.Model.Drawing;

namespace Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasContinuaResumida
{
    /// <summary>
    /// Coleção de telemetrias contínuas resumidas de um dispositivo aplicando, com legenda, sensor pintado e visibilidade.
    /// </summary>
    public sealed class ColecaoTelemetriaContinuaResumida : ColecaoTelemetria<TelemetriaContinuaResumidaGeometria>
    {
        /// <summary>
        /// Items are copied from telemetrias at construction, and null gives an empty collection.
        /// </summary>
        public ColecaoTelemetriaContinuaResumida(IdentidadeDispositivoAplicando identidadeSessao, LegendWithPaint legenda, IdentidadeSensor identidadeDoSensor, IEnumerable<TelemetriaContinuaResumidaGeometria> telemetrias)
            : base(identidadeSessao, legenda, identidadeDoSensor, telemetrias)
        {
        }

        /// <summary>
        /// Exposes the base's one ObservableCollection, so edits here fire CollectionChanged, not
        /// PropertyChanged.
        /// </summary>
        public ObservableCollection<TelemetriaContinuaResumidaGeometria> Telemetrias => Itens;
    }
}
