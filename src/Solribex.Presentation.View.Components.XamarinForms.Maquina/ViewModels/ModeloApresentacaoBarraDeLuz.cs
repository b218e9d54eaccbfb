/*
 * Builds a simulated vehicle and implement that move around a fixed guide polyline.
 * AddFirstVehicle must run first. It calls LoadLine, which creates
 * ColecaoDeInformacaoShapeLinhaMutable, and that non-null collection is both its run-once marker
 * and what AssignLine and CurrentEdgeToFollow need before they change anything. The move and turn
 * commands rebuild SelectedVehicle's status from its current position and heading, while
 * AssignLine and ChangeDireccionLineToFollow act on LineToFollow. Every local metre offset is
 * turned into a geographic position through the one zone field, so the positions stay consistent
 * with each other.
 */
namespace Solribex.Presentation.View.Components.XamarinForms.Maquina.ViewModels
{
    /// <summary>
    /// The first type argument is the run input, which OnRunStarting receives and ignores;
    /// Solribex.Void is the second.
    /// </summary>
    public class ModeloApresentacaoBarraDeLuz : Solribex.Presentation.View.UseCase.PresentationModelBase<Solribex.Drawing.Application.Screens.SinglePrecision.SinglePrecisionScreenFactory, Solribex.Void>
    {
        /// <summary>
        /// Backing field for ColecaoDeInformacaoShapeLinhaMutable. It stays null until LoadLine
        /// runs, and AddFirstVehicle and AssignLine both test that null state. Index 0 holds the
        /// guide line entry; index 1, when present, holds the CurrentEdgeToFollow entry.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Collections.ObjectModel.ObservableCollection<Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.Trabalhos.Dados.InformacaoShapeLinha>? colecaoDeInformacaoShapeLinhaMutable;
        /// <summary>
        /// There is one command per button. Each is created in the constructor with the same
        /// synchronization arguments and exposed through the matching Btn property.
        /// </summary>
        private readonly Solribex.Presentation.View.SynchronizedCommand commandAddVehicle;
        private readonly Solribex.Presentation.View.SynchronizedCommand commandAssignLine;
        private readonly Solribex.Presentation.View.SynchronizedCommand commandMoveVehicleUp;
        private readonly Solribex.Presentation.View.SynchronizedCommand commandMoveVehicleDown;
        private readonly Solribex.Presentation.View.SynchronizedCommand commandTurnVehicleLeft;
        private readonly Solribex.Presentation.View.SynchronizedCommand commandTurnVehicleRight;
        private readonly Solribex.Presentation.View.SynchronizedCommand commandChangeDireccionLineToFollow;
        /// <summary>
        /// Holds the last edge given to CurrentEdgeToFollow. It starts as the default GeoEdge2D
        /// value and changes only through that setter.
        /// </summary>
        private Solribex.Mathematics.Model.Geographic.GeoEdge2D currentEdgeToFollow;
        /// <summary>
        /// Application type identity 1 is shared by the simulated alarm, indicator, sensor readings
        /// and parameters in AddFirstVehicle. The sensor goal and the applying device use
        /// IdentidadeTipoAplicacao.Fertil instead.
        /// </summary>
        private Solribex.Maquina.Mensagens.ModuloControlador.TiposAplicacao.Dados.IdentidadeTipoAplicacao identidadeTipoAplicacao
        = new(1);
        /// <summary>
        /// Backing field of PerspectiveMode; only that setter writes it.
        /// </summary>
        private bool perspectiveMode;
        /// <summary>
        /// Seven sections are laid out mirrored about x = 0 along y = 0. The constructor fills them
        /// and they are handed to the simulated work session.
        /// </summary>
        private Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDeTrabalho.Dados.SessaoDeTrabalhoSecao[] sessaoDeTrabalhoSecaoArray;
        /// <summary>
        /// The UTM zone is derived from Position2D.Zero. Every PositionUtm2D in this class is
        /// converted with ToGcs against this same zone, so the line vertices and the vehicle start
        /// keep their relative layout in metres.
        /// </summary>
        private Solribex.Mathematics.Model.Geographic.UtmZone zone
        = Solribex.Mathematics.Model.Geographic.UtmZone.FromPosition(Solribex.Mathematics.Model.Geographic.Position2D.Zero);
        /// <summary>
        /// Black-to-red legend over the range 0 to 1, reused by both map entries built in LoadLine
        /// and in CurrentEdgeToFollow.
        /// </summary>
        private Solribex.Mathematics.Model.Drawing.LegendWithPaint legend
        = new Solribex.Presentation.View.Components.Relatorio.Strategies.LegendaAscendingCustomStrategy(
                from: Solribex.Mathematics.Model.Drawing.Colors.Black,
                to: Solribex.Mathematics.Model.Drawing.Colors.Red,
                minValue: 0,
                maxValue: 1
                );

