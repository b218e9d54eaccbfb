/*
 * Keeps the map control's drawn primitives in step with its bound data by reacting to
 * bindable-property changes and to changes inside the observable collections it shows. For each
 * shape collection property (lines, polygons, and the mutable points, lines and polygons), the
 * callback moves the collection-level CollectionChanged handler and the per-item handlers from the
 * old collection to the new one. It then raises the property change and redraws the shapes from
 * the new collection. Scalar properties (KdTree minimum distance, maneuver info, vehicle scale)
 * are passed straight to MapaComponent or MapaComponentMaquina. The alarm and point-telemetry
 * collection handlers subscribe to each added item and draw it; on removal they detach it and
 * clear its layer, found through an index dictionary keyed by Identidade. The mutable callbacks
 * clear their primitives before redrawing, while the plain line and polygon callbacks redraw
 * without clearing first.
 */
using SkiaSharp;
using System.Collections.ObjectModel;
using System.Linq;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.Dados;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.Trabalhos.Dados;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloCamera.Dados;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloFases.Dados;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloVeiculo.Dados;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ItensBase.ApontamentoEstatisticas.Telemetrias;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.ApontamentosAlarme;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasPontual;
using Solribex.Maquina.Embarcado.Componentes.Mensagens;
using Solribex.Maquina.Mensagens;
using Solribex.Presentation.View.Components.Maquina.MapaShape;
using Xamarin.Forms;

namespace Solribex.Presentation.View.Components.XamarinForms.Maquina.Components
{
    public partial class MapaShapeMaquinaUI : MapaShapeUI
    {
        #region event

