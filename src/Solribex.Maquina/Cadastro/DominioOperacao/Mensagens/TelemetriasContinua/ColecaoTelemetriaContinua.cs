using System.Collections.Generic;
using System.Collections.ObjectModel;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosAplicando.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasContinua.Dados;
using Solribex.Mathematics.Model.Drawing;

namespace Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasContinua
{
    /// <summary>
    /// Coleção de telemetrias contínuas de um dispositivo aplicando, com legenda, sensor pintado e visibilidade.
    /// </summary>
    public sealed class ColecaoTelemetriaContinua : ColecaoTelemetria<TelemetriaContinuaGeometria>
    {
        bool legendaSecao;

        public ColecaoTelemetriaContinua(IdentidadeDispositivoAplicando identidadeSessao, LegendWithPaint legenda, IdentidadeSensor identidadeDoSensor, IEnumerable<TelemetriaContinuaGeometria> telemetrias)
            : base(identidadeSessao, legenda, identidadeDoSensor, telemetrias)
        {
        }

        public ObservableCollection<TelemetriaContinuaGeometria> Telemetrias => Itens;

        /// <summary>
        /// Verdadeiro quando a legenda pinta cada seção separadamente.
        /// </summary>
        public bool LegendaSecao
        {
            get => legendaSecao;
            set => Definir(ref legendaSecao, value);
        }
    }
}
