/*
 * Holds the shared state and commands behind a machine map view, and exposes each map layer
 * (telemetry, alarms, vehicles, shapes) as a notifying property. The constructor wraps each
 * handler in a SynchronizedCommand kept in a readonly field, and each field is published as a Btn
 * ICommand property for binding. Handlers such as LoadTelemetriaPontual write sample data into
 * shared fields like secaoDeTrabalho and the device and session identities. They then assign a new
 * collection to a layer property, whose setter skips equal values and raises OnPropertyChanged so
 * the bound map redraws.
 */
using System;
using System.Collections.Immutable;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Solribex.Drawing.Application;
using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.DispositivosTrabalhando;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.Controladores;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.ApontamentosAlarme;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.ApontamentosAlarmeResumido;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasIntermitente;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasIntermitenteResumida;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasContinua;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasContinuaResumida;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasPontual;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasPontualResumida;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.Trabalhos.Dados;
using Solribex.Maquina.Mensagens.ModuloCapacidade.Dispositivos.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosAplicando.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.TiposAplicacao.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDeTrabalho.Dados;
using Solribex.Mathematics.Model.Dimensions.Length;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Mathematics.Model.GeoMapping;
using Solribex.Numerics;
using Solribex.Presentation.View;
using Solribex.Presentation.View.UseCase;
using Xamarin.Forms;

namespace Solribex.Presentation.View.Components.XamarinForms.Maquina.ViewModels
{
    /// <summary>
    /// Modelo de Apresentacao Mapa Component Maquina
    /// </summary>
    public partial class ModeloApresentacaoMapaComponentMaquina : PresentationModelBase<(SinglePrecisionScreenFactory, ImageFactory), Solribex.Void>
    {

        #region
        /// <summary>
        /// Holds exactly two sections; the load methods overwrite both slots on every run, so any
        /// third index would throw.
        /// </summary>
        private SessaoDeTrabalhoSecao[] secaoDeTrabalho
            = new SessaoDeTrabalhoSecao[2];

        /// <summary>
        /// Each command below is assigned once in the constructor and exposed unchanged by a
        /// matching Btn property, so bindings always see the same instance.
        /// </summary>
        private readonly SynchronizedCommand commandLoadTelemetriaContinua;
        private readonly SynchronizedCommand commandLoadTelemetriaIntermitente;
        private readonly SynchronizedCommand commandLoadTelemetriaPontual;
        private readonly SynchronizedCommand commandLoadApontamentoAlarme;
        private readonly SynchronizedCommand commandLoadApontamentoAlarmeResumido;
        private readonly SynchronizedCommand commandLoadTelemetriaPontualResumida;
        private readonly SynchronizedCommand commandLoadTelemetriaIntermitenteResumida;
        private readonly SynchronizedCommand commandLoadTelemetriaContinuaResumida;
        private readonly SynchronizedCommand commandAddRndContinua;
        private readonly SynchronizedCommand commandAddRndIntermitente;
        private readonly SynchronizedCommand commandAddRndPontual;
        private readonly SynchronizedCommand commandAddRndPontualResumida;
        private readonly SynchronizedCommand commandAddRndIntermitenteResumida;
        private readonly SynchronizedCommand commandAddRndContinuaResumida;
        /// <summary>
        /// The two vehicle commands run AddFirstVehicle and AddSecondVehicle respectively.
        /// </summary>
        private readonly SynchronizedCommand commandAddVehicle1;
        private readonly SynchronizedCommand commandAddVehicle2;
        private readonly SynchronizedCommand commandOpenShape;
        private readonly SynchronizedCommand commandTest;
        private readonly SynchronizedCommand commandStatusSecao;
        private readonly SynchronizedCommand commandChangeVisibilityPontual;
        private readonly SynchronizedCommand commandChangeVisibilityIntermitente;
        private readonly SynchronizedCommand commandChangeVisibilityContinua;
        private readonly SynchronizedCommand commandChangeVisibilityPontualResumida;
        private readonly SynchronizedCommand commandChangeVisibilityIntermitenteResumida;
        private readonly SynchronizedCommand commandChangeVisibilityContinuaResumida;
        /// <summary>
        /// Injected by the constructor together with messageDialog; both are readonly and never
        /// reassigned afterwards.
        /// </summary>
        private readonly OpenShapeFileDialog openShapeFileDialog;