        /// <summary>
        /// Runs when the ColecaoDeInformacaoShapeLinha value is replaced. Changes to items inside
        /// the collection go through the CollectionChanged handlers wired here instead.
        /// </summary>
        static void ColecaoDeInformacaoShapeLinhaPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Both values are typed object, so == compares references: assigning the same
            // collection instance again exits here with no rewiring or redraw. A bindable that is
            // not a MapaShapeMaquinaUI is also ignored.
            if (bindable is not MapaShapeMaquinaUI map || oldValue == newValue)
            {
                return;
            }
            if (oldValue is ObservableCollection<InformacaoShapeLinha> colecaoDeInformacaoShapeLinhaOld)
            {
                // Detaching from the old collection before attaching to the new one stops
                // add/remove notifications of a discarded collection from still reaching this map.
                colecaoDeInformacaoShapeLinhaOld.CollectionChanged -= map.ColecaoInformacaoShapeLinha_CollectionChanged;

            }
            // Raised between the detach and attach steps; Xamarin.Forms has already stored the new
            // value, so listeners read it through the property getter.
            map.OnPropertyChanged(nameof(ColecaoDeInformacaoShapeLinha));
            if (newValue is ObservableCollection<InformacaoShapeLinha> colecaoDeInformacaoShapeLinhaNew)
            {
                colecaoDeInformacaoShapeLinhaNew.CollectionChanged += map.ColecaoInformacaoShapeLinha_CollectionChanged;
            }
            if (oldValue is ObservableCollection<InformacaoShapeLinha> coletionInformacaoOld)
            {
                // Handlers come from InformacaoShapeLinha_CollectionChanged(i) and
                // InformacaoShapeLinha_PropertyChanged(i), so each item's subscription is tied to
                // its position i in the collection at the time of wiring.
                for (int i = 0; i < coletionInformacaoOld.Count; i++)
                {
                    var item = coletionInformacaoOld[i];
                    item.Linhas.CollectionChanged -= map.InformacaoShapeLinha_CollectionChanged(i);
                    item.PropertyChanged -= map.InformacaoShapeLinha_PropertyChanged(i);
                }
            }
            if (newValue is ObservableCollection<InformacaoShapeLinha> coletionInformacaoNew)
            {
                for (int i = 0; i < coletionInformacaoNew.Count; i++)
                {
                    var item = coletionInformacaoNew[i];
                    // Each item's Linhas collection and the item itself are both observed, so
                    // changes to the line list and to other item properties reach the map along
                    // with the item's index.
                    item.Linhas.CollectionChanged += map.InformacaoShapeLinha_CollectionChanged(i);
                    item.PropertyChanged += map.InformacaoShapeLinha_PropertyChanged(i);
                }
            }
            // Reads the property rather than newValue. A null value clears the polyline primitives
            // on MapaComponentMaquina (passing false) and returns before the drawing loop.
            if (map.ColecaoDeInformacaoShapeLinha == null)
            {
                map.MapaComponentMaquina.ClearPolyLinePrimitives(false);
                return;
            }
            // Every item is drawn with -1 as the index argument; this callback does not clear
            // existing polylines beforehand.
            foreach (var item in map.ColecaoDeInformacaoShapeLinha)
            {
                map.CriarInformacaoShapeLinha(item, -1);
            }
        }
        /// <summary>
        /// Same detach, notify, attach and redraw sequence as the line callback, applied to
        /// ColecaoDeInformacaoShapePoligono, its items' Poligonos and the polygon handler family.
        /// </summary>
        static void ColecaoDeInformacaoShapePoligonoPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Reference comparison on object values; reassigning the same instance changes
            // nothing.
            if (bindable is not MapaShapeMaquinaUI map || oldValue == newValue)
            {
                return;
            }
            if (oldValue is ObservableCollection<InformacaoShapePoligono> colecaoDeInformacaoShapePoligonoOld)
            {
                colecaoDeInformacaoShapePoligonoOld.CollectionChanged -= map.ColecaoInformacaoShapePoligono_CollectionChanged;

            }
            map.OnPropertyChanged(nameof(ColecaoDeInformacaoShapePoligono));
            if (newValue is ObservableCollection<InformacaoShapePoligono> colecaoDeInformacaoShapePoligonoNew)
            {
                colecaoDeInformacaoShapePoligonoNew.CollectionChanged += map.ColecaoInformacaoShapePoligono_CollectionChanged;
            }
            if (oldValue is ObservableCollection<InformacaoShapePoligono> coletionInformacaoOld)
            {
                for (int i = 0; i < coletionInformacaoOld.Count; i++)
                {
                    var item = coletionInformacaoOld[i];
                    item.Poligonos.CollectionChanged -= map.InformacaoShapePoligono_CollectionChanged(i);
                    item.PropertyChanged -= map.InformacaoShapePoligono_PropertyChanged(i);
                }
            }
            if (newValue is ObservableCollection<InformacaoShapePoligono> coletionInformacaoNew)
            {
                for (int i = 0; i < coletionInformacaoNew.Count; i++)
                {
                    var item = coletionInformacaoNew[i];
                    // Per-index handler factories, as in the line callback, over each item's
                    // Poligonos.
                    item.Poligonos.CollectionChanged += map.InformacaoShapePoligono_CollectionChanged(i);
                    item.PropertyChanged += map.InformacaoShapePoligono_PropertyChanged(i);
                }
            }
            // Null empties the polygon primitives with false and returns. Otherwise every item is
            // drawn with -1, again without clearing first.
            if (map.ColecaoDeInformacaoShapePoligono == null)
            {
                map.MapaComponentMaquina.ClearPolygonoPrimitives(false);
                return;
            }
            foreach (var item in map.ColecaoDeInformacaoShapePoligono)
            {
                map.CriarInformacaoShapePoligono(item, -1);
            }
        }

        /// <summary>
        /// Callback for ColecaoDeInformacaoShapePontoMutable. It uses the same detach, notify and
        /// attach order but clears and draws through this class's own mutable point methods.
        /// </summary>
        static void ColecaoDeInformacaoPontoMutablePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is not MapaShapeMaquinaUI map || oldValue == newValue)
            {
                return;
            }
            if (oldValue is ObservableCollection<InformacaoShapePonto> colecaoDeInformacaoShapePontoOld)
            {
                colecaoDeInformacaoShapePontoOld.CollectionChanged -= map.ColecaoInformacaoShapePontoMutable_CollectionChanged;

            }
            map.OnPropertyChanged(nameof(ColecaoDeInformacaoShapePontoMutable));
            if (newValue is ObservableCollection<InformacaoShapePonto> colecaoDeInformacaoShapePontoNew)
            {
                colecaoDeInformacaoShapePontoNew.CollectionChanged += map.ColecaoInformacaoShapePontoMutable_CollectionChanged;
            }
            if (oldValue is ObservableCollection<InformacaoShapePonto> coletionInformacaoOld)
            {
                for (int i = 0; i < coletionInformacaoOld.Count; i++)
                {
                    var item = coletionInformacaoOld[i];
                    // Handlers are fetched per index i, for each item's Pontos collection and for
                    // the item itself.
                    item.Pontos.CollectionChanged -= map.InformacaoShapePontoMutable_CollectionChanged(i);
                    item.PropertyChanged -= map.InformacaoShapePontoMutable_PropertyChanged(i);
                }
            }
            if (newValue is ObservableCollection<InformacaoShapePonto> coletionInformacaoNew)
            {
                for (int i = 0; i < coletionInformacaoNew.Count; i++)
                {
                    var item = coletionInformacaoNew[i];
                    item.Pontos.CollectionChanged += map.InformacaoShapePontoMutable_CollectionChanged(i);
                    item.PropertyChanged += map.InformacaoShapePontoMutable_PropertyChanged(i);
                }
            }
            // Null clears the mutable point primitives with true and returns. A non-null
            // collection clears them with false and then redraws every item, so no point from the
            // previous collection is left behind by this path.
            if (map.ColecaoDeInformacaoShapePontoMutable == null)
            {
                map.ClearPontosPrimitivesMutable(true);
                return;
            }
            map.ClearPontosPrimitivesMutable(false);
            foreach (var item in map.ColecaoDeInformacaoShapePontoMutable)
            {
                // -1 is passed as the index for every item in the full redraw.
                map.CriarInformacaoPontoMutable(item, -1);
            }
        }

        /// <summary>
        /// Mutable line variant: the same wiring with the Mutable handler family over Linhas,
        /// ClearPolyLinePrimitivesMutable and CriarInformacaoLinhaMutable.
        /// </summary>
        static void ColecaoDeInformacaoShapeLinhaMutablePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is not MapaShapeMaquinaUI map || oldValue == newValue)
            {
                return;
            }
            if (oldValue is ObservableCollection<InformacaoShapeLinha> colecaoDeInformacaoShapeLinhaOld)
            {
                colecaoDeInformacaoShapeLinhaOld.CollectionChanged -= map.ColecaoInformacaoShapeLinhaMutable_CollectionChanged;
            }
            map.OnPropertyChanged(nameof(ColecaoDeInformacaoShapeLinhaMutable));
            if (newValue is ObservableCollection<InformacaoShapeLinha> colecaoDeInformacaoShapeLinhaNew)
            {
                colecaoDeInformacaoShapeLinhaNew.CollectionChanged += map.ColecaoInformacaoShapeLinhaMutable_CollectionChanged;
            }
            if (oldValue is ObservableCollection<InformacaoShapeLinha> coletionInformacaoOld)
            {
                for (int i = 0; i < coletionInformacaoOld.Count; i++)
                {
                    var item = coletionInformacaoOld[i];
                    item.Linhas.CollectionChanged -= map.InformacaoShapeLinhaMutable_CollectionChanged(i);
                    item.PropertyChanged -= map.InformacaoShapeLinhaMutable_PropertyChanged(i);
                }
            }
            if (newValue is ObservableCollection<InformacaoShapeLinha> coletionInformacaoNew)
            {
                for (int i = 0; i < coletionInformacaoNew.Count; i++)
                {
                    var item = coletionInformacaoNew[i];
                    item.Linhas.CollectionChanged += map.InformacaoShapeLinhaMutable_CollectionChanged(i);
                    item.PropertyChanged += map.InformacaoShapeLinhaMutable_PropertyChanged(i);
                }
            }
            // true is passed when the collection becomes null, and false before redrawing a
            // non-null collection.
            if (map.ColecaoDeInformacaoShapeLinhaMutable == null)
            {
                map.ClearPolyLinePrimitivesMutable(true);
                return;
            }
            // The loop below rebuilds the mutable lines from the current collection after this
            // clear, rather than adding to what was drawn before.
            map.ClearPolyLinePrimitivesMutable(false);
            foreach (var item in map.ColecaoDeInformacaoShapeLinhaMutable)
            {
                map.CriarInformacaoLinhaMutable(item, -1);
            }
        }

        /// <summary>
        /// Mutable polygon variant, over Poligonos, with ClearPolygonoPrimitivesMutable and
        /// CriarInformacaoPoligonoMutable.
        /// </summary>
        static void ColecaoDeInformacaoShapePoligonoMutablePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is not MapaShapeMaquinaUI map || oldValue == newValue)
            {
                return;
            }
            if (oldValue is ObservableCollection<InformacaoShapePoligono> colecaoDeInformacaoShapePoligonoOld)
            {
                colecaoDeInformacaoShapePoligonoOld.CollectionChanged -= map.ColecaoInformacaoShapePoligonoMutable_CollectionChanged;

            }
            map.OnPropertyChanged(nameof(ColecaoDeInformacaoShapePoligonoMutable));
            if (newValue is ObservableCollection<InformacaoShapePoligono> colecaoDeInformacaoShapePoligonoNew)
            {
                colecaoDeInformacaoShapePoligonoNew.CollectionChanged += map.ColecaoInformacaoShapePoligonoMutable_CollectionChanged;
            }
            if (oldValue is ObservableCollection<InformacaoShapePoligono> coletionInformacaoOld)
            {
                for (int i = 0; i < coletionInformacaoOld.Count; i++)
                {
                    var item = coletionInformacaoOld[i];
                    item.Poligonos.CollectionChanged -= map.InformacaoShapePoligonoMutable_CollectionChanged(i);
                    item.PropertyChanged -= map.InformacaoShapePoligonoMutable_PropertyChanged(i);
                }
            }
            if (newValue is ObservableCollection<InformacaoShapePoligono> coletionInformacaoNew)
            {
                for (int i = 0; i < coletionInformacaoNew.Count; i++)
                {
                    var item = coletionInformacaoNew[i];
                    item.Poligonos.CollectionChanged += map.InformacaoShapePoligonoMutable_CollectionChanged(i);
                    item.PropertyChanged += map.InformacaoShapePoligonoMutable_PropertyChanged(i);
                }
            }
            // Same clear pattern as the mutable lines: true and return on null, otherwise false
            // followed by a full redraw.
            if (map.ColecaoDeInformacaoShapePoligonoMutable == null)
            {
                map.ClearPolygonoPrimitivesMutable(true);
                return;
            }
            map.ClearPolygonoPrimitivesMutable(false);
            foreach (var item in map.ColecaoDeInformacaoShapePoligonoMutable)
            {
                map.CriarInformacaoPoligonoMutable(item, -1);
            }
        }
        /// <summary>
        /// Forwards the bound distance to MapaComponent.DistanciaMinimaKdTree.
        /// </summary>
        static void DistanciaMinimaKdTreeEnMetrosPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // For boxed doubles, == compares box references, so this check only catches the very
            // same boxed instance. An equal value in a new box goes through and is simply assigned
            // again.
            if (bindable is not MapaShapeMaquinaUI map || oldValue == newValue)
            {
                return;
            }
            // The unboxing cast needs the bound value to be a double; null or any other type
            // throws here. Change notification is raised only after the map component holds the
            // new value.
            map.MapaComponent.DistanciaMinimaKdTree = (double)newValue;
            map.OnPropertyChanged(nameof(DistanciaMinimaKdTreeEnMetros));
        }

        /// <summary>
        /// Forwards maneuver data to MapaComponent.SetManobra.
        /// </summary>
        static void ManobraInfoPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is not MapaShapeMaquinaUI map || oldValue == newValue)
            {
                return;
            }
            // Null or any non-ManobraInfo value returns without calling SetManobra or raising a
            // change, so the maneuver set earlier stays on the map component.
            if (newValue is not ManobraInfo manobraInfo)
            {
                return;
            }
            // Size, Paint, Position, Angle and Direita are passed exactly as they are in the
            // ManobraInfo.
            map.MapaComponent.SetManobra(manobraInfo.Size, manobraInfo.Paint, manobraInfo.Position, manobraInfo.Angle, manobraInfo.Direita);
            map.OnPropertyChanged(nameof(ManobraInfo));
        }

        /// <summary>
        /// Vehicle scale goes to MapaComponentMaquina.SetEscalaVehiculos, with the same
        /// boxed-double comparison and cast rule as the KdTree distance.
        /// </summary>
        static void EscalaVeiculosPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is not MapaShapeMaquinaUI map || oldValue == newValue)
            {
                return;
            }
            map.MapaComponentMaquina.SetEscalaVehiculos((double)newValue);
            map.OnPropertyChanged(nameof(EscalaVeiculos));
        }

        /// <summary>
        /// Resets implement state in three parts that belong together: the drawn implements on the
        /// map component, its ImplementIndexDictionary, and CurrentImplementIndex set back to -1 so
        /// no index refers into the emptied dictionary.
        /// </summary>
        private void ClearAllImplements()
        {
            MapaComponentMaquina.ClearAllImplements();
            MapaComponentMaquina.ImplementIndexDictionary.Clear();
            CurrentImplementIndex = -1;
        }
        /// <summary>
        /// Handles item-level changes of the alarm collection. Replace and Move actions match no
        /// case and have no effect.
        /// </summary>
        private void ColecaoApontamentoAlarme_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    foreach (ColecaoApontamentoAlarme item in e.NewItems)
                    {
                        // Removes before adding. Method-group delegates on the same instance
                        // compare equal, so an item added a second time still ends up with exactly
                        // one subscription per handler.
                        item.Alarmes.CollectionChanged -= ApontamentoAlarme_CollectionChanged;
                        item.PropertyChanged -= ApontamentoAlarme_PropertyChanged;

                        item.Alarmes.CollectionChanged += ApontamentoAlarme_CollectionChanged;
                        item.PropertyChanged += ApontamentoAlarme_PropertyChanged;

                        // The item is drawn after wiring, so later changes to its Alarmes or its
                        // properties are already observed.
                        CriarApontamentoAlarme(item);
                    }
                    break;
                // Items to detach are OldItems minus NewItems. A plain Remove on
                // ObservableCollection carries the removed item in OldItems and null in NewItems:
                // with OldItems [A], currentCollection stays empty, so A is detached and cleared.
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    var currentCollection = new System.Collections.ObjectModel.Collection<ColecaoApontamentoAlarme>();
                    if (e.NewItems != null)
                        foreach (ColecaoApontamentoAlarme item in e.NewItems)
                        {
                            currentCollection.Add(item);
                        }

                    var oldCollection = new System.Collections.ObjectModel.Collection<ColecaoApontamentoAlarme>();
                    if (e.OldItems != null)
                        foreach (ColecaoApontamentoAlarme item in e.OldItems)
                        {
                            oldCollection.Add(item);
                        }

                    // Except also drops duplicates, so an item listed twice in OldItems is handled
                    // once.
                    foreach (var item in oldCollection.Except(currentCollection))
                    {
                        item.Alarmes.CollectionChanged -= ApontamentoAlarme_CollectionChanged;
                        item.PropertyChanged -= ApontamentoAlarme_PropertyChanged;
                        // The layer index is looked up by Identidade through the
                        // TelemetriaPontualLayerPontosIndexDictionary indexer. An Identidade with
                        // no entry throws KeyNotFoundException and stops the loop.
                        ClearSpecificColecaoApontamentoAlarme(MapaComponentMaquina.TelemetriaPontualLayerPontosIndexDictionary[item.Identidade]);
                    }
                    break;
                // Reset carries no item list, so no per-item handlers are detached here; every
                // point primitive is cleared with true.
                case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
                    ClearPontosPrimitives(true);
                    break;
            }
        }

        /// <summary>
        /// Same pattern as the alarm handler, for point telemetry. Add wires Telemetrias and
        /// PropertyChanged and draws the item, Remove detaches it and clears its layer, and Reset
        /// clears all point primitives.
        /// </summary>
        private void ColecaoTelemetriaPontual_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    foreach (ColecaoTelemetriaPontual item in e.NewItems)
                    {
                        // Detaching and then attaching keeps a re-added item at one subscription
                        // per handler.
                        item.Telemetrias.CollectionChanged -= TelemetriasPontoal_CollectionChanged;
                        item.PropertyChanged -= ColecaoTelemetriaPontual_PropertyChanged;

                        item.Telemetrias.CollectionChanged += TelemetriasPontoal_CollectionChanged;
                        item.PropertyChanged += ColecaoTelemetriaPontual_PropertyChanged;

                        CriarTelemetriaPontoal(item);
                    }
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    var currentCollection = new System.Collections.ObjectModel.Collection<ColecaoTelemetriaPontual>();
                    if (e.NewItems != null)
                        foreach (ColecaoTelemetriaPontual item in e.NewItems)
                        {
                            currentCollection.Add(item);
                        }

                    var oldCollection = new System.Collections.ObjectModel.Collection<ColecaoTelemetriaPontual>();
                    if (e.OldItems != null)
                        foreach (ColecaoTelemetriaPontual item in e.OldItems)
                        {
                            oldCollection.Add(item);
                        }

                    // Old items not present in NewItems; for an ordinary Remove, that is every
                    // removed item.
                    foreach (var item in oldCollection.Except(currentCollection))
                    {
                        item.Telemetrias.CollectionChanged -= TelemetriasPontoal_CollectionChanged;
                        item.PropertyChanged -= ColecaoTelemetriaPontual_PropertyChanged;
                        // ClearSpecificLayerPontos gets the layer index stored for the item's
                        // Identidade; a missing key throws KeyNotFoundException.
                        ClearSpecificLayerPontos(MapaComponentMaquina.TelemetriaPontualLayerPontosIndexDictionary[item.Identidade]);
                    }
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
                    ClearPontosPrimitives(true);
                    break;
            }
        }

        #endregion event

    }
}