        /// <summary>
        /// Creates the empty vehicle and implement collections, wires every command to its handler
        /// and fills the section array. Nothing is put into the map collection here, so
        /// ColecaoDeInformacaoShapeLinhaMutable stays null until AddFirstVehicle runs.
        /// </summary>
        public ModeloApresentacaoBarraDeLuz()
        {
            Veiculos = [];
            Implements = [];

            // AddFirstVehicle returns early once the map collection exists, so pressing this
            // button again adds no second vehicle.
            this.commandAddVehicle = new(AddFirstVehicle
                , Solribex.Presentation.View.SynchronizationBehavior.WaitOtherOperation
                , true);

            this.commandAssignLine = new(AssignLine
                , Solribex.Presentation.View.SynchronizationBehavior.WaitOtherOperation
                , true);

            this.commandMoveVehicleUp = new(MoveVehicleUp
                , Solribex.Presentation.View.SynchronizationBehavior.WaitOtherOperation
                , true);

            this.commandMoveVehicleDown = new(MoveVehicleDown
                , Solribex.Presentation.View.SynchronizationBehavior.WaitOtherOperation
                , true);

            this.commandTurnVehicleLeft = new(TurnVehicleLeft
                , Solribex.Presentation.View.SynchronizationBehavior.WaitOtherOperation
                , true);

            this.commandTurnVehicleRight = new(TurnVehicleRight
                , Solribex.Presentation.View.SynchronizationBehavior.WaitOtherOperation
                , true);

            // ChangeDireccionLineToFollow returns void, unlike the other handlers, which return
            // Task.
            this.commandChangeDireccionLineToFollow = new(ChangeDireccionLineToFollow
                , Solribex.Presentation.View.SynchronizationBehavior.WaitOtherOperation
                , true);

            // Section centres sit at x = -5, -2.8, -1, 0, 1, 2.8 and 5 m, with widths 1.5, 2, 1,
            // 0.5, 1, 2 and 1.5 m, mirrored around the centre section. The widths add up to 9.5 m.
            // Every section starts with alimentando true and values null.
            this.sessaoDeTrabalhoSecaoArray =
            [
                new Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDeTrabalho.Dados.SessaoDeTrabalhoSecao(
                    posicao: new Solribex.Mathematics.Model.Geographic.PositionUtm2D( new Solribex.Mathematics.Model.Dimensions.Length.Metre(-5), new Solribex.Mathematics.Model.Dimensions.Length.Metre(0) ),
                    largura: new Solribex.Mathematics.Model.Dimensions.Length.Metre(1.5),
                    alimentando: true,
                    values: null
                    ),
                new Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDeTrabalho.Dados.SessaoDeTrabalhoSecao(
                    posicao: new Solribex.Mathematics.Model.Geographic.PositionUtm2D( new Solribex.Mathematics.Model.Dimensions.Length.Metre(-2.8f), new Solribex.Mathematics.Model.Dimensions.Length.Metre(0) ),
                    largura: new Solribex.Mathematics.Model.Dimensions.Length.Metre(2f),
                    alimentando: true,
                    values: null
                    ),
                new Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDeTrabalho.Dados.SessaoDeTrabalhoSecao(
                    posicao: new Solribex.Mathematics.Model.Geographic.PositionUtm2D( new Solribex.Mathematics.Model.Dimensions.Length.Metre(-1), new Solribex.Mathematics.Model.Dimensions.Length.Metre(0) ),
                    largura: new Solribex.Mathematics.Model.Dimensions.Length.Metre(1),
                    alimentando: true,
                    values: null
                    ),
                new Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDeTrabalho.Dados.SessaoDeTrabalhoSecao(
                    posicao: new Solribex.Mathematics.Model.Geographic.PositionUtm2D( new Solribex.Mathematics.Model.Dimensions.Length.Metre(0), new Solribex.Mathematics.Model.Dimensions.Length.Metre(0) ),
                    largura: new Solribex.Mathematics.Model.Dimensions.Length.Metre(0.5f),
                    alimentando: true,
                    values: null
                    ),
                new Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDeTrabalho.Dados.SessaoDeTrabalhoSecao(
                    posicao: new Solribex.Mathematics.Model.Geographic.PositionUtm2D( new Solribex.Mathematics.Model.Dimensions.Length.Metre(1), new Solribex.Mathematics.Model.Dimensions.Length.Metre(0) ),
                    largura: new Solribex.Mathematics.Model.Dimensions.Length.Metre(1),
                    alimentando: true,
                    values: null
                    ),
                new Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDeTrabalho.Dados.SessaoDeTrabalhoSecao(
                    posicao: new Solribex.Mathematics.Model.Geographic.PositionUtm2D( new Solribex.Mathematics.Model.Dimensions.Length.Metre(2.8f), new Solribex.Mathematics.Model.Dimensions.Length.Metre(0) ),
                    largura: new Solribex.Mathematics.Model.Dimensions.Length.Metre(2f),
                    alimentando: true,
                    values: null
                    ),
                new Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDeTrabalho.Dados.SessaoDeTrabalhoSecao(
                    posicao: new Solribex.Mathematics.Model.Geographic.PositionUtm2D( new Solribex.Mathematics.Model.Dimensions.Length.Metre(5), new Solribex.Mathematics.Model.Dimensions.Length.Metre(0) ),
                    largura: new Solribex.Mathematics.Model.Dimensions.Length.Metre(1.5f),
                    alimentando: true,
                    values: null
                    ),
            ];
        }

