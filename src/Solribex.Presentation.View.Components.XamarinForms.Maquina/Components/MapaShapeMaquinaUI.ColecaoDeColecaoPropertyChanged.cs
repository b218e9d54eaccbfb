/*
 * Keeps the map's event subscriptions and drawn content in step when one of its bindable
 * collection properties gets a new value. Each of the five collection-of-collections callbacks
 * follows the same order: move the outer CollectionChanged handler from the old value to the new
 * one, raise PropertyChanged, move per-item handlers on each inner collection, then clear a
 * drawing group on MapaComponentMaquina if the property is now null or redraw each inner
 * collection. The vehicle callback always clears and re-adds vehicles and picks a selection. The
 * implement callback always clears and re-adds implements. The shape-point callback binds its
 * per-item handlers by list position.
 */
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using System.Collections.Immutable;
using Xamarin.Forms;
using Solribex.Mathematics.Model;
using Solribex.Drawing.Presentation;
using Solribex.Drawing.Engine;
using Solribex.Drawing.Application.Maping;
using Solribex.Presentation.View.Components.Maquina.MapaShape;
using Solribex.Presentation.View.Components.Maquina;
using Solribex.Presentation.View.Components.XamarinForms.View;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.DispositivosTrabalhando;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.Trabalhos.Dados;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasContinua;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasPontualResumida;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasIntermitenteResumida;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.ApontamentosAlarmeResumido;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasContinuaResumida;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.Controladores;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.Controladores.Secoes;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.Controladores.Secoes.FlagColor;

namespace Solribex.Presentation.View.Components.XamarinForms.Maquina.Components
{
    public partial class MapaShapeMaquinaUI : MapaShapeUI
    {
        #region ColecaoDeColecaoTelemetriaContinua

        /// <summary>
        /// Runs after ColecaoDeColecaoTelemetriaContinua has been given a new value, with the
        /// collections before and after as oldValue and newValue. It ignores any bindable that is
        /// not a MapaShapeMaquinaUI.
        /// </summary>
        private static void ColecaoDeColecaoTelemetriaContinuaPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            MapaShapeMaquinaUI mapa = bindable as MapaShapeMaquinaUI;
            if (mapa == null) return;

            // The old outer collection is detached first, so adds and removes on a collection that
            // was replaced no longer reach this map.
            if (oldValue is INotifyCollectionChanged)
                ((INotifyCollectionChanged)oldValue).CollectionChanged -= mapa.ColecaoTelemetriaContinuas_CollectionChanged;
            // PropertyChanged is raised here, after the old outer handler is removed, and again at
            // the end, once the primitives have been cleared or created.
            mapa.OnPropertyChanged("ColecaoDeColecaoTelemetriaContinua");

            if (newValue is INotifyCollectionChanged)
                ((INotifyCollectionChanged)newValue).CollectionChanged += mapa.ColecaoTelemetriaContinuas_CollectionChanged;

