/*
 * Defines the machine map view: a MapaShapeUI subclass built around a MapaComponentMaquina drawn
 * through SkiaSharp factories. It exposes bindable properties for the selected vehicle, its GPS
 * position and heading, alarm and telemetry collections, vehicles, implements, shape collections
 * and a few numeric settings. Every property wrapper skips SetValue when the new value equals the
 * current one, then raises PropertyChanged. The static callbacks here and in the other partial
 * file respond to a new value by moving event handlers from the old value to the new one and
 * redrawing through MapaComponentMaquina. The public methods also call that component directly for
 * images and vehicles.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using Solribex.Drawing.Application;
using Solribex.Drawing.Application.Screens;
using Solribex.Drawing.Presentation;
using Solribex.Drawing.Presentation.Screens.XF;
using Solribex.Drawing.Engine.SkiaSharp.Screens.SinglePrecision;
using Solribex.Mathematics.Infraestrutura;
using Solribex.Mathematics.Model;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Solribex.Mathematics.Model.Dimensions.PlaneDistance;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Mathematics.Model.GraphTheory;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.DispositivosTrabalhando;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.Trabalhos.Dados;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloVeiculo.Dados;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.Controladores;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.ApontamentosAlarme;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.ApontamentosAlarmeResumido;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasContinua;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasContinuaResumida;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasIntermitente;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasIntermitenteResumida;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasPontual;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasPontualResumida;
using Solribex.Presentation.View.Components.Maquina.MapaShape;
using Solribex.Presentation.View.Components.MapaShape;
using Xamarin.Forms;

namespace Solribex.Presentation.View.Components.XamarinForms.Maquina.Components
{
    public partial class MapaShapeMaquinaUI : MapaShapeUI
    {
        #region Constructors

        /// <summary>
        /// The base receives a new MapaComponentMaquina built with a SkiaSharp single-precision
        /// screen factory and a SkiaSharp image factory, plus a true flag. The cast then gives
        /// typed access to the component the base exposes as MapaComponent. It throws
        /// InvalidCastException if that component is not a MapaComponentMaquina.
        /// </summary>
        public MapaShapeMaquinaUI()
            : base(
                new MapaComponentMaquina(
                    screenFactory: new SkiaSinglePrecisionScreenFactory(),
                    imageFactory: new Solribex.Drawing.Engine.SkiaSharp.SkiaImageFactory()),
                 true)
        {
            MapaComponentMaquina = (MapaComponentMaquina)MapaComponent;
        }

        #endregion Constructors

        #region Propriedades Publicas

        /// <summary>
        /// Assigned once in the constructor. The clear, image and vehicle calls in this class and
        /// its callbacks go through it, while the heading callback reads NavigationMode from
        /// MapaComponent.
        /// </summary>
        public MapaComponentMaquina MapaComponentMaquina { get; }

        #endregion Propriedades Publicas

        #region Propriedades Bindable e Privadas

        private float velocidadeMinima = 1;

        /// <summary>
        /// Equals here is the static object.Equals, so null on either side is handled and
        /// DispositivoTrabalhando's own Equals decides sameness. Bindings write through SetValue
        /// directly, so this guard only covers code that assigns the property, such as
        /// VeiculosPropertyChanged setting it to null and then to the first vehicle.
        /// </summary>
        public DispositivoTrabalhando SelectedVehicle
        {
            get => (DispositivoTrabalhando)GetValue(SelectedVehicleProperty);
            set
            {
                if (Equals(SelectedVehicle, value))
                    return;

                SetValue(SelectedVehicleProperty, value);
                OnPropertyChanged(nameof(SelectedVehicle));
            }
        }

        /// <summary>
        /// EqualityComparer&lt;Position2D&gt;.Default uses Position2D's own equality, so storing an
        /// equal position does not call SetValue or raise PropertyChanged.
        /// </summary>
        public Position2D SelectedVehiclePosicaoGps
        {
            get
            {
                return (Position2D)GetValue(SelectedVehiclePosicaoGpsProperty);
            }
            set
            {
                if (EqualityComparer<Position2D>.Default.Equals(SelectedVehiclePosicaoGps, value))
                    return;

                SetValue(SelectedVehiclePosicaoGpsProperty, value);
                OnPropertyChanged(nameof(SelectedVehiclePosicaoGps));
            }
        }

        /// <summary>
        /// ArcDegree's == operator decides equality here. An equal heading returns before SetValue,
        /// so no rotation is requested through this setter.
        /// </summary>
        public ArcDegree SelectedVehicleGpsHeading
        {
            get
            {
                return (ArcDegree)GetValue(SelectedVehicleGpsHeadingProperty);
            }
            set
            {
                if (SelectedVehicleGpsHeading == value)
                    return;

                SetValue(SelectedVehicleGpsHeadingProperty, value);
                OnPropertyChanged(nameof(SelectedVehicleGpsHeading));
            }
        }

        /// <summary>
        /// For ObservableCollection, Equals is reference identity. Assigning the same instance
        /// returns early, while a different instance with identical contents still goes through
        /// SetValue.
        /// </summary>
        public ObservableCollection<ColecaoApontamentoAlarme> ColecaoDeColecaoApontamentoAlarme
        {
            get
            {
                return (ObservableCollection<ColecaoApontamentoAlarme>)GetValue(ColecaoDeColecaoApontamentoAlarmeProperty);
            }
            set
            {
                if (Equals(ColecaoDeColecaoApontamentoAlarme, value))
                    return;

                SetValue(ColecaoDeColecaoApontamentoAlarmeProperty, value);
                OnPropertyChanged(nameof(ColecaoDeColecaoApontamentoAlarme));
            }
        }

        /// <summary>
        /// Point telemetry. When this property is null, the same point primitives are cleared as
        /// for ColecaoDeColecaoApontamentoAlarme.
        /// </summary>
        public ObservableCollection<ColecaoTelemetriaPontual> ColecaoDeColecaoTelemetriaPontual
        {
            get
            {
                return (ObservableCollection<ColecaoTelemetriaPontual>)GetValue(ColecaoDeColecaoTelemetriaPontualProperty);
            }
            set
            {
                if (Equals(ColecaoDeColecaoTelemetriaPontual, value))
                    return;

                SetValue(ColecaoDeColecaoTelemetriaPontualProperty, value);
                OnPropertyChanged(nameof(ColecaoDeColecaoTelemetriaPontual));
            }
        }

        /// <summary>
        /// Intermittent telemetry, drawn as polylines by
        /// ColecaoDeColecaoTelemetriaIntermitentePropertyChanged.
        /// </summary>
        public ObservableCollection<ColecaoTelemetriaIntermitente> ColecaoDeColecaoTelemetriaIntermitente
        {
            get
            {
                return (ObservableCollection<ColecaoTelemetriaIntermitente>)GetValue(ColecaoDeColecaoTelemetriaIntermitenteProperty);
            }
            set
            {
                if (Equals(ColecaoDeColecaoTelemetriaIntermitente, value))
                    return;

                SetValue(ColecaoDeColecaoTelemetriaIntermitenteProperty, value);
                OnPropertyChanged(nameof(ColecaoDeColecaoTelemetriaIntermitente));
            }
        }

        /// <summary>
        /// Continuous telemetry. Items with LegendaSecao set get a different inner handler in the
        /// callback.
        /// </summary>
        public ObservableCollection<ColecaoTelemetriaContinua> ColecaoDeColecaoTelemetriaContinua
        {
            get
            {
                return (ObservableCollection<ColecaoTelemetriaContinua>)GetValue(ColecaoDeColecaoTelemetriaContinuaProperty);
            }
            set
            {
                if (Equals(ColecaoDeColecaoTelemetriaContinua, value))
                    return;

                SetValue(ColecaoDeColecaoTelemetriaContinuaProperty, value);
                OnPropertyChanged(nameof(ColecaoDeColecaoTelemetriaContinua));
            }
        }

        public ObservableCollection<ColecaoApontamentoAlarmeResumido> ColecaoDeColecaoApontamentoAlarmeResumido
        {
            get
            {
                return (ObservableCollection<ColecaoApontamentoAlarmeResumido>)GetValue(ColecaoDeColecaoApontamentoAlarmeResumidoProperty);
            }
            set
            {
                if (Equals(ColecaoDeColecaoApontamentoAlarmeResumido, value))
                    return;

                SetValue(ColecaoDeColecaoApontamentoAlarmeResumidoProperty, value);
                OnPropertyChanged(nameof(ColecaoDeColecaoApontamentoAlarmeResumido));
            }
        }

        /// <summary>
        /// Uses the same element type as ColecaoDeColecaoApontamentoAlarmeResumido but is a
        /// separate property. Its callback turns each alarm into a flag image instead of a
        /// primitive.
        /// </summary>
        public ObservableCollection<ColecaoApontamentoAlarmeResumido> Bandeiras
        {
            get
            {
                return (ObservableCollection<ColecaoApontamentoAlarmeResumido>)GetValue(BandeirasProperty);
            }
            set
            {
                if (Equals(Bandeiras, value))
                    return;

                SetValue(BandeirasProperty, value);
                OnPropertyChanged(nameof(Bandeiras));
            }
        }

        public ObservableCollection<ColecaoTelemetriaPontualResumida> ColecaoDeColecaoTelemetriaPontualResumida
        {
            get
            {
                return (ObservableCollection<ColecaoTelemetriaPontualResumida>)GetValue(ColecaoDeColecaoTelemetriaPontualResumidaProperty);
            }
            set
            {
                if (Equals(ColecaoDeColecaoTelemetriaPontualResumida, value))
                    return;

                SetValue(ColecaoDeColecaoTelemetriaPontualResumidaProperty, value);
                OnPropertyChanged(nameof(ColecaoDeColecaoTelemetriaPontualResumida));
            }
        }

        public ObservableCollection<ColecaoTelemetriaIntermitenteResumida> ColecaoDeColecaoTelemetriaIntermitenteResumida
        {
            get
            {
                return (ObservableCollection<ColecaoTelemetriaIntermitenteResumida>)GetValue(ColecaoDeColecaoTelemetriaIntermitenteResumidaProperty);
            }
            set
            {
                if (Equals(ColecaoDeColecaoTelemetriaIntermitenteResumida, value))
                    return;

                SetValue(ColecaoDeColecaoTelemetriaIntermitenteResumidaProperty, value);
                OnPropertyChanged(nameof(ColecaoDeColecaoTelemetriaIntermitenteResumida));
            }
        }

        public ObservableCollection<ColecaoTelemetriaContinuaResumida> ColecaoDeColecaoTelemetriaContinuaResumida
        {
            get
            {
                return (ObservableCollection<ColecaoTelemetriaContinuaResumida>)GetValue(ColecaoDeColecaoTelemetriaContinuaResumidaProperty);
            }
            set
            {
                if (Equals(ColecaoDeColecaoTelemetriaContinuaResumida, value))
                    return;

                SetValue(ColecaoDeColecaoTelemetriaContinuaResumidaProperty, value);
                OnPropertyChanged(nameof(ColecaoDeColecaoTelemetriaContinuaResumida));
            }
        }

        /// <summary>
        /// Replacing this collection clears and re-adds all vehicles and resets SelectedVehicle to
        /// the first vehicle, as VeiculosPropertyChanged shows.
        /// </summary>
        public ObservableCollection<DispositivoTrabalhando> Veiculos
        {
            get
            {
                return (ObservableCollection<DispositivoTrabalhando>)GetValue(VeiculosProperty);
            }
            set
            {
                if (Equals(Veiculos, value))
                    return;

                SetValue(VeiculosProperty, value);
                OnPropertyChanged(nameof(Veiculos));
            }
        }

        /// <summary>
        /// Replacing this collection clears and re-adds all implements and subscribes to each
        /// implement's Secoes.
        /// </summary>
        public ObservableCollection<Controlador> Implements
        {
            get
            {
                return (ObservableCollection<Controlador>)GetValue(ImplementsProperty);
            }
            set
            {
                if (Equals(Implements, value))
                    return;

                SetValue(ImplementsProperty, value);
                OnPropertyChanged(nameof(Implements));
            }
        }

        public ObservableCollection<InformacaoShapePonto> ColecaoDeInformacaoShapePonto
        {
            get
            {
                return (ObservableCollection<InformacaoShapePonto>)GetValue(ColecaoDeInformacaoShapePontoProperty);
            }
            set
            {
                if (Equals(ColecaoDeInformacaoShapePonto, value))
                    return;

                SetValue(ColecaoDeInformacaoShapePontoProperty, value);
                OnPropertyChanged(nameof(ColecaoDeInformacaoShapePonto));
            }
        }

        public ObservableCollection<InformacaoShapeLinha> ColecaoDeInformacaoShapeLinha
        {
            get
            {
                return (ObservableCollection<InformacaoShapeLinha>)GetValue(ColecaoDeInformacaoShapeLinhaProperty);
            }
            set
            {
                if (Equals(ColecaoDeInformacaoShapeLinha, value))
                    return;

                SetValue(ColecaoDeInformacaoShapeLinhaProperty, value);
                OnPropertyChanged(nameof(ColecaoDeInformacaoShapeLinha));
            }
        }

        public ObservableCollection<InformacaoShapePoligono> ColecaoDeInformacaoShapePoligono
        {
            get
            {
                return (ObservableCollection<InformacaoShapePoligono>)GetValue(ColecaoDeInformacaoShapePoligonoProperty);
            }
            set
            {
                if (Equals(ColecaoDeInformacaoShapePoligono, value))
                    return;

                SetValue(ColecaoDeInformacaoShapePoligonoProperty, value);
                OnPropertyChanged(nameof(ColecaoDeInformacaoShapePoligono));
            }
        }

        /// <summary>
        /// A second group of shape collections with the same element types as
        /// ColecaoDeInformacaoShapePonto and its siblings, held in separate bindable properties.
        /// </summary>
        public ObservableCollection<InformacaoShapePonto> ColecaoDeInformacaoShapePontoMutable
        {
            get
            {
                return (ObservableCollection<InformacaoShapePonto>)GetValue(ColecaoDeInformacaoShapePontoMutableProperty);
            }
            set
            {
                if (Equals(ColecaoDeInformacaoShapePontoMutable, value))
                    return;

                SetValue(ColecaoDeInformacaoShapePontoMutableProperty, value);
                OnPropertyChanged(nameof(ColecaoDeInformacaoShapePontoMutable));
            }
        }

        public ObservableCollection<InformacaoShapeLinha> ColecaoDeInformacaoShapeLinhaMutable
        {
            get
            {
                return (ObservableCollection<InformacaoShapeLinha>)GetValue(ColecaoDeInformacaoShapeLinhaMutableProperty);
            }
            set
            {
                if (Equals(ColecaoDeInformacaoShapeLinhaMutable, value))
                    return;

                SetValue(ColecaoDeInformacaoShapeLinhaMutableProperty, value);
                OnPropertyChanged(nameof(ColecaoDeInformacaoShapeLinhaMutable));
            }
        }

        public ObservableCollection<InformacaoShapePoligono> ColecaoDeInformacaoShapePoligonoMutable
        {
            get
            {
                return (ObservableCollection<InformacaoShapePoligono>)GetValue(ColecaoDeInformacaoShapePoligonoMutableProperty);
            }
            set
            {
                if (Equals(ColecaoDeInformacaoShapePoligonoMutable, value))
                    return;

                SetValue(ColecaoDeInformacaoShapePoligonoMutableProperty, value);
                OnPropertyChanged(nameof(ColecaoDeInformacaoShapePoligonoMutable));
            }
        }

        /// <summary>
        /// Compared with ==, and NaN never equals itself. Assigning double.NaN while the value is
        /// already NaN still calls SetValue and raises PropertyChanged.
        /// </summary>
        public double DistanciaMinimaKdTreeEnMetros
        {
            get
            {
                return (double)GetValue(DistanciaMinimaKdTreeEnMetrosProperty);
            }
            set
            {
                if (DistanciaMinimaKdTreeEnMetros == value)
                    return;

                SetValue(DistanciaMinimaKdTreeEnMetrosProperty, value);
                OnPropertyChanged(nameof(DistanciaMinimaKdTreeEnMetros));
            }
        }

        /// <summary>
        /// ManobraInfo is compared with Equals, so equality is decided by ManobraInfo's own Equals,
        /// or by reference if it does not override it.
        /// </summary>
        public ManobraInfo ManobraInfo
        {
            get
            {
                return (ManobraInfo)GetValue(ManobraInfoProperty);
            }
            set
            {
                if (Equals(ManobraInfo, value))
                    return;
                SetValue(ManobraInfoProperty, value);
                OnPropertyChanged(nameof(ManobraInfo));
            }
        }

        /// <summary>
        /// Uses the same == check as DistanciaMinimaKdTreeEnMetros, so the same NaN rule applies.
        /// </summary>
        public double EscalaVeiculos
        {
            get
            {
                return (double)GetValue(EscalaVeiculosProperty);
            }
            set
            {
                if (EscalaVeiculos == value)
                    return;

                SetValue(EscalaVeiculosProperty, value);
                OnPropertyChanged(nameof(EscalaVeiculos));
            }
        }
        #endregion Propriedades Bindable e Privadas

        #region Metodos Publicos

        /// <summary>
        /// Passes the flag straight to the component; the view keeps no visibility state of its
        /// own.
        /// </summary>
        public void HideShowAllImages(bool show)
        {
            MapaComponentMaquina.HideShowAllImages(show);
        }
        /// <summary>
        /// The flag image is looked up under the key "Bandeira" in ImageIndexDictionary. If nothing
        /// is registered under that key, the call does nothing.
        /// </summary>
        public void HideShowBandera(bool show)
        {
            if (MapaComponentMaquina.ImageIndexDictionary.TryGetValue("Bandeira", out var index))
            {
                MapaComponentMaquina.HideShowSpecificImage(show, index);
            }
        }
        /// <summary>
        /// Besides clearing the component's vehicles, it empties VehiclesIndexDictionary and sets
        /// CurrentVehiclesIndex to -1. This way no index from the old vehicle set survives into the
        /// next AddVehicle calls.
        /// </summary>
        protected override void ClearAllVehicles()
        {
            MapaComponentMaquina.ClearAllVehicles();
            MapaComponentMaquina.VehiclesIndexDictionary.Clear();
            CurrentVehiclesIndex = -1;
        }

        #endregion Metodos Publicos

        #region Metodos Privados

        /// <summary>
        /// Here oldValue == newValue compares object references. For a different vehicle the change
        /// goes to SetSelectedVehicle, which takes no argument and so works from the instance's
        /// current state.
        /// </summary>
        private static void SelectedVehiclePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is MapaShapeMaquinaUI viewInstance)
            {
                if (oldValue == newValue)
                    return;

                viewInstance.SetSelectedVehicle();
            }
        }

        /// <summary>
        /// The values arrive as objects, so == compares references. Equal ArcDegree values held in
        /// different objects are not treated as the same and still cause a rotation.
        /// </summary>
        private static void SelectedVehicleGpsHeadingPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is MapaShapeMaquinaUI viewInstance)
            {
                if (oldValue == newValue)
                    return;

                // In navigation mode the heading goes to the navigation-mode rotation. Otherwise
                // the compass rotation gets the heading with -1 as its second argument.
                if (viewInstance.MapaComponent.NavigationMode)
                    viewInstance.RotateVehicleNavigationModeAbsoluteAngle((ArcDegree)newValue);
                else
                    viewInstance.RotateVehicleCompasAbsoluteAngle((ArcDegree)newValue, -1);

                viewInstance.OnPropertyChanged(nameof(SelectedVehicleGpsHeading));
            }
        }

        /// <summary>
        /// Follows the same order as the callbacks in the other partial file: swap the outer
        /// handler, raise PropertyChanged, move the per-item Alarmes and PropertyChanged handlers,
        /// then clear or redraw.
        /// </summary>
        private static void ColecaoDeColecaoApontamentoAlarmePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is MapaShapeMaquinaUI viewInstance)
            {
                var collectionSourceOld = oldValue as INotifyCollectionChanged;

                if ((collectionSourceOld != null))
                {
                    collectionSourceOld.CollectionChanged -= viewInstance.ColecaoApontamentoAlarme_CollectionChanged;
                }
                viewInstance.OnPropertyChanged(nameof(ColecaoDeColecaoApontamentoAlarme));

                var collectionSourceNew = newValue as INotifyCollectionChanged;

                if ((collectionSourceNew != null))
                {
                    collectionSourceNew.CollectionChanged += viewInstance.ColecaoApontamentoAlarme_CollectionChanged;
                }

                // Items are rewired only when the value is an
                // ObservableCollection<ColecaoApontamentoAlarme>. Each item's Alarmes must be a
                // non-null INotifyCollectionChanged, or the cast or the -= throws.
                if (oldValue is ObservableCollection<ColecaoApontamentoAlarme> colecaoOld)
                    foreach (var item in colecaoOld)
                    {
                        ((INotifyCollectionChanged)item.Alarmes).CollectionChanged -= viewInstance.ApontamentoAlarme_CollectionChanged;
                        item.PropertyChanged -= viewInstance.ApontamentoAlarme_PropertyChanged;
                    }

                if (newValue is ObservableCollection<ColecaoApontamentoAlarme> colecaoNew)
                    foreach (var item in colecaoNew)
                    {
                        ((INotifyCollectionChanged)item.Alarmes).CollectionChanged += viewInstance.ApontamentoAlarme_CollectionChanged;
                        item.PropertyChanged += viewInstance.ApontamentoAlarme_PropertyChanged;
                    }

                // Null clears point primitives with onlyMarked true. The point-telemetry and
                // summarized-alarm callbacks make the same call, so setting any of these
                // properties to null runs the same clear.
                if (viewInstance.ColecaoDeColecaoApontamentoAlarme == null)
                {
                    viewInstance.MapaComponentMaquina.ClearPontosPrimitives(onlyMarked: true);
                }
                else
                {
                    // Each inner alarm collection goes to CriarApontamentoAlarme in order. An
                    // empty outer collection draws nothing and clears nothing.
                    foreach (var item in viewInstance.ColecaoDeColecaoApontamentoAlarme)
                    {
                        viewInstance.CriarApontamentoAlarme(item);
                    }
                }
                viewInstance.OnPropertyChanged(nameof(ColecaoDeColecaoApontamentoAlarme));
            }
        }

        /// <summary>
        /// Point telemetry uses the alarm callback's sequence. Inner Telemetrias changes go to
        /// TelemetriasPontoal_CollectionChanged, and item changes go to
        /// ColecaoTelemetriaPontual_PropertyChanged.
        /// </summary>
        private static void ColecaoDeColecaoTelemetriaPontualPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is MapaShapeMaquinaUI viewInstance)
            {
                var collectionSourceOld = oldValue as INotifyCollectionChanged;

                if ((collectionSourceOld != null))
                {
                    collectionSourceOld.CollectionChanged -= viewInstance.ColecaoTelemetriaPontual_CollectionChanged;
                }
                viewInstance.OnPropertyChanged(nameof(ColecaoDeColecaoTelemetriaPontual));

                var collectionSourceNew = newValue as INotifyCollectionChanged;

                if ((collectionSourceNew != null))
                {
                    collectionSourceNew.CollectionChanged += viewInstance.ColecaoTelemetriaPontual_CollectionChanged;
                }

                if (oldValue is ObservableCollection<ColecaoTelemetriaPontual> colecaoOld)
                    foreach (var item in colecaoOld)
                    {
                        ((INotifyCollectionChanged)item.Telemetrias).CollectionChanged -= viewInstance.TelemetriasPontoal_CollectionChanged;
                        item.PropertyChanged -= viewInstance.ColecaoTelemetriaPontual_PropertyChanged;
                    }

                if (newValue is ObservableCollection<ColecaoTelemetriaPontual> colecaoNew)
                    foreach (var item in colecaoNew)
                    {
                        ((INotifyCollectionChanged)item.Telemetrias).CollectionChanged += viewInstance.TelemetriasPontoal_CollectionChanged;
                        item.PropertyChanged += viewInstance.ColecaoTelemetriaPontual_PropertyChanged;
                    }

                // With two inner collections, CriarTelemetriaPontoal runs twice. Only a null value
                // clears anything.
                if (viewInstance.ColecaoDeColecaoTelemetriaPontual == null)
                {
                    viewInstance.MapaComponentMaquina.ClearPontosPrimitives(onlyMarked: true);
                }
                else
                {
                    foreach (var item in viewInstance.ColecaoDeColecaoTelemetriaPontual)
                    {
                        viewInstance.CriarTelemetriaPontoal(item);
                    }
                }
                viewInstance.OnPropertyChanged(nameof(ColecaoDeColecaoTelemetriaPontual));
            }
        }

        /// <summary>
        /// Intermittent telemetry uses the same sequence. Each item's Telemetrias must be a
        /// non-null INotifyCollectionChanged.
        /// </summary>
        private static void ColecaoDeColecaoTelemetriaIntermitentePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is MapaShapeMaquinaUI viewInstance)
            {
                var collectionSourceOld = oldValue as INotifyCollectionChanged;

                if ((collectionSourceOld != null))
                {
                    collectionSourceOld.CollectionChanged -= viewInstance.ColecaoTelemetriaIntermitente_CollectionChanged;
                }
                viewInstance.OnPropertyChanged(nameof(ColecaoDeColecaoTelemetriaIntermitente));

                var collectionSourceNew = newValue as INotifyCollectionChanged;

                if ((collectionSourceNew != null))
                {
                    collectionSourceNew.CollectionChanged += viewInstance.ColecaoTelemetriaIntermitente_CollectionChanged;
                }

                if (oldValue is ObservableCollection<ColecaoTelemetriaIntermitente> colecaoOld)
                    foreach (var item in colecaoOld)
                    {
                        ((INotifyCollectionChanged)item.Telemetrias).CollectionChanged -= viewInstance.TelemetriasIntermitente_CollectionChanged;
                        item.PropertyChanged -= viewInstance.TelemetriaIntermitente_PropertyChanged;
                    }

                if (newValue is ObservableCollection<ColecaoTelemetriaIntermitente> colecaoNew)
                    foreach (var item in colecaoNew)
                    {
                        ((INotifyCollectionChanged)item.Telemetrias).CollectionChanged += viewInstance.TelemetriasIntermitente_CollectionChanged;
                        item.PropertyChanged += viewInstance.TelemetriaIntermitente_PropertyChanged;
                    }

                // Null clears polyline primitives with onlyMarked true. Otherwise
                // CriarTelemetriaIntermitente runs once per inner collection, without clearing
                // first.
                if (viewInstance.ColecaoDeColecaoTelemetriaIntermitente == null)
                {
                    viewInstance.MapaComponentMaquina.ClearPolyLinePrimitives(onlyMarked: true);
                }
                else
                {
                    foreach (var item in viewInstance.ColecaoDeColecaoTelemetriaIntermitente)
                    {
                        viewInstance.CriarTelemetriaIntermitente(item);
                    }
                }
                viewInstance.OnPropertyChanged(nameof(ColecaoDeColecaoTelemetriaIntermitente));
            }
        }
        #endregion Metodos Privados

    }
}