        private readonly MessageDialog messageDialog;


        /// <summary>
        /// One Random for the model's lifetime, so successive draws continue a single sequence
        /// instead of starting over from a new instance each time.
        /// </summary>
        private Random rnd = new Random();
        /// <summary>
        /// Null until a load method builds it from identidadeDispositivo and
        /// identidadeTipoAplicacao; LoadApontamentoAlarmeResumido builds it only when null,
        /// LoadTelemetriaPontual on every call.
        /// </summary>
        private IdentidadeDispositivoAplicando identidadeDispositivoAplicando;
        /// <summary>
        /// Built from identidadeDispositivoAplicando and the current coarse time, and replaced
        /// under the same rule as the field above.
        /// </summary>
        private IdentidadeSessaoDeTrabalho identidadeSessao;
        /// <summary>
        /// Filled once by the constructor with five sections; LoadApontamentoAlarmeResumido and
        /// LoadTelemetriaPontual do not touch it, as they write secaoDeTrabalho instead.
        /// </summary>
        private SessaoDeTrabalhoSecao[] sessaoDeTrabalhoSecaoArray;

        /// <summary>
        /// Get-only and created at construction, so the reference never changes and views learn
        /// about vehicles only through the collection's own change events.
        /// </summary>
        public ObservableCollection<DispositivoTrabalhando> Veiculos { get; } =
            new ObservableCollection<DispositivoTrabalhando>();

        /// <summary>
        /// Holds Controlador items under the name Implements, kept as one fixed instance like
        /// Veiculos.
        /// </summary>
        public ObservableCollection<Controlador> Implements { get; } =
    new ObservableCollection<Controlador>();

        /// <summary>
        /// The three shape collections are fixed instances, separate from the replaceable Mutable
        /// properties further down, which start null.
        /// </summary>
        public ObservableCollection<InformacaoShapePoligono> ColecaoDeInformacaoShapePoligono { get; } =
new ObservableCollection<InformacaoShapePoligono>();
        public ObservableCollection<InformacaoShapeLinha> ColecaoDeInformacaoShapeLinha { get; } =
new ObservableCollection<InformacaoShapeLinha>();
        public ObservableCollection<InformacaoShapePonto> ColecaoDeInformacaoShapePonto { get; } =
new ObservableCollection<InformacaoShapePonto>();