            // Inner handlers move only when the value is an ObservableCollection of this item
            // type. Each item's Telemetrias must be non-null and implement
            // INotifyCollectionChanged, or the cast or the -= throws.
            if (oldValue is ObservableCollection<ColecaoTelemetriaContinua>)
            {
                foreach (ColecaoTelemetriaContinua it in ((ObservableCollection<ColecaoTelemetriaContinua>)oldValue))
                {
                    // LegendaSecao decides which handler watches the item's Telemetrias. Removal
                    // reads the flag again, so it detaches the matching handler only if
                    // LegendaSecao still has the value it had when the handler was attached.
                    if (it.LegendaSecao)
                        ((INotifyCollectionChanged)it.Telemetrias).CollectionChanged -= mapa.TelemetriasContinuasSecao_CollectionChanged;
                    else
                        ((INotifyCollectionChanged)it.Telemetrias).CollectionChanged -= mapa.TelemetriasContinuas_CollectionChanged;
                    it.PropertyChanged -= mapa.TelemetriaContinua_PropertyChanged;
                }
            }
            if (newValue is ObservableCollection<ColecaoTelemetriaContinua>)
            {
                foreach (ColecaoTelemetriaContinua it in ((ObservableCollection<ColecaoTelemetriaContinua>)newValue))
                {
                    if (it.LegendaSecao)
                        ((INotifyCollectionChanged)it.Telemetrias).CollectionChanged += mapa.TelemetriasContinuasSecao_CollectionChanged;
                    else
                        ((INotifyCollectionChanged)it.Telemetrias).CollectionChanged += mapa.TelemetriasContinuas_CollectionChanged;

                    it.PropertyChanged += mapa.TelemetriaContinua_PropertyChanged;
                }
            }
            // The getter returns the value just stored, so this tests newValue. Only null clears
            // the polygon primitives, with onlyMarked true. A non-null value is passed collection
            // by collection to CriarTelemetriaContinua, and nothing is cleared first.
            if (mapa.ColecaoDeColecaoTelemetriaContinua == null)
            {
                mapa.MapaComponentMaquina.ClearPolygonoPrimitives(true);
            }
            else
            {
                // With three inner collections, CriarTelemetriaContinua runs three times, in
                // collection order. An empty outer collection draws nothing and clears nothing.
                foreach (ColecaoTelemetriaContinua it in mapa.ColecaoDeColecaoTelemetriaContinua)
                {
                    mapa.CriarTelemetriaContinua(it);
                }
            }

            mapa.OnPropertyChanged("ColecaoDeColecaoTelemetriaContinua");
        }
        #endregion

        #region ColecaoDeColecaoApontamentoAlarmeResumido

        /// <summary>
        /// Summarized alarms use the same sequence. Each item's Alarmes collection and its own
        /// PropertyChanged are watched.
        /// </summary>
        private static void ColecaoDeColecaoApontamentoAlarmeResumidoPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            MapaShapeMaquinaUI mapa = bindable as MapaShapeMaquinaUI;
            if (mapa == null) return;

            if (oldValue is INotifyCollectionChanged)
                ((INotifyCollectionChanged)oldValue).CollectionChanged -= mapa.ColecaoApontamentoAlarmeResumido_CollectionChanged;
            mapa.OnPropertyChanged("ColecaoDeColecaoApontamentoAlarmeResumido");

            if (newValue is INotifyCollectionChanged)
                ((INotifyCollectionChanged)newValue).CollectionChanged += mapa.ColecaoApontamentoAlarmeResumido_CollectionChanged;

            if (oldValue is ObservableCollection<ColecaoApontamentoAlarmeResumido>)
            {
                foreach (ColecaoApontamentoAlarmeResumido it in ((ObservableCollection<ColecaoApontamentoAlarmeResumido>)oldValue))
                {
                    ((INotifyCollectionChanged)it.Alarmes).CollectionChanged -= mapa.ApontamentoAlarmeResumido_CollectionChanged;
                    it.PropertyChanged -= mapa.ApontamentoAlarmeResumido_PropertyChanged;
                }
            }
            if (newValue is ObservableCollection<ColecaoApontamentoAlarmeResumido>)
            {
                foreach (ColecaoApontamentoAlarmeResumido it in ((ObservableCollection<ColecaoApontamentoAlarmeResumido>)newValue))
                {
                    ((INotifyCollectionChanged)it.Alarmes).CollectionChanged += mapa.ApontamentoAlarmeResumido_CollectionChanged;
                    it.PropertyChanged += mapa.ApontamentoAlarmeResumido_PropertyChanged;
                }
            }
            // A null value clears point primitives with onlyMarked true. This is the same call
            // that the alarm and point-telemetry callbacks in the other partial file make.
            if (mapa.ColecaoDeColecaoApontamentoAlarmeResumido == null)
            {
                mapa.MapaComponentMaquina.ClearPontosPrimitives(true);
            }
            else
            {
                foreach (ColecaoApontamentoAlarmeResumido it in mapa.ColecaoDeColecaoApontamentoAlarmeResumido)
                {
                    mapa.CriarApontamentoAlarmeResumido(it);
                }
            }

