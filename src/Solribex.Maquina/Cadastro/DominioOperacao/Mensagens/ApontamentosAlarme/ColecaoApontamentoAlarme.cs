/*
 * Groups the alarm records (apontamentos de alarme) of one dispositivo aplicando.
 * ColecaoTelemetria stores the identity, legend and painted sensor, and copies the items into an
 * observable collection.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosAplicando.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.ApontamentosAlarme.Dados;
using Solribex.Mathematics.Model.Drawing;

namespace Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.ApontamentosAlarme
{
    /// <summary>
    /// Coleção de apontamentos de alarme de um dispositivo aplicando, com legenda, sensor pintado e visibilidade.
    /// </summary>
    public sealed class ColecaoApontamentoAlarme : ColecaoTelemetria<ApontamentoAlarme>
    {
        /// <summary>
        /// A null telemetrias sequence gives an empty collection instead of an error.
        /// </summary>
        public ColecaoApontamentoAlarme(IdentidadeDispositivoAplicando identidadeSessao, LegendWithPaint legenda, IdentidadeSensor identidadeDoSensor, IEnumerable<ApontamentoAlarme> telemetrias)
            : base(identidadeSessao, legenda, identidadeDoSensor, telemetrias)
        {
        }

        /// <summary>
        /// Returns the base's single instance, so adds and removes made here raise its
        /// CollectionChanged.
        /// </summary>
        public ObservableCollection<ApontamentoAlarme> Alarmes => Itens;
    }
}