        /// <summary>
        /// Field initializers, including identidadeDispositivo declared further down, have already
        /// run when this body starts, so the identities exist before any command can execute.
        /// </summary>
        public ModeloApresentacaoMapaComponentMaquina(
          OpenShapeFileDialog openShapeFileDialog,
          MessageDialog messageDialog)
        {
            this.openShapeFileDialog = openShapeFileDialog;
            this.messageDialog = messageDialog;

            // Every command is created with SynchronizationBehavior.Asynchronous around a
            // Task-returning handler; commandTest runs Test6.
            commandTest = new SynchronizedCommand(Test6, SynchronizationBehavior.Asynchronous);
            commandStatusSecao = new SynchronizedCommand(StatusSecao, SynchronizationBehavior.Asynchronous);


            commandLoadTelemetriaContinua = new SynchronizedCommand(LoadTelemetriaContinua, SynchronizationBehavior.Asynchronous);
            commandAddRndContinua = new SynchronizedCommand(AddRandomPositionContinua, SynchronizationBehavior.Asynchronous);
            commandLoadTelemetriaIntermitente = new SynchronizedCommand(LoadTelemetriaIntermitente, SynchronizationBehavior.Asynchronous);
            commandAddRndIntermitente = new SynchronizedCommand(AddRandomPositionIntermitente, SynchronizationBehavior.Asynchronous);
            commandLoadTelemetriaPontual = new SynchronizedCommand(LoadTelemetriaPontual, SynchronizationBehavior.Asynchronous);
            commandLoadApontamentoAlarme = new SynchronizedCommand(LoadApontamentoAlarme, SynchronizationBehavior.Asynchronous);
            commandLoadApontamentoAlarmeResumido = new SynchronizedCommand(LoadApontamentoAlarmeResumido, SynchronizationBehavior.Asynchronous);
            commandAddRndPontual = new SynchronizedCommand(AddRandomPositionPontual, SynchronizationBehavior.Asynchronous);
            commandLoadTelemetriaPontualResumida = new SynchronizedCommand(LoadTelemetriaPontualResumida, SynchronizationBehavior.Asynchronous);
            commandAddRndPontualResumida = new SynchronizedCommand(AddRandomPositionPontualResumida, SynchronizationBehavior.Asynchronous);
            commandLoadTelemetriaIntermitenteResumida = new SynchronizedCommand(LoadTelemetriaIntermitenteResumida, SynchronizationBehavior.Asynchronous);
            commandAddRndIntermitenteResumida = new SynchronizedCommand(AddRandomPositionIntermitenteResumida, SynchronizationBehavior.Asynchronous);
            commandLoadTelemetriaContinuaResumida = new SynchronizedCommand(LoadTelemetriaContinuaResumida, SynchronizationBehavior.Asynchronous);
            commandAddRndContinuaResumida = new SynchronizedCommand(AddRandomPositionContinuaResumida, SynchronizationBehavior.Asynchronous);

            commandAddVehicle1 = new SynchronizedCommand(AddFirstVehicle, SynchronizationBehavior.Asynchronous);
            commandAddVehicle2 = new SynchronizedCommand(AddSecondVehicle, SynchronizationBehavior.Asynchronous);
            // BtnOpenShape runs LoadShapeKdTree, so renaming either side means updating this
            // pairing.
            commandOpenShape = new SynchronizedCommand(LoadShapeKdTree, SynchronizationBehavior.Asynchronous);

            // Handlers keep the spelling ChangeVisivility; renaming one means updating its command
            // here.
            commandChangeVisibilityPontual = new SynchronizedCommand(ChangeVisivilityPontual, SynchronizationBehavior.Asynchronous);
            commandChangeVisibilityIntermitente = new SynchronizedCommand(ChangeVisivilityIntermitente, SynchronizationBehavior.Asynchronous);
            commandChangeVisibilityContinua = new SynchronizedCommand(ChangeVisivilityContinua, SynchronizationBehavior.Asynchronous);
            commandChangeVisibilityPontualResumida = new SynchronizedCommand(ChangeVisivilityPontualResumida, SynchronizationBehavior.Asynchronous);
            commandChangeVisibilityIntermitenteResumida = new SynchronizedCommand(ChangeVisivilityIntermitenteResumida, SynchronizationBehavior.Asynchronous);
            commandChangeVisibilityContinuaResumida = new SynchronizedCommand(ChangeVisivilityContinuaResumida, SynchronizationBehavior.Asynchronous);

            // Five feeding sections of width 1 at x = -2, -1, 0, 1 and 2, each with null as its
            // last argument.
            sessaoDeTrabalhoSecaoArray = new SessaoDeTrabalhoSecao[]
            {
                new SessaoDeTrabalhoSecao(new PositionUtm2D(new Metre(-2), new Metre(0)), new Metre(1), true, null),
                new SessaoDeTrabalhoSecao(new PositionUtm2D(new Metre(-1), new Metre(0)), new Metre(1), true, null),
                new SessaoDeTrabalhoSecao(new PositionUtm2D(new Metre(0), new Metre(0)), new Metre(1), true, null),
                new SessaoDeTrabalhoSecao(new PositionUtm2D(new Metre(1), new Metre(0)), new Metre(1), true, null),
                new SessaoDeTrabalhoSecao(new PositionUtm2D(new Metre(2), new Metre(0)), new Metre(1), true, null),
            };
        }

