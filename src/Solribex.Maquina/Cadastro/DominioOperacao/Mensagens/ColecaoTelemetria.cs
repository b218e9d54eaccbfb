/*
 * Shared base for the per-device telemetry and alarm collections. The constructor fixes the
 * identity and copies the items once. Legend, painted sensor and visibility stay settable through
 * Definir, which raises PropertyChanged only when the value really changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Solribex.Maquina.Mensagens;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosAplicando.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados;
using Solribex.Mathematics.Model.Drawing;

namespace Solribex.Maquina.Cadastro.DominioOperacao.Mensagens
{
    /// <summary>
    /// Base das coleções de telemetrias e apontamentos de um dispositivo aplicando: os itens, a legenda, o sensor pintado e a visibilidade,
    /// avisando cada mudança.
    /// </summary>
    public abstract class ColecaoTelemetria<TItem> : MensagemNotificavel
    {
        LegendWithPaint legenda;
        IdentidadeSensor identidadeSensor;
        /// <summary>
        /// Starts true, so a new collection is visible without any notice being raised.
        /// </summary>
        bool visivel = true;

        protected ColecaoTelemetria(IdentidadeDispositivoAplicando identidadeSessao, LegendWithPaint legenda, IdentidadeSensor identidadeDoSensor, IEnumerable<TItem> telemetrias)
        {
            Identidade = identidadeSessao;
            this.legenda = legenda;
            identidadeSensor = identidadeDoSensor;
            // A null sequence becomes empty. The items are copied, so later changes to the source
            // sequence are not seen here.
            Itens = new ObservableCollection<TItem>(telemetrias ?? Array.Empty<TItem>());
        }

        public IdentidadeDispositivoAplicando Identidade { get; }

        public LegendWithPaint Legenda
        {
            get => legenda;
            set => Definir(ref legenda, value);
        }

        public IdentidadeSensor IdentidadeSensor
        {
            get => identidadeSensor;
            // IdentidadeSensor is a record, so a new instance with equal tipo and identificador
            // counts as no change and raises nothing.
            set => Definir(ref identidadeSensor, value);
        }

        public bool Visivel
        {
            get => visivel;
            set => Definir(ref visivel, value);
        }

        protected ObservableCollection<TItem> Itens { get; }
    }
}