            mapa.OnPropertyChanged("ColecaoDeColecaoApontamentoAlarmeResumido");
        }
        #endregion

        #region Bandeiras

        /// <summary>
        /// Bandeiras holds the same item type as ColecaoDeColecaoApontamentoAlarmeResumido but is
        /// wired separately. Inner Alarmes changes go to BandeirasAlarmes_CollectionChanged, and
        /// item PropertyChanged is not watched at all.
        /// </summary>
        private static void BandeirasPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            MapaShapeMaquinaUI mapa = bindable as MapaShapeMaquinaUI;
            if (mapa == null) return;

            if (oldValue is INotifyCollectionChanged)
                ((INotifyCollectionChanged)oldValue).CollectionChanged -= mapa.Bandeiras_CollectionChanged;
            mapa.OnPropertyChanged("Bandeiras");

            if (newValue is INotifyCollectionChanged)
                ((INotifyCollectionChanged)newValue).CollectionChanged += mapa.Bandeiras_CollectionChanged;

            if (oldValue is ObservableCollection<ColecaoApontamentoAlarmeResumido>)
            {
                foreach (ColecaoApontamentoAlarmeResumido it in ((ObservableCollection<ColecaoApontamentoAlarmeResumido>)oldValue))
                {
                    ((INotifyCollectionChanged)it.Alarmes).CollectionChanged -= mapa.BandeirasAlarmes_CollectionChanged;
                }
            }
            if (newValue is ObservableCollection<ColecaoApontamentoAlarmeResumido>)
            {
                foreach (ColecaoApontamentoAlarmeResumido it in ((ObservableCollection<ColecaoApontamentoAlarmeResumido>)newValue))
                {
                    ((INotifyCollectionChanged)it.Alarmes).CollectionChanged += mapa.BandeirasAlarmes_CollectionChanged;
                }
            }
            // A null value removes images through ClearAllImages rather than clearing a primitive
            // group. Otherwise every alarm of every inner collection becomes one AddBandeira call.
            // For example, inner collections holding 3 and 2 alarms give 5 calls.
            if (mapa.Bandeiras == null)
            {
                mapa.ClearAllImages();
            }
            else
            {
                foreach (ColecaoApontamentoAlarmeResumido it in mapa.Bandeiras)
                {
                    foreach (Solribex.Maquina.Mensagens.ModuloOperacao.ApontamentosAlarmeResumido.Dados.ApontamentoAlarmeResumido alarme in it.Alarmes)
                    {
                        mapa.AddBandeira(alarme);
                    }
                }
            }

            mapa.OnPropertyChanged("Bandeiras");
        }
        #endregion

        #region ColecaoDeColecaoTelemetriaPontualResumida

        /// <summary>
        /// Summarized point telemetry uses the same sequence. Inner Telemetrias and item property
        /// changes each go to their own handler.
        /// </summary>
        private static void ColecaoDeColecaoTelemetriaPontualResumidaPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            MapaShapeMaquinaUI mapa = bindable as MapaShapeMaquinaUI;
            if (mapa == null) return;

            if (oldValue is INotifyCollectionChanged)
                ((INotifyCollectionChanged)oldValue).CollectionChanged -= mapa.ColecaoTelemetriaPontualResumida_CollectionChanged;
            mapa.OnPropertyChanged("ColecaoDeColecaoTelemetriaPontualResumida");

            if (newValue is INotifyCollectionChanged)
                ((INotifyCollectionChanged)newValue).CollectionChanged += mapa.ColecaoTelemetriaPontualResumida_CollectionChanged;

            if (oldValue is ObservableCollection<ColecaoTelemetriaPontualResumida>)
            {
                foreach (ColecaoTelemetriaPontualResumida it in ((ObservableCollection<ColecaoTelemetriaPontualResumida>)oldValue))
                {
                    ((INotifyCollectionChanged)it.Telemetrias).CollectionChanged -= mapa.TelemetriaPontualResumida_CollectionChanged;
                    it.PropertyChanged -= mapa.TelemetriaPontualResumida_PropertyChanged;
                }
            }
            if (newValue is ObservableCollection<ColecaoTelemetriaPontualResumida>)
            {
                foreach (ColecaoTelemetriaPontualResumida it in ((ObservableCollection<ColecaoTelemetriaPontualResumida>)newValue))
                {
                    ((INotifyCollectionChanged)it.Telemetrias).CollectionChanged += mapa.TelemetriaPontualResumida_CollectionChanged;
                    it.PropertyChanged += mapa.TelemetriaPontualResumida_PropertyChanged;
                }
            }
            // Null clears the point-array primitives. Otherwise CriarTelemetriaPontualResumida
            // runs once per inner collection.
            if (mapa.ColecaoDeColecaoTelemetriaPontualResumida == null)
            {
                mapa.MapaComponentMaquina.ClearPontosArrayPrimitives(true);
            }
            else
            {
                foreach (ColecaoTelemetriaPontualResumida it in mapa.ColecaoDeColecaoTelemetriaPontualResumida)
                {
                    mapa.CriarTelemetriaPontualResumida(it);
                }
            }

            mapa.OnPropertyChanged("ColecaoDeColecaoTelemetriaPontualResumida");
        }
        #endregion

        #region ColecaoDeColecaoTelemetriaIntermitenteResumida

        /// <summary>
        /// Summarized intermittent telemetry uses the same sequence, so each item's Telemetrias
        /// must likewise be a non-null INotifyCollectionChanged.
        /// </summary>
        private static void ColecaoDeColecaoTelemetriaIntermitenteResumidaPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            MapaShapeMaquinaUI mapa = bindable as MapaShapeMaquinaUI;
            if (mapa == null) return;

            if (oldValue is INotifyCollectionChanged)
                ((INotifyCollectionChanged)oldValue).CollectionChanged -= mapa.ColecaoTelemetriaIntermitenteResumida_CollectionChanged;
            mapa.OnPropertyChanged("ColecaoDeColecaoTelemetriaIntermitenteResumida");

            if (newValue is INotifyCollectionChanged)
                ((INotifyCollectionChanged)newValue).CollectionChanged += mapa.ColecaoTelemetriaIntermitenteResumida_CollectionChanged;

            if (oldValue is ObservableCollection<ColecaoTelemetriaIntermitenteResumida>)
            {
                foreach (ColecaoTelemetriaIntermitenteResumida it in ((ObservableCollection<ColecaoTelemetriaIntermitenteResumida>)oldValue))
                {
                    ((INotifyCollectionChanged)it.Telemetrias).CollectionChanged -= mapa.TelemetriaIntermitenteResumida_CollectionChanged;
                    it.PropertyChanged -= mapa.TelemetriaIntermitenteResumida_PropertyChanged;
                }
            }
            if (newValue is ObservableCollection<ColecaoTelemetriaIntermitenteResumida>)
            {
                foreach (ColecaoTelemetriaIntermitenteResumida it in ((ObservableCollection<ColecaoTelemetriaIntermitenteResumida>)newValue))
                {
                    ((INotifyCollectionChanged)it.Telemetrias).CollectionChanged += mapa.TelemetriaIntermitenteResumida_CollectionChanged;
                    it.PropertyChanged += mapa.TelemetriaIntermitenteResumida_PropertyChanged;
                }
            }
            // Null clears the polyline-array primitives. Otherwise
            // CriarTelemetriaIntermitenteResumida runs once per inner collection.
            if (mapa.ColecaoDeColecaoTelemetriaIntermitenteResumida == null)
            {
                mapa.MapaComponentMaquina.ClearPolylinesArrayPrimitives(true);
            }
            else
            {
                foreach (ColecaoTelemetriaIntermitenteResumida it in mapa.ColecaoDeColecaoTelemetriaIntermitenteResumida)
                {
                    mapa.CriarTelemetriaIntermitenteResumida(it);
                }
            }

            mapa.OnPropertyChanged("ColecaoDeColecaoTelemetriaIntermitenteResumida");
        }
        #endregion

        #region ColecaoDeColecaoTelemetriaContinuaResumida

        /// <summary>
        /// Summarized continuous telemetry uses the same sequence with its own pair of item
        /// handlers.
        /// </summary>
        private static void ColecaoDeColecaoTelemetriaContinuaResumidaPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            MapaShapeMaquinaUI mapa = bindable as MapaShapeMaquinaUI;
            if (mapa == null) return;

            if (oldValue is INotifyCollectionChanged)
                ((INotifyCollectionChanged)oldValue).CollectionChanged -= mapa.ColecaoTelemetriaContinuaResumida_CollectionChanged;
            mapa.OnPropertyChanged("ColecaoDeColecaoTelemetriaContinuaResumida");

            if (newValue is INotifyCollectionChanged)
                ((INotifyCollectionChanged)newValue).CollectionChanged += mapa.ColecaoTelemetriaContinuaResumida_CollectionChanged;

            if (oldValue is ObservableCollection<ColecaoTelemetriaContinuaResumida>)
            {
                foreach (ColecaoTelemetriaContinuaResumida it in ((ObservableCollection<ColecaoTelemetriaContinuaResumida>)oldValue))
                {
                    ((INotifyCollectionChanged)it.Telemetrias).CollectionChanged -= mapa.TelemetriaContinuaResumida_CollectionChanged;
                    it.PropertyChanged -= mapa.TelemetriaContinuaResumida_PropertyChanged;
                }
            }
            if (newValue is ObservableCollection<ColecaoTelemetriaContinuaResumida>)
            {
                foreach (ColecaoTelemetriaContinuaResumida it in ((ObservableCollection<ColecaoTelemetriaContinuaResumida>)newValue))
                {
                    ((INotifyCollectionChanged)it.Telemetrias).CollectionChanged += mapa.TelemetriaContinuaResumida_CollectionChanged;
                    it.PropertyChanged += mapa.TelemetriaContinuaResumida_PropertyChanged;
                }
            }
            // Null clears the polygon-array primitives. Otherwise CriarTelemetriaContinuaResumida
            // runs once per inner collection.
            if (mapa.ColecaoDeColecaoTelemetriaContinuaResumida == null)
            {
                mapa.MapaComponentMaquina.ClearPolygonArrayPrimitives(true);
            }
            else
            {
                foreach (ColecaoTelemetriaContinuaResumida it in mapa.ColecaoDeColecaoTelemetriaContinuaResumida)
                {
                    mapa.CriarTelemetriaContinuaResumida(it);
                }
            }
            mapa.OnPropertyChanged("ColecaoDeColecaoTelemetriaContinuaResumida");
        }
        #endregion

        /// <summary>
        /// Here oldValue == newValue compares object references, so assigning the same collection
        /// instance again returns at once. Unlike the callbacks above, PropertyChanged is raised
        /// only once, before the vehicles are rebuilt.
        /// </summary>
        private static void VeiculosPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            MapaShapeMaquinaUI mapa = bindable as MapaShapeMaquinaUI;
            if (mapa == null || oldValue == newValue) return;

            if (oldValue is INotifyCollectionChanged oldCollection)
                oldCollection.CollectionChanged -= mapa.Veiculos_CollectionChanged;
            mapa.OnPropertyChanged("Veiculos");

            if (newValue is INotifyCollectionChanged newCollection)
                newCollection.CollectionChanged += mapa.Veiculos_CollectionChanged;

            // Both branches clear all vehicles, which also empties VehiclesIndexDictionary and
            // sets CurrentVehiclesIndex to -1. Both also drop the selection, so no vehicle from
            // the old collection stays selected.
            if (mapa.Veiculos == null)
            {
                mapa.ClearAllVehicles();
                mapa.SelectedVehicle = null;
            }
            else
            {
                mapa.ClearAllVehicles();
                mapa.SelectedVehicle = null;
                // The first vehicle reached while SelectedVehicle is still null becomes selected.
                // For [A, B, C], A is selected on the first pass, and B and C are only added. An
                // empty collection leaves the selection null.
                foreach (DispositivoTrabalhando veiculo in mapa.Veiculos)
                {
                    mapa.AddVehicle(veiculo);

                    if (mapa.SelectedVehicle == null)
                        mapa.SelectedVehicle = veiculo;
                }
            }
        }

        /// <summary>
        /// Uses the same reference check and outer handler swap as the vehicle callback.
        /// </summary>
        private static void ImplementsPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            MapaShapeMaquinaUI mapa = bindable as MapaShapeMaquinaUI;
            if (mapa == null || oldValue == newValue) return;

            if (oldValue is INotifyCollectionChanged oldCollection)
                oldCollection.CollectionChanged -= mapa.Implements_CollectionChanged;
            mapa.OnPropertyChanged("Implements");

            if (newValue is INotifyCollectionChanged newCollection)
                newCollection.CollectionChanged += mapa.Implements_CollectionChanged;

            // ClearAllImplements runs before the null check, so assigning null still removes the
            // drawn implements.
            mapa.ClearAllImplements();
            if (mapa.Implements == null)
                return;

            // Each implement's Secoes gets a handler built from its Identidade. The -= removes an
            // earlier subscription only if OnSecoesControlador_CollectionChanged returns a
            // delegate equal to the one attached before, because delegate removal matches by
            // equality. Secoes must be a non-null INotifyCollectionChanged.
            foreach (Controlador implement in mapa.Implements)
            {
                mapa.AddImplement(implement);
                ((INotifyCollectionChanged)implement.Secoes).CollectionChanged -= mapa.OnSecoesControlador_CollectionChanged(implement.Identidade);
                ((INotifyCollectionChanged)implement.Secoes).CollectionChanged += mapa.OnSecoesControlador_CollectionChanged(implement.Identidade);
            }
        }

        /// <summary>
        /// Here the outer handler moves only when the value is an
        /// ObservableCollection&lt;InformacaoShapePonto&gt;, not for any INotifyCollectionChanged.
        /// </summary>
        private static void ColecaoDeInformacaoShapePontoPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            MapaShapeMaquinaUI mapa = bindable as MapaShapeMaquinaUI;
            if (mapa == null || oldValue == newValue) return;

            if (oldValue is ObservableCollection<InformacaoShapePonto> oldCollection)
                oldCollection.CollectionChanged -= mapa.ColecaoInformacaoShapePonto_CollectionChanged;
            mapa.OnPropertyChanged("ColecaoDeInformacaoShapePonto");

            if (newValue is ObservableCollection<InformacaoShapePonto> newCollection)
                newCollection.CollectionChanged += mapa.ColecaoInformacaoShapePonto_CollectionChanged;

            // The loops are indexed because each handler is built from the item's position i. An
            // item at index 2 gets handlers made from 2. Removal passes the item's current index,
            // which matches the index used when subscribing only if the collection kept that
            // order.
            if (oldValue is ObservableCollection<InformacaoShapePonto> oldV)
            {
                for (int i = 0; i < oldV.Count; i++)
                {
                    InformacaoShapePonto it = oldV[i];
                    ((INotifyCollectionChanged)it.Pontos).CollectionChanged -= mapa.InformacaoShapePonto_CollectionChanged(i);
                    it.PropertyChanged -= mapa.InformacaoShapePonto_PropertyChanged(i);
                }
            }
            if (newValue is ObservableCollection<InformacaoShapePonto> newV)
            {
                for (int i = 0; i < newV.Count; i++)
                {
                    InformacaoShapePonto it = newV[i];
                    ((INotifyCollectionChanged)it.Pontos).CollectionChanged += mapa.InformacaoShapePonto_CollectionChanged(i);
                    it.PropertyChanged += mapa.InformacaoShapePonto_PropertyChanged(i);
                }
            }
            // Point primitives are cleared with onlyMarked false here, while the alarm callbacks
            // pass true to the same method. Each shape is drawn with -1 as the second argument,
            // and no PropertyChanged is raised after the redraw.
            if (mapa.ColecaoDeInformacaoShapePonto == null)
            {
                mapa.MapaComponentMaquina.ClearPontosPrimitives(false);
            }
            else
            {
                foreach (InformacaoShapePonto it in mapa.ColecaoDeInformacaoShapePonto)
                {
                    mapa.CriarInformacaoShapePonto(it, -1);
                }
            }
        }

    }
}