        /// <summary>
        /// Device 0 combines with application type 0 below to form identidadeDispositivoAplicando
        /// in the load methods.
        /// </summary>
        private IdentidadeDispositivo identidadeDispositivo
        = new IdentidadeDispositivo(new UInt24(0));

        private IdentidadeTipoAplicacao identidadeTipoAplicacao
        = new IdentidadeTipoAplicacao(0);

        #endregion

        #region CommandInterfaces

        /// <summary>
        /// Expression-bodied, so each read returns the same readonly command created in the
        /// constructor.
        /// </summary>
        public ICommand BtnLoadTelemetriaPontual => commandLoadTelemetriaPontual;
        public ICommand BtnLoadApontamentoAlarme => commandLoadApontamentoAlarme;
        public ICommand BtnLoadApontamentoAlarmeResumido => commandLoadApontamentoAlarmeResumido;
        public ICommand BtnAddRndPontual => commandAddRndPontual;

        public ICommand BtnLoadTelemetriaIntermitente => commandLoadTelemetriaIntermitente;
        public ICommand BtnAddRndIntermitente => commandAddRndIntermitente;

        public ICommand BtnLoadTelemetriaContinua => commandLoadTelemetriaContinua;
        public ICommand BtnAddRndContinua => commandAddRndContinua;

        public ICommand BtnLoadTelemetriaPontualResumida => commandLoadTelemetriaPontualResumida;
        public ICommand BtnAddRndPontualResumida => commandAddRndPontualResumida;

        public ICommand BtnLoadTelemetriaIntermitenteResumida => commandLoadTelemetriaIntermitenteResumida;
        public ICommand BtnAddRndIntermitenteResumida => commandAddRndIntermitenteResumida;

        public ICommand BtnLoadTelemetriaContinuaResumida => commandLoadTelemetriaContinuaResumida;
        public ICommand BtnAddRndContinuaResumida => commandAddRndContinuaResumida;

        public ICommand BtnAddVehicle1 => commandAddVehicle1;
        public ICommand BtnAddVehicle2 => commandAddVehicle2;
        public ICommand BtnOpenShape => commandOpenShape;
        public ICommand BtnTeste => commandTest;
        public ICommand BtnStatusSecao => commandStatusSecao;

        public ICommand BtnChangeVisibilityPontual => commandChangeVisibilityPontual;
        public ICommand BtnChangeVisibilityIntermitente => commandChangeVisibilityIntermitente;
        public ICommand BtnChangeVisibilityContinua => commandChangeVisibilityContinua;
        public ICommand BtnChangeVisibilityPontualResumida => commandChangeVisibilityPontualResumida;
        public ICommand BtnChangeVisibilityIntermitenteResumida => commandChangeVisibilityIntermitenteResumida;
        public ICommand BtnChangeVisibilityContinuaResumida => commandChangeVisibilityContinuaResumida;

        #endregion

        #region Properties

        private DispositivoTrabalhando selectedVehicle;

        /// <summary>
        /// Equals here is object.Equals, which treats two nulls as equal, so clearing an already
        /// empty selection raises no notification.
        /// </summary>
        public DispositivoTrabalhando SelectedVehicle
        {
            get => selectedVehicle;
            set
            {
                if (Equals(selectedVehicle, value)) return;
                selectedVehicle = value;
                OnPropertyChanged(nameof(SelectedVehicle));
            }
        }

        private ObservableCollection<ColecaoTelemetriaPontual> colecaoDeColecaoTelemetriaPontual;

