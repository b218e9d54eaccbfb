/*
 * Groups the summarised intermittent telemetries of one dispositivo aplicando. ColecaoTelemetria
 * copies the items and notifies changes to legend, painted sensor and visibility.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosAplicando.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasIntermitenteResumida.Dados;
using Solribex.Mathematics.Model.Drawing;

namespace Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasIntermitenteResumida
{
    /// <summary>
    /// Coleção de telemetrias intermitentes resumidas de um dispositivo aplicando, com legenda, sensor pintado e visibilidade.
    /// </summary>
    public sealed class ColecaoTelemetriaIntermitenteResumida : ColecaoTelemetria<TelemetriaIntermitenteResumida>
    {
        /// <summary>
        /// The arguments go to the base unchanged; a null sequence becomes an empty collection
        /// instead of throwing.
        /// </summary>
        public ColecaoTelemetriaIntermitenteResumida(IdentidadeDispositivoAplicando identidadeSessao, LegendWithPaint legenda, IdentidadeSensor identidadeDoSensor, IEnumerable<TelemetriaIntermitenteResumida> telemetrias)
            : base(identidadeSessao, legenda, identidadeDoSensor, telemetrias)
        {
        }

        /// <summary>
        /// Returns the protected Itens under a public typed name, so every item change goes through
        /// this one instance.
        /// </summary>
        public ObservableCollection<TelemetriaIntermitenteResumida> Telemetrias => Itens;
    }
}
