/*
 * Connects a Xamarin.Forms bindable view to a MapaComponentMaquina, which it builds with SkiaSharp
 * screen and image factories. The bound data covers vehicles, implements, alarm records, point,
 * intermittent and continuous telemetry with their summarized forms, and shape points, lines and
 * polygons; each becomes map layers. Each bindable property has a static callback that moves event
 * handlers from the old collection and its inner items to the new one, then hands every item to
 * the component. Instance handlers then follow later adds, removals, resets and property edits.
 * Layer positions are kept in identity-to-index dictionaries on the component, and base-class
 * Current...Index counters advance them, so the order in which items are created decides their
 * indices.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Solribex.Drawing.Application;
using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Drawing.Engine.SkiaSharp;
using Solribex.Drawing.Engine.SkiaSharp.Screens.SinglePrecision;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.DispositivosTrabalhando;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.Trabalhos.Dados;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.Controladores;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.ApontamentosAlarme;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.ApontamentosAlarmeResumido;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasContinua;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasContinuaResumida;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasIntermitente;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasIntermitenteResumida;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasPontual;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasPontualResumida;
using Solribex.Maquina.Mensagens.ModuloCapacidade.Dispositivos.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosAplicando.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.ApontamentosAlarme.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.ApontamentosAlarmeResumido.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasContinua.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasContinuaResumida.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasIntermitente.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasIntermitenteResumida.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasPontual.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasPontualResumida.Dados;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Presentation.View.Components.Maquina.MapaShape;
using Solribex.Presentation.View.Components.MapaShape.Layers.KDTree;
using Solribex.Presentation.View.Components.Relatorio;
using Xamarin.Forms;

namespace Solribex.Presentation.View.Components.XamarinForms.Maquina
{
    /// <summary>
    /// Esta classe implementa a prestentation do componente MapaShapeMaquina em plataformas Xamarin com SkiaSharp
    /// </summary>
    public class MapaShapeMaquinaUI : MapaShapeUI
    {

        #region Constantes

        #region MandatoryProperty

        /// <summary>
        /// Esta propriedade define qual é o Trator selecionado no Mapa
        /// </summary>
        /// <value>
        /// <see cref="DispositivoTrabalhando"/> que será definido como selecionado.
        /// </value>
        public static readonly BindableProperty SelectedVehicleProperty = BindableProperty.Create(nameof(SelectedVehicle),
            typeof(DispositivoTrabalhando), typeof(MapaShapeMaquinaUI), null, BindingMode.OneWay, null,
            SelectedVehiclePropertyChanged);

        /// <summary>
        /// Esta propriedade define a coleção de coleções de apontamentos de alarme que serão apresentados na map shap
        /// </summary>
        public static readonly BindableProperty ColecaoDeColecaoApontamentoAlarmeProperty = BindableProperty.Create(
            nameof(ColecaoDeColecaoApontamentoAlarme),
            typeof(ObservableCollection<ColecaoApontamentoAlarme>), typeof(MapaShapeMaquinaUI), null,
            BindingMode.OneWay, null, ColecaoDeColecaoApontamentoAlarmePropertyChanged);

        /// <summary>
        /// Esta propriedade define a coleção de coleções de telemetrias pontuais que serão apresentados na map shap
        /// </summary>
        public static readonly BindableProperty ColecaoDeColecaoTelemetriaPontualProperty = BindableProperty.Create(
            nameof(ColecaoDeColecaoTelemetriaPontual),
            typeof(ObservableCollection<ColecaoTelemetriaPontual>), typeof(MapaShapeMaquinaUI), null,
            BindingMode.OneWay, null, ColecaoDeColecaoTelemetriaPontualPropertyChanged);

        /// <summary>
        /// Esta propriedade define a coleção de coleções de telemetrias intermitentes que serão apresentados na map shap
        /// </summary>
        public static readonly BindableProperty ColecaoDeColecaoTelemetriaIntermitenteProperty = BindableProperty.Create(
            nameof(ColecaoDeColecaoTelemetriaIntermitente),
            typeof(ObservableCollection<ColecaoTelemetriaIntermitente>), typeof(MapaShapeMaquinaUI), null,
            BindingMode.OneWay, null, ColecaoDeColecaoTelemetriaIntermitentePropertyChanged);

        /// <summary>
        /// Esta propriedade define a coleção de coleções de telemetrias continuas que serão apresentados na map shap
        /// </summary>
        public static readonly BindableProperty ColecaoDeColecaoTelemetriaContinuaProperty = BindableProperty.Create(
            nameof(ColecaoDeColecaoTelemetriaContinua),
            typeof(ObservableCollection<ColecaoTelemetriaContinua>), typeof(MapaShapeMaquinaUI), null,
            BindingMode.OneWay, null, ColecaoDeColecaoTelemetriaContinuaPropertyChanged);

        /// <summary>
        /// Esta propriedade define a coleção de coleções de apontamentos de alarme resumido que serão apresentados na map shap
        /// </summary>
        public static readonly BindableProperty ColecaoDeColecaoApontamentoAlarmeResumidoProperty = BindableProperty.Create(
                nameof(ColecaoDeColecaoApontamentoAlarmeResumido),
                typeof(ObservableCollection<ColecaoApontamentoAlarmeResumido>), typeof(MapaShapeMaquinaUI), null,
                BindingMode.TwoWay, null, ColecaoDeColecaoApontamentoAlarmeResumidoPropertyChanged);

        /// <summary>
        /// Esta propriedade define a coleção de coleções de telemetrias pontuais resumidas que serão apresentados na map shap
        /// </summary>
        public static readonly BindableProperty ColecaoDeColecaoTelemetriaPontualResumidaProperty = BindableProperty.Create(
            nameof(ColecaoDeColecaoTelemetriaPontualResumida),
            typeof(ObservableCollection<ColecaoTelemetriaPontualResumida>), typeof(MapaShapeMaquinaUI), null,
            BindingMode.OneWay, null, ColecaoDeColecaoTelemetriaPontualResumidaPropertyChanged);

        /// <summary>
        /// Esta propriedade define a coleção de coleções de telemetrias intermitentes resumidas que serão apresentados na map shap
        /// </summary>
        public static readonly BindableProperty ColecaoDeColecaoTelemetriaIntermitenteResumidaProperty = BindableProperty.Create(
            nameof(ColecaoDeColecaoTelemetriaIntermitenteResumida),
            typeof(ObservableCollection<ColecaoTelemetriaIntermitenteResumida>), typeof(MapaShapeMaquinaUI), null,
            BindingMode.OneWay, null, ColecaoDeColecaoTelemetriaIntermitenteResumidaPropertyChanged);

        /// <summary>
        /// Esta propriedade define a coleção de coleções de telemetrias continuas resumidas que serão apresentados na map shap
        /// </summary>
        public static readonly BindableProperty ColecaoDeColecaoTelemetriaContinuaResumidaProperty = BindableProperty.Create(
            nameof(ColecaoDeColecaoTelemetriaContinuaResumida),
            typeof(ObservableCollection<ColecaoTelemetriaContinuaResumida>), typeof(MapaShapeMaquinaUI), null,
            BindingMode.OneWay, null, ColecaoDeColecaoTelemetriaContinuaResumidaPropertyChanged);

        /// <summary>
        /// Esta propriedade define a coleção de informações de shapes de pontos que serão apresentados na map shap
        /// </summary>
        public static readonly BindableProperty ColecaoDeInformacaoShapePontoProperty = BindableProperty.Create(
            nameof(ColecaoDeInformacaoShapePonto),
            typeof(ObservableCollection<InformacaoShapePonto>), typeof(MapaShapeMaquinaUI), null,
            BindingMode.OneWay, null, ColecaoDeInformacaoShapePontoPropertyChanged);

        /// <summary>
        /// Esta propriedade define a coleção de informações de shapes de linhas que serão apresentados na map shap
        /// </summary>
        public static readonly BindableProperty ColecaoDeInformacaoShapeLinhaProperty = BindableProperty.Create(
            nameof(ColecaoDeInformacaoShapeLinha),
            typeof(ObservableCollection<InformacaoShapeLinha>), typeof(MapaShapeMaquinaUI), null,
            BindingMode.OneWay, null, ColecaoDeInformacaoShapeLinhaPropertyChanged);

        /// <summary>
        /// Esta propriedade define a coleção de informações de shapes de poligonos que serão apresentados na map shap
        /// </summary>
        public static readonly BindableProperty ColecaoDeInformacaoShapePoligonoProperty = BindableProperty.Create(
            nameof(ColecaoDeInformacaoShapePoligono),
            typeof(ObservableCollection<InformacaoShapePoligono>), typeof(MapaShapeMaquinaUI), null,
            BindingMode.OneWay, null, ColecaoDeInformacaoShapePoligonoPropertyChanged);

        /// <summary>
        /// Esta propriedade define a coleção de veículos que serão apresentados na map shap
        /// </summary>
        public static readonly BindableProperty VeiculosProperty = BindableProperty.Create(nameof(Veiculos),
            typeof(ObservableCollection<DispositivoTrabalhando>), typeof(MapaShapeMaquinaUI), null,
            BindingMode.OneWay, null, VeiculosPropertyChanged);

        /// <summary>
        /// Esta propriedade define a coleção de implementos que serão apresentados na map shap
        /// </summary>
        public static readonly BindableProperty ImplementsProperty = BindableProperty.Create(nameof(Implements),
            typeof(ObservableCollection<Controlador>), typeof(MapaShapeMaquinaUI), null,
            BindingMode.OneWay, null, ImplementsPropertyChanged);

        #endregion

        #endregion

        /// <summary>
        /// Radius given to every point-style layer this class builds: alarm groups, point
        /// telemetry, their summarized forms and shape points. Nothing in this class assigns it
        /// again, so all of those layers get 1f, including points appended later by the inner
        /// collection handlers.
        /// </summary>
        private float pointRadius = 1f;

        #region Construtor

        /// <summary>
        /// Esta função constrói 
        /// </summary>
        public MapaShapeMaquinaUI() : base(new MapaComponentMaquina(new SkiaSinglePrecisionScreenFactory(), new SkiaImageFactory()), true)
        {
            // Subscribes to this control's own PropertyChanged. The EscalaVeiculos setter raises
            // that event, and ApplyEscala then passes the new scale to the component. Without this
            // subscription a new vehicle scale would be stored in the field but never reach the
            // map.
            PropertyChanged += ApplyEscala;
            // The component created in the base-constructor call is read back through the base's
            // MapaComponent and cast once. Every other member then uses this typed reference to
            // reach the vehicle, telemetry and shape operations and the layer index dictionaries.
            MapaComponentMaquina = (MapaComponentMaquina)MapaComponent;
        }

        #endregion

        #region Propriedades

        /// <summary>
        /// Esta propriedade define o <see cref="MapaComponentMaquina"/> a ser utilizado pelo <see cref="MapaShapeMaquinaUI"/>
        /// </summary>
        public MapaComponentMaquina MapaComponentMaquina { get; }

        /// <summary>
        /// Esta propriedade define o <see cref="DispositivoTrabalhando"/> a ser rastreado no Mapa
        /// </summary>
        public DispositivoTrabalhando SelectedVehicle
        {
            // Storing through SetValue makes Xamarin.Forms invoke SelectedVehiclePropertyChanged
            // with the old and new values. The map selection and the Status subscription are
            // changed in that callback, not in this setter.
            set
            {
                // object.Equals accepts null on either side and uses DispositivoTrabalhando's own
                // Equals when it defines one. Assigning the vehicle that is already selected
                // therefore returns before any bindable change, callback or notification.
                if (Equals(SelectedVehicle, value))
                    return;
                SetValue(SelectedVehicleProperty, value);
                // Raises PropertyChanged for SelectedVehicle again, after the bindable callback
                // has already run inside SetValue, so listeners may see this name reported twice
                // for one assignment.
                OnPropertyChanged(nameof(SelectedVehicle));
            }
            // Returns the stored bindable value, which stays null until a vehicle is selected.
            // SetSelectedVehicle relies on this getter already returning the new value while its
            // callback runs.
            get => (DispositivoTrabalhando)GetValue(SelectedVehicleProperty);
        }

        /// <summary>
        /// Esta propriedade define a coleção de coleções de apontamentos de alarme que serão apresentados na map shap
        /// </summary>
        public ObservableCollection<ColecaoApontamentoAlarme> ColecaoDeColecaoApontamentoAlarme
        {
            // Casts the stored bindable value back to the collection type the property was created
            // with. It is null until a collection is bound or assigned, and the change callback
            // treats that null as "clear all alarm points".
            get => (ObservableCollection<ColecaoApontamentoAlarme>)GetValue(ColecaoDeColecaoApontamentoAlarmeProperty);
            set
            {
                // Assigning the same instance, or null over null, returns early. This keeps the
                // callback from detaching and re-attaching every group's handlers and passing
                // every group to the component again.
                if (Equals(ColecaoDeColecaoApontamentoAlarme, value))
                    return;
                // SetValue invokes ColecaoDeColecaoApontamentoAlarmePropertyChanged, which moves
                // handlers from the previous collection to this one and draws its groups, before
                // the line below runs.
                SetValue(ColecaoDeColecaoApontamentoAlarmeProperty, value);
                OnPropertyChanged(nameof(ColecaoDeColecaoApontamentoAlarme));
            }
        }

        /// <summary>
        /// Esta propriedade define a coleção de coleções de telemetrias pontuais que serão apresentados na map shap
        /// </summary>
        public ObservableCollection<ColecaoTelemetriaPontual> ColecaoDeColecaoTelemetriaPontual
        {
            // Returns the bound collection of point telemetry groups, or null. Inner handlers
            // compare this getter against null to decide whether to clear the telemetry point
            // primitives.
            get => (ObservableCollection<ColecaoTelemetriaPontual>)GetValue(ColecaoDeColecaoTelemetriaPontualProperty);
            set
            {
                // The guard compares the instance, not the contents. A different collection
                // holding the same groups still goes through the full callback, which detaches and
                // re-attaches every group.
                if (Equals(ColecaoDeColecaoTelemetriaPontual, value))
                    return;
                // SetValue triggers ColecaoDeColecaoTelemetriaPontualPropertyChanged, where the
                // groups are subscribed and passed to CriarTelemetriaPontoal.
                SetValue(ColecaoDeColecaoTelemetriaPontualProperty, value);
                OnPropertyChanged(nameof(ColecaoDeColecaoTelemetriaPontual));
            }
        }

        /// <summary>
        /// Esta propriedade define a coleção de coleções de telemetrias intermitentes que serão apresentados na map shap
        /// </summary>
        public ObservableCollection<ColecaoTelemetriaIntermitente> ColecaoDeColecaoTelemetriaIntermitente
        {
            // Returns the bound intermittent telemetry groups; these are drawn as polylines and
            // indexed through TelemetriaIntermitenteLayerPolylineIndexDictionary.
            get => (ObservableCollection<ColecaoTelemetriaIntermitente>)GetValue(ColecaoDeColecaoTelemetriaIntermitenteProperty);
            set
            {
                // An unchanged instance returns early, so no polylines are handed to the component
                // again and no handlers move.
                if (Equals(ColecaoDeColecaoTelemetriaIntermitente, value))
                    return;
                // SetValue runs ColecaoDeColecaoTelemetriaIntermitentePropertyChanged, which
                // clears polyline primitives when the new value is null and otherwise draws each
                // group.
                SetValue(ColecaoDeColecaoTelemetriaIntermitenteProperty, value);
                OnPropertyChanged(nameof(ColecaoDeColecaoTelemetriaIntermitente));
            }
        }

        /// <summary>
        /// Esta propriedade define a coleção de coleções de telemetrias continuas que serão apresentados na map shap
        /// </summary>
        public ObservableCollection<ColecaoTelemetriaContinua> ColecaoDeColecaoTelemetriaContinua
        {
            // Returns the bound continuous telemetry groups, drawn as polygons. Each group's
            // LegendaSecao flag decides whether it is drawn per section or as a whole.
            get => (ObservableCollection<ColecaoTelemetriaContinua>)GetValue(ColecaoDeColecaoTelemetriaContinuaProperty);
            set
            {
                // Returns early for the same instance, so the choice between the two record
                // handlers for each group is not made again.
                if (Equals(ColecaoDeColecaoTelemetriaContinua, value))
                    return;
                // SetValue runs ColecaoDeColecaoTelemetriaContinuaPropertyChanged, which attaches
                // the handler that matches each group's LegendaSecao and draws the group.
                SetValue(ColecaoDeColecaoTelemetriaContinuaProperty, value);
                OnPropertyChanged(nameof(ColecaoDeColecaoTelemetriaContinua));
            }
        }

        /// <summary>
        /// Esta propriedade define a coleção de coleções de apontamentos de alarme resumido que serão apresentados na map shap
        /// </summary>
        public ObservableCollection<ColecaoApontamentoAlarmeResumido> ColecaoDeColecaoApontamentoAlarmeResumido
        {
            // Returns the summarized alarm groups. This is the only collection property whose
            // BindableProperty was created with BindingMode.TwoWay as its default mode.
            get => (ObservableCollection<ColecaoApontamentoAlarmeResumido>)GetValue(ColecaoDeColecaoApontamentoAlarmeResumidoProperty);
            set
            {
                // The same-instance guard keeps a two-way binding that writes back an unchanged
                // reference from re-running the whole callback.
                if (Equals(ColecaoDeColecaoApontamentoAlarmeResumido, value))
                    return;
                // SetValue runs ColecaoDeColecaoApontamentoAlarmeResumidoPropertyChanged, which
                // registers the groups in the same points dictionary that the full alarm groups
                // use.
                SetValue(ColecaoDeColecaoApontamentoAlarmeResumidoProperty, value);
                OnPropertyChanged(nameof(ColecaoDeColecaoApontamentoAlarmeResumido));
            }
        }

        /// <summary>
        /// Esta propriedade define a coleção de coleções de telemetrias pontuais que serão apresentados na map shap
        /// </summary>
        public ObservableCollection<ColecaoTelemetriaPontualResumida> ColecaoDeColecaoTelemetriaPontualResumida
        {
            // Returns the summarized point telemetry groups, which go to the points-array layers
            // rather than the point layers.
            get => (ObservableCollection<ColecaoTelemetriaPontualResumida>)GetValue(ColecaoDeColecaoTelemetriaPontualResumidaProperty);
            set
            {
                // An unchanged instance returns early, so CriarTelemetriaPontualResumida is not
                // called again for every group.
                if (Equals(ColecaoDeColecaoTelemetriaPontualResumida, value))
                    return;
                // SetValue runs ColecaoDeColecaoTelemetriaPontualResumidaPropertyChanged, which
                // indexes the groups in TelemetriaPontualResumidaLayerPontosArrayIndexDictionary.
                SetValue(ColecaoDeColecaoTelemetriaPontualResumidaProperty, value);
                OnPropertyChanged(nameof(ColecaoDeColecaoTelemetriaPontualResumida));
            }
        }

        /// <summary>
        /// Esta propriedade define a coleção de coleções de telemetrias intermitentes que serão apresentados na map shap
        /// </summary>
        public ObservableCollection<ColecaoTelemetriaIntermitenteResumida> ColecaoDeColecaoTelemetriaIntermitenteResumida
        {
            // Returns the summarized intermittent telemetry groups, drawn into the polyline-array
            // layers.
            get => (ObservableCollection<ColecaoTelemetriaIntermitenteResumida>)GetValue(ColecaoDeColecaoTelemetriaIntermitenteResumidaProperty);
            set
            {
                // Returns early for the same instance, leaving the existing polyline-array layers
                // and handlers as they are.
                if (Equals(ColecaoDeColecaoTelemetriaIntermitenteResumida, value))
                    return;
                // SetValue runs ColecaoDeColecaoTelemetriaIntermitenteResumidaPropertyChanged,
                // which clears the polyline-array primitives when the new value is null.
                SetValue(ColecaoDeColecaoTelemetriaIntermitenteResumidaProperty, value);
                OnPropertyChanged(nameof(ColecaoDeColecaoTelemetriaIntermitenteResumida));
            }
        }

        /// <summary>
        /// Esta propriedade define a coleção de coleções de telemetrias continuas que serão apresentados na map shap
        /// </summary>
        public ObservableCollection<ColecaoTelemetriaContinuaResumida> ColecaoDeColecaoTelemetriaContinuaResumida
        {
            // Returns the summarized continuous telemetry groups, drawn into the summarized
            // polygon layers. Unlike the full continuous groups, their drawing does not depend on
            // LegendaSecao.
            get => (ObservableCollection<ColecaoTelemetriaContinuaResumida>)GetValue(ColecaoDeColecaoTelemetriaContinuaResumidaProperty);
            set
            {
                // The same instance returns early, so no polygon-array work is repeated.
                if (Equals(ColecaoDeColecaoTelemetriaContinuaResumida, value))
                    return;
                // SetValue runs ColecaoDeColecaoTelemetriaContinuaResumidaPropertyChanged, which
                // indexes the groups through
                // TelemetriaContinuaResumidaLayerPolygonResumidoIndexDictionary.
                SetValue(ColecaoDeColecaoTelemetriaContinuaResumidaProperty, value);
                OnPropertyChanged(nameof(ColecaoDeColecaoTelemetriaContinuaResumida));
            }
        }

        /// <summary>
        /// Esta propriedade define a coleção de informações de shapes de pontos que serão apresentados na map shap
        /// </summary>
        public ObservableCollection<InformacaoShapePonto> ColecaoDeInformacaoShapePonto
        {
            // Returns the bound shape point information items. Each item is keyed by its
            // ObterIdentidade result, not by an Identidade property as the telemetry groups are.
            get => (ObservableCollection<InformacaoShapePonto>)GetValue(ColecaoDeInformacaoShapePontoProperty);
            set
            {
                // Returns early for an unchanged instance. The change callback also compares old
                // and new values itself, so a repeated value is ignored at both levels.
                if (Equals(ColecaoDeInformacaoShapePonto, value))
                    return;
                // SetValue runs ColecaoDeInformacaoShapePontoPropertyChanged, which clears shape
                // point primitives with the telemetry flag false when the new value is null.
                SetValue(ColecaoDeInformacaoShapePontoProperty, value);
                OnPropertyChanged(nameof(ColecaoDeInformacaoShapePonto));
            }
        }

        /// <summary>
        /// Esta propriedade define a coleção de informações de shapes de linhas que serão apresentados na map shap
        /// </summary>
        public ObservableCollection<InformacaoShapeLinha> ColecaoDeInformacaoShapeLinha
        {
            // Returns the bound shape line information items, drawn as polylines. They share
            // CurrentLayerPolylineIndex with the intermittent telemetry groups.
            get => (ObservableCollection<InformacaoShapeLinha>)GetValue(ColecaoDeInformacaoShapeLinhaProperty);
            set
            {
                // An unchanged instance returns early, so no polyline layers are rebuilt.
                if (Equals(ColecaoDeInformacaoShapeLinha, value))
                    return;
                // SetValue runs ColecaoDeInformacaoShapeLinhaPropertyChanged, which hands each
                // item to CriarInformacaoShapeLinha.
                SetValue(ColecaoDeInformacaoShapeLinhaProperty, value);
                OnPropertyChanged(nameof(ColecaoDeInformacaoShapeLinha));
            }
        }

        /// <summary>
        /// Esta propriedade define a coleção de informações de shapes de poligonos que serão apresentados na map shap
        /// </summary>
        public ObservableCollection<InformacaoShapePoligono> ColecaoDeInformacaoShapePoligono
        {
            // Returns the bound shape polygon information items. They share
            // CurrentLayerPolygonIndex with the continuous telemetry groups.
            get => (ObservableCollection<InformacaoShapePoligono>)GetValue(ColecaoDeInformacaoShapePoligonoProperty);
            set
            {
                // Returns early for the same instance, leaving the polygon layers untouched.
                if (Equals(ColecaoDeInformacaoShapePoligono, value))
                    return;
                // SetValue runs ColecaoDeInformacaoShapePoligonoPropertyChanged, which hands each
                // item to CriarInformacaoShapePoligono.
                SetValue(ColecaoDeInformacaoShapePoligonoProperty, value);
                OnPropertyChanged(nameof(ColecaoDeInformacaoShapePoligono));
            }
        }

        /// <summary>
        /// Esta propriedade define a coleção de veículos que serão apresentados na map shap
        /// </summary>
        public ObservableCollection<DispositivoTrabalhando> Veiculos
        {
            // Returns the bound vehicle collection. SetSelectedVehicle reads it to decide whether
            // an unregistered selection is an error: it throws only when this collection is
            // non-null and non-empty.
            get => (ObservableCollection<DispositivoTrabalhando>)GetValue(VeiculosProperty);
            set
            {
                // The same instance returns early. Otherwise the callback clears every vehicle and
                // selects the first one again, even when the new collection holds the same
                // vehicles.
                if (Equals(Veiculos, value))
                    return;
                // SetValue runs VeiculosPropertyChanged, which rebuilds every vehicle layer and
                // resets SelectedVehicle.
                SetValue(VeiculosProperty, value);
                OnPropertyChanged(nameof(Veiculos));
            }
        }

        /// <summary>
        /// Esta propriedade define a coleção de implementos que serão apresentados na map shap
        /// </summary>
        public ObservableCollection<Controlador> Implements
        {
            // Returns the bound implement collection. No index dictionary is kept for implements;
            // removals clear all implements and add the remaining ones again.
            get => (ObservableCollection<Controlador>)GetValue(ImplementsProperty);
            set
            {
                // The same instance returns early, so implements are not cleared and added again.
                if (Equals(Implements, value))
                    return;
                // SetValue runs ImplementsPropertyChanged, which clears all implements and re-adds
                // each element of the new collection.
                SetValue(ImplementsProperty, value);
                OnPropertyChanged(nameof(Implements));
            }
        }

        /// <summary>
        /// Backing field for the vehicle scale. It starts at 0.0, and nothing reaches the component
        /// until the setter is called with a different value.
        /// </summary>
        private double escalaVeiculos;

        /// <summary>
        /// Esta propriedade define qual é o tamanho dos veículos
        /// </summary>
        public double EscalaVeiculos
        {
            // Plain field read; unlike the other properties, EscalaVeiculos is not a bindable
            // property.
            get => escalaVeiculos;
            set
            {
                // Exact double comparison. Setting the current value again raises no notification,
                // so SetEscalaVehiculos is not called for it.
                if (escalaVeiculos == value) return;
                escalaVeiculos = value;
                // ApplyEscala, subscribed in the constructor, handles this notification and passes
                // the new scale to the component.
                OnPropertyChanged(nameof(EscalaVeiculos));
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Esta função limpa todos os veículos do mapa
        /// </summary>
        protected override void ClearAllVehicles()
        {
            // The component's vehicles are cleared first, then this class's identity-to-index map.
            // Clearing both keeps LayerVehiclesIndexDictionary from holding identities whose
            // layers are gone, which would make AddVehicle reject them as duplicates.
            MapaComponentMaquina.ClearAllVehicles();
            MapaComponentMaquina.LayerVehiclesIndexDictionary.Clear();
            // Reset to -1 because AddVehicle increments before registering, so the next vehicle
            // added gets index 0.
            CurrentVehiclesIndex = -1;
        }
        #endregion

        #region EventHandlers
        /// <summary>
        /// Static callback of SelectedVehicleProperty. oldValue == newValue compares the two
        /// objects by reference, so only a different instance reaches SetSelectedVehicle. That
        /// method detaches the previous vehicle's Status handler and selects the new one on the
        /// map.
        /// </summary>
        private static void SelectedVehiclePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // The bindable is cast back to this control so the instance members can be reached
            // from the static callback; any other type returns without doing anything.
            var mapaMaquinaUi = bindable as MapaShapeMaquinaUI;

            if (mapaMaquinaUi == null || oldValue == newValue)
                return;

            // Both values are passed on because the old vehicle has to be detached. The new one is
            // read again through SelectedVehicle, which already holds it.
            mapaMaquinaUi.SetSelectedVehicle(oldValue, newValue);
        }

        /// <summary>
        /// Callback of ColecaoDeColecaoApontamentoAlarmeProperty, with subscriptions on two levels.
        /// The outer collection reports whole groups added or removed through
        /// ColecaoApontamentoAlarme_CollectionChanged. Each group's Alarmes collection and its
        /// PropertyChanged report single records and edits of Visivel, Legenda or IdentidadeSensor.
        /// Old handlers are removed before new ones are attached, so an instance that is no longer
        /// bound stops changing the map.
        /// </summary>
        private static void ColecaoDeColecaoApontamentoAlarmePropertyChanged(BindableObject bindable,
            object oldValue, object newValue)
        {
            var mapaMaquinaUi = bindable as MapaShapeMaquinaUI;

            if (mapaMaquinaUi == null)
                return;

            // The outer handler leaves the previous collection first. If it stayed attached, edits
            // to a collection that is no longer bound would still add or clear layers.
            if (oldValue is INotifyCollectionChanged oldObservableCollectionColecaoDeColecaoApontamentoAlarme)
                oldObservableCollectionColecaoDeColecaoApontamentoAlarme.CollectionChanged -=
                    mapaMaquinaUi.ColecaoApontamentoAlarme_CollectionChanged;

            // Notifies listeners before any subscription or drawing; the same notification is
            // raised again at the end, once the groups have been handed to the component.
            mapaMaquinaUi.OnPropertyChanged(nameof(mapaMaquinaUi.ColecaoDeColecaoApontamentoAlarme));

            // The pattern match covers null as well: a null new value simply gets no handler.
            if (newValue is INotifyCollectionChanged newObservableCollectionColecaoDeColecaoApontamentoAlarme)
                newObservableCollectionColecaoDeColecaoApontamentoAlarme.CollectionChanged +=
                    mapaMaquinaUi.ColecaoApontamentoAlarme_CollectionChanged;

            // Each group of the old collection is detached separately, because handlers were
            // attached per group. Casting Alarmes to INotifyCollectionChanged throws
            // InvalidCastException if that collection does not raise change events.
            if (oldValue is ObservableCollection<ColecaoApontamentoAlarme> oldObsColecaoApontamentoAlarmes)
                foreach (var colecaoApontamentoAlarme in oldObsColecaoApontamentoAlarmes)
                {
                    ((INotifyCollectionChanged)colecaoApontamentoAlarme.Alarmes).CollectionChanged -=
                        mapaMaquinaUi.ApontamentoAlarme_CollectionChanged;
                    colecaoApontamentoAlarme.PropertyChanged -=
                        mapaMaquinaUi.ApontamentoAlarme_PropertyChanged;
                }

            // Each group of the new collection gets its record-level and property-level handlers.
            // Groups added later get the same pair in ColecaoApontamentoAlarme_CollectionChanged.
            if (newValue is ObservableCollection<ColecaoApontamentoAlarme> newObsColecaoApontamentoAlarmes)
                foreach (var colecaoApontamentoAlarme in newObsColecaoApontamentoAlarmes)
                {
                    ((INotifyCollectionChanged)colecaoApontamentoAlarme.Alarmes).CollectionChanged +=
                        mapaMaquinaUi.ApontamentoAlarme_CollectionChanged;
                    colecaoApontamentoAlarme.PropertyChanged +=
                        mapaMaquinaUi.ApontamentoAlarme_PropertyChanged;
                }

            // A null collection clears the point primitives with the telemetry flag set and
            // returns, skipping the final notification.
            if (mapaMaquinaUi.ColecaoDeColecaoApontamentoAlarme == null)
            {
                mapaMaquinaUi.ClearAllPontosPrimitives(true);
                return;
            }

            // Each group goes through CriarApontamentoAlarme with the shared radius. When a
            // group's Identidade is already in TelemetriaPontualLayerPontosIndexDictionary, it is
            // passed to the component again but takes no new index. Swapping one non-null
            // collection for another therefore keeps the indices of identities seen before.
            foreach (var colecaoApontamentoAlarme in mapaMaquinaUi.ColecaoDeColecaoApontamentoAlarme)
                mapaMaquinaUi.CriarApontamentoAlarme(colecaoApontamentoAlarme, mapaMaquinaUi.pointRadius);

            // Second PropertyChanged for this name, raised after every group has been passed to
            // the component.
            mapaMaquinaUi.OnPropertyChanged(nameof(mapaMaquinaUi.ColecaoDeColecaoApontamentoAlarme));
        }

        /// <summary>
        /// Callback for point telemetry groups, built the same way as the alarm callback. The outer
        /// collection feeds ColecaoTelemetriaPontual_CollectionChanged, and each group's
        /// Telemetrias feeds TelemetriasPontoal_CollectionChanged. These groups use the same
        /// TelemetriaPontualLayerPontosIndexDictionary and CurrentLayerPontosIndex as the alarm
        /// groups, so both kinds draw indices from one sequence.
        /// </summary>
        private static void ColecaoDeColecaoTelemetriaPontualPropertyChanged(BindableObject bindable, object oldValue,
            object newValue)
        {
            var mapaMaquinaUi = bindable as MapaShapeMaquinaUI;

            if (mapaMaquinaUi == null)
                return;

            // The outer handler is removed from the previous instance first, so a collection that
            // is no longer bound cannot add layers.
            if (oldValue is INotifyCollectionChanged oldObservableCollectionColecaoDeColecaoTelemetriaPontual)
                oldObservableCollectionColecaoDeColecaoTelemetriaPontual.CollectionChanged -=
                    mapaMaquinaUi.ColecaoTelemetriaPontual_CollectionChanged;

            // Early notification; it is repeated after drawing, as in the alarm callback.
            mapaMaquinaUi.OnPropertyChanged(nameof(mapaMaquinaUi.ColecaoDeColecaoTelemetriaPontual));

            // Attaches the outer handler only if the new value raises collection events; null
            // attaches nothing.
            if (newValue is INotifyCollectionChanged newObservableCollectionColecaoDeColecaoTelemetriaPontual)
                newObservableCollectionColecaoDeColecaoTelemetriaPontual.CollectionChanged +=
                    mapaMaquinaUi.ColecaoTelemetriaPontual_CollectionChanged;

            // Walks the old groups and removes both the record handler and the property handler. A
            // group that also sits in the new collection is detached here and attached again by
            // the next loop, so it ends with one subscription of each.
            if (oldValue is ObservableCollection<ColecaoTelemetriaPontual> oldObsColecaoTelemetriaPontu)
                foreach (var colecaoTelemetriaPontual in oldObsColecaoTelemetriaPontu)
                {
                    ((INotifyCollectionChanged)colecaoTelemetriaPontual.Telemetrias).CollectionChanged -=
                        mapaMaquinaUi.TelemetriasPontoal_CollectionChanged;
                    colecaoTelemetriaPontual.PropertyChanged -=
                        mapaMaquinaUi.TelemetriaPontual_PropertyChanged;
                }

            // Every group in the new collection is subscribed before drawing, so records added
            // while CriarTelemetriaPontoal runs are already reported.
            if (newValue is ObservableCollection<ColecaoTelemetriaPontual> newObsColecaoTelemetriaPontu)
                foreach (var colecaoTelemetriaPontual in newObsColecaoTelemetriaPontu)
                {
                    ((INotifyCollectionChanged)colecaoTelemetriaPontual.Telemetrias).CollectionChanged +=
                        mapaMaquinaUi.TelemetriasPontoal_CollectionChanged;
                    colecaoTelemetriaPontual.PropertyChanged +=
                        mapaMaquinaUi.TelemetriaPontual_PropertyChanged;
                }

            // Null clears point primitives with the telemetry flag, the same call the alarm
            // callbacks make when their collection becomes null.
            if (mapaMaquinaUi.ColecaoDeColecaoTelemetriaPontual == null)
            {
                mapaMaquinaUi.ClearAllPontosPrimitives(true);
                return;
            }

            // Each group is passed to CriarTelemetriaPontoal with the shared radius; an identity
            // registered before keeps its index.
            foreach (var colecaoTelemetriaPontual in mapaMaquinaUi.ColecaoDeColecaoTelemetriaPontual)
                mapaMaquinaUi.CriarTelemetriaPontoal(colecaoTelemetriaPontual, mapaMaquinaUi.pointRadius);

            // Final notification, after every group has been passed to the component.
            mapaMaquinaUi.OnPropertyChanged(nameof(mapaMaquinaUi.ColecaoDeColecaoTelemetriaPontual));
        }

        /// <summary>
        /// Callback for intermittent telemetry groups, drawn as polylines. It follows the
        /// point-telemetry callback, but indices come from
        /// TelemetriaIntermitenteLayerPolylineIndexDictionary and CurrentLayerPolylineIndex, and no
        /// radius is passed.
        /// </summary>
        private static void ColecaoDeColecaoTelemetriaIntermitentePropertyChanged(BindableObject bindable,
            object oldValue, object newValue)
        {
            var mapaMaquinaUi = bindable as MapaShapeMaquinaUI;

            if (mapaMaquinaUi == null)
                return;

            // Stops the previous outer collection from calling
            // ColecaoTelemetriaIntermitente_CollectionChanged.
            if (oldValue is INotifyCollectionChanged oldObservableCollectionColecaoDeColecaoTelemetriaIntermitente)
                oldObservableCollectionColecaoDeColecaoTelemetriaIntermitente.CollectionChanged -=
                    mapaMaquinaUi.ColecaoTelemetriaIntermitente_CollectionChanged;

            mapaMaquinaUi.OnPropertyChanged(nameof(mapaMaquinaUi.ColecaoDeColecaoTelemetriaIntermitente));

            // New outer collection events are routed to
            // ColecaoTelemetriaIntermitente_CollectionChanged.
            if (newValue is INotifyCollectionChanged newObservableCollectionColecaoDeColecaoTelemetriaIntermitente)
                newObservableCollectionColecaoDeColecaoTelemetriaIntermitente.CollectionChanged +=
                    mapaMaquinaUi.ColecaoTelemetriaIntermitente_CollectionChanged;

            // Removes the record and property handlers from each group of the old collection.
            if (oldValue is ObservableCollection<ColecaoTelemetriaIntermitente> oldObsColecaoTelemetriaInter)
                foreach (var colecaoTelemetriaIntermitente in oldObsColecaoTelemetriaInter)
                {
                    ((INotifyCollectionChanged)colecaoTelemetriaIntermitente.Telemetrias).CollectionChanged -=
                        mapaMaquinaUi.TelemetriasIntermitente_CollectionChanged;
                    colecaoTelemetriaIntermitente.PropertyChanged -=
                        mapaMaquinaUi.TelemetriaIntermitente_PropertyChanged;
                }

            // Each new group's Telemetrias is routed to TelemetriasIntermitente_CollectionChanged,
            // which appends polylines to that group's existing layer.
            if (newValue is ObservableCollection<ColecaoTelemetriaIntermitente> newObsColecaoTelemetriaInter)
                foreach (var colecaoTelemetriaIntermitente in newObsColecaoTelemetriaInter)
                {
                    ((INotifyCollectionChanged)colecaoTelemetriaIntermitente.Telemetrias).CollectionChanged +=
                        mapaMaquinaUi.TelemetriasIntermitente_CollectionChanged;
                    colecaoTelemetriaIntermitente.PropertyChanged +=
                        mapaMaquinaUi.TelemetriaIntermitente_PropertyChanged;
                }

            // Null clears the polyline primitives flagged as telemetry, leaving shape-line
            // polylines, which use the false flag, out of this call.
            if (mapaMaquinaUi.ColecaoDeColecaoTelemetriaIntermitente == null)
            {
                mapaMaquinaUi.ClearAllPolyLinePrimitives(true);
                return;
            }

            // Each group is passed to CriarTelemetriaIntermitente, which registers a polyline
            // index only for an unseen Identidade.
            foreach (var colecaoTelemetriaIntermitente in mapaMaquinaUi.ColecaoDeColecaoTelemetriaIntermitente)
                mapaMaquinaUi.CriarTelemetriaIntermitente(colecaoTelemetriaIntermitente);

            // Final notification after drawing.
            mapaMaquinaUi.OnPropertyChanged(nameof(mapaMaquinaUi.ColecaoDeColecaoTelemetriaIntermitente));
        }

        /// <summary>
        /// Callback for continuous telemetry groups, drawn as polygons. Each group's Telemetrias
        /// gets one of two record handlers, chosen by LegendaSecao:
        /// TelemetriasContinuasSecao_CollectionChanged when it is true,
        /// TelemetriasContinuas_CollectionChanged otherwise.
        /// </summary>
        private static void ColecaoDeColecaoTelemetriaContinuaPropertyChanged(BindableObject bindable, object oldValue,
            object newValue)
        {
            var mapaMaquinaUi = bindable as MapaShapeMaquinaUI;

            if (mapaMaquinaUi == null)
                return;

            // The previous outer collection stops reporting to
            // ColecaoTelemetriaContinuas_CollectionChanged.
            if (oldValue is INotifyCollectionChanged oldObservableCollectionColecaoDeColecaoTelemetriaContinua)
                oldObservableCollectionColecaoDeColecaoTelemetriaContinua.CollectionChanged -=
                    mapaMaquinaUi.ColecaoTelemetriaContinuas_CollectionChanged;

            mapaMaquinaUi.OnPropertyChanged(nameof(mapaMaquinaUi.ColecaoDeColecaoTelemetriaContinua));

            // Attaches the outer handler to the new collection when it raises collection events.
            if (newValue is INotifyCollectionChanged newObservableCollectionColecaoDeColecaoTelemetriaContinua)
                newObservableCollectionColecaoDeColecaoTelemetriaContinua.CollectionChanged +=
                    mapaMaquinaUi.ColecaoTelemetriaContinuas_CollectionChanged;

            // Both record handlers are removed from each old group, since either one may be
            // attached. Removing a delegate that was never added leaves a standard event
            // unchanged, so this is harmless for the handler that was not chosen.
            if (oldValue is ObservableCollection<ColecaoTelemetriaContinua> oldObsColecaoTelemetriaCont)
                foreach (var colecaoTelemetriaContinua in oldObsColecaoTelemetriaCont)
                {
                    ((INotifyCollectionChanged)colecaoTelemetriaContinua.Telemetrias).CollectionChanged -=
                        mapaMaquinaUi.TelemetriasContinuasSecao_CollectionChanged;
                    ((INotifyCollectionChanged)colecaoTelemetriaContinua.Telemetrias).CollectionChanged -=
                        mapaMaquinaUi.TelemetriasContinuas_CollectionChanged;
                    colecaoTelemetriaContinua.PropertyChanged -=
                        mapaMaquinaUi.TelemetriaContinua_PropertyChanged;
                }

            // Subscribes every group of the new collection, attaching exactly one of the two
            // record handlers to each.
            if (newValue is ObservableCollection<ColecaoTelemetriaContinua> newObsColecaoTelemetriaCont)
                foreach (var colecaoTelemetriaContinua in newObsColecaoTelemetriaCont)
                {
                    // LegendaSecao is read only now. If it changes later,
                    // TelemetriaContinua_PropertyChanged swaps the handler and draws the group
                    // again.
                    if (colecaoTelemetriaContinua.LegendaSecao)
                        ((INotifyCollectionChanged)colecaoTelemetriaContinua.Telemetrias).CollectionChanged +=
                            mapaMaquinaUi.TelemetriasContinuasSecao_CollectionChanged;
                    else
                        ((INotifyCollectionChanged)colecaoTelemetriaContinua.Telemetrias).CollectionChanged +=
                            mapaMaquinaUi.TelemetriasContinuas_CollectionChanged;
                    // The property handler is the same for both modes and covers Visivel, Legenda,
                    // IdentidadeSensor and LegendaSecao.
                    colecaoTelemetriaContinua.PropertyChanged +=
                        mapaMaquinaUi.TelemetriaContinua_PropertyChanged;
                }

            // Null clears polygon primitives with the telemetry flag; shape polygons use the false
            // flag elsewhere.
            if (mapaMaquinaUi.ColecaoDeColecaoTelemetriaContinua == null)
            {
                mapaMaquinaUi.ClearAllPolygonosPrimitives(true);
                return;
            }

            // CriarTelemetriaContinua chooses per-section or whole drawing from the same
            // LegendaSecao flag that picked the record handler above.
            foreach (var colecaoTelemetriaContinua in mapaMaquinaUi.ColecaoDeColecaoTelemetriaContinua)
                mapaMaquinaUi.CriarTelemetriaContinua(colecaoTelemetriaContinua);

            // Final notification after drawing.
            mapaMaquinaUi.OnPropertyChanged(nameof(mapaMaquinaUi.ColecaoDeColecaoTelemetriaContinua));
        }

        /// <summary>
        /// Callback for summarized alarm groups. It follows the full alarm callback, including
        /// sharing TelemetriaPontualLayerPontosIndexDictionary and CurrentLayerPontosIndex. So full
        /// alarms, summarized alarms and point telemetry all number their point layers in one
        /// sequence.
        /// </summary>
        private static void ColecaoDeColecaoApontamentoAlarmeResumidoPropertyChanged(BindableObject bindable,
            object oldValue,
            object newValue)
        {
            var mapaMaquinaUi = bindable as MapaShapeMaquinaUI;

            if (mapaMaquinaUi == null)
                return;

            // Detaches the outer handler from the previous instance.
            if (oldValue is INotifyCollectionChanged oldObservableCollectionColecaoDeColecaoApontamentoAlarmeResumido)
                oldObservableCollectionColecaoDeColecaoApontamentoAlarmeResumido.CollectionChanged -=
                    mapaMaquinaUi.ColecaoApontamentoAlarmeResumido_CollectionChanged;

            // Early notification, repeated after the groups are passed to the component.
            mapaMaquinaUi.OnPropertyChanged(nameof(mapaMaquinaUi.ColecaoDeColecaoApontamentoAlarmeResumido));

            // New outer collection events go to
            // ColecaoApontamentoAlarmeResumido_CollectionChanged.
            if (newValue is INotifyCollectionChanged newObservableCollectionColecaoDeColecaoApontamentoAlarmeResumido)
                newObservableCollectionColecaoDeColecaoApontamentoAlarmeResumido.CollectionChanged +=
                    mapaMaquinaUi.ColecaoApontamentoAlarmeResumido_CollectionChanged;

            // Each old group loses its Alarmes handler and its property handler.
            if (oldValue is ObservableCollection<ColecaoApontamentoAlarmeResumido> oldObsColecaoApontAlarmeResumido)
                foreach (var colecaoApontamentoAlarmeResumido in oldObsColecaoApontAlarmeResumido)
                {
                    ((INotifyCollectionChanged)colecaoApontamentoAlarmeResumido.Alarmes).CollectionChanged -=
                        mapaMaquinaUi.ApontamentoAlarmeResumido_CollectionChanged;
                    colecaoApontamentoAlarmeResumido.PropertyChanged -=
                        mapaMaquinaUi.ApontamentoAlarmeResumido_PropertyChanged;
                }

            // Each new group's Alarmes is routed to ApontamentoAlarmeResumido_CollectionChanged,
            // and its property edits to ApontamentoAlarmeResumido_PropertyChanged.
            if (newValue is ObservableCollection<ColecaoApontamentoAlarmeResumido> newObsColecaoApontAlarmeResumido)
                foreach (var newColecaoApontamentoAlarmeResumido in newObsColecaoApontAlarmeResumido)
                {
                    ((INotifyCollectionChanged)newColecaoApontamentoAlarmeResumido.Alarmes).CollectionChanged +=
                        mapaMaquinaUi.ApontamentoAlarmeResumido_CollectionChanged;
                    newColecaoApontamentoAlarmeResumido.PropertyChanged +=
                        mapaMaquinaUi.ApontamentoAlarmeResumido_PropertyChanged;
                }

            // Null clears telemetry point primitives, the same clear the full alarm and point
            // telemetry callbacks use.
            if (mapaMaquinaUi.ColecaoDeColecaoApontamentoAlarmeResumido == null)
            {
                mapaMaquinaUi.ClearAllPontosPrimitives(true);
                return;
            }

            // Each group is passed to CriarApontamentoAlarmeResumido with the shared radius; a
            // repeated Identidade is passed to the component but takes no new index.
            foreach (var colecaoApontamentoAlarmeResumido in mapaMaquinaUi
                         .ColecaoDeColecaoApontamentoAlarmeResumido)
                mapaMaquinaUi.CriarApontamentoAlarmeResumido(colecaoApontamentoAlarmeResumido,
                    mapaMaquinaUi.pointRadius);

            // Final notification after drawing.
            mapaMaquinaUi.OnPropertyChanged(nameof(mapaMaquinaUi.ColecaoDeColecaoApontamentoAlarmeResumido));
        }

        /// <summary>
        /// Callback for summarized point telemetry. Its groups go to the points-array layers rather
        /// than the point layers. Indices come from
        /// TelemetriaPontualResumidaLayerPontosArrayIndexDictionary and
        /// CurrentLayerPontosArrayIndex, and a null collection clears the points-array primitives.
        /// </summary>
        private static void ColecaoDeColecaoTelemetriaPontualResumidaPropertyChanged(BindableObject bindable, object oldValue,
            object newValue)
        {
            var mapaMaquinaUi = bindable as MapaShapeMaquinaUI;

            if (mapaMaquinaUi == null)
                return;

            // Detaches the outer handler from the previous instance.
            if (oldValue is INotifyCollectionChanged oldObservableCollectionColecaoDeColecaoTelemetriaPontualResumida)
                oldObservableCollectionColecaoDeColecaoTelemetriaPontualResumida.CollectionChanged -=
                    mapaMaquinaUi.ColecaoTelemetriaPontualResumida_CollectionChanged;

            // Early notification; the callback raises it again at the end.
            mapaMaquinaUi.OnPropertyChanged(nameof(mapaMaquinaUi.ColecaoDeColecaoTelemetriaPontualResumida));

            // Routes new outer collection events to
            // ColecaoTelemetriaPontualResumida_CollectionChanged.
            if (newValue is INotifyCollectionChanged newObservableCollectionColecaoDeColecaoTelemetriaPontualResumida)
                newObservableCollectionColecaoDeColecaoTelemetriaPontualResumida.CollectionChanged +=
                    mapaMaquinaUi.ColecaoTelemetriaPontualResumida_CollectionChanged;

            // Removes the record and property handlers from each old group.
            if (oldValue is ObservableCollection<ColecaoTelemetriaPontualResumida> oldObsColecaoTelemetriaPontualResumida)
                foreach (var colecaoTelemetriaPontualResumida in oldObsColecaoTelemetriaPontualResumida)
                {
                    ((INotifyCollectionChanged)colecaoTelemetriaPontualResumida.Telemetrias).CollectionChanged -=
                        mapaMaquinaUi
                            .TelemetriaPontualResumida_CollectionChanged;
                    colecaoTelemetriaPontualResumida.PropertyChanged -=
                        mapaMaquinaUi.TelemetriaPontualResumida_PropertyChanged;
                }

            // Each new group's Telemetrias is routed to
            // TelemetriaPontualResumida_CollectionChanged, which appends to the points-array
            // layer.
            if (newValue is ObservableCollection<ColecaoTelemetriaPontualResumida> newObsColecaoTelemetriaPontualResumida)
                foreach (var colecaoTelemetriaPontualResumida in newObsColecaoTelemetriaPontualResumida)
                {
                    ((INotifyCollectionChanged)colecaoTelemetriaPontualResumida.Telemetrias).CollectionChanged +=
                        mapaMaquinaUi
                            .TelemetriaPontualResumida_CollectionChanged;
                    colecaoTelemetriaPontualResumida.PropertyChanged +=
                        mapaMaquinaUi.TelemetriaPontualResumida_PropertyChanged;
                }

            // Null clears the points-array primitives flagged as telemetry.
            if (mapaMaquinaUi.ColecaoDeColecaoTelemetriaPontualResumida == null)
            {
                mapaMaquinaUi.ClearAllPontosArrayPrimitives(true);
                return;
            }

            // Each group goes through CriarTelemetriaPontualResumida, which also passes the
            // group's Visivel flag to the component.
            foreach (var colecaoTelemetriaPontualResumida in mapaMaquinaUi
                         .ColecaoDeColecaoTelemetriaPontualResumida)
                mapaMaquinaUi.CriarTelemetriaPontualResumida(colecaoTelemetriaPontualResumida,
                    mapaMaquinaUi.pointRadius);

            // Final notification after drawing.
            mapaMaquinaUi.OnPropertyChanged(nameof(mapaMaquinaUi.ColecaoDeColecaoTelemetriaPontualResumida));
        }

        /// <summary>
        /// Callback for summarized intermittent telemetry, drawn into the polyline-array layers.
        /// These are indexed by TelemetriaIntermitenteResumidaLayerPolylineArrayIndexDictionary and
        /// CurrentLayerPolylineArrayIndex, separately from the full intermittent polylines.
        /// </summary>
        private static void ColecaoDeColecaoTelemetriaIntermitenteResumidaPropertyChanged(BindableObject bindable,
            object oldValue, object newValue)
        {
            var mapaMaquinaUi = bindable as MapaShapeMaquinaUI;

            if (mapaMaquinaUi == null)
                return;

            // Detaches the outer handler from the previous instance.
            if (oldValue is INotifyCollectionChanged oldObservableCollectionColecaoDeColecaoTelemetriaIntermitenteResumida)
                oldObservableCollectionColecaoDeColecaoTelemetriaIntermitenteResumida.CollectionChanged -=
                    mapaMaquinaUi.ColecaoTelemetriaIntermitenteResumida_CollectionChanged;

            // Early notification, repeated after drawing.
            mapaMaquinaUi.OnPropertyChanged(nameof(mapaMaquinaUi.ColecaoDeColecaoTelemetriaIntermitenteResumida));

            // Routes new outer collection events to
            // ColecaoTelemetriaIntermitenteResumida_CollectionChanged.
            if (newValue is INotifyCollectionChanged newObservableCollectionColecaoDeColecaoTelemetriaIntermitenteResumida)
                newObservableCollectionColecaoDeColecaoTelemetriaIntermitenteResumida.CollectionChanged +=
                    mapaMaquinaUi.ColecaoTelemetriaIntermitenteResumida_CollectionChanged;

            // Each old group loses its record and property handlers.
            if (oldValue is ObservableCollection<ColecaoTelemetriaIntermitenteResumida> oldObsColecaoTelemetriaInterRes)
                foreach (var colecaoTelemetriaIntermitenteResumida in oldObsColecaoTelemetriaInterRes)
                {
                    ((INotifyCollectionChanged)colecaoTelemetriaIntermitenteResumida.Telemetrias).CollectionChanged -=
                        mapaMaquinaUi
                            .TelemetriaIntermitenteResumida_CollectionChanged;
                    colecaoTelemetriaIntermitenteResumida.PropertyChanged -=
                        mapaMaquinaUi.TelemetriaIntermitenteResumida_PropertyChanged;
                }

            // Each new group is subscribed before drawing, so later record additions append to its
            // polyline-array layer.
            if (newValue is ObservableCollection<ColecaoTelemetriaIntermitenteResumida> newObsColecaoTelemetriaInterRes)
                foreach (var colecaoTelemetriaIntermitenteResumida in newObsColecaoTelemetriaInterRes)
                {
                    ((INotifyCollectionChanged)colecaoTelemetriaIntermitenteResumida.Telemetrias).CollectionChanged +=
                        mapaMaquinaUi
                            .TelemetriaIntermitenteResumida_CollectionChanged;
                    colecaoTelemetriaIntermitenteResumida.PropertyChanged +=
                        mapaMaquinaUi.TelemetriaIntermitenteResumida_PropertyChanged;
                }

            // Null clears polyline-array primitives with the telemetry flag.
            if (mapaMaquinaUi.ColecaoDeColecaoTelemetriaIntermitenteResumida == null)
            {
                mapaMaquinaUi.ClearAllPolylinesArrayPrimitives(true);
                return;
            }

            // CriarTelemetriaIntermitenteResumida passes the group's Visivel flag to the component
            // when it creates the layer.
            foreach (var colecaoTelemetriaIntermitenteResumida in mapaMaquinaUi
                         .ColecaoDeColecaoTelemetriaIntermitenteResumida)
                mapaMaquinaUi.CriarTelemetriaIntermitenteResumida(colecaoTelemetriaIntermitenteResumida);

            // Final notification after drawing.
            mapaMaquinaUi.OnPropertyChanged(nameof(mapaMaquinaUi.ColecaoDeColecaoTelemetriaIntermitenteResumida));
        }

        /// <summary>
        /// Callback for summarized continuous telemetry, drawn into the summarized polygon layers.
        /// Unlike the full continuous groups, every group gets the same record handler whatever its
        /// LegendaSecao.
        /// </summary>
        private static void ColecaoDeColecaoTelemetriaContinuaResumidaPropertyChanged(BindableObject bindable, object oldValue,
            object newValue)
        {
            var mapaMaquinaUi = bindable as MapaShapeMaquinaUI;

            if (mapaMaquinaUi == null)
                return;

            // Detaches the outer handler from the previous instance.
            if (oldValue is INotifyCollectionChanged oldObservableCollectionColecaoDeColecaoTelemetriaContinuaResumida)
                oldObservableCollectionColecaoDeColecaoTelemetriaContinuaResumida.CollectionChanged -=
                    mapaMaquinaUi.ColecaoTelemetriaContinuaResumida_CollectionChanged;

            // Early notification, repeated after drawing.
            mapaMaquinaUi.OnPropertyChanged(nameof(mapaMaquinaUi.ColecaoDeColecaoTelemetriaContinuaResumida));

            // Routes new outer collection events to
            // ColecaoTelemetriaContinuaResumida_CollectionChanged.
            if (newValue is INotifyCollectionChanged newObservableCollectionColecaoDeColecaoTelemetriaContinuaResumida)
                newObservableCollectionColecaoDeColecaoTelemetriaContinuaResumida.CollectionChanged +=
                    mapaMaquinaUi.ColecaoTelemetriaContinuaResumida_CollectionChanged;

            // Removes the single record handler and the property handler from each old group.
            if (oldValue is ObservableCollection<ColecaoTelemetriaContinuaResumida> oldObsColecaoTelemetriaContRes)
                foreach (var colecaoTelemetriaContinuaResumida in oldObsColecaoTelemetriaContRes)
                {
                    ((INotifyCollectionChanged)colecaoTelemetriaContinuaResumida.Telemetrias).CollectionChanged -=
                        mapaMaquinaUi
                            .TelemetriaContinuaResumida_CollectionChanged;
                    colecaoTelemetriaContinuaResumida.PropertyChanged -=
                        mapaMaquinaUi.TelemetriaContinuaResumida_PropertyChanged;
                }

            // Each new group's Telemetrias goes to TelemetriaContinuaResumida_CollectionChanged.
            if (newValue is ObservableCollection<ColecaoTelemetriaContinuaResumida> newObsColecaoTelemetriaContRes)
                foreach (var colecaoTelemetriaContinuaResumida in newObsColecaoTelemetriaContRes)
                {
                    ((INotifyCollectionChanged)colecaoTelemetriaContinuaResumida.Telemetrias).CollectionChanged +=
                        mapaMaquinaUi
                            .TelemetriaContinuaResumida_CollectionChanged;
                    colecaoTelemetriaContinuaResumida.PropertyChanged +=
                        mapaMaquinaUi.TelemetriaContinuaResumida_PropertyChanged;
                }

            // Null clears the polygon-array primitives flagged as telemetry.
            if (mapaMaquinaUi.ColecaoDeColecaoTelemetriaContinuaResumida == null)
            {
                mapaMaquinaUi.ClearAllPolygonArrayPrimitives(true);
                return;
            }

            // Each group goes through CriarTelemetriaContinuaResumida, indexed in
            // TelemetriaContinuaResumidaLayerPolygonResumidoIndexDictionary.
            foreach (var colecaoTelemetriaContinuaResumida in mapaMaquinaUi
                         .ColecaoDeColecaoTelemetriaContinuaResumida)
                mapaMaquinaUi.CriarTelemetriaContinuaResumida(colecaoTelemetriaContinuaResumida);

            // Final notification after drawing.
            mapaMaquinaUi.OnPropertyChanged(nameof(mapaMaquinaUi.ColecaoDeColecaoTelemetriaContinuaResumida));
        }

        /// <summary>
        /// Callback for shape point information. It differs from the telemetry callbacks in three
        /// ways: old and new values are compared with Equals and an equal pair returns early, the
        /// clear on null passes false as the telemetry flag, and no PropertyChanged follows
        /// drawing. Each item's Pontos collection and PropertyChanged are tracked as the telemetry
        /// groups are.
        /// </summary>
        private static void ColecaoDeInformacaoShapePontoPropertyChanged(BindableObject bindable, object oldValue,
            object newValue)
        {
            var mapaMaquinaUi = bindable as MapaShapeMaquinaUI;

            if (mapaMaquinaUi == null || Equals(oldValue, newValue))
                return;

            // Detaches the outer handler from the previous instance.
            if (oldValue is INotifyCollectionChanged oldObservableCollectionColecaoDeInformacaoShapePonto)
                oldObservableCollectionColecaoDeInformacaoShapePonto.CollectionChanged -=
                    mapaMaquinaUi.ColecaoInformacaoShapePonto_CollectionChanged;

            // The only notification in this callback, raised before the subscriptions change.
            mapaMaquinaUi.OnPropertyChanged(nameof(mapaMaquinaUi.ColecaoDeInformacaoShapePonto));

            // New outer collection events go to ColecaoInformacaoShapePonto_CollectionChanged,
            // which also handles Replace.
            if (newValue is INotifyCollectionChanged newObservableCollectionColecaoDeInformacaoShapePonto)
                newObservableCollectionColecaoDeInformacaoShapePonto.CollectionChanged +=
                    mapaMaquinaUi.ColecaoInformacaoShapePonto_CollectionChanged;

            // Each old item loses its Pontos handler and its property handler.
            if (oldValue is ObservableCollection<InformacaoShapePonto> oldInformacaoShapePontos)
                foreach (var informacaoShapePonto in oldInformacaoShapePontos)
                {
                    ((INotifyCollectionChanged)informacaoShapePonto.Pontos).CollectionChanged -=
                        mapaMaquinaUi.InformacaoShapePonto_CollectionChanged;
                    informacaoShapePonto.PropertyChanged -=
                        mapaMaquinaUi.InformacaoShapePonto_PropertyChanged;
                }

            // Each new item's Pontos collection is routed to
            // InformacaoShapePonto_CollectionChanged, and its property edits to
            // InformacaoShapePonto_PropertyChanged.
            if (newValue is ObservableCollection<InformacaoShapePonto> newInformacaoShapePontos)
                foreach (var informacaoShapePonto in newInformacaoShapePontos)
                {
                    ((INotifyCollectionChanged)informacaoShapePonto.Pontos).CollectionChanged +=
                        mapaMaquinaUi.InformacaoShapePonto_CollectionChanged;
                    informacaoShapePonto.PropertyChanged +=
                        mapaMaquinaUi.InformacaoShapePonto_PropertyChanged;
                }

            // False marks shape data rather than telemetry, so the clear is requested for shape
            // point primitives only.
            if (mapaMaquinaUi.ColecaoDeInformacaoShapePonto == null)
            {
                mapaMaquinaUi.ClearAllPontosPrimitives(false);
                return;
            }

            // Each item goes through CriarInformacaoShapePonto with existingIndex left at -1, the
            // value the Replace path uses for an identity with no layer yet. An identity already
            // in the dictionary keeps its index.
            foreach (var informacaoShapePonto in mapaMaquinaUi.ColecaoDeInformacaoShapePonto)
                mapaMaquinaUi.CriarInformacaoShapePonto(informacaoShapePonto);
        }

        /// <summary>
        /// Callback for shape line information, built like the shape point callback: Equals guard,
        /// false telemetry flag, no final notification. Lines are indexed in
        /// InformacaoShapeLinhaLayerPolylineIndexDictionary.
        /// </summary>
        private static void ColecaoDeInformacaoShapeLinhaPropertyChanged(BindableObject bindable, object oldValue,
            object newValue)
        {
            var mapaMaquinaUi = bindable as MapaShapeMaquinaUI;

            if (mapaMaquinaUi == null || Equals(oldValue, newValue))
                return;

            // Detaches the outer handler from the previous instance.
            if (oldValue is INotifyCollectionChanged oldObservableCollectionColecaoDeInformacaoShapeLinha)
                oldObservableCollectionColecaoDeInformacaoShapeLinha.CollectionChanged -=
                    mapaMaquinaUi.ColecaoInformacaoShapeLinha_CollectionChanged;

            // Single notification, raised before the subscriptions change.
            mapaMaquinaUi.OnPropertyChanged(nameof(mapaMaquinaUi.ColecaoDeInformacaoShapeLinha));

            // Routes new outer collection events to ColecaoInformacaoShapeLinha_CollectionChanged.
            if (newValue is INotifyCollectionChanged newObservableCollectionColecaoDeInformacaoShapeLinha)
                newObservableCollectionColecaoDeInformacaoShapeLinha.CollectionChanged +=
                    mapaMaquinaUi.ColecaoInformacaoShapeLinha_CollectionChanged;

            // Removes the Linhas handler and the property handler from each old item.
            if (oldValue is ObservableCollection<InformacaoShapeLinha> oldInformacaoShapeLinhas)
                foreach (var informacaoShapeLinha in oldInformacaoShapeLinhas)
                {
                    ((INotifyCollectionChanged)informacaoShapeLinha.Linhas).CollectionChanged -=
                        mapaMaquinaUi.InformacaoShapeLinha_CollectionChanged;
                    informacaoShapeLinha.PropertyChanged -=
                        mapaMaquinaUi.InformacaoShapeLinha_PropertyChanged;
                }

            // Each new item's Linhas collection and properties are subscribed before drawing.
            if (newValue is ObservableCollection<InformacaoShapeLinha> newInformacaoShapeLinhas)
                foreach (var informacaoShapeLinha in newInformacaoShapeLinhas)
                {
                    ((INotifyCollectionChanged)informacaoShapeLinha.Linhas).CollectionChanged +=
                        mapaMaquinaUi.InformacaoShapeLinha_CollectionChanged;
                    informacaoShapeLinha.PropertyChanged +=
                        mapaMaquinaUi.InformacaoShapeLinha_PropertyChanged;
                }

            // Null clears polyline primitives with the false flag, that is, shape lines rather
            // than intermittent telemetry.
            if (mapaMaquinaUi.ColecaoDeInformacaoShapeLinha == null)
            {
                mapaMaquinaUi.ClearAllPolyLinePrimitives(false);
                return;
            }

            // Each item is passed to CriarInformacaoShapeLinha, which takes the next
            // CurrentLayerPolylineIndex for an unseen identity.
            foreach (var informacaoShapeLinha in mapaMaquinaUi.ColecaoDeInformacaoShapeLinha)
                mapaMaquinaUi.CriarInformacaoShapeLinha(informacaoShapeLinha);
        }

        /// <summary>
        /// Callback for shape polygon information, built like the other shape callbacks. Polygons
        /// are indexed in InformacaoShapePoligonoLayerPolygonIndexDictionary and share
        /// CurrentLayerPolygonIndex with continuous telemetry.
        /// </summary>
        private static void ColecaoDeInformacaoShapePoligonoPropertyChanged(BindableObject bindable, object oldValue,
            object newValue)
        {
            var mapaMaquinaUi = bindable as MapaShapeMaquinaUI;

            if (mapaMaquinaUi == null || Equals(oldValue, newValue))
                return;

            // Detaches the outer handler from the previous instance.
            if (oldValue is INotifyCollectionChanged oldObservableCollectionColecaoDeInformacaoShapePoligono)
                oldObservableCollectionColecaoDeInformacaoShapePoligono.CollectionChanged -=
                    mapaMaquinaUi.ColecaoInformacaoShapePoligono_CollectionChanged;

            // Single notification, raised before the subscriptions change.
            mapaMaquinaUi.OnPropertyChanged(nameof(mapaMaquinaUi.ColecaoDeInformacaoShapePoligono));

            // Routes new outer collection events to
            // ColecaoInformacaoShapePoligono_CollectionChanged.
            if (newValue is INotifyCollectionChanged newObservableCollectionColecaoDeInformacaoShapePoligono)
                newObservableCollectionColecaoDeInformacaoShapePoligono.CollectionChanged +=
                    mapaMaquinaUi.ColecaoInformacaoShapePoligono_CollectionChanged;

            // Each old item loses its Poligonos handler and its property handler.
            if (oldValue is ObservableCollection<InformacaoShapePoligono> oldInformacaoShapePoligonos)
                foreach (var informacaoShapePoligono in oldInformacaoShapePoligonos)
                {
                    ((INotifyCollectionChanged)informacaoShapePoligono.Poligonos).CollectionChanged -=
                        mapaMaquinaUi.InformacaoShapePoligonoPoligono_CollectionChanged;
                    informacaoShapePoligono.PropertyChanged -=
                        mapaMaquinaUi.InformacaoShapePoligono_PropertyChanged;
                }

            // Each new item's Poligonos collection is routed to
            // InformacaoShapePoligonoPoligono_CollectionChanged.
            if (newValue is ObservableCollection<InformacaoShapePoligono> newInformacaoShapePoligonos)
                foreach (var informacaoShapePoligono in newInformacaoShapePoligonos)
                {
                    ((INotifyCollectionChanged)informacaoShapePoligono.Poligonos).CollectionChanged +=
                        mapaMaquinaUi.InformacaoShapePoligonoPoligono_CollectionChanged;
                    informacaoShapePoligono.PropertyChanged +=
                        mapaMaquinaUi.InformacaoShapePoligono_PropertyChanged;
                }

            // Null clears polygon primitives with the false flag, that is, shape polygons rather
            // than continuous telemetry.
            if (mapaMaquinaUi.ColecaoDeInformacaoShapePoligono == null)
            {
                mapaMaquinaUi.ClearAllPolygonosPrimitives(false);
                return;
            }

            // Each item is passed to CriarInformacaoShapePoligono with the default existingIndex
            // of -1.
            foreach (var informacaoShapePoligono in mapaMaquinaUi.ColecaoDeInformacaoShapePoligono)
                mapaMaquinaUi.CriarInformacaoShapePoligono(informacaoShapePoligono);
        }

        /// <summary>
        /// Callback for the vehicle collection; it always rebuilds. Earlier vehicles are cleared
        /// and the selection reset before the new vehicles are added, and the first of them is
        /// selected.
        /// </summary>
        private static void VeiculosPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var mapaMaquinaUi = bindable as MapaShapeMaquinaUI;

            if (mapaMaquinaUi == null || Equals(oldValue, newValue))
                return;

            // Only the outer collection is tracked; vehicles themselves are observed only while
            // selected, through VeiculoSelecionadoPropertyChanged.
            if (oldValue is INotifyCollectionChanged oldObservableCollection)
                oldObservableCollection.CollectionChanged -= mapaMaquinaUi.Veiculos_CollectionChanged;

            mapaMaquinaUi.OnPropertyChanged(nameof(mapaMaquinaUi.Veiculos));

            // Routes later adds, removes and resets to Veiculos_CollectionChanged.
            if (newValue is INotifyCollectionChanged newObservableCollection)
                newObservableCollection.CollectionChanged += mapaMaquinaUi.Veiculos_CollectionChanged;

            // A null collection clears everything and leaves nothing selected.
            if (mapaMaquinaUi.Veiculos == null)
            {
                mapaMaquinaUi.ClearAllVehicles();
                // Assigning null goes through the setter and its callback. The old vehicle's
                // Status handler is detached there and the component is asked to unselect all
                // vehicles.
                mapaMaquinaUi.SelectedVehicle = null;
                return;
            }

            // ClearAllVehicles empties LayerVehiclesIndexDictionary and sets CurrentVehiclesIndex
            // to -1, so the new vehicles are numbered from 0 in collection order.
            mapaMaquinaUi.ClearAllVehicles();
            // The selection is reset before adding, so the check in the loop below picks the first
            // vehicle of the new collection rather than keeping one from the old collection.
            mapaMaquinaUi.SelectedVehicle = null;

            foreach (var dispositivoTrabalhando in mapaMaquinaUi.Veiculos)
            {
                // AddVehicle throws on a null element or on two elements with the same Identidade,
                // which stops the loop part way through. It registers the index before the
                // selection below. SetSelectedVehicle needs that registration: with a non-empty
                // Veiculos and an unregistered vehicle it throws.
                mapaMaquinaUi.AddVehicle(dispositivoTrabalhando);
                // Only the first vehicle is selected. For [A, B, C], A is selected right after its
                // own AddVehicle, and B and C are only added.
                if (mapaMaquinaUi.SelectedVehicle == null)
                    mapaMaquinaUi.SelectedVehicle = dispositivoTrabalhando;
            }
        }

        /// <summary>
        /// Callback for the implement collection. It always clears every implement and adds each
        /// element again, so the map shows exactly the bound list; null leaves no implements.
        /// </summary>
        private static void ImplementsPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var mapaMaquinaUi = bindable as MapaShapeMaquinaUI;

            if (mapaMaquinaUi == null || Equals(oldValue, newValue))
                return;

            // Detaches the outer handler from the previous instance.
            if (oldValue is INotifyCollectionChanged oldObservableCollection)
                oldObservableCollection.CollectionChanged -= mapaMaquinaUi.Implements_CollectionChanged;

            mapaMaquinaUi.OnPropertyChanged(nameof(mapaMaquinaUi.Implements));

            // Routes later changes to Implements_CollectionChanged.
            if (newValue is INotifyCollectionChanged newObservableCollection)
                newObservableCollection.CollectionChanged += mapaMaquinaUi.Implements_CollectionChanged;

            // The clear runs for null and non-null values alike, before the null check below.
            mapaMaquinaUi.ClearAllImplements();

            if (mapaMaquinaUi.Implements == null) return;
            // AddImplement throws on a null element, which leaves the elements after it unadded.
            foreach (var controlador in mapaMaquinaUi.Implements)
                mapaMaquinaUi.AddImplement(controlador);
        }

        /// <summary>
        /// Forwards to the component; no implement index is kept in this class, so nothing else has
        /// to be reset.
        /// </summary>
        private void ClearAllImplements() => MapaComponentMaquina.ClearAllImplements();

        /// <summary>
        /// Handles add, remove and reset of whole alarm groups in the bound outer collection. Move
        /// and Replace fall through the switch and change nothing on the map.
        /// </summary>
        private void ColecaoApontamentoAlarme_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Handlers are removed before being added, so a group that is already
                    // subscribed ends with exactly one subscription of each. The group is then
                    // passed to CriarApontamentoAlarme, which registers a layer index only for an
                    // unseen Identidade.
                    foreach (ColecaoApontamentoAlarme colecaoApontamentoAlarme in e.NewItems)
                    {
                        ((INotifyCollectionChanged)colecaoApontamentoAlarme.Alarmes).CollectionChanged -= ApontamentoAlarme_CollectionChanged;
                        colecaoApontamentoAlarme.PropertyChanged -= ApontamentoAlarme_PropertyChanged;
                        ((INotifyCollectionChanged)colecaoApontamentoAlarme.Alarmes).CollectionChanged += ApontamentoAlarme_CollectionChanged;
                        colecaoApontamentoAlarme.PropertyChanged += ApontamentoAlarme_PropertyChanged;
                        CriarApontamentoAlarme(colecaoApontamentoAlarme, pointRadius);
                    }
                    break;

                case NotifyCollectionChangedAction.Remove:
                    {
                        // NewItems and OldItems are copied into typed collections for the LINQ
                        // difference below; either may be null for a given action. For an
                        // ObservableCollection Remove, NewItems is null, so the difference is
                        // simply the removed groups.
                        var newItems = new Collection<ColecaoApontamentoAlarme>();
                        if (e.NewItems != null)
                            foreach (ColecaoApontamentoAlarme newItem in e.NewItems)
                                newItems.Add(newItem);

                        var oldItems = new Collection<ColecaoApontamentoAlarme>();
                        if (e.OldItems != null)
                            foreach (ColecaoApontamentoAlarme oldItem in e.OldItems)
                                oldItems.Add(oldItem);

                        // Except uses default equality and returns distinct elements, so a group
                        // listed twice in OldItems is handled once. The dictionary indexer throws
                        // KeyNotFoundException if the group's Identidade was never registered by a
                        // Criar method.
                        foreach (var colecaoApontamentoAlarme in oldItems.Except(newItems))
                        {
                            ((INotifyCollectionChanged)colecaoApontamentoAlarme.Alarmes).CollectionChanged -= ApontamentoAlarme_CollectionChanged;
                            colecaoApontamentoAlarme.PropertyChanged -= ApontamentoAlarme_PropertyChanged;
                            // The layer is found through
                            // TelemetriaPontualLayerPontosIndexDictionary, the same dictionary
                            // CriarApontamentoAlarme registers alarm groups in.
                            ClearSpecificColecaoApontamentoAlarme(MapaComponentMaquina.TelemetriaPontualLayerPontosIndexDictionary[colecaoApontamentoAlarme.Identidade]);
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Reset:
                    // A Reset, as ObservableCollection.Clear raises it, carries no OldItems, so
                    // groups cannot be detached one by one here; only the telemetry point
                    // primitives are cleared.
                    ClearPontosPrimitives(true);
                    break;
            }
        }

        /// <summary>
        /// Handles add, remove and reset of point telemetry groups in the bound outer collection.
        /// Move and Replace are ignored.
        /// </summary>
        private void ColecaoTelemetriaPontual_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Detach-then-attach keeps a single subscription per group;
                    // CriarTelemetriaPontoal then passes the group to the component and registers
                    // its index if it is new.
                    foreach (ColecaoTelemetriaPontual colecaoTelemetriaPontual in e.NewItems)
                    {
                        ((INotifyCollectionChanged)colecaoTelemetriaPontual.Telemetrias).CollectionChanged -= TelemetriasPontoal_CollectionChanged;
                        colecaoTelemetriaPontual.PropertyChanged -= TelemetriaPontual_PropertyChanged;
                        ((INotifyCollectionChanged)colecaoTelemetriaPontual.Telemetrias).CollectionChanged += TelemetriasPontoal_CollectionChanged;
                        colecaoTelemetriaPontual.PropertyChanged += TelemetriaPontual_PropertyChanged;
                        CriarTelemetriaPontoal(colecaoTelemetriaPontual, pointRadius);
                    }

                    break;

                case NotifyCollectionChangedAction.Remove:
                    {
                        // Builds typed copies of NewItems and OldItems; both may be null depending
                        // on the action.
                        var newItems = new Collection<ColecaoTelemetriaPontual>();
                        if (e.NewItems != null)
                            foreach (ColecaoTelemetriaPontual newItem in e.NewItems)
                                newItems.Add(newItem);

                        var oldItems = new Collection<ColecaoTelemetriaPontual>();
                        if (e.OldItems != null)
                            foreach (ColecaoTelemetriaPontual oldItem in e.OldItems)
                                oldItems.Add(oldItem);

                        // Only groups that left the collection are detached; the indexer throws
                        // KeyNotFoundException for an Identidade that was never registered.
                        foreach (var colecaoTelemetriaPontual in oldItems.Except(newItems))
                        {
                            ((INotifyCollectionChanged)colecaoTelemetriaPontual.Telemetrias).CollectionChanged -= TelemetriasPontoal_CollectionChanged;
                            colecaoTelemetriaPontual.PropertyChanged -= TelemetriaPontual_PropertyChanged;
                            // The group's point layer is cleared by the index stored when it was
                            // created.
                            ClearSpecificLayerPontos(MapaComponentMaquina.TelemetriaPontualLayerPontosIndexDictionary[colecaoTelemetriaPontual.Identidade]);
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Reset:
                    // Reset clears telemetry point primitives without detaching individual groups,
                    // since OldItems is not available for a Reset.
                    ClearPontosPrimitives(true);
                    break;
            }
        }

        /// <summary>
        /// Handles add, remove and reset of intermittent telemetry groups; other actions are
        /// ignored.
        /// </summary>
        private void ColecaoTelemetriaIntermitente_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Detaches then attaches each added group's handlers, then passes it to
                    // CriarTelemetriaIntermitente for a polyline layer.
                    foreach (ColecaoTelemetriaIntermitente colecaoTelemetriaIntermitente in e.NewItems)
                    {
                        ((INotifyCollectionChanged)colecaoTelemetriaIntermitente.Telemetrias).CollectionChanged -=
                            TelemetriasIntermitente_CollectionChanged;
                        colecaoTelemetriaIntermitente.PropertyChanged -= TelemetriaIntermitente_PropertyChanged;
                        ((INotifyCollectionChanged)colecaoTelemetriaIntermitente.Telemetrias).CollectionChanged += TelemetriasIntermitente_CollectionChanged;
                        colecaoTelemetriaIntermitente.PropertyChanged += TelemetriaIntermitente_PropertyChanged;
                        CriarTelemetriaIntermitente(colecaoTelemetriaIntermitente);
                    }

                    break;

                case NotifyCollectionChangedAction.Remove:
                    {
                        // Typed copies of the event's item lists, either of which may be null.
                        var newItems = new Collection<ColecaoTelemetriaIntermitente>();
                        if (e.NewItems != null)
                            foreach (ColecaoTelemetriaIntermitente newItem in e.NewItems)
                                newItems.Add(newItem);

                        var oldItems = new Collection<ColecaoTelemetriaIntermitente>();
                        if (e.OldItems != null)
                            foreach (ColecaoTelemetriaIntermitente oldItem in e.OldItems)
                                oldItems.Add(oldItem);

                        // Removed groups are detached and their polyline layers cleared by the
                        // index in TelemetriaIntermitenteLayerPolylineIndexDictionary; an unknown
                        // Identidade throws KeyNotFoundException.
                        foreach (var colecaoTelemetriaIntermitente in oldItems.Except(newItems))
                        {
                            ((INotifyCollectionChanged)colecaoTelemetriaIntermitente.Telemetrias).CollectionChanged -=
                                TelemetriasIntermitente_CollectionChanged;
                            colecaoTelemetriaIntermitente.PropertyChanged -= TelemetriaIntermitente_PropertyChanged;
                            ClearSpecificLayerPolyline(MapaComponentMaquina.TelemetriaIntermitenteLayerPolylineIndexDictionary[colecaoTelemetriaIntermitente.Identidade]);
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Reset:
                    // Reset clears telemetry polyline primitives only.
                    ClearPolyLinePrimitives(true);
                    break;
            }

        }

        /// <summary>
        /// Handles add, remove and reset of continuous telemetry groups; Move and Replace are
        /// ignored.
        /// </summary>
        private void ColecaoTelemetriaContinuas_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Both possible record handlers are removed first, then the one matching the
                    // group's current LegendaSecao is attached. A group therefore never listens
                    // with both.
                    foreach (ColecaoTelemetriaContinua colecaoTelemetriaContinua in e.NewItems)
                    {
                        ((INotifyCollectionChanged)colecaoTelemetriaContinua.Telemetrias).CollectionChanged -=
                            TelemetriasContinuasSecao_CollectionChanged;
                        ((INotifyCollectionChanged)colecaoTelemetriaContinua.Telemetrias).CollectionChanged -=
                            TelemetriasContinuas_CollectionChanged;
                        colecaoTelemetriaContinua.PropertyChanged -= TelemetriaContinua_PropertyChanged;

                        if (colecaoTelemetriaContinua.LegendaSecao)
                            ((INotifyCollectionChanged)colecaoTelemetriaContinua.Telemetrias).CollectionChanged +=
                                TelemetriasContinuasSecao_CollectionChanged;
                        else
                            ((INotifyCollectionChanged)colecaoTelemetriaContinua.Telemetrias).CollectionChanged +=
                                TelemetriasContinuas_CollectionChanged;

                        colecaoTelemetriaContinua.PropertyChanged += TelemetriaContinua_PropertyChanged;
                        // CriarTelemetriaContinua uses the same flag to choose per-section or
                        // whole drawing.
                        CriarTelemetriaContinua(colecaoTelemetriaContinua);
                    }

                    break;

                case NotifyCollectionChangedAction.Remove:
                    {
                        // Typed copies of NewItems and OldItems for the difference below.
                        var newItems = new Collection<ColecaoTelemetriaContinua>();
                        if (e.NewItems != null)
                            foreach (ColecaoTelemetriaContinua newItem in e.NewItems)
                                newItems.Add(newItem);

                        var oldItems = new Collection<ColecaoTelemetriaContinua>();
                        if (e.OldItems != null)
                            foreach (ColecaoTelemetriaContinua oldItem in e.OldItems)
                                oldItems.Add(oldItem);

                        // Removed groups lose both record handlers, since either may be attached,
                        // plus the property handler, before their polygon layer is cleared.
                        foreach (var colecaoTelemetriaContinua in oldItems.Except(newItems))
                        {
                            ((INotifyCollectionChanged)colecaoTelemetriaContinua.Telemetrias).CollectionChanged -=
                                TelemetriasContinuasSecao_CollectionChanged;
                            ((INotifyCollectionChanged)colecaoTelemetriaContinua.Telemetrias).CollectionChanged -=
                                TelemetriasContinuas_CollectionChanged;
                            colecaoTelemetriaContinua.PropertyChanged -= TelemetriaContinua_PropertyChanged;
                            ClearSpecificLayerPolygon(MapaComponentMaquina.TelemetriaContinuaLayerPolygonIndexDictionary[colecaoTelemetriaContinua.Identidade]);
                        }

                    }
                    break;

                case NotifyCollectionChangedAction.Reset:
                    // Reset clears telemetry polygon primitives only.
                    ClearPolygonoPrimitives(true);
                    break;
            }
        }

        /// <summary>
        /// Handles add, remove and reset of summarized alarm groups. Move and Replace are listed
        /// explicitly and do nothing.
        /// </summary>
        private void ColecaoApontamentoAlarmeResumido_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Detach-then-attach keeps one subscription per group; each added group is
                    // passed to CriarApontamentoAlarmeResumido with the shared radius.
                    foreach (ColecaoApontamentoAlarmeResumido colecaoApontamentoAlarmeResumido in e.NewItems)
                    {
                        ((INotifyCollectionChanged)colecaoApontamentoAlarmeResumido.Alarmes).CollectionChanged -=
                            ApontamentoAlarmeResumido_CollectionChanged;
                        colecaoApontamentoAlarmeResumido.PropertyChanged -=
                            ApontamentoAlarmeResumido_PropertyChanged;
                        ((INotifyCollectionChanged)colecaoApontamentoAlarmeResumido.Alarmes).CollectionChanged +=
                            ApontamentoAlarmeResumido_CollectionChanged;
                        colecaoApontamentoAlarmeResumido.PropertyChanged +=
                            ApontamentoAlarmeResumido_PropertyChanged;
                        CriarApontamentoAlarmeResumido(colecaoApontamentoAlarmeResumido, pointRadius);
                    }

                    break;

                case NotifyCollectionChangedAction.Remove:
                    {
                        // Typed copies of the event's item lists, either of which may be null.
                        var newItems = new Collection<ColecaoApontamentoAlarmeResumido>();
                        if (e.NewItems != null)
                            foreach (ColecaoApontamentoAlarmeResumido newItem in e.NewItems)
                                newItems.Add(newItem);

                        var oldItems = new Collection<ColecaoApontamentoAlarmeResumido>();
                        if (e.OldItems != null)
                            foreach (ColecaoApontamentoAlarmeResumido oldItem in e.OldItems)
                                oldItems.Add(oldItem);

                        // Summarized alarm layers are found through
                        // TelemetriaPontualLayerPontosIndexDictionary, where
                        // CriarApontamentoAlarmeResumido registers them; an unknown Identidade
                        // throws KeyNotFoundException.
                        foreach (var colecaoApontamentoAlarmeResumido in oldItems.Except(newItems))
                        {
                            ((INotifyCollectionChanged)colecaoApontamentoAlarmeResumido.Alarmes).CollectionChanged -=
                                ApontamentoAlarmeResumido_CollectionChanged;
                            colecaoApontamentoAlarmeResumido.PropertyChanged -=
                                ApontamentoAlarmeResumido_PropertyChanged;
                            ClearSpecificColecaoApontamentoAlarmeResumido(MapaComponentMaquina.TelemetriaPontualLayerPontosIndexDictionary[colecaoApontamentoAlarmeResumido.Identidade]);
                        }
                    }

                    break;

                case NotifyCollectionChangedAction.Reset:
                    // Reset clears telemetry point primitives, the same clear used by the full
                    // alarm and point telemetry handlers.
                    ClearPontosPrimitives(true);
                    break;

                case NotifyCollectionChangedAction.Move:
                case NotifyCollectionChangedAction.Replace:
                default:
                    break;
            }
        }

        /// <summary>
        /// Handles add, remove and reset of summarized point telemetry groups in the points-array
        /// layers.
        /// </summary>
        private void ColecaoTelemetriaPontualResumida_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Each added group is subscribed once and passed to
                    // CriarTelemetriaPontualResumida, which also passes its Visivel flag.
                    foreach (ColecaoTelemetriaPontualResumida colecaoTelemetriaPontualResumida in e.NewItems)
                    {
                        ((INotifyCollectionChanged)colecaoTelemetriaPontualResumida.Telemetrias).CollectionChanged -=
                            TelemetriaPontualResumida_CollectionChanged;
                        colecaoTelemetriaPontualResumida.PropertyChanged -=
                            TelemetriaPontualResumida_PropertyChanged;
                        ((INotifyCollectionChanged)colecaoTelemetriaPontualResumida.Telemetrias).CollectionChanged +=
                            TelemetriaPontualResumida_CollectionChanged;
                        colecaoTelemetriaPontualResumida.PropertyChanged +=
                            TelemetriaPontualResumida_PropertyChanged;
                        CriarTelemetriaPontualResumida(colecaoTelemetriaPontualResumida, pointRadius);
                    }

                    break;

                case NotifyCollectionChangedAction.Remove:
                    {
                        // Typed copies of the event's item lists.
                        var newItems = new Collection<ColecaoTelemetriaPontualResumida>();
                        if (e.NewItems != null)
                            foreach (ColecaoTelemetriaPontualResumida newItem in e.NewItems)
                                newItems.Add(newItem);

                        var oldItems = new Collection<ColecaoTelemetriaPontualResumida>();
                        if (e.OldItems != null)
                            foreach (ColecaoTelemetriaPontualResumida oldItem in e.OldItems)
                                oldItems.Add(oldItem);

                        // Removed groups are detached and their points-array layer cleared through
                        // TelemetriaPontualResumidaLayerPontosArrayIndexDictionary.
                        foreach (var colecaoTelemetriaPontualResumida in oldItems.Except(newItems))
                        {
                            ((INotifyCollectionChanged)colecaoTelemetriaPontualResumida.Telemetrias).CollectionChanged -=
                                TelemetriaPontualResumida_CollectionChanged;
                            colecaoTelemetriaPontualResumida.PropertyChanged -=
                                TelemetriaPontualResumida_PropertyChanged;
                            ClearSpecificLayerPontosArray(MapaComponentMaquina.TelemetriaPontualResumidaLayerPontosArrayIndexDictionary[colecaoTelemetriaPontualResumida.Identidade]);
                        }
                    }

                    break;

                case NotifyCollectionChangedAction.Reset:
                    // Reset clears telemetry points-array primitives only.
                    ClearPontosArrayPrimitives(true);
                    break;
            }
        }

        /// <summary>
        /// Handles add, remove and reset of summarized intermittent telemetry groups in the
        /// polyline-array layers.
        /// </summary>
        private void ColecaoTelemetriaIntermitenteResumida_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Each added group is subscribed once and passed to
                    // CriarTelemetriaIntermitenteResumida.
                    foreach (ColecaoTelemetriaIntermitenteResumida colecaoTelemetriaIntermitenteResumida in e.NewItems)
                    {
                        ((INotifyCollectionChanged)colecaoTelemetriaIntermitenteResumida.Telemetrias).CollectionChanged -=
                            TelemetriaIntermitenteResumida_CollectionChanged;
                        colecaoTelemetriaIntermitenteResumida.PropertyChanged -=
                            TelemetriaIntermitenteResumida_PropertyChanged;
                        ((INotifyCollectionChanged)colecaoTelemetriaIntermitenteResumida.Telemetrias).CollectionChanged +=
                            TelemetriaIntermitenteResumida_CollectionChanged;
                        colecaoTelemetriaIntermitenteResumida.PropertyChanged +=
                            TelemetriaIntermitenteResumida_PropertyChanged;
                        CriarTelemetriaIntermitenteResumida(colecaoTelemetriaIntermitenteResumida);
                    }
                    break;

                case NotifyCollectionChangedAction.Remove:
                    {
                        // Typed copies of the event's item lists.
                        var newItems = new Collection<ColecaoTelemetriaIntermitenteResumida>();
                        if (e.NewItems != null)
                            foreach (ColecaoTelemetriaIntermitenteResumida newItem in e.NewItems)
                                newItems.Add(newItem);

                        var oldItems = new Collection<ColecaoTelemetriaIntermitenteResumida>();
                        if (e.OldItems != null)
                            foreach (ColecaoTelemetriaIntermitenteResumida oldItem in e.OldItems)
                                oldItems.Add(oldItem);

                        // Removed groups are detached and their polyline-array layer cleared
                        // through TelemetriaIntermitenteResumidaLayerPolylineArrayIndexDictionary.
                        foreach (var colecaoTelemetriaIntermitenteResumida in oldItems.Except(newItems))
                        {
                            ((INotifyCollectionChanged)colecaoTelemetriaIntermitenteResumida.Telemetrias).CollectionChanged -=
                                TelemetriaIntermitenteResumida_CollectionChanged;
                            colecaoTelemetriaIntermitenteResumida.PropertyChanged -=
                                TelemetriaIntermitenteResumida_PropertyChanged;
                            ClearSpecificLayerPolylineArray(MapaComponentMaquina.TelemetriaIntermitenteResumidaLayerPolylineArrayIndexDictionary[colecaoTelemetriaIntermitenteResumida.Identidade]);
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Reset:
                    // Reset clears telemetry polyline-array primitives only.
                    ClearPolylinesArrayPrimitives(true);
                    break;

            }
        }

        /// <summary>
        /// Handles add, remove and reset of summarized continuous telemetry groups in the
        /// summarized polygon layers.
        /// </summary>
        private void ColecaoTelemetriaContinuaResumida_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Each added group gets the single record handler and the property handler,
                    // then CriarTelemetriaContinuaResumida.
                    foreach (ColecaoTelemetriaContinuaResumida colecaoTelemetriaContinuaResumida in e.NewItems)
                    {
                        ((INotifyCollectionChanged)colecaoTelemetriaContinuaResumida.Telemetrias).CollectionChanged -=
                            TelemetriaContinuaResumida_CollectionChanged;
                        colecaoTelemetriaContinuaResumida.PropertyChanged -=
                            TelemetriaContinuaResumida_PropertyChanged;
                        ((INotifyCollectionChanged)colecaoTelemetriaContinuaResumida.Telemetrias).CollectionChanged +=
                            TelemetriaContinuaResumida_CollectionChanged;
                        colecaoTelemetriaContinuaResumida.PropertyChanged +=
                            TelemetriaContinuaResumida_PropertyChanged;
                        CriarTelemetriaContinuaResumida(colecaoTelemetriaContinuaResumida);
                    }
                    break;

                case NotifyCollectionChangedAction.Remove:
                    {
                        // Typed copies of the event's item lists.
                        var newItems = new Collection<ColecaoTelemetriaContinuaResumida>();
                        if (e.NewItems != null)
                            foreach (ColecaoTelemetriaContinuaResumida newItem in e.NewItems)
                                newItems.Add(newItem);

                        var oldItems = new Collection<ColecaoTelemetriaContinuaResumida>();
                        if (e.OldItems != null)
                            foreach (ColecaoTelemetriaContinuaResumida oldItem in e.OldItems)
                                oldItems.Add(oldItem);

                        // Removed groups are detached and their layer cleared through
                        // TelemetriaContinuaResumidaLayerPolygonResumidoIndexDictionary.
                        foreach (var colecaoTelemetriaContinuaResumida in oldItems.Except(newItems))
                        {
                            ((INotifyCollectionChanged)colecaoTelemetriaContinuaResumida.Telemetrias).CollectionChanged -=
                                TelemetriaContinuaResumida_CollectionChanged;
                            colecaoTelemetriaContinuaResumida.PropertyChanged -=
                                TelemetriaContinuaResumida_PropertyChanged;
                            ClearSpecificLayerPolygonResumido(MapaComponentMaquina.TelemetriaContinuaResumidaLayerPolygonResumidoIndexDictionary[colecaoTelemetriaContinuaResumida.Identidade]);
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Reset:
                    // Reset clears telemetry polygon-array primitives only.
                    ClearPolygonArrayPrimitives(true);
                    break;
            }
        }

        /// <summary>
        /// Handles changes to the outer shape point collection. Besides add, remove and reset it
        /// also handles Replace, which the telemetry handlers ignore.
        /// </summary>
        private void ColecaoInformacaoShapePonto_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Each added item is subscribed once and drawn with existingIndex -1, so a new
                    // identity takes the next CurrentLayerPontosIndex.
                    foreach (InformacaoShapePonto informacaoShapePonto in e.NewItems)
                    {
                        ((INotifyCollectionChanged)informacaoShapePonto.Pontos).CollectionChanged -= InformacaoShapePonto_CollectionChanged;
                        informacaoShapePonto.PropertyChanged -= InformacaoShapePonto_PropertyChanged;
                        ((INotifyCollectionChanged)informacaoShapePonto.Pontos).CollectionChanged += InformacaoShapePonto_CollectionChanged;
                        informacaoShapePonto.PropertyChanged += InformacaoShapePonto_PropertyChanged;
                        CriarInformacaoShapePonto(informacaoShapePonto);
                    }

                    break;

                case NotifyCollectionChangedAction.Remove:
                    {
                        // Typed copies of the event's item lists.
                        var newItems = new Collection<InformacaoShapePonto>();
                        if (e.NewItems != null)
                            foreach (InformacaoShapePonto newItem in e.NewItems)
                                newItems.Add(newItem);

                        var oldItems = new Collection<InformacaoShapePonto>();
                        if (e.OldItems != null)
                            foreach (InformacaoShapePonto oldItem in e.OldItems)
                                oldItems.Add(oldItem);

                        // Unlike the telemetry handlers, removed items are not detached here; only
                        // their layer is cleared, found by ObterIdentidade in
                        // InformacaoShapePontoLayerPontosIndexDictionary.
                        foreach (var informacaoShapePonto in oldItems.Except(newItems))
                            ClearSpecificLayerPontos(MapaComponentMaquina.InformacaoShapePontoLayerPontosIndexDictionary[informacaoShapePonto.ObterIdentidade()]);
                    }
                    break;

                case NotifyCollectionChangedAction.Reset:
                    // Reset clears the shape point primitives, flagged false.
                    ClearPontosPrimitives(false);
                    break;

                // Replace, as an ObservableCollection indexer assignment raises it, draws each
                // incoming item again. The incoming item's Pontos and PropertyChanged are not
                // subscribed on this path.
                case NotifyCollectionChangedAction.Replace:
                    foreach (InformacaoShapePonto informacaoShapePonto in e.NewItems)
                    {
                        IdentidadeInformacaoSerializada identidadeInformacaoSerializada = informacaoShapePonto.ObterIdentidade();
                        // A registered identity hands its index to the component; for example, an
                        // identity registered at 3 is passed 3, and CurrentLayerPontosIndex does
                        // not move. Otherwise -1 is passed and the identity takes the next index.
                        if (MapaComponentMaquina.InformacaoShapePontoLayerPontosIndexDictionary.ContainsKey(
                            identidadeInformacaoSerializada))
                        {
                            int existingIndex = MapaComponentMaquina.InformacaoShapePontoLayerPontosIndexDictionary[identidadeInformacaoSerializada];
                            CriarInformacaoShapePonto(informacaoShapePonto, existingIndex);
                        }
                        else
                        {
                            CriarInformacaoShapePonto(informacaoShapePonto, -1);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Handles changes to the outer shape line collection, including Replace.
        /// </summary>
        private void ColecaoInformacaoShapeLinha_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Each added item is subscribed once and drawn as a new polyline layer when
                    // its identity is unseen.
                    foreach (InformacaoShapeLinha informacaoShapeLinha in e.NewItems)
                    {
                        ((INotifyCollectionChanged)informacaoShapeLinha.Linhas).CollectionChanged -= InformacaoShapeLinha_CollectionChanged;
                        informacaoShapeLinha.PropertyChanged -= InformacaoShapeLinha_PropertyChanged;
                        ((INotifyCollectionChanged)informacaoShapeLinha.Linhas).CollectionChanged += InformacaoShapeLinha_CollectionChanged;
                        informacaoShapeLinha.PropertyChanged += InformacaoShapeLinha_PropertyChanged;
                        CriarInformacaoShapeLinha(informacaoShapeLinha);
                    }

                    break;

                case NotifyCollectionChangedAction.Remove:
                    {
                        // Typed copies of the event's item lists.
                        var newItems = new Collection<InformacaoShapeLinha>();
                        if (e.NewItems != null)
                            foreach (InformacaoShapeLinha newItem in e.NewItems)
                                newItems.Add(newItem);

                        var oldItems = new Collection<InformacaoShapeLinha>();
                        if (e.OldItems != null)
                            foreach (InformacaoShapeLinha oldItem in e.OldItems)
                                oldItems.Add(oldItem);

                        // Removed items are not detached; their polyline layer is cleared by the
                        // index for ObterIdentidade.
                        foreach (var informacaoShapeLinha in oldItems.Except(newItems))
                            ClearSpecificLayerPolyline(MapaComponentMaquina.InformacaoShapeLinhaLayerPolylineIndexDictionary[informacaoShapeLinha.ObterIdentidade()]);
                    }
                    break;

                case NotifyCollectionChangedAction.Reset:
                    // Reset clears shape polyline primitives, flagged false.
                    ClearPolyLinePrimitives(false);
                    break;

                // Replace draws each incoming item again, reusing the index of a registered
                // identity and passing -1 otherwise. Incoming items get no handlers on this path.
                case NotifyCollectionChangedAction.Replace:
                    foreach (InformacaoShapeLinha informacaoShapeLinha in e.NewItems)
                    {
                        IdentidadeInformacaoSerializada identidadeInformacaoSerializada = informacaoShapeLinha.ObterIdentidade();
                        if (MapaComponentMaquina.InformacaoShapeLinhaLayerPolylineIndexDictionary.ContainsKey(
                            identidadeInformacaoSerializada))
                        {
                            int existingIndex = MapaComponentMaquina.InformacaoShapeLinhaLayerPolylineIndexDictionary[identidadeInformacaoSerializada];
                            CriarInformacaoShapeLinha(informacaoShapeLinha, existingIndex);
                        }
                        else
                        {
                            CriarInformacaoShapeLinha(informacaoShapeLinha, -1);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Handles changes to the outer shape polygon collection, including Replace.
        /// </summary>
        private void ColecaoInformacaoShapePoligono_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Each added item is subscribed once and passed to
                    // CriarInformacaoShapePoligono for a polygon layer.
                    foreach (InformacaoShapePoligono informacaoShapePoligono in e.NewItems)
                    {
                        ((INotifyCollectionChanged)informacaoShapePoligono.Poligonos).CollectionChanged -=
                            InformacaoShapePoligonoPoligono_CollectionChanged;
                        informacaoShapePoligono.PropertyChanged -= InformacaoShapePoligono_PropertyChanged;
                        ((INotifyCollectionChanged)informacaoShapePoligono.Poligonos).CollectionChanged +=
                            InformacaoShapePoligonoPoligono_CollectionChanged;
                        informacaoShapePoligono.PropertyChanged += InformacaoShapePoligono_PropertyChanged;
                        CriarInformacaoShapePoligono(informacaoShapePoligono);
                    }

                    break;

                case NotifyCollectionChangedAction.Remove:
                    {
                        // Typed copies of the event's item lists.
                        var newItems = new Collection<InformacaoShapePoligono>();
                        if (e.NewItems != null)
                            foreach (InformacaoShapePoligono newItem in e.NewItems)
                                newItems.Add(newItem);

                        var oldItems = new Collection<InformacaoShapePoligono>();
                        if (e.OldItems != null)
                            foreach (InformacaoShapePoligono oldItem in e.OldItems)
                                oldItems.Add(oldItem);

                        // Removed items are not detached; their polygon layer is cleared by the
                        // index for ObterIdentidade.
                        foreach (var informacaoShapePoligono in oldItems.Except(newItems))
                            ClearSpecificLayerPolygon(MapaComponentMaquina.InformacaoShapePoligonoLayerPolygonIndexDictionary[informacaoShapePoligono.ObterIdentidade()]);
                    }
                    break;

                case NotifyCollectionChangedAction.Reset:
                    // Reset clears shape polygon primitives, flagged false.
                    ClearPolygonoPrimitives(false);
                    break;

                // Replace draws each incoming item again, at its registered index when one exists,
                // otherwise with -1 so a new index is taken.
                case NotifyCollectionChangedAction.Replace:
                    foreach (InformacaoShapePoligono informacaoShapePoligono in e.NewItems)
                    {
                        IdentidadeInformacaoSerializada identidadeInformacaoSerializada = informacaoShapePoligono.ObterIdentidade();
                        if (MapaComponentMaquina.InformacaoShapePoligonoLayerPolygonIndexDictionary.ContainsKey(
                            identidadeInformacaoSerializada))
                        {
                            int existingIndex = MapaComponentMaquina.InformacaoShapePoligonoLayerPolygonIndexDictionary[identidadeInformacaoSerializada];
                            CriarInformacaoShapePoligono(informacaoShapePoligono, existingIndex);
                        }
                        else
                        {
                            CriarInformacaoShapePoligono(informacaoShapePoligono, -1);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Handles records added to, removed from or reset in one alarm group's Alarmes; sender is
        /// that collection. Added records are appended to the group's existing layer, while any
        /// removal clears all telemetry point primitives.
        /// </summary>
        private void ApontamentoAlarme_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // If the outer collection has been unbound meanwhile, all telemetry point primitives
            // are cleared and the event is otherwise ignored.
            if (ColecaoDeColecaoApontamentoAlarme == null)
            {
                ClearAllPontosPrimitives(true);
                return;
            }

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Copies the added records; an empty NewItems leaves nothing to append.
                    var newList = new Collection<ApontamentoAlarme>();
                    foreach (ApontamentoAlarme apontamentoAlarme in e.NewItems)
                        newList.Add(apontamentoAlarme);

                    if (newList.Count > 0)
                    {
                        // The key comes from the first element of the whole sender collection, not
                        // from the new records. After an Add the collection has at least one
                        // element, so index 0 exists; ToArray copies the whole collection on every
                        // event.
                        IdentidadeDispositivoAplicando identidadeDispositivoAplicando =
                                    ((IEnumerable<ApontamentoAlarme>)sender).ToArray()[0].IdentidadeSessao.IdentidadeDispositivoAplicando;
                        // Records are appended only when that key is registered;
                        // CriarApontamentoAlarme registers the group's Identidade. Otherwise this
                        // handler draws nothing for them.
                        if (MapaComponentMaquina.TelemetriaPontualLayerPontosIndexDictionary.ContainsKey(
                            identidadeDispositivoAplicando))
                        {
                            int existingIndex =
                                MapaComponentMaquina.TelemetriaPontualLayerPontosIndexDictionary[
                                    identidadeDispositivoAplicando];
                            {
                                // The count check avoids indexing an empty LayerPontos list. The
                                // layer at existingIndex is cast to LayerKdTreeShapes so its
                                // LegendaStrategy colours the new records like the existing ones.
                                if (MapaComponentMaquina.LayersPrimitiveKdTree.LayerPontos.Count > 0)
                                    MapaComponentMaquina.AddToApontamentoAlarme(newList,
                                        ((LayerKdTreeShapes)MapaComponentMaquina.LayersPrimitiveKdTree.LayerPontos[existingIndex])
                                        .LegendaStrategy);
                            }
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Remove:
                    // Removing any single record clears all telemetry point primitives, not just
                    // that record.
                    ClearAllPontosPrimitives(true);
                    break;

                case NotifyCollectionChangedAction.Reset:
                    ClearAllPontosPrimitives(true);
                    break;
            }
        }

        /// <summary>
        /// Same scheme as the alarm record handler, for one point telemetry group's Telemetrias:
        /// appends on Add and clears all telemetry points on Remove or Reset.
        /// </summary>
        private void TelemetriasPontoal_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // An unbound outer collection clears telemetry points and ignores the event.
            if (ColecaoDeColecaoTelemetriaPontual == null)
            {
                ClearAllPontosPrimitives(true);
                return;
            }

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    var newList = new Collection<TelemetriaPontual>();
                    foreach (TelemetriaPontual telemetriaPontual in e.NewItems)
                        newList.Add(telemetriaPontual);

                    if (newList.Count > 0)
                    {
                        // Uses the session's IdentidadeDispositivoAplicando from the first
                        // telemetry in the sender collection as the key into
                        // TelemetriaPontualLayerPontosIndexDictionary.
                        IdentidadeDispositivoAplicando identidadeDispositivoAplicando =
                                    ((IEnumerable<TelemetriaPontual>)sender).ToArray()[0].IdentidadeSessao.IdentidadeDispositivoAplicando;
                        if (MapaComponentMaquina.TelemetriaPontualLayerPontosIndexDictionary.ContainsKey(
                            identidadeDispositivoAplicando))
                        {
                            int existingIndex =
                                MapaComponentMaquina.TelemetriaPontualLayerPontosIndexDictionary[
                                    identidadeDispositivoAplicando];
                            {
                                // Guards an empty LayerPontos list, then reuses the legend
                                // strategy of the group's layer for the appended records.
                                if (MapaComponentMaquina.LayersPrimitiveKdTree.LayerPontos.Count > 0)
                                    MapaComponentMaquina.AddToTelemetriaPontoal(newList,
                                        ((LayerKdTreeShapes)MapaComponentMaquina.LayersPrimitiveKdTree.LayerPontos[existingIndex])
                                        .LegendaStrategy);
                            }
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Remove:
                    // A single removal clears all telemetry point primitives.
                    ClearAllPontosPrimitives(true);
                    break;

                case NotifyCollectionChangedAction.Reset:
                    ClearAllPontosPrimitives(true);
                    break;
            }
        }

        /// <summary>
        /// Record handler for one intermittent telemetry group: appends polylines on Add and clears
        /// all telemetry polylines on Remove or Reset.
        /// </summary>
        private void TelemetriasIntermitente_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // An unbound outer collection clears telemetry polylines and ignores the event.
            if (ColecaoDeColecaoTelemetriaIntermitente == null)
            {
                ClearAllPolyLinePrimitives(true);
                return;
            }

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    var newList = new Collection<TelemetriaIntermitente>();
                    foreach (TelemetriaIntermitente telemetriaIntermitente in e.NewItems)
                        newList.Add(telemetriaIntermitente);

                    if (newList.Count > 0)
                    {
                        // Key taken from the first element's session, looked up in
                        // TelemetriaIntermitenteLayerPolylineIndexDictionary.
                        IdentidadeDispositivoAplicando identidadeDispositivoAplicando =
                            ((IEnumerable<TelemetriaIntermitente>)sender).ToArray()[0].IdentidadeSessao.IdentidadeDispositivoAplicando;
                        if (MapaComponentMaquina.TelemetriaIntermitenteLayerPolylineIndexDictionary.ContainsKey(
                                identidadeDispositivoAplicando))
                        {
                            int existingIndex =
                                MapaComponentMaquina.TelemetriaIntermitenteLayerPolylineIndexDictionary[
                                    identidadeDispositivoAplicando];
                            {
                                // Guards an empty LayerPolyLine list before reading the legend
                                // strategy of the layer at existingIndex.
                                if (MapaComponentMaquina.LayersPrimitiveKdTree.LayerPolyLine.Count > 0)
                                    MapaComponentMaquina.AddToTelemetriaIntermitente(newList,
                                        ((LayerKdTreeShapes)MapaComponentMaquina.LayersPrimitiveKdTree.LayerPolyLine[
                                            existingIndex]).LegendaStrategy);
                            }
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Remove:
                    // A single removal clears all telemetry polyline primitives.
                    ClearAllPolyLinePrimitives(true);
                    break;

                case NotifyCollectionChangedAction.Reset:
                    ClearAllPolyLinePrimitives(true);
                    break;

            }
        }

        /// <summary>
        /// Record handler attached when a continuous group's LegendaSecao is true. It appends
        /// through AddToTelemetriaContinuaPorSecao; TelemetriasContinuas_CollectionChanged differs
        /// only in calling AddToTelemetriaContinua.
        /// </summary>
        private void TelemetriasContinuasSecao_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // An unbound outer collection clears telemetry polygons and ignores the event.
            if (ColecaoDeColecaoTelemetriaContinua == null)
            {
                ClearAllPolygonosPrimitives(true);
                return;
            }

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    var newList = new Collection<TelemetriaContinuaGeometria>();
                    foreach (TelemetriaContinuaGeometria telemetriaContinua in e.NewItems)
                        newList.Add(telemetriaContinua);

                    if (newList.Count > 0)
                    {
                        // Key taken from the first geometry's session, looked up in
                        // TelemetriaContinuaLayerPolygonIndexDictionary.
                        IdentidadeDispositivoAplicando identidadeDispositivoAplicando =
                            ((IEnumerable<TelemetriaContinuaGeometria>)sender).ToArray()[0].IdentidadeSessao.IdentidadeDispositivoAplicando;
                        if (MapaComponentMaquina.TelemetriaContinuaLayerPolygonIndexDictionary.ContainsKey(
                                identidadeDispositivoAplicando))
                        {
                            int existingIndex =
                                MapaComponentMaquina.TelemetriaContinuaLayerPolygonIndexDictionary[
                                    identidadeDispositivoAplicando];
                            {
                                // Guards an empty LayerPolygono list before reusing the layer's
                                // legend strategy for the appended geometries.
                                if (MapaComponentMaquina.LayersPrimitiveKdTree.LayerPolygono.Count > 0)
                                    MapaComponentMaquina.AddToTelemetriaContinuaPorSecao(newList,
                                        ((LayerKdTreeShapes)MapaComponentMaquina.LayersPrimitiveKdTree.LayerPolygono[
                                            existingIndex]).LegendaStrategy);
                            }
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Remove:
                    // A single removal clears all telemetry polygon primitives.
                    ClearAllPolygonosPrimitives(true);
                    break;

                case NotifyCollectionChangedAction.Reset:
                    ClearAllPolygonosPrimitives(true);
                    break;

            }
        }

        /// <summary>
        /// Record handler attached when a continuous group's LegendaSecao is false; it appends
        /// without per-section drawing.
        /// </summary>
        private void TelemetriasContinuas_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // An unbound outer collection clears telemetry polygons and ignores the event.
            if (ColecaoDeColecaoTelemetriaContinua == null)
            {
                ClearAllPolygonosPrimitives(true);
                return;
            }

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    var newList = new Collection<TelemetriaContinuaGeometria>();
                    foreach (TelemetriaContinuaGeometria telemetriaContinua in e.NewItems)
                        newList.Add(telemetriaContinua);

                    if (newList.Count > 0)
                    {
                        // Key taken from the first geometry's session, looked up in the same
                        // polygon dictionary the per-section handler uses.
                        IdentidadeDispositivoAplicando identidadeDispositivoAplicando =
                            ((IEnumerable<TelemetriaContinuaGeometria>)sender).ToArray()[0].IdentidadeSessao.IdentidadeDispositivoAplicando;
                        if (MapaComponentMaquina.TelemetriaContinuaLayerPolygonIndexDictionary.ContainsKey(
                                identidadeDispositivoAplicando))
                        {
                            int existingIndex =
                                MapaComponentMaquina.TelemetriaContinuaLayerPolygonIndexDictionary[
                                    identidadeDispositivoAplicando];
                            {
                                // Guards an empty LayerPolygono list, then appends with the
                                // layer's legend strategy.
                                if (MapaComponentMaquina.LayersPrimitiveKdTree.LayerPolygono.Count > 0)
                                    MapaComponentMaquina.AddToTelemetriaContinua(newList,
                                        ((LayerKdTreeShapes)MapaComponentMaquina.LayersPrimitiveKdTree.LayerPolygono[
                                            existingIndex]).LegendaStrategy);
                            }
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Remove:
                    // A single removal clears all telemetry polygon primitives.
                    ClearAllPolygonosPrimitives(true);
                    break;

                case NotifyCollectionChangedAction.Reset:
                    ClearAllPolygonosPrimitives(true);
                    break;

            }
        }

        /// <summary>
        /// Record handler for one summarized alarm group: appends on Add and clears all telemetry
        /// points on Remove or Reset.
        /// </summary>
        private void ApontamentoAlarmeResumido_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // An unbound summarized alarm collection clears telemetry points and ignores the
            // event.
            if (ColecaoDeColecaoApontamentoAlarmeResumido == null)
            {
                ClearAllPontosPrimitives(true);
                return;
            }

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    var newList = new Collection<ApontamentoAlarmeResumido>();
                    foreach (ApontamentoAlarmeResumido apontamentoAlarme in e.NewItems)
                        newList.Add(apontamentoAlarme);

                    if (newList.Count > 0)
                    {
                        // Key taken from the first summarized alarm's session, looked up in
                        // TelemetriaPontualLayerPontosIndexDictionary, the dictionary shared with
                        // full alarms.
                        IdentidadeDispositivoAplicando identidadeDispositivoAplicando =
                            ((IEnumerable<ApontamentoAlarmeResumido>)sender).ToArray()[0].IdentidadeSessao.IdentidadeDispositivoAplicando;
                        if (MapaComponentMaquina.TelemetriaPontualLayerPontosIndexDictionary.ContainsKey(
                                identidadeDispositivoAplicando))
                        {
                            int existingIndex =
                                MapaComponentMaquina.TelemetriaPontualLayerPontosIndexDictionary[
                                    identidadeDispositivoAplicando];
                            {
                                // Guards an empty LayerPontos list before reusing the layer's
                                // legend strategy.
                                if (MapaComponentMaquina.LayersPrimitiveKdTree.LayerPontos.Count > 0)
                                    MapaComponentMaquina.AddToApontamentoAlarmeResumido(newList,
                                        ((LayerKdTreeShapes)MapaComponentMaquina.LayersPrimitiveKdTree.LayerPontos[
                                            existingIndex]).LegendaStrategy);
                            }
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Remove:
                    // A single removal clears all telemetry point primitives.
                    ClearAllPontosPrimitives(true);
                    break;

                case NotifyCollectionChangedAction.Reset:
                    ClearAllPontosPrimitives(true);
                    break;
            }
        }

        /// <summary>
        /// Record handler for one summarized point telemetry group, working on the points-array
        /// layers.
        /// </summary>
        private void TelemetriaPontualResumida_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // An unbound collection clears telemetry points-array primitives and ignores the
            // event.
            if (ColecaoDeColecaoTelemetriaPontualResumida == null)
            {
                ClearAllPontosArrayPrimitives(true);
                return;
            }

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    var newList = new Collection<TelemetriaPontualResumida>();
                    foreach (TelemetriaPontualResumida telemetriaPontual in e.NewItems)
                        newList.Add(telemetriaPontual);

                    if (newList.Count > 0)
                    {
                        // Key taken from the first record's session, looked up in
                        // TelemetriaPontualResumidaLayerPontosArrayIndexDictionary.
                        IdentidadeDispositivoAplicando identidadeDispositivoAplicando =
                            ((IEnumerable<TelemetriaPontualResumida>)sender).ToArray()[0].IdentidadeSessao.IdentidadeDispositivoAplicando;
                        if (MapaComponentMaquina.TelemetriaPontualResumidaLayerPontosArrayIndexDictionary.ContainsKey(
                                identidadeDispositivoAplicando))
                        {
                            int existingIndex =
                                MapaComponentMaquina.TelemetriaPontualResumidaLayerPontosArrayIndexDictionary[
                                    identidadeDispositivoAplicando];
                            {
                                // Guards an empty LayerPontosArray list before reusing the layer's
                                // legend strategy.
                                if (MapaComponentMaquina.LayersPrimitiveKdTree.LayerPontosArray.Count > 0)
                                    MapaComponentMaquina.AddToTelemetriaPontualResumida(newList,
                                        ((LayerKdTreeShapes)MapaComponentMaquina.LayersPrimitiveKdTree.LayerPontosArray[
                                            existingIndex]).LegendaStrategy);
                            }
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Remove:
                    // A single removal clears all telemetry points-array primitives.
                    ClearAllPontosArrayPrimitives(true);
                    break;

                case NotifyCollectionChangedAction.Reset:
                    ClearAllPontosArrayPrimitives(true);
                    break;
            }
        }

        /// <summary>
        /// Record handler for one summarized intermittent telemetry group, working on the
        /// polyline-array layers.
        /// </summary>
        private void TelemetriaIntermitenteResumida_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // An unbound collection clears telemetry polyline-array primitives and ignores the
            // event.
            if (ColecaoDeColecaoTelemetriaIntermitenteResumida == null)
            {
                ClearAllPolylinesArrayPrimitives(true);
                return;
            }

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    var newList = new Collection<TelemetriaIntermitenteResumida>();
                    foreach (TelemetriaIntermitenteResumida telemetriaIntermitente in e.NewItems)
                        newList.Add(telemetriaIntermitente);

                    if (newList.Count > 0)
                    {
                        // Key taken from the first record's session, looked up in
                        // TelemetriaIntermitenteResumidaLayerPolylineArrayIndexDictionary.
                        IdentidadeDispositivoAplicando identidadeDispositivoAplicando =
                            ((IEnumerable<TelemetriaIntermitenteResumida>)sender).ToArray()[0].IdentidadeSessao.IdentidadeDispositivoAplicando;
                        if (MapaComponentMaquina.TelemetriaIntermitenteResumidaLayerPolylineArrayIndexDictionary.ContainsKey(
                                identidadeDispositivoAplicando))
                        {
                            int existingIndex =
                                MapaComponentMaquina.TelemetriaIntermitenteResumidaLayerPolylineArrayIndexDictionary[
                                    identidadeDispositivoAplicando];
                            {
                                // Guards an empty LayerPolylineArray list before reusing the
                                // layer's legend strategy.
                                if (MapaComponentMaquina.LayersPrimitiveKdTree.LayerPolylineArray.Count > 0)
                                    MapaComponentMaquina.AddTelemetriaIntermitenteResumida(newList,
                                        ((LayerKdTreeShapes)MapaComponentMaquina.LayersPrimitiveKdTree.LayerPolylineArray[
                                            existingIndex]).LegendaStrategy);
                            }
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Remove:
                    // A single removal clears all telemetry polyline-array primitives.
                    ClearAllPolylinesArrayPrimitives(true);
                    break;

                case NotifyCollectionChangedAction.Reset:
                    ClearAllPolylinesArrayPrimitives(true);
                    break;

            }
        }

        /// <summary>
        /// Record handler for one summarized continuous telemetry group, working on the summarized
        /// polygon layers.
        /// </summary>
        private void TelemetriaContinuaResumida_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // An unbound collection clears telemetry polygon-array primitives and ignores the
            // event.
            if (ColecaoDeColecaoTelemetriaContinuaResumida == null)
            {
                ClearAllPolygonArrayPrimitives(true);
                return;
            }

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    var newList = new Collection<TelemetriaContinuaResumidaGeometria>();
                    foreach (TelemetriaContinuaResumidaGeometria telemetriaContinua in
                        e.NewItems)
                        newList.Add(telemetriaContinua);

                    if (newList.Count > 0)
                    {
                        // Key taken from the first geometry's session, looked up in
                        // TelemetriaContinuaResumidaLayerPolygonResumidoIndexDictionary.
                        IdentidadeDispositivoAplicando identidadeDispositivoAplicando =
                            ((IEnumerable<TelemetriaContinuaResumidaGeometria>)sender).ToArray()[0].IdentidadeSessao
                            .IdentidadeDispositivoAplicando;
                        if (MapaComponentMaquina.TelemetriaContinuaResumidaLayerPolygonResumidoIndexDictionary.ContainsKey(
                                identidadeDispositivoAplicando))
                        {
                            int existingIndex =
                                MapaComponentMaquina.TelemetriaContinuaResumidaLayerPolygonResumidoIndexDictionary[
                                    identidadeDispositivoAplicando];
                            {
                                // Guards an empty LayerPolygonResumido list before reusing the
                                // layer's legend strategy.
                                if (MapaComponentMaquina.LayersPrimitiveKdTree.LayerPolygonResumido.Count > 0)
                                    MapaComponentMaquina.AddTelemetriaContinuaResumida(newList,
                                        ((LayerKdTreeShapes)MapaComponentMaquina.LayersPrimitiveKdTree.LayerPolygonResumido[
                                            existingIndex]).LegendaStrategy);
                            }
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Remove:
                    // A single removal clears all telemetry polygon-array primitives.
                    ClearAllPolygonArrayPrimitives(true);
                    break;

                case NotifyCollectionChangedAction.Reset:
                    ClearAllPolygonArrayPrimitives(true);
                    break;

            }
        }

        /// <summary>
        /// Handles changes inside one shape point item's Pontos. Added points are appended to that
        /// item's layer; a removal or reset clears the shape point primitives flagged false.
        /// </summary>
        private void InformacaoShapePonto_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // An unbound shape point collection clears shape points and ignores the event.
            if (ColecaoDeInformacaoShapePonto == null)
            {
                ClearPontosPrimitives(false);
                return;
            }

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Only the positions of the new ShapePonto items are forwarded; their column
                    // values are not, unlike the full build in CriarInformacaoShapePonto.
                    var newList = new Collection<Position2D>();
                    foreach (ShapePonto shapePonto in e.NewItems)
                        newList.Add(shapePonto.Ponto);

                    if (newList.Count > 0)
                    {
                        // sender is cast to InformacaoShapePonto so that ObterIdentidade can
                        // provide the dictionary key.
                        InformacaoShapePonto informacaoShapePonto = (InformacaoShapePonto)sender;

                        IdentidadeInformacaoSerializada identidadeInformacaoSerializada = informacaoShapePonto.ObterIdentidade();
                        if (MapaComponentMaquina.InformacaoShapePontoLayerPontosIndexDictionary.ContainsKey(
                            identidadeInformacaoSerializada))
                        {
                            int existingIndex =
                                MapaComponentMaquina.InformacaoShapePontoLayerPontosIndexDictionary[identidadeInformacaoSerializada];
                            // Appends the positions to the registered layer with the shared
                            // radius; an unregistered identity is skipped.
                            MapaComponentMaquina.AddToLayerKdTreePontos(existingIndex, newList, pointRadius);
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Remove:
                    // A single removal clears the shape point primitives.
                    ClearPontosPrimitives(false);
                    break;

                case NotifyCollectionChangedAction.Reset:
                    ClearPontosPrimitives(false);
                    break;
            }
        }

        /// <summary>
        /// Handles changes inside one shape line item's Linhas. Added lines are appended to its
        /// polyline layer; a removal or reset clears shape polylines.
        /// </summary>
        private void InformacaoShapeLinha_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (ColecaoDeInformacaoShapeLinha == null)
            {
                // An unbound shape line collection clears shape polylines and ignores the event.
                ClearAllPolyLinePrimitives(false);
                return;
            }

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Only each new ShapeLinha's geometry is forwarded; its column values are not.
                    var newList = new Collection<GeoPolyLine2D>();
                    foreach (ShapeLinha shapeLinha in e.NewItems)
                        newList.Add(shapeLinha.Linha);

                    if (newList.Count > 0)
                    {
                        // sender is cast to InformacaoShapeLinha to obtain the identity used as
                        // the dictionary key.
                        InformacaoShapeLinha informacaoShapeLinha = (InformacaoShapeLinha)sender;

                        IdentidadeInformacaoSerializada identidadeInformacaoSerializada = informacaoShapeLinha.ObterIdentidade();
                        if (MapaComponentMaquina.InformacaoShapeLinhaLayerPolylineIndexDictionary.ContainsKey(
                            identidadeInformacaoSerializada))
                        {
                            int existingIndex =
                                MapaComponentMaquina.InformacaoShapeLinhaLayerPolylineIndexDictionary[identidadeInformacaoSerializada];
                            // Appends to the registered polyline layer; an unregistered identity
                            // is skipped.
                            MapaComponentMaquina.AddToLayerKdTreePolyline(existingIndex, newList);
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Remove:
                    // A single removal clears all shape polyline primitives.
                    ClearAllPolyLinePrimitives(false);
                    break;

                case NotifyCollectionChangedAction.Reset:
                    ClearAllPolyLinePrimitives(false);
                    break;
            }
        }

        /// <summary>
        /// Handles changes inside one shape polygon item's Poligonos. Added polygons are appended;
        /// a removal or reset clears shape polygons.
        /// </summary>
        private void InformacaoShapePoligonoPoligono_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // An unbound shape polygon collection clears shape polygons and ignores the event.
            if (ColecaoDeInformacaoShapePoligono == null)
            {
                ClearAllPolygonosPrimitives(false);
                return;
            }

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Only each new ShapePoligono's geometry is forwarded, without its column
                    // values.
                    var newList = new Collection<GeoPolygon2D>();
                    foreach (ShapePoligono shapePoligono in e.NewItems)
                        newList.Add(shapePoligono.Poligono);

                    if (newList.Count > 0)
                    {
                        // sender is cast to InformacaoShapePoligono to obtain the identity used as
                        // the dictionary key.
                        InformacaoShapePoligono informacaoShapePoligono = (InformacaoShapePoligono)sender;

                        IdentidadeInformacaoSerializada identidadeInformacaoSerializada = informacaoShapePoligono.ObterIdentidade();
                        if (MapaComponentMaquina.InformacaoShapePoligonoLayerPolygonIndexDictionary.ContainsKey(
                            identidadeInformacaoSerializada))
                        {
                            int existingIndex =
                                MapaComponentMaquina.InformacaoShapePoligonoLayerPolygonIndexDictionary[identidadeInformacaoSerializada];
                            // Appends to the registered polygon layer; an unregistered identity is
                            // skipped.
                            MapaComponentMaquina.AddToLayerKdTreePolygonos(existingIndex, newList);
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Remove:
                    // A single removal clears all shape polygon primitives.
                    ClearAllPolygonosPrimitives(false);
                    break;

                case NotifyCollectionChangedAction.Reset:
                    ClearAllPolygonosPrimitives(false);
                    break;
            }
        }

        /// <summary>
        /// Reacts to edits of one alarm group by property name. The string literals have to match
        /// the names the group raises; any other name is ignored.
        /// </summary>
        private void ApontamentoAlarme_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var apontamentoAlarme = (ColecaoApontamentoAlarme)sender;

            switch (e.PropertyName)
            {
                case "Visivel":
                    // Visivel shows or hides the group's point layer; the indexer throws
                    // KeyNotFoundException if the group has not been drawn yet.
                    ShowHideSpecificLayerPontos(
                        MapaComponentMaquina.TelemetriaPontualLayerPontosIndexDictionary[apontamentoAlarme.Identidade],
                        apontamentoAlarme.Visivel);
                    break;

                case "Legenda":
                    // The legend is looked up by Identidade inside the component; this call is
                    // shared with point telemetry groups.
                    MapaComponentMaquina.SetNewLegendaTelemetriaPontualOrApontamentoAlarme(
                        apontamentoAlarme.Identidade,
                        apontamentoAlarme.Legenda);
                    break;

                case "IdentidadeSensor":
                    // The whole group is passed together with the new sensor identity so the
                    // component can recolour it.
                    MapaComponentMaquina.SetNewSensorIndexApontamentoAlarme(apontamentoAlarme,
                        apontamentoAlarme.IdentidadeSensor);
                    break;

                default:
                    break;
            }

        }

        /// <summary>
        /// Reacts to edits of one point telemetry group by name; unknown names are ignored.
        /// </summary>
        private void TelemetriaPontual_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var telemetriaPontual = (ColecaoTelemetriaPontual)sender;

            switch (e.PropertyName)
            {
                case "Visivel":
                    // Visivel toggles the group's layer found through
                    // TelemetriaPontualLayerPontosIndexDictionary; an unregistered group throws
                    // KeyNotFoundException.
                    ShowHideSpecificLayerPontos(
                        MapaComponentMaquina.TelemetriaPontualLayerPontosIndexDictionary[telemetriaPontual.Identidade],
                        telemetriaPontual.Visivel);
                    break;

                case "Legenda":
                    // Same legend setter the alarm groups use, keyed by Identidade.
                    MapaComponentMaquina.SetNewLegendaTelemetriaPontualOrApontamentoAlarme(telemetriaPontual.Identidade,
                        telemetriaPontual.Legenda);
                    break;

                case "IdentidadeSensor":
                    // Point telemetry has its own sensor-index setter, separate from the alarm
                    // one.
                    MapaComponentMaquina.SetNewSensorIndexTelemetriaPontual(telemetriaPontual,
                        telemetriaPontual.IdentidadeSensor);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Reacts to edits of one intermittent telemetry group by name.
        /// </summary>
        private void TelemetriaIntermitente_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var telemetriaIntermitente = (ColecaoTelemetriaIntermitente)sender;

            switch (e.PropertyName)
            {
                case "Visivel":
                    // Visivel toggles the polyline layer registered for the group's Identidade.
                    ShowHideSpecificLayerPolyline(
                        MapaComponentMaquina.TelemetriaIntermitenteLayerPolylineIndexDictionary[telemetriaIntermitente.Identidade],
                        telemetriaIntermitente.Visivel);
                    break;

                case "Legenda":
                    // The legend change goes to the intermittent-specific setter.
                    MapaComponentMaquina.SetNewLegendaTelemetriaIntermitente(telemetriaIntermitente.Identidade,
                        telemetriaIntermitente.Legenda);
                    break;

                case "IdentidadeSensor":
                    // The group and its new sensor identity go to the intermittent sensor-index
                    // setter.
                    MapaComponentMaquina.SetNewSensorIndexTelemetriaIntermitente(telemetriaIntermitente,
                        telemetriaIntermitente.IdentidadeSensor);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Reacts to edits of one continuous telemetry group, including LegendaSecao, which changes
        /// how its records are drawn.
        /// </summary>
        private void TelemetriaContinua_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var telemetriaContinua = (ColecaoTelemetriaContinua)sender;

            switch (e.PropertyName)
            {
                case "Visivel":
                    // Visivel toggles the polygon layer registered for the group's Identidade.
                    ShowHideSpecificLayerPolygono(MapaComponentMaquina.TelemetriaContinuaLayerPolygonIndexDictionary[telemetriaContinua.Identidade],
                        telemetriaContinua.Visivel);
                    break;

                case "Legenda":
                    // The legend change goes to the continuous-specific setter.
                    MapaComponentMaquina.SetNewLegendaTelemetriaContinua(telemetriaContinua.Identidade,
                        telemetriaContinua.Legenda);
                    break;

                case "IdentidadeSensor":
                    // The group and its new sensor identity go to the continuous sensor-index
                    // setter.
                    MapaComponentMaquina.SetNewSensorIndexTelemetriaContinua(telemetriaContinua,
                        telemetriaContinua.IdentidadeSensor);
                    break;

                case "LegendaSecao":
                    ((INotifyCollectionChanged)telemetriaContinua.Telemetrias).CollectionChanged -=
                        TelemetriasContinuasSecao_CollectionChanged;
                    ((INotifyCollectionChanged)telemetriaContinua.Telemetrias).CollectionChanged -=
                        TelemetriasContinuas_CollectionChanged;
                    // Both record handlers were removed just above, and only the one matching the
                    // new LegendaSecao value is attached, so the group keeps exactly one.
                    if (telemetriaContinua.LegendaSecao)
                        ((INotifyCollectionChanged)telemetriaContinua.Telemetrias).CollectionChanged +=
                            TelemetriasContinuasSecao_CollectionChanged;
                    else
                        ((INotifyCollectionChanged)telemetriaContinua.Telemetrias).CollectionChanged +=
                            TelemetriasContinuas_CollectionChanged;
                    // Draws the group again in its new mode. Its Identidade is already registered,
                    // so no new polygon index is taken.
                    CriarTelemetriaContinua(telemetriaContinua);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Reacts to edits of one summarized alarm group. Only Visivel and Legenda are handled;
        /// IdentidadeSensor has no case here.
        /// </summary>
        private void ApontamentoAlarmeResumido_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var apontamentoAlarmeResumido = (ColecaoApontamentoAlarmeResumido)sender;

            switch (e.PropertyName)
            {
                case "Visivel":
                    // Visivel toggles the point layer registered in the dictionary shared with
                    // full alarms.
                    ShowHideSpecificLayerPontos(
                        MapaComponentMaquina.TelemetriaPontualLayerPontosIndexDictionary[
                            apontamentoAlarmeResumido.Identidade],
                        apontamentoAlarmeResumido.Visivel);
                    break;

                case "Legenda":
                    // Uses the summarized legend setter, which summarized point telemetry uses as
                    // well.
                    MapaComponentMaquina.SetNewLegendaTelemetriaPontualOrApontamentoAlarmeResumido(
                        apontamentoAlarmeResumido.Identidade, apontamentoAlarmeResumido.Legenda);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Reacts to edits of one summarized point telemetry group, working on its points-array
        /// layer.
        /// </summary>
        private void TelemetriaPontualResumida_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var telemetriaPontualResumida = (ColecaoTelemetriaPontualResumida)sender;

            switch (e.PropertyName)
            {
                case "Visivel":
                    // Visivel toggles the points-array layer registered for the group's
                    // Identidade.
                    ShowHideSpecificLayerPontosArray(
                        MapaComponentMaquina.TelemetriaPontualResumidaLayerPontosArrayIndexDictionary[
                            telemetriaPontualResumida.Identidade],
                        telemetriaPontualResumida.Visivel);
                    break;

                case "Legenda":
                    // Uses the same summarized legend setter as the summarized alarm groups.
                    MapaComponentMaquina.SetNewLegendaTelemetriaPontualOrApontamentoAlarmeResumido(
                        telemetriaPontualResumida.Identidade,
                        telemetriaPontualResumida.Legenda);
                    break;

                case "IdentidadeSensor":
                    // Sensor identity changes go to the summarized point telemetry setter.
                    MapaComponentMaquina.SetNewSensorIndexTelemetriaPontualResumida(telemetriaPontualResumida,
                        telemetriaPontualResumida.IdentidadeSensor);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Reacts to edits of one summarized intermittent telemetry group.
        /// </summary>
        private void TelemetriaIntermitenteResumida_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var telemetriaIntermitenteResumida = (ColecaoTelemetriaIntermitenteResumida)sender;

            switch (e.PropertyName)
            {
                case "Visivel":
                    // Visivel toggles the polyline-array layer registered for the group.
                    ShowHideSpecificLayerPolylineArray(
                        MapaComponentMaquina.TelemetriaIntermitenteResumidaLayerPolylineArrayIndexDictionary[
                            telemetriaIntermitenteResumida.Identidade],
                        telemetriaIntermitenteResumida.Visivel);
                    break;

                case "Legenda":
                    // The legend change goes to the summarized intermittent setter.
                    MapaComponentMaquina.SetNewLegendaTelemetriaIntermitenteResumida(
                        telemetriaIntermitenteResumida.Identidade,
                        telemetriaIntermitenteResumida.Legenda);
                    break;

                case "IdentidadeSensor":
                    // Sensor identity changes go to the summarized intermittent setter.
                    MapaComponentMaquina.SetNewSensorIndexTelemetriaIntermitenteResumida(
                        telemetriaIntermitenteResumida, telemetriaIntermitenteResumida.IdentidadeSensor);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Reacts to edits of one summarized continuous telemetry group. LegendaSecao has no case
        /// here, since these groups are not drawn per section.
        /// </summary>
        private void TelemetriaContinuaResumida_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var telemetriaContinuaResumida = (ColecaoTelemetriaContinuaResumida)sender;

            switch (e.PropertyName)
            {
                case "Visivel":
                    // Visivel toggles the summarized polygon layer registered for the group.
                    ShowHideSpecificLayerPolygonResumido(
                        MapaComponentMaquina.TelemetriaContinuaResumidaLayerPolygonResumidoIndexDictionary[
                            telemetriaContinuaResumida.Identidade],
                        telemetriaContinuaResumida.Visivel);
                    break;

                case "Legenda":
                    // The legend change goes to the summarized continuous setter.
                    MapaComponentMaquina.SetNewLegendaTelemetriaContinuaResumida(telemetriaContinuaResumida.Identidade,
                        telemetriaContinuaResumida.Legenda);
                    break;

                case "IdentidadeSensor":
                    // Sensor identity changes go to the summarized continuous setter.
                    MapaComponentMaquina.SetNewSensorIndexTelemetriaContinuaResumida(telemetriaContinuaResumida,
                        telemetriaContinuaResumida.IdentidadeSensor);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Reacts to edits of one shape point item; only Visivel and Legenda are handled.
        /// </summary>
        private void InformacaoShapePonto_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var informacaoShapePonto = (InformacaoShapePonto)sender;

            switch (e.PropertyName)
            {
                case "Visivel":
                    // The item is keyed by ObterIdentidade, so the identity it returns has to
                    // match the one used when the layer was registered, or the indexer throws.
                    ShowHideSpecificLayerPontos(MapaComponentMaquina.InformacaoShapePontoLayerPontosIndexDictionary[informacaoShapePonto.ObterIdentidade()]
                        , informacaoShapePonto.Visivel);
                    break;

                case "Legenda":
                    // The legend is set by identity in the component.
                    MapaComponentMaquina.SetNewLegendaInformacaoShapePonto(informacaoShapePonto.ObterIdentidade(), informacaoShapePonto.Legenda);
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// Reacts to edits of one shape line item; only Visivel and Legenda are handled.
        /// </summary>
        private void InformacaoShapeLinha_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var informacaoShapeLinha = (InformacaoShapeLinha)sender;

            switch (e.PropertyName)
            {
                case "Visivel":
                    // Visivel toggles the polyline layer registered for the item's identity.
                    ShowHideSpecificLayerPolyline(
                        MapaComponentMaquina.InformacaoShapeLinhaLayerPolylineIndexDictionary[informacaoShapeLinha.ObterIdentidade()],
                        informacaoShapeLinha.Visivel);
                    break;

                case "Legenda":
                    // The legend is set by identity for the line layer.
                    MapaComponentMaquina.SetNewLegendaInformacaoShapeLinha(informacaoShapeLinha.ObterIdentidade(), informacaoShapeLinha.Legenda);
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// Reacts to edits of one shape polygon item; only Visivel and Legenda are handled.
        /// </summary>
        private void InformacaoShapePoligono_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var informacaoShapePoligono = (InformacaoShapePoligono)sender;

            switch (e.PropertyName)
            {
                case "Visivel":
                    // Visivel toggles the polygon layer registered for the item's identity.
                    ShowHideSpecificLayerPolygono(
                        MapaComponentMaquina.InformacaoShapePoligonoLayerPolygonIndexDictionary[informacaoShapePoligono.ObterIdentidade()],
                        informacaoShapePoligono.Visivel);
                    break;

                case "Legenda":
                    // The legend is set by identity for the polygon layer.
                    MapaComponentMaquina.SetNewLegendaInformacaoShapePolygono(informacaoShapePoligono.ObterIdentidade(),
                        informacaoShapePoligono.Legenda);
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// Follows edits of the bound vehicle collection and keeps the selection valid: the first
        /// vehicle added while none is selected becomes selected, and removing the selected vehicle
        /// clears the selection.
        /// </summary>
        private void Veiculos_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (DispositivoTrabalhando dispositivoTrabalhando in e.NewItems)
                    {
                        // AddVehicle throws for a null vehicle or an Identidade already in
                        // LayerVehiclesIndexDictionary.
                        AddVehicle(dispositivoTrabalhando);
                        // Selection happens after AddVehicle has registered the vehicle, so
                        // SetSelectedVehicle finds its index.
                        if (SelectedVehicle == null)
                            SelectedVehicle = dispositivoTrabalhando;
                    }

                    break;

                case NotifyCollectionChangedAction.Remove:
                    {
                        // Typed copies of NewItems and OldItems for the difference below; either
                        // may be null.
                        var newItems = new Collection<DispositivoTrabalhando>();
                        if (e.NewItems != null)
                            foreach (DispositivoTrabalhando newItem in e.NewItems)
                                newItems.Add(newItem);

                        var oldItems = new Collection<DispositivoTrabalhando>();
                        if (e.OldItems != null)
                            foreach (DispositivoTrabalhando oldItem in e.OldItems)
                                oldItems.Add(oldItem);

                        // Each removed vehicle's layer is removed and CurrentVehiclesIndex
                        // decremented. For example, after three adds the counter is 2; one removal
                        // brings it to 1, so the next AddVehicle registers index 2.
                        foreach (var dispositivoTrabalhando in oldItems.Except(newItems))
                        {
                            RemoveSpecificVehicle(dispositivoTrabalhando.Identidade);
                            // Identities are compared with ==, so the selection is cleared even if
                            // the removed object is a different instance with the same identity.
                            if (SelectedVehicle != null &&
                                SelectedVehicle.Identidade == dispositivoTrabalhando.Identidade)
                                SelectedVehicle = null;
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Reset:
                    // The override resets the vehicle dictionary and counter before the selection
                    // is cleared.
                    ClearAllVehicles();
                    SelectedVehicle = null;
                    break;
            }
        }

        /// <summary>
        /// Follows edits of the bound implement collection. Adds are applied one by one; a removal
        /// clears everything and adds back what is left.
        /// </summary>
        private void Implements_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Each added implement goes through AddImplement, which throws for null.
                    foreach (Controlador implement in e.NewItems)
                    {
                        AddImplement(implement);
                    }

                    break;
                case NotifyCollectionChangedAction.Remove:
                    // Implements are rebuilt rather than removed singly because no implement index
                    // is kept in this class. The collection already lacks the removed items when
                    // the event fires.
                    ClearAllImplements();

                    if (Implements == null) break;

                    foreach (var controlador in Implements)
                    {
                        AddImplement(controlador);
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // Reset clears all implements and adds nothing back.
                    ClearAllImplements();
                    break;
            }
        }

        #endregion

        #region DrawMethod

        /// <summary>
        /// Passes the group to the component first, then records its layer index. The parameter
        /// shadows the field of the same name; callers pass the field.
        /// </summary>
        private void CriarApontamentoAlarme(ColecaoApontamentoAlarme apontamentoAlarme,
            float pointRadius)
        {
            MapaComponentMaquina.CriarApontamentoAlarme(apontamentoAlarme, pointRadius);

            // An already registered Identidade returns here, so drawing a group again keeps its
            // original index and does not advance the counter.
            if (MapaComponentMaquina.TelemetriaPontualLayerPontosIndexDictionary.ContainsKey(
                apontamentoAlarme.Identidade))
                return;

            // Pre-increment: with CurrentLayerPontosIndex at 4 the group is registered at 5. The
            // counter is shared with point telemetry, summarized alarms and shape points, so
            // indices follow creation order across all of them.
            CurrentLayerPontosIndex++;
            MapaComponentMaquina.TelemetriaPontualLayerPontosIndexDictionary.Add(
                apontamentoAlarme.Identidade, CurrentLayerPontosIndex);
        }

        /// <summary>
        /// Same create-then-register pattern for point telemetry, in the dictionary shared with
        /// alarms.
        /// </summary>
        private void CriarTelemetriaPontoal(ColecaoTelemetriaPontual telemetriasPontual, float pointRadius)
        {
            MapaComponentMaquina.CriarTelemetriaPontoal(telemetriasPontual, pointRadius);

            // A repeated Identidade keeps its earlier index.
            if (MapaComponentMaquina.TelemetriaPontualLayerPontosIndexDictionary.ContainsKey(telemetriasPontual.Identidade))
                return;

            // The shared point counter advances only for a new identity.
            CurrentLayerPontosIndex++;
            MapaComponentMaquina.TelemetriaPontualLayerPontosIndexDictionary.Add(telemetriasPontual.Identidade,
                CurrentLayerPontosIndex);
        }

        /// <summary>
        /// Creates the intermittent telemetry polyline, then registers its index once.
        /// </summary>
        private void CriarTelemetriaIntermitente(ColecaoTelemetriaIntermitente telemetriasIntermitente)
        {
            MapaComponentMaquina.CriarTelemetriaIntermitente(telemetriasIntermitente);

            // A repeated Identidade returns without consuming an index.
            if (MapaComponentMaquina.TelemetriaIntermitenteLayerPolylineIndexDictionary.ContainsKey(telemetriasIntermitente.Identidade))
                return;

            // CurrentLayerPolylineIndex is shared with shape lines; for example, a shape line at 0
            // followed by a new intermittent group gives the group index 1.
            CurrentLayerPolylineIndex++;
            MapaComponentMaquina.TelemetriaIntermitenteLayerPolylineIndexDictionary.Add(telemetriasIntermitente.Identidade, CurrentLayerPolylineIndex);
        }

        /// <summary>
        /// Draws per section or as a whole depending on LegendaSecao, then registers the polygon
        /// index once.
        /// </summary>
        private void CriarTelemetriaContinua(ColecaoTelemetriaContinua telemetriasContinuas)
        {
            if (telemetriasContinuas.LegendaSecao)
                MapaComponentMaquina.CriarTelemetriaContinuaPorSecao(telemetriasContinuas);
            else
                MapaComponentMaquina.CriarTelemetriaContinua(telemetriasContinuas);

            // A repeated Identidade returns here, as when LegendaSecao changes and the group is
            // drawn again.
            if (MapaComponentMaquina.TelemetriaContinuaLayerPolygonIndexDictionary.ContainsKey(
                telemetriasContinuas.Identidade))
                return;

            // CurrentLayerPolygonIndex is shared with shape polygons, so both kinds number their
            // polygon layers in one sequence.
            CurrentLayerPolygonIndex++;
            MapaComponentMaquina.TelemetriaContinuaLayerPolygonIndexDictionary.Add(telemetriasContinuas.Identidade,
                CurrentLayerPolygonIndex);
        }

        /// <summary>
        /// Creates the summarized alarm points, then registers the group in the points dictionary
        /// shared with full alarms.
        /// </summary>
        private void CriarApontamentoAlarmeResumido(ColecaoApontamentoAlarmeResumido apontamentoAlarmeResumido,
            float pointRadius)
        {
            MapaComponentMaquina.CriarApontamentoAlarmeResumido(apontamentoAlarmeResumido, pointRadius);

            // A repeated Identidade keeps its earlier index.
            if (MapaComponentMaquina.TelemetriaPontualLayerPontosIndexDictionary.ContainsKey(
                apontamentoAlarmeResumido.Identidade))
                return;

            // Advances the shared point counter for a new identity only.
            CurrentLayerPontosIndex++;
            MapaComponentMaquina.TelemetriaPontualLayerPontosIndexDictionary.Add(
                apontamentoAlarmeResumido.Identidade, CurrentLayerPontosIndex);

        }

        /// <summary>
        /// Creates the points-array layer, also passing the group's current Visivel flag, then
        /// registers its index.
        /// </summary>
        private void CriarTelemetriaPontualResumida(ColecaoTelemetriaPontualResumida telemetriasPontualResumida,
            float pointRadius)
        {
            MapaComponentMaquina.CriarTelemetriaPontualResumida(telemetriasPontualResumida, pointRadius,
                telemetriasPontualResumida.Visivel);

            // A repeated Identidade keeps its earlier index.
            if (MapaComponentMaquina.TelemetriaPontualResumidaLayerPontosArrayIndexDictionary.ContainsKey(
                telemetriasPontualResumida.Identidade))
                return;

            // CurrentLayerPontosArrayIndex is used only by summarized point telemetry in this
            // class.
            CurrentLayerPontosArrayIndex++;
            MapaComponentMaquina.TelemetriaPontualResumidaLayerPontosArrayIndexDictionary.Add(
                telemetriasPontualResumida.Identidade, CurrentLayerPontosArrayIndex);
        }

        /// <summary>
        /// Creates the polyline-array layer with the group's Visivel flag, then registers its
        /// index.
        /// </summary>
        private void CriarTelemetriaIntermitenteResumida(ColecaoTelemetriaIntermitenteResumida telemetriasIntermitenteResumida)
        {
            MapaComponentMaquina.CriarTelemetriaIntermitenteResumida(telemetriasIntermitenteResumida,
                telemetriasIntermitenteResumida.Visivel);

            // A repeated Identidade keeps its earlier index.
            if (MapaComponentMaquina.TelemetriaIntermitenteResumidaLayerPolylineArrayIndexDictionary.ContainsKey(
                telemetriasIntermitenteResumida.Identidade))
                return;

            // CurrentLayerPolylineArrayIndex is used only by summarized intermittent telemetry in
            // this class.
            CurrentLayerPolylineArrayIndex++;
            MapaComponentMaquina.TelemetriaIntermitenteResumidaLayerPolylineArrayIndexDictionary.Add(
                telemetriasIntermitenteResumida.Identidade, CurrentLayerPolylineArrayIndex);
        }

        /// <summary>
        /// Creates the summarized polygon layer; unlike the other summarized kinds, no Visivel flag
        /// is passed.
        /// </summary>
        private void CriarTelemetriaContinuaResumida(ColecaoTelemetriaContinuaResumida telemetriasContinuaResumida)
        {
            MapaComponentMaquina.CriarTelemetriaContinuaResumida(telemetriasContinuaResumida);

            // A repeated Identidade keeps its earlier index.
            if (MapaComponentMaquina.TelemetriaContinuaResumidaLayerPolygonResumidoIndexDictionary.ContainsKey(
                telemetriasContinuaResumida.Identidade))
                return;

            // CurrentLayerPolygonResumidoIndex is used only by summarized continuous telemetry in
            // this class.
            CurrentLayerPolygonResumidoIndex++;
            MapaComponentMaquina.TelemetriaContinuaResumidaLayerPolygonResumidoIndexDictionary.Add(
                telemetriasContinuaResumida.Identidade, CurrentLayerPolygonResumidoIndex);

        }

        /// <summary>
        /// Builds a point layer from one shape point item. existingIndex defaults to -1 and is
        /// passed on to the component; the Replace path passes a registered index instead.
        /// </summary>
        private void CriarInformacaoShapePonto(InformacaoShapePonto informacaoShapePonto, int existingIndex = -1)
        {
            // Lazy projection of each ShapePonto to its position; it is enumerated when ToArray is
            // called below.
            IEnumerable<Position2D> positions = informacaoShapePonto.Pontos
                .Select(x => x.Ponto);

            // Each point's five column values become one Sensors entry, in the order Coluna1 to
            // Coluna5.
            var sensors = informacaoShapePonto.Pontos.Select(x => new Sensors(new[]
            {
                x.Coluna1,
                x.Coluna2,
                x.Coluna3,
                x.Coluna4,
                x.Coluna5
            }));

            int colunaSelecionada;
            // Maps the selected column to its zero-based position in the five-value Sensors array.
            // For example, Coluna4 gives 3; Coluna1 and any value not listed give 0.
            switch (informacaoShapePonto.Coluna)
            {
                case InformacaoShapePonto.ColunaSelecionada.Coluna2:
                    colunaSelecionada = 1;
                    break;
                case InformacaoShapePonto.ColunaSelecionada.Coluna3:
                    colunaSelecionada = 2;
                    break;
                case InformacaoShapePonto.ColunaSelecionada.Coluna4:
                    colunaSelecionada = 3;
                    break;
                case InformacaoShapePonto.ColunaSelecionada.Coluna5:
                    colunaSelecionada = 4;
                    break;
                default:
                    colunaSelecionada = 0;
                    break;
            }

            // ToArray runs both projections here, so Pontos is enumerated twice and the positions
            // and sensors have the same count and order. The field pointRadius is used explicitly,
            // and false is passed as the fixed sixth argument.
            MapaComponentMaquina.CriarLayerShapePontosKdTree(new Collection<Position2D>(positions.ToArray()),
                new Collection<Sensors>(sensors.ToArray()), this.pointRadius, informacaoShapePonto.Legenda, colunaSelecionada, false, existingIndex, informacaoShapePonto.Visivel);

            // An identity already registered returns here, so a Replace at an existing index does
            // not consume a new one.
            if (MapaComponentMaquina.InformacaoShapePontoLayerPontosIndexDictionary.ContainsKey(informacaoShapePonto.ObterIdentidade()))
                return;

            // A new identity takes the next value of the point counter shared with the telemetry
            // point layers.
            CurrentLayerPontosIndex++;
            MapaComponentMaquina.InformacaoShapePontoLayerPontosIndexDictionary.Add(informacaoShapePonto.ObterIdentidade(),
                CurrentLayerPontosIndex);
        }

        /// <summary>
        /// Builds a polyline layer from one shape line item, with the same column mapping and
        /// existingIndex handling as the point version but no radius.
        /// </summary>
        private void CriarInformacaoShapeLinha(InformacaoShapeLinha informacaoShapeLinha, int existingIndex = -1)
        {
            // Lazy projection of each ShapeLinha to its geometry, enumerated when ToArray is
            // called below.
            IEnumerable<GeoPolyLine2D> geoPolyLines2d = informacaoShapeLinha.Linhas
                .Select(x => x.Linha);

            // One Sensors entry per line, holding its five column values in order.
            var sensors = informacaoShapeLinha.Linhas.Select(x => new Sensors(new[]
            {
                x.Coluna1,
                x.Coluna2,
                x.Coluna3,
                x.Coluna4,
                x.Coluna5
            }));

            int colunaSelecionada;
            // Coluna2 to Coluna5 map to 1 to 4; anything else maps to 0.
            switch (informacaoShapeLinha.Coluna)
            {
                case InformacaoShapeLinha.ColunaSelecionada.Coluna2:
                    colunaSelecionada = 1;
                    break;
                case InformacaoShapeLinha.ColunaSelecionada.Coluna3:
                    colunaSelecionada = 2;
                    break;
                case InformacaoShapeLinha.ColunaSelecionada.Coluna4:
                    colunaSelecionada = 3;
                    break;
                case InformacaoShapeLinha.ColunaSelecionada.Coluna5:
                    colunaSelecionada = 4;
                    break;
                default:
                    colunaSelecionada = 0;
                    break;
            }

            // Geometries and sensors are materialized together, so their counts and order match.
            MapaComponentMaquina.CriarLayerShapePolyLineKdTree(new Collection<GeoPolyLine2D>(geoPolyLines2d.ToArray()),
                new Collection<Sensors>(sensors.ToArray()), informacaoShapeLinha.Legenda, colunaSelecionada, false, existingIndex, informacaoShapeLinha.Visivel);

            // A registered identity keeps its index.
            if (MapaComponentMaquina.InformacaoShapeLinhaLayerPolylineIndexDictionary.ContainsKey(informacaoShapeLinha.ObterIdentidade()))
                return;

            // A new identity takes the next value of the polyline counter shared with intermittent
            // telemetry.
            CurrentLayerPolylineIndex++;
            MapaComponentMaquina.InformacaoShapeLinhaLayerPolylineIndexDictionary.Add(
                informacaoShapeLinha.ObterIdentidade(),
                CurrentLayerPolylineIndex);
        }

        /// <summary>
        /// Builds a polygon layer from one shape polygon item, with the same column mapping and
        /// existingIndex handling.
        /// </summary>
        private void CriarInformacaoShapePoligono(InformacaoShapePoligono informacaoShapePoligono, int existingIndex = -1)
        {
            // Lazy projection of each ShapePoligono to its geometry.
            IEnumerable<GeoPolygon2D> Geopoligonos2d = informacaoShapePoligono.Poligonos
                .Select(x => x.Poligono);

            // One Sensors entry per polygon, holding its five column values in order.
            var sensors = informacaoShapePoligono.Poligonos.Select(x => new Sensors(new[]
            {
                x.Coluna1,
                x.Coluna2,
                x.Coluna3,
                x.Coluna4,
                x.Coluna5
            }));

            int colunaSelecionada;
            // Coluna2 to Coluna5 map to 1 to 4; anything else maps to 0.
            switch (informacaoShapePoligono.Coluna)
            {
                case InformacaoShapePoligono.ColunaSelecionada.Coluna2:
                    colunaSelecionada = 1;
                    break;
                case InformacaoShapePoligono.ColunaSelecionada.Coluna3:
                    colunaSelecionada = 2;
                    break;
                case InformacaoShapePoligono.ColunaSelecionada.Coluna4:
                    colunaSelecionada = 3;
                    break;
                case InformacaoShapePoligono.ColunaSelecionada.Coluna5:
                    colunaSelecionada = 4;
                    break;
                default:
                    colunaSelecionada = 0;
                    break;
            }

            // Geometries and sensors are materialized together, so their counts and order match.
            MapaComponentMaquina.CriarLayerShapePolygonosKdTree(new Collection<GeoPolygon2D>(Geopoligonos2d.ToArray()),
                new Collection<Sensors>(sensors.ToArray()), informacaoShapePoligono.Legenda, colunaSelecionada, false, existingIndex, informacaoShapePoligono.Visivel);

            // A registered identity keeps its index.
            if (MapaComponentMaquina.InformacaoShapePoligonoLayerPolygonIndexDictionary.ContainsKey(informacaoShapePoligono.ObterIdentidade()))
                return;

            // A new identity takes the next value of the polygon counter shared with continuous
            // telemetry.
            CurrentLayerPolygonIndex++;
            MapaComponentMaquina.InformacaoShapePoligonoLayerPolygonIndexDictionary.Add(informacaoShapePoligono.ObterIdentidade(),
                CurrentLayerPolygonIndex);
        }

        /// <summary>
        /// Adds one vehicle and records its layer index. It rejects null and duplicate identities
        /// with a plain Exception.
        /// </summary>
        private void AddVehicle(DispositivoTrabalhando vehicle)
        {
            if (vehicle == null)
                throw new Exception("Dispositivo Trabalhando is null");

            // The duplicate check runs before the component is touched, so a rejected vehicle
            // leaves both the map and the counter unchanged.
            if (MapaComponentMaquina.LayerVehiclesIndexDictionary.ContainsKey(vehicle.Identidade))
                throw new Exception("You are trying to add the same vehicle twice");

            // The component is called before the counter moves, so an exception thrown by the
            // component leaves no index consumed.
            MapaComponentMaquina.AddVehicle(vehicle);

            // With the counter at -1 after ClearAllVehicles, the first vehicle is registered at 0.
            CurrentVehiclesIndex++;
            MapaComponentMaquina.LayerVehiclesIndexDictionary.Add(vehicle.Identidade, CurrentVehiclesIndex);
        }

        /// <summary>
        /// Adds one implement without index tracking; removals are handled by clearing and
        /// rebuilding all implements.
        /// </summary>
        private void AddImplement(Controlador implement)
        {
            if (implement == null)
                throw new Exception("Controlador is null");
            // The component gets the implement with a fixed 1f second argument.
            MapaComponentMaquina.CreateVehicleImplement(implement, 1f);
        }


        /// <summary>
        /// These one-line wrappers forward to the component and pass the nullable flag through
        /// unchanged. Callers here pass true from telemetry and alarm paths and false from shape
        /// paths; none pass null.
        /// </summary>
        private void ClearPontosPrimitives(bool? telemetria) => MapaComponentMaquina.ClearPontosPrimitives(telemetria);

        /// <summary>
        /// Forwards the polyline clear with the caller's flag.
        /// </summary>
        private void ClearPolyLinePrimitives(bool? telemetria) => MapaComponentMaquina.ClearPolyLinePrimitives(telemetria);


        /// <summary>
        /// Forwards the polygon clear with the caller's flag.
        /// </summary>
        private void ClearPolygonoPrimitives(bool? telemetria) => MapaComponentMaquina.ClearPolygonoPrimitives(telemetria);


        /// <summary>
        /// Forwards the points-array clear; only summarized point telemetry paths call it.
        /// </summary>
        private void ClearPontosArrayPrimitives(bool? telemetria) =>
            MapaComponentMaquina.ClearPontosArrayPrimitives(telemetria);


        /// <summary>
        /// Forwards the polyline-array clear; only summarized intermittent telemetry paths call it.
        /// </summary>
        private void ClearPolylinesArrayPrimitives(bool? telemetria) =>
            MapaComponentMaquina.ClearPolylinesArrayPrimitives(telemetria);


        /// <summary>
        /// Forwards the polygon-array clear; only summarized continuous telemetry paths call it.
        /// </summary>
        private void ClearPolygonArrayPrimitives(bool? telemetria) =>
            MapaComponentMaquina.ClearPolygonArrayPrimitives(telemetria);


        /// <summary>
        /// Removes one vehicle by identity and moves the vehicle counter back by one, so the next
        /// AddVehicle takes the index just given up at the top of the sequence.
        /// </summary>
        private void RemoveSpecificVehicle(IdentidadeDispositivo identidadeDispositivo)
        {
            MapaComponentMaquina.RemoveSpecificVehicle(identidadeDispositivo);
            CurrentVehiclesIndex--;
        }

        #endregion

        #region PropertyMethods

        /// <summary>
        /// Handler on this control's own PropertyChanged. The string has to match the property's
        /// name for a new scale to reach the component; every other property change passes through
        /// unused.
        /// </summary>
        private void ApplyEscala(object sender, PropertyChangedEventArgs args)
        {
            if (args.PropertyName == "EscalaVeiculos")
            {
                // Passes the value of the EscalaVeiculos property, not the event arguments.
                MapaComponentMaquina.SetEscalaVehiculos(EscalaVeiculos);
            }
        }

        /// <summary>
        /// Moves the Status subscription from the old selected vehicle to the new one and updates
        /// the map selection. The new value is read through SelectedVehicle, which already holds
        /// it.
        /// </summary>
        private void SetSelectedVehicle(object oldValue, object newValue)
        {
            // The old vehicle is detached first, so a vehicle that is no longer selected stops
            // moving PosicaoGps and GpsHeading.
            if (oldValue != null && oldValue is DispositivoTrabalhando oldDispositivoTrabalhando)
                oldDispositivoTrabalhando.PropertyChanged -= VeiculoSelecionadoPropertyChanged;

            // Clearing the selection unselects every vehicle on the map and attaches nothing.
            if (SelectedVehicle == null)
            {
                MapaComponentMaquina.UnselectAllVehicles();
                return;
            }

            // A vehicle that has a layer is observed for Status changes and selected by its
            // registered index.
            if (MapaComponentMaquina.LayerVehiclesIndexDictionary.ContainsKey(SelectedVehicle.Identidade))
            {
                SelectedVehicle.PropertyChanged += VeiculoSelecionadoPropertyChanged;
                MapaComponentMaquina.SelectVehicle(MapaComponentMaquina.LayerVehiclesIndexDictionary[SelectedVehicle.Identidade], true);
                return;
            }

            // An unregistered vehicle throws only when Veiculos has items. With Veiculos null or
            // empty, the selection is stored but nothing changes on the map. The exception comes
            // after the bindable value has already been stored.
            if (Veiculos != null && Veiculos.Count > 0)
                throw new Exception("The selected vehicle is not in the vehicle list");
        }



        /// <summary>
        /// Handler on the selected vehicle's PropertyChanged. It follows only Status, copying the
        /// new position and heading into the base GPS properties.
        /// </summary>
        private void VeiculoSelecionadoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Returns if the selection was cleared while this event was being raised.
            if (SelectedVehicle == null)
                return;
            switch (e.PropertyName)
            {
                case "Status":
                    // Position is copied before heading; both come from the same Status object
                    // read through SelectedVehicle.
                    PosicaoGps = SelectedVehicle.Status.Posicao;
                    GpsHeading = SelectedVehicle.Status.Heading;
                    break;
                default:
                    break;
            }
        }
        #endregion
    }
}