        /// <summary>
        /// Load methods assign a brand-new collection here. ObservableCollection compares by
        /// reference, so the check finds it different and PropertyChanged fires, letting the view
        /// rebind the whole layer at once; assigning null while already null is ignored.
        /// </summary>
        public ObservableCollection<ColecaoTelemetriaPontual> ColecaoDeColecaoTelemetriaPontual
        {
            get => colecaoDeColecaoTelemetriaPontual;
            set
            {
                if (Equals(ColecaoDeColecaoTelemetriaPontual, value)) return;
                colecaoDeColecaoTelemetriaPontual = value;
                OnPropertyChanged(nameof(ColecaoDeColecaoTelemetriaPontual));
            }
        }
        /// <summary>
        /// Same replace-and-notify pattern for the intermittent layer; adding items to the current
        /// instance relies on the collection's own events and raises no PropertyChanged here.
        /// </summary>
        private ObservableCollection<ColecaoTelemetriaIntermitente> colecaoDeColecaoTelemetriaIntermitente;

        public ObservableCollection<ColecaoTelemetriaIntermitente> ColecaoDeColecaoTelemetriaIntermitente
        {
            get => colecaoDeColecaoTelemetriaIntermitente;
            set
            {
                if (Equals(ColecaoDeColecaoTelemetriaIntermitente, value)) return;
                colecaoDeColecaoTelemetriaIntermitente = value;
                OnPropertyChanged(nameof(ColecaoDeColecaoTelemetriaIntermitente));
            }
        }
        private ObservableCollection<ColecaoTelemetriaContinua> colecaoDeColecaoTelemetriaContinua;

        public ObservableCollection<ColecaoTelemetriaContinua> ColecaoDeColecaoTelemetriaContinua
        {
            get => colecaoDeColecaoTelemetriaContinua;
            set
            {
                if (Equals(ColecaoDeColecaoTelemetriaContinua, value)) return;
                colecaoDeColecaoTelemetriaContinua = value;
                OnPropertyChanged(nameof(ColecaoDeColecaoTelemetriaContinua));
            }
        }
        /// <summary>
        /// The Resumida layers follow the identical setter pattern; each layer has its own
        /// property, so replacing one never notifies the others.
        /// </summary>
        private ObservableCollection<ColecaoTelemetriaPontualResumida> colecaoDeColecaoTelemetriaPontualResumida;

        public ObservableCollection<ColecaoTelemetriaPontualResumida> ColecaoDeColecaoTelemetriaPontualResumida
        {
            get => colecaoDeColecaoTelemetriaPontualResumida;
            set
            {
                if (Equals(ColecaoDeColecaoTelemetriaPontualResumida, value)) return;
                colecaoDeColecaoTelemetriaPontualResumida = value;
                OnPropertyChanged(nameof(ColecaoDeColecaoTelemetriaPontualResumida));
            }
        }
        private ObservableCollection<ColecaoTelemetriaIntermitenteResumida> colecaoDeColecaoTelemetriaIntermitenteResumida;

        public ObservableCollection<ColecaoTelemetriaIntermitenteResumida> ColecaoDeColecaoTelemetriaIntermitenteResumida
        {
            get => colecaoDeColecaoTelemetriaIntermitenteResumida;
            set
            {
                if (Equals(ColecaoDeColecaoTelemetriaIntermitenteResumida, value)) return;
                colecaoDeColecaoTelemetriaIntermitenteResumida = value;
                OnPropertyChanged(nameof(ColecaoDeColecaoTelemetriaIntermitenteResumida));
            }
        }
        private ObservableCollection<ColecaoTelemetriaContinuaResumida> colecaoDeColecaoTelemetriaContinuaResumida;

        public ObservableCollection<ColecaoTelemetriaContinuaResumida> ColecaoDeColecaoTelemetriaContinuaResumida
        {
            get => colecaoDeColecaoTelemetriaContinuaResumida;
            set
            {
                if (Equals(ColecaoDeColecaoTelemetriaContinuaResumida, value)) return;
                colecaoDeColecaoTelemetriaContinuaResumida = value;
                OnPropertyChanged(nameof(ColecaoDeColecaoTelemetriaContinuaResumida));
            }
        }
        /// <summary>
        /// Detailed alarm records; the summarized counterpart below is the one
        /// LoadApontamentoAlarmeResumido replaces.
        /// </summary>
        private ObservableCollection<ColecaoApontamentoAlarme> colecaoDeColecaoApontamentoAlarme;