        /// <summary>
        /// Setting a new edge stores it and raises the change notification. It then shows the edge
        /// as an extra map entry next to the guide line.
        /// </summary>
        public Solribex.Mathematics.Model.Geographic.GeoEdge2D CurrentEdgeToFollow
        {
            get => currentEdgeToFollow;
            set
            {
                // An equal value is ignored, so setting the same edge twice triggers neither the
                // notification nor the collection update.
                if (System.Collections.Generic.EqualityComparer<Solribex.Mathematics.Model.Geographic.GeoEdge2D>.Default.Equals(currentEdgeToFollow, value))
                    return;

                // The field and the notification are updated before the collection is checked. The
                // new edge is therefore kept even when the switch below leaves the collection
                // untouched.
                currentEdgeToFollow = value;
                OnPropertyChanged();

                // Builds a one-edge shape with corVermelho 1 and the other colour arguments 0. The
                // guide line from LoadLine uses all-zero colours instead.
                var computedLine = new Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.Trabalhos.Dados.ShapeLinha(
                    new(new[] { value }),
                    corVermelho: 1, corVerde: 0, corAzul: 0, valorAtual: 0, espessura: 0);

                var information = new Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.Trabalhos.Dados.InformacaoShapeLinha(
                    new Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.Trabalhos.Dados.ShapeLinha[] { computedLine },
                    "EdgeToFollow",
                    "Color",
                    null,
                    null,
                    null,
                    null,
                    legend,
                    Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.Trabalhos.Dados.ColunaSelecionada.Descricao
                    );

                // Count 1 means only the LoadLine entry exists, so the edge entry is appended at
                // index 1. Count 2 means an edge entry is already there, and RemoveLast followed
                // by Add swaps it. A null collection (before AddFirstVehicle) or any other count
                // falls to default and leaves the collection alone. Example: the first edge set
                // gives count 2; a second edge replaces the last entry, so index 0 still holds the
                // guide line for AssignLine.
                switch (this.ColecaoDeInformacaoShapeLinhaMutable?.Count)
                {
                    case 1:
                        this.ColecaoDeInformacaoShapeLinhaMutable.Add(information);
                        break;
                    case 2:
                        this.ColecaoDeInformacaoShapeLinhaMutable?.RemoveLast();
                        this.ColecaoDeInformacaoShapeLinhaMutable?.Add(information);
                        break;
                    default:
                        return;
                }
            }
        }