        public ObservableCollection<ColecaoApontamentoAlarme> ColecaoDeColecaoApontamentoAlarme
        {
            get => colecaoDeColecaoApontamentoAlarme;
            set
            {
                if (Equals(ColecaoDeColecaoApontamentoAlarme, value)) return;
                colecaoDeColecaoApontamentoAlarme = value;
                OnPropertyChanged(nameof(ColecaoDeColecaoApontamentoAlarme));
            }
        }
        /// <summary>
        /// LoadApontamentoAlarmeResumido sets this to a new single-item collection on every call.
        /// </summary>
        private ObservableCollection<ColecaoApontamentoAlarmeResumido> colecaoDeColecaoApontamentoAlarmeResumido;

        public ObservableCollection<ColecaoApontamentoAlarmeResumido> ColecaoDeColecaoApontamentoAlarmeResumido
        {
            get => colecaoDeColecaoApontamentoAlarmeResumido;
            set
            {
                if (Equals(ColecaoDeColecaoApontamentoAlarmeResumido, value)) return;
                colecaoDeColecaoApontamentoAlarmeResumido = value;
                OnPropertyChanged(nameof(ColecaoDeColecaoApontamentoAlarmeResumido));
            }
        }

        /// <summary>
        /// Null until assigned, unlike the get-only ColecaoDeInformacaoShapePonto, so a binding
        /// reads null until some handler assigns a collection.
        /// </summary>
        private ObservableCollection<InformacaoShapePonto> colecaoDeInformacaoShapePontoMutable;

        public ObservableCollection<InformacaoShapePonto> ColecaoDeInformacaoShapePontoMutable
        {
            get => colecaoDeInformacaoShapePontoMutable;
            set
            {
                if (Equals(ColecaoDeInformacaoShapePontoMutable, value)) return;
                colecaoDeInformacaoShapePontoMutable = value;
                OnPropertyChanged(nameof(ColecaoDeInformacaoShapePontoMutable));
            }
        }


        private ObservableCollection<InformacaoShapeLinha> colecaoDeInformacaoShapeLinhaMutable;
        public ObservableCollection<InformacaoShapeLinha> ColecaoDeInformacaoShapeLinhaMutable
        {
            get => colecaoDeInformacaoShapeLinhaMutable;
            set
            {
                if (Equals(ColecaoDeInformacaoShapeLinhaMutable, value)) return;
                colecaoDeInformacaoShapeLinhaMutable = value;
                OnPropertyChanged(nameof(ColecaoDeInformacaoShapeLinhaMutable));
            }
        }

        private ObservableCollection<InformacaoShapePoligono> colecaoDeInformacaoShapePoligonoMutable;

        public ObservableCollection<InformacaoShapePoligono> ColecaoDeInformacaoShapePoligonoMutable
        {
            get => colecaoDeInformacaoShapePoligonoMutable;
            set
            {
                if (Equals(ColecaoDeInformacaoShapePoligonoMutable, value)) return;
                colecaoDeInformacaoShapePoligonoMutable = value;
                OnPropertyChanged(nameof(ColecaoDeInformacaoShapePoligonoMutable));
            }
        }
        /// <summary>
        /// Compares against the backing field rather than the property, which has the same effect
        /// because the getter returns that field.
        /// </summary>
        private ShapeMap shapeMapKdTree;
        public ShapeMap ShapeMapKdTree
        {
            get => shapeMapKdTree;
            set
            {
                if (Equals(shapeMapKdTree, value)) return;
                shapeMapKdTree = value;
                OnPropertyChanged(nameof(ShapeMapKdTree));
            }
        }

        /// <summary>
        /// Both mode flags start false and are plain fields without property wrappers, so changing
        /// them raises no PropertyChanged.
        /// </summary>
        private bool perspectiveMode;

        private bool navigationMode;

        #endregion
    }
}