        /// <summary>
        /// Assigning a whole new collection raises PropertyChanged. Adding or removing items raises
        /// only the collection's own CollectionChanged events, as ObservableCollection does.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.Trabalhos.Dados.InformacaoShapeLinha>? ColecaoDeInformacaoShapeLinhaMutable
        {
            get => colecaoDeInformacaoShapeLinhaMutable;
            set
            {
                // Static object.Equals falls back to reference comparison here, because
                // ObservableCollection does not override Equals. Only a different instance, or a
                // change to or from null, notifies.
                if (Equals(ColecaoDeInformacaoShapeLinhaMutable, value))
                    return;

                colecaoDeInformacaoShapeLinhaMutable = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Get-only and created once in the constructor, so bindings always see the same instance;
        /// AddFirstVehicle appends the simulated vehicle.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.DispositivosTrabalhando.DispositivoTrabalhando> Veiculos { get; }

        /// <summary>
        /// Receives the simulated controller from AddFirstVehicle; nothing else in this class reads
        /// it.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.Controladores.Controlador> Implements { get; }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.DispositivosTrabalhando.DispositivoTrabalhando? selectedVehicle;
        /// <summary>
        /// The move and turn commands act on this vehicle, and each returns without effect while it
        /// is null. AddFirstVehicle sets it to the vehicle it creates.
        /// </summary>
        public Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.DispositivosTrabalhando.DispositivoTrabalhando? SelectedVehicle
        {
            get => selectedVehicle;
            set
            {
                if (Equals(selectedVehicle, value))
                    return;

                selectedVehicle = value;
                OnPropertyChanged();
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Solribex.Presentation.View.Components.Guide.GeoPolyLine2DNavegable? lineToFollow;
        /// <summary>
        /// Navigable wrapper around the guide line, set by AssignLine. ChangeDireccionLineToFollow
        /// acts on it and does nothing while it is null.
        /// </summary>
        public Solribex.Presentation.View.Components.Guide.GeoPolyLine2DNavegable? LineToFollow
        {
            get => lineToFollow;
            set
            {
                if (Equals(lineToFollow, value))
                    return;

                lineToFollow = value;
                OnPropertyChanged();
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool navigationMode;
        /// <summary>
        /// Also gates PerspectiveMode, whose field can only be stored as true while this is true.
        /// </summary>
        public bool NavigationMode
        {
            get => navigationMode;
            set
            {
                if (navigationMode == value)
                    return;

                navigationMode = value;
                OnPropertyChanged();
            }
        }

        public bool PerspectiveMode
        {
            get => perspectiveMode;
            set
            {
                // The early return compares the requested value with the stored one, before
                // NavigationMode is taken into account.
                if (perspectiveMode == value)
                    return;

                // Stores true only when NavigationMode is also true. Example: with NavigationMode
                // false, setting true leaves the field false; with NavigationMode true, the field
                // becomes true.
                perspectiveMode = NavigationMode && value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Bindable command properties. Each returns the field created in the constructor, so every
        /// read gives the same instance.
        /// </summary>
        public System.Windows.Input.ICommand BtnAddVehicle => commandAddVehicle;
        public System.Windows.Input.ICommand BtnAssignLine => commandAssignLine;
        public System.Windows.Input.ICommand BtnMoveVehicleUp => commandMoveVehicleUp;
        public System.Windows.Input.ICommand BtnMoveVehicleDown => commandMoveVehicleDown;
        public System.Windows.Input.ICommand BtnTurnVehicleLeft => commandTurnVehicleLeft;
        public System.Windows.Input.ICommand BtnTurnVehicleRight => commandTurnVehicleRight;
        public System.Windows.Input.ICommand BtnChangeDireccionLineToFollow => commandChangeDireccionLineToFollow;

        /// <summary>
        /// Running needs no setup: the screen factory input is unused and the task completes at
        /// once.
        /// </summary>
        protected override System.Threading.Tasks.Task OnRunStarting(Solribex.Drawing.Application.Screens.SinglePrecision.SinglePrecisionScreenFactory input)
        {
            return System.Threading.Tasks.Task.CompletedTask;
        }

        /// <summary>
        /// No teardown; the collections and simulated objects stay as they are after the run
        /// finishes.
        /// </summary>
        protected override System.Threading.Tasks.Task OnRunFinishing()
        {
            return System.Threading.Tasks.Task.CompletedTask;
        }

        /// <summary>
        /// Builds one simulated vehicle with its work, work session and controller, then puts it
        /// into Veiculos, Implements and SelectedVehicle. All work is synchronous and a completed
        /// task is returned.
        /// </summary>
        private System.Threading.Tasks.Task AddFirstVehicle()
        {
            if (ColecaoDeInformacaoShapeLinhaMutable is not null) // já foi adicionado primeiro veículo
                return System.Threading.Tasks.Task.CompletedTask;

            // LoadLine must come first. It makes ColecaoDeInformacaoShapeLinhaMutable non-null,
            // which turns the guard above into a run-once check and lets AssignLine and
            // CurrentEdgeToFollow act.
            this.LoadLine();

            // Device identity 5 is shared by the controlling identity, the applying identity, the
            // work identity and the vehicle, tying all the simulated objects to one device.
            var identidadeDispositivo = new Solribex.Maquina.Mensagens.ModuloCapacidade.Dispositivos.Dados.IdentidadeDispositivo(
                new Solribex.Numerics.UInt24(5)
                );

            // This Fertil sensor identity with number 5 is used only for the sensor goal in the
            // session below.
            var sensorTipoAplicacao = Solribex.Maquina.Mensagens.ModuloControlador.TiposAplicacao.Dados.IdentidadeTipoAplicacao.Fertil;
            var identidadeSensor = new Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados.IdentidadeSensor(
                sensorTipoAplicacao,
                5
                );

            // The same device is wrapped twice: once with the Gps controller type for the
            // Controlador, and once with Fertil as the applying device for the session identity.
            var tipoControlador = Solribex.Maquina.Mensagens.ModuloControlador.TiposControlador.Dados.IdentidadeTipoControlador.Gps;
            var identidadeDispositivoControlando = new Solribex.Maquina.Mensagens.ModuloControlador.DispositivosControlando.Dados.IdentidadeDispositivoControlando(
                identidadeDispositivo,
                tipoControlador);

            var tipoAplicacao = Solribex.Maquina.Mensagens.ModuloControlador.TiposAplicacao.Dados.IdentidadeTipoAplicacao.Fertil;
            var identidadeDispositivoAplicando = new Solribex.Maquina.Mensagens.ModuloControlador.DispositivosAplicando.Dados.IdentidadeDispositivoAplicando(
                identidadeDispositivo,
                tipoAplicacao
                );

            // The session identity pairs the applying device with the current coarse time.
            var identidadeSessaoDeTrabalho = new Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDeTrabalho.Dados.IdentidadeSessaoDeTrabalho(
                identidadeDispositivoAplicando,
                Solribex.Mathematics.Model.TimeDate.CoarseSolribexEpochDateTime.Now
                );

            // Crop identity for year 2022 with Planejamento1; work number 1 of the device below
            // refers to it.
            var identidadePlanejamento = Solribex.Maquina.Mensagens.ModuloCapacidade.Safras.Dados.IdentidadePlanejamento.Planejamento1;
            var identidadeSafra = new Solribex.Maquina.Mensagens.ModuloCapacidade.Safras.Dados.IdentidadeSafra(
                Solribex.Mathematics.Model.TimeDate.YearOfEra.FromAnnoDomini(2022),
                identidadePlanejamento: identidadePlanejamento
                );

            // Work number 1 of device 5 within that crop.
            var identidadeTrabalho = new Solribex.Maquina.Mensagens.ModuloCapacidade.Trabalhos.Dados.IdentidadeTrabalho(
                identidadeDispositivo,
                identidadeSafra,
                1
                );

            // The remaining work arguments are fixed: a name string, no serialized information,
            // Now and Today stamps and a true flag. This work becomes the vehicle's work.
            var trabalho = new Solribex.Maquina.Mensagens.ModuloCapacidade.Trabalhos.Dados.Trabalho(
                identidadeTrabalho,
                "Solribex",
                Solribex.Maquina.Mensagens.ModuloCapacidade.Trabalhos.Dados.InformacaoSerializada.Null,
                Solribex.Mathematics.Model.TimeDate.CoarseSolribexEpochDateTime.Now,
                Solribex.Mathematics.Model.TimeDate.CoarseSolribexEpochDateTime.Today,
                true);

            // Four default-constructed controller sections, built separately from the seven
            // session sections in sessaoDeTrabalhoSecaoArray.
            var simulatedSecoes = new Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.Controladores.ControladorSecao[]
                {
                    new () { },
                    new () { },
                    new () { },
                    new () { },
                };

            // The session origin is (0, -0.5 m) and its line is GeoPolyLine2D.Zero. It carries one
            // sensor goal (meta 1, tolerance 0.1, range 0 to 2), one alarm goal, one indicator and
            // the field's section array; veiculo is left null.
            var simulatedSessaoDeTrabalho = new Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDeTrabalho.Dados.SessaoDeTrabalho(
                identidade: identidadeSessaoDeTrabalho,
                identidadeTrabalho: identidadeTrabalho,
                identidadeConfiguracaoAplicativo: new(
                    new(1),
                    configuracao: 0),
                identidadeCliente: new(1),
                inicio: Solribex.Mathematics.Model.TimeDate.CoarseSolribexEpochDateTime.Now,
                posicaoOrigem: new(Solribex.Mathematics.Model.Dimensions.Length.Metre.Zero, new Solribex.Mathematics.Model.Dimensions.Length.Metre(-0.5)),
                linha: Solribex.Mathematics.Model.Geographic.GeoPolyLine2D.Zero,
                metasSensores: new Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados.ValorMetaSensor[]
                {
                    new Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados.ValorMetaSensor(
                        identidade: identidadeSensor,
                        meta: new Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados.MetaSensor(
                            meta: 1f,
                            tolerancia: 0.1f,
                            min: 0f,
                            max: 2f))
                },
                metasAlarmes: new Solribex.Maquina.Mensagens.ModuloControlador.Alarmes.Dados.ValorMetaAlarme[]
                {
                    new Solribex.Maquina.Mensagens.ModuloControlador.Alarmes.Dados.ValorMetaAlarme(
                        identidade: new Solribex.Maquina.Mensagens.ModuloControlador.Alarmes.Dados.IdentidadeAlarme(
                                        tipoAplicacao: identidadeTipoAplicacao,
                                        identificador: 1),
                        meta: new Solribex.Maquina.Mensagens.ModuloControlador.Alarmes.Dados.MetaAlarme(
                            statusRelacionamentoParaAcionamento: 1,
                            valor: 1,
                            tolerancia: 0.1f))
                },
                metasIndicadores: new Solribex.Maquina.Mensagens.ModuloControlador.Indicadores.Dados.ValorIndicador[]
                {
                    new Solribex.Maquina.Mensagens.ModuloControlador.Indicadores.Dados.ValorIndicador(
                        identidadeIndicador: new Solribex.Maquina.Mensagens.ModuloControlador.Indicadores.Dados.IdentidadeIndicador(
                            tipoAplicacao: identidadeTipoAplicacao,
                            identificador: 1),
                        valor: 1)
                },
                sessaoDeTrabalhoSecaoArray: this.sessaoDeTrabalhoSecaoArray,
                periodoVigenciaMapaAplicacao: Solribex.Maquina.Mensagens.ModuloCapacidade.Clientes.Dados.Turnos.PeriodoTurno.Diurno,
                veiculo: null);

            // Controller status with three sensor readings, ids 1, 2 and 3 with values 1, 0 and 2,
            // under identidadeTipoAplicacao. The geometry, position, angle and speed arguments are
            // zero, the time is now and the position quality is Single.
            var simulatedControladoStatus = new Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.Controladores.StatusControlador(
                new Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados.ValorSensor[]
                {
                    new Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados.ValorSensor(new Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados.IdentidadeSensor(identidadeTipoAplicacao, 1), 1f),
                    new Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados.ValorSensor(new Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados.IdentidadeSensor(identidadeTipoAplicacao, 2), 0f),
                    new Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados.ValorSensor(new Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados.IdentidadeSensor(identidadeTipoAplicacao, 3), 2f)
                },
                true,
                false,
                false,
                Solribex.Mathematics.Model.Geographic.GeoPolygon2D.Zero,
                Solribex.Mathematics.Model.Geographic.GeoPolyLine2D.Zero,
                Solribex.Mathematics.Model.Geographic.GeoPolygon2D.Zero,
                Solribex.Mathematics.Model.TimeDate.SolribexEpochDateTime.Now,
                Solribex.Mathematics.Model.Geographic.Position2D.Zero,
                Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree.Zero,
                Solribex.Mathematics.Model.Dimensions.Length.Metre.Zero,
                Solribex.Mathematics.Model.Dimensions.Speed.KilometrePerHour.Zero,
                Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloBasico.SensoresPosicao.Dados.StatusSensorPosicao.QualidadeSensorPosicao.Single,
                Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree.Zero,
                0,
                0,
                null
                );

            // Wraps the simulated session with three empty lists and three non-editable
            // parameters. Parameter ids 1 to 3 match their values 1f to 3f and their strings "1"
            // to "3".
            var simulatedConfiguracaoControlador = new Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.Controladores.ConfiguracaoControlador(
                simulatedSessaoDeTrabalho,
                true,
                true,
                [],
                [],
                [],
                [
                    new Solribex.Maquina.Mensagens.ModuloControlador.TiposAplicacao.Dados.Parametros.ParametroTipoAplicacao(
                        identidade: new Solribex.Maquina.Mensagens.ModuloControlador.TiposAplicacao.Dados.Parametros.IdentidadeParametroTipoAplicacao(identidadeTipoAplicacao, 1),
                            valorPropriedade: "1",
                            valor: 1f,
                            editavel: false),
                    new Solribex.Maquina.Mensagens.ModuloControlador.TiposAplicacao.Dados.Parametros.ParametroTipoAplicacao(
                        identidade: new Solribex.Maquina.Mensagens.ModuloControlador.TiposAplicacao.Dados.Parametros.IdentidadeParametroTipoAplicacao(identidadeTipoAplicacao, 2),
                            valorPropriedade: "2",
                            valor: 2f,
                            editavel: false),
                    new Solribex.Maquina.Mensagens.ModuloControlador.TiposAplicacao.Dados.Parametros.ParametroTipoAplicacao(
                        identidade: new Solribex.Maquina.Mensagens.ModuloControlador.TiposAplicacao.Dados.Parametros.IdentidadeParametroTipoAplicacao(identidadeTipoAplicacao, 3),
                            valorPropriedade: "3",
                            valor: 3f,
                            editavel: false),
                ],
                null);

            // The controller combines the GPS controlling identity, the status, the configuration
            // and the four sections. It goes only into Implements, never onto the vehicle.
            var simulatedControlador = new Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.Controladores.Controlador(
                identidadeDispositivoControlando,
                simulatedControladoStatus,
                simulatedConfiguracaoControlador,
                secoes: simulatedSecoes
                );

            // The start position is the UTM offset (-40, 2) m, which is 10 m less in x and 8 m
            // less in y than the first guide line vertex (-30, 10). It is converted with the
            // shared zone.
            Solribex.Mathematics.Model.Geographic.Position2D atualPosition2D = new Solribex.Mathematics.Model.Geographic.PositionUtm2D(
                            x: new Solribex.Mathematics.Model.Dimensions.Length.Metre(-40),
                            y: new Solribex.Mathematics.Model.Dimensions.Length.Metre(2)
                            ).ToGcs(this.zone);

            // The vehicle's status starts at that position with heading zero, zero speed, Single
            // quality and 5 satellites. The move and turn commands later replace it with statuses
            // built the same way.
            var dispositivoAtual = new Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.DispositivosTrabalhando.DispositivoTrabalhando(
                identidadeDispositivo,
                new(new Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloBasico.SensoresPosicao.Dados.StatusSensorPosicao(
                        Solribex.Mathematics.Model.TimeDate.CoarseSolribexEpochDateTime.Now,
                        atualPosition2D,
                        Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree.Zero,
                        Solribex.Mathematics.Model.Dimensions.Length.Metre.Zero,
                        Solribex.Mathematics.Model.Dimensions.Speed.KilometrePerHour.Zero,
                        Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloBasico.SensoresPosicao.Dados.StatusSensorPosicao.QualidadeSensorPosicao.Single,
                        Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree.Zero,
                        satelitesEmUso: 5,
                        offsetHorarioMinutos: 0)),
                trabalho);

            // Adding to the observable collections raises their change events, so bound views pick
            // up the new entries.
            this.Veiculos?.Add(dispositivoAtual);
            this.Implements?.Add(simulatedControlador);

            // Selecting the new vehicle is what lets the move and turn commands act, since they
            // return early while SelectedVehicle is null.
            this.SelectedVehicle = dispositivoAtual;

            return System.Threading.Tasks.Task.CompletedTask;
        }

        /// <summary>
        /// Builds the fixed guide polyline and replaces the map collection with a new one holding
        /// only this entry. Its count is then 1, which is the case where CurrentEdgeToFollow
        /// appends.
        /// </summary>
        private void LoadLine()
        {
            // Seven vertices in local UTM metres, each converted with the shared zone. x runs from
            // -30 to 30 in steps of 10, and y goes 10, 10, 0, 0, 10, 0, 10.
            var coordinates = new Solribex.Mathematics.Model.Geographic.Position2D[]
            {
                new Solribex.Mathematics.Model.Geographic.PositionUtm2D(
                        x: new Solribex.Mathematics.Model.Dimensions.Length.Metre(-30d),
                        y: new Solribex.Mathematics.Model.Dimensions.Length.Metre(10d)).ToGcs(this.zone),
                new Solribex.Mathematics.Model.Geographic.PositionUtm2D(
                        x: new Solribex.Mathematics.Model.Dimensions.Length.Metre(-20),
                        y: new Solribex.Mathematics.Model.Dimensions.Length.Metre(10)).ToGcs(this.zone),
                new Solribex.Mathematics.Model.Geographic.PositionUtm2D(
                        x: new Solribex.Mathematics.Model.Dimensions.Length.Metre(-10),
                        y: new Solribex.Mathematics.Model.Dimensions.Length.Metre(0)).ToGcs(this.zone),
                new Solribex.Mathematics.Model.Geographic.PositionUtm2D(
                        x: new Solribex.Mathematics.Model.Dimensions.Length.Metre(0),
                        y: new Solribex.Mathematics.Model.Dimensions.Length.Metre(0)).ToGcs(this.zone),
                new Solribex.Mathematics.Model.Geographic.PositionUtm2D(
                        x: new Solribex.Mathematics.Model.Dimensions.Length.Metre(10),
                        y: new Solribex.Mathematics.Model.Dimensions.Length.Metre(10)).ToGcs(this.zone),
                new Solribex.Mathematics.Model.Geographic.PositionUtm2D(
                        x: new Solribex.Mathematics.Model.Dimensions.Length.Metre(20),
                        y: new Solribex.Mathematics.Model.Dimensions.Length.Metre(0)).ToGcs(this.zone),
                new Solribex.Mathematics.Model.Geographic.PositionUtm2D(
                        x: new Solribex.Mathematics.Model.Dimensions.Length.Metre(30),
                        y: new Solribex.Mathematics.Model.Dimensions.Length.Metre(10)).ToGcs(this.zone),
            };

            // The guide line uses 0 for every colour argument and for espessura.
            var computedLine = new Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.Trabalhos.Dados.ShapeLinha(
                new(coordinates),
                corVermelho: 0, corVerde: 0, corAzul: 0, valorAtual: 0, espessura: 0);

            var information = new Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.Trabalhos.Dados.InformacaoShapeLinha(
                new Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.Trabalhos.Dados.ShapeLinha[] { computedLine },
                "Line to follow",
                "Color",
                null,
                null,
                null,
                null,
                legend,
                Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.Trabalhos.Dados.ColunaSelecionada.Descricao
                );

            // Assigning a new instance through the property raises PropertyChanged and starts the
            // collection at count 1.
            this.ColecaoDeInformacaoShapeLinhaMutable = new(new[] { information });
        }

        /// <summary>
        /// Wraps the first line of the first map entry, the LoadLine guide line, in a new
        /// GeoPolyLine2DNavegable and assigns it to LineToFollow. Before AddFirstVehicle runs, this
        /// does nothing.
        /// </summary>
        private System.Threading.Tasks.Task AssignLine()
        {
            if (ColecaoDeInformacaoShapeLinhaMutable is null)
                return System.Threading.Tasks.Task.CompletedTask;

            // Index 0 stays the guide line even after CurrentEdgeToFollow adds its entry at index
            // 1, and LoadLine always puts exactly one line there. Each call builds a new wrapper
            // instance.
            LineToFollow = new Solribex.Presentation.View.Components.Guide.GeoPolyLine2DNavegable(ColecaoDeInformacaoShapeLinhaMutable[0].Linhas[0].Linha);

            return System.Threading.Tasks.Task.CompletedTask;
        }

        /// <summary>
        /// Reverses the direction of the assigned line through ChangeReversedDirection. Before
        /// AssignLine runs, LineToFollow is null and nothing happens.
        /// </summary>
        private void ChangeDireccionLineToFollow()
        {
            LineToFollow?.ChangeReversedDirection();
        }

        /// <summary>
        /// Moves the selected vehicle 1 m along its current heading by a rhumb line, keeping its
        /// heading and speed.
        /// </summary>
        private System.Threading.Tasks.Task MoveVehicleUp()
        {
            if (SelectedVehicle is null)
                return System.Threading.Tasks.Task.CompletedTask;

            // A fresh status replaces the old one. Only position, heading and speed carry over;
            // the timestamp becomes now, and the other sensor fields reset to the fixed values
            // AddFirstVehicle uses, including 5 satellites and Single quality.
            var statusPlus = new Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.DispositivosTrabalhando.StatusDispositivoTrabalhando(
                new Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloBasico.SensoresPosicao.Dados.StatusSensorPosicao(
                    Solribex.Mathematics.Model.TimeDate.CoarseSolribexEpochDateTime.Now,
                    SelectedVehicle.Status.StatusSensorPosicao.Posicao.RhumbDestinationPoint(
                        new Solribex.Mathematics.Model.Dimensions.Length.Metre(1),
                        SelectedVehicle.Status.StatusSensorPosicao.Heading),
                    SelectedVehicle.Status.StatusSensorPosicao.Heading,
                    Solribex.Mathematics.Model.Dimensions.Length.Metre.Zero,
                    SelectedVehicle.Status.StatusSensorPosicao.Velocidade,
                    Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloBasico.SensoresPosicao.Dados.StatusSensorPosicao.QualidadeSensorPosicao.Single,
                    Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree.Zero,
                    satelitesEmUso: 5,
                    offsetHorarioMinutos: 0));

            // The vehicle object itself is changed; Veiculos keeps the same item, so the
            // collection raises no change event for this.
            SelectedVehicle.Status = statusPlus;

            return System.Threading.Tasks.Task.CompletedTask;
        }
        /// <summary>
        /// Moves the selected vehicle 1 m backwards. The rhumb bearing is heading plus 180 degrees,
        /// while the stored heading stays unchanged. Example: heading 90 gives bearing 270; heading
        /// 270 gives 450, which is passed on as is because nothing here wraps it.
        /// </summary>
        private System.Threading.Tasks.Task MoveVehicleDown()
        {
            if (SelectedVehicle is null)
                return System.Threading.Tasks.Task.CompletedTask;

            var statusPlus = new Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.DispositivosTrabalhando.StatusDispositivoTrabalhando(
                new Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloBasico.SensoresPosicao.Dados.StatusSensorPosicao(
                    Solribex.Mathematics.Model.TimeDate.CoarseSolribexEpochDateTime.Now,
                    SelectedVehicle.Status.StatusSensorPosicao.Posicao.RhumbDestinationPoint(
                        new Solribex.Mathematics.Model.Dimensions.Length.Metre(1),
                        SelectedVehicle.Status.StatusSensorPosicao.Heading + new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(180)),
                    SelectedVehicle.Status.StatusSensorPosicao.Heading,
                    Solribex.Mathematics.Model.Dimensions.Length.Metre.Zero,
                    SelectedVehicle.Status.StatusSensorPosicao.Velocidade,
                    Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloBasico.SensoresPosicao.Dados.StatusSensorPosicao.QualidadeSensorPosicao.Single,
                    Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree.Zero,
                    satelitesEmUso: 5,
                    offsetHorarioMinutos: 0));

            SelectedVehicle.Status = statusPlus;

            return System.Threading.Tasks.Task.CompletedTask;
        }
        /// <summary>
        /// Turns in place by 3 degrees: position and speed carry over and heading drops by 3.
        /// Example: heading 0 becomes -3, with no wrapping done here. Like the move commands, it
        /// resets the other sensor fields to fixed values.
        /// </summary>
        private System.Threading.Tasks.Task TurnVehicleLeft()
        {
            if (SelectedVehicle is null)
                return System.Threading.Tasks.Task.CompletedTask;

            var statusVireEsquerda = new Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.DispositivosTrabalhando.StatusDispositivoTrabalhando(
                new Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloBasico.SensoresPosicao.Dados.StatusSensorPosicao(
                    Solribex.Mathematics.Model.TimeDate.CoarseSolribexEpochDateTime.Now,
                    SelectedVehicle.Status.StatusSensorPosicao.Posicao,
                    SelectedVehicle.Status.StatusSensorPosicao.Heading - new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(3d),
                    Solribex.Mathematics.Model.Dimensions.Length.Metre.Zero,
                    SelectedVehicle.Status.StatusSensorPosicao.Velocidade,
                    Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloBasico.SensoresPosicao.Dados.StatusSensorPosicao.QualidadeSensorPosicao.Single,
                    Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree.Zero,
                    satelitesEmUso: 5,
                    offsetHorarioMinutos: 0));

            SelectedVehicle.Status = statusVireEsquerda;

            return System.Threading.Tasks.Task.CompletedTask;
        }
        /// <summary>
        /// Mirror of TurnVehicleLeft that adds 3 degrees. Example: heading 358 becomes 361, since
        /// nothing here wraps it.
        /// </summary>
        private System.Threading.Tasks.Task TurnVehicleRight()
        {
            if (SelectedVehicle is null)
                return System.Threading.Tasks.Task.CompletedTask;

            var statusVireDireita = new Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.DispositivosTrabalhando.StatusDispositivoTrabalhando(
                new Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloBasico.SensoresPosicao.Dados.StatusSensorPosicao(
                    Solribex.Mathematics.Model.TimeDate.CoarseSolribexEpochDateTime.Now,
                    SelectedVehicle.Status.StatusSensorPosicao.Posicao,
                    SelectedVehicle.Status.StatusSensorPosicao.Heading + new Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree(3d),
                    Solribex.Mathematics.Model.Dimensions.Length.Metre.Zero,
                    SelectedVehicle.Status.StatusSensorPosicao.Velocidade,
                    Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloBasico.SensoresPosicao.Dados.StatusSensorPosicao.QualidadeSensorPosicao.Single,
                    Solribex.Mathematics.Model.Dimensions.PlaneAngle.ArcDegree.Zero,
                    satelitesEmUso: 5,
                    offsetHorarioMinutos: 0));

            SelectedVehicle.Status = statusVireDireita;

            return System.Threading.Tasks.Task.CompletedTask;
        }
    }
}
