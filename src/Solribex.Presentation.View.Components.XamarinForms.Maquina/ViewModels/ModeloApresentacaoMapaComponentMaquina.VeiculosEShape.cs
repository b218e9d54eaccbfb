/*
 * Builds sample vehicles and their controllers for the map view model, and loads a user-picked
 * shapefile into the map's shape collections. LoadShapeKdTree gets a pair of streams from a file
 * dialog and passes them to ReadShapeFromExternalFolderKdTree. That method parses them into
 * ShapeMapKdTree and appends point, line or polygon entries to ColecaoDeInformacaoShapePonto,
 * ColecaoDeInformacaoShapeLinha and ColecaoDeInformacaoShapePoligono. AddFirstVehicle places its
 * vehicle from ColecaoDeInformacaoShapePoligono, so it adds nothing until that collection has an
 * entry with polygons; AddSecondVehicle places its vehicle from
 * ColecaoDeColecaoTelemetriaIntermitente instead. Both vehicle methods overwrite SelectedVehicle,
 * so whichever runs last stays selected.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.Controladores;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosAplicando.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosControlando.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.Sensores.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDeTrabalho.Dados;
using Solribex.Presentation.View.Components.Relatorio.Strategies;
using Solribex.Presentation.View.UseCase;
using Solribex.Presentation.View;
using Solribex.Drawing.Application;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.DispositivosTrabalhando;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.Trabalhos;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.Trabalhos.Dados;
using Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloBasico.SensoresPosicao.Dados;
using Solribex.Maquina.Mensagens.ModuloCapacidade.Aplicativos.Dados;
using Solribex.Maquina.Mensagens.ModuloCapacidade.Clientes.Dados;
using Solribex.Maquina.Mensagens.ModuloCapacidade.Clientes.Dados.Turnos;
using Solribex.Maquina.Mensagens.ModuloCapacidade.ConfiguracaoAplicativos.Dados;
using Solribex.Maquina.Mensagens.ModuloCapacidade.Dispositivos.Dados;
using Solribex.Maquina.Mensagens.ModuloCapacidade.Safras.Dados;
using Solribex.Maquina.Mensagens.ModuloCapacidade.Trabalhos.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.Alarmes.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.Indicadores.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.TiposAplicacao.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.TiposAplicacao.Dados.Parametros;
using Solribex.Maquina.Mensagens.ModuloControlador.TiposControlador.Dados;
using Solribex.Mathematics.Model.Dimensions.Length;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Solribex.Mathematics.Model.Dimensions.Speed;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Mathematics.Model.GeoMapping;
using Solribex.Mathematics.Infraestrutura.Shapefile;
using Solribex.Mathematics.Model.TimeDate;
using Solribex.Drawing.Application.Screens.SinglePrecision;
using UInt24 = Solribex.Numerics.UInt24;

namespace Solribex.Presentation.View.Components.XamarinForms.Maquina.ViewModels;

public partial class ModeloApresentacaoMapaComponentMaquina :
    PresentationModelBase<(SinglePrecisionScreenFactory, ImageFactory), Solribex.Void>
{
    /// <summary>
    /// Assembles a full vehicle on device identity 5: a job, two work sessions, one shared
    /// controller status, five sections and two controllers. It publishes them only when a polygon
    /// is available to position the vehicle. All work runs synchronously, and a completed task is
    /// returned.
    /// </summary>
    private Task AddFirstVehicle()
    {
        IdentidadeDispositivo identidadeDispositivoVeiculo = new(5);

        IdentidadeTipoAplicacao identidadeTipoAplicacaoFertil = IdentidadeTipoAplicacao.Fertil;

        // Sensor 5 of the Fertil application type. It is the single meta sensor in both sessions
        // below.
        IdentidadeSensor identidadeSensor = new(identidadeTipoAplicacaoFertil, (byte)5);
        IdentidadeTipoControlador identidadeTipoControlador = IdentidadeTipoControlador.Veiculo;
        // Both controlling identities sit on device 5 and differ only in controller type, Veiculo
        // versus Fertil. They become the identities of the two Controlador objects.
        IdentidadeDispositivoControlando identidadeDispositivoControladorVeiculo =
            new(identidadeDispositivoVeiculo, identidadeTipoControlador);
        IdentidadeDispositivoControlando identidadeDispositivoControladorVeiculoFertil =
            new(identidadeDispositivoVeiculo, IdentidadeTipoControlador.Fertil);

        IdentidadeDispositivoAplicando identidadeDispositivoAplicandoFertil =
            new(identidadeDispositivoVeiculo, IdentidadeTipoAplicacao.Fertil);

        // One session identity, built from the Fertil applying identity and the current time, is
        // reused by both SessaoDeTrabalho objects. The two sessions therefore share an identity
        // and differ only in position.
        IdentidadeSessaoDeTrabalho identidadeSessaoDeTrabalho = new(
            identidadeDispositivoAplicandoFertil,
            CoarseSolribexEpochDateTime.Now);
        IdentidadePlanejamento identidadePlanejamento = IdentidadePlanejamento.Planejamento1;
        IdentidadeSafra identidadeSafra = new(YearOfEra.FromAnnoDomini(2022), identidadePlanejamento);
        // The job identity combines device 5, the 2022 / Planejamento1 safra and 1.
        // AddSecondVehicle builds the same values with device 6, so the two jobs differ only by
        // device.
        IdentidadeTrabalho identidadeTrabalho = new(identidadeDispositivoVeiculo, identidadeSafra, 1);
        Trabalho trabalho = new(identidadeTrabalho, "Solribex", InformacaoSerializada.Null, CoarseSolribexEpochDateTime.Now, CoarseSolribexEpochDateTime.Today, true);
        // One section per entry 0 to 4 of sessaoDeTrabalhoSecaoArray, each copying that entry's
        // Status, so the array must hold at least five elements. Each section has no sensor values
        // and a zero polygon. Its position steps 1, 2, 3, 4, 5 degrees in the first coordinate
        // with 0 in the second. The same array instance is handed to both controllers.
        ControladorSecao[] controladorSecaoArray =
        {
            new(
                Array.Empty<ValorSensor>(),
                sessaoDeTrabalhoSecaoArray[0].Status,
                GeoPolygon2D.Zero,
                new Position2D(new ArcDegree(1), new ArcDegree(0))),
            new(
                Array.Empty<ValorSensor>(),
                sessaoDeTrabalhoSecaoArray[1].Status,
                GeoPolygon2D.Zero,
                new Position2D(new ArcDegree(2), new ArcDegree(0))),
            new(
                Array.Empty<ValorSensor>(),
                sessaoDeTrabalhoSecaoArray[2].Status,
                GeoPolygon2D.Zero,
                new Position2D(new ArcDegree(3), new ArcDegree(0))),
            new(
                Array.Empty<ValorSensor>(),
                sessaoDeTrabalhoSecaoArray[3].Status,
                GeoPolygon2D.Zero,
                new Position2D(new ArcDegree(4), new ArcDegree(0))),
            new(
                Array.Empty<ValorSensor>(),
                sessaoDeTrabalhoSecaoArray[4].Status,
                GeoPolygon2D.Zero,
                new Position2D(new ArcDegree(5), new ArcDegree(0))),
        };

        // Session for the Veiculo controller, positioned at PositionUtm2D.Zero. Alarm and
        // indicator identities use the identidadeTipoAplicacao member rather than the local Fertil
        // value.
        SessaoDeTrabalho sessaoDeTrabalho = new(
            identidadeSessaoDeTrabalho,
            identidadeTrabalho,
            new IdentidadeConfiguracaoAplicativo(new IdentidadeAplicativo(1), 0),
            new IdentidadeCliente(1),
            CoarseSolribexEpochDateTime.Now,
            PositionUtm2D.Zero,
            GeoPolyLine2D.Zero,
            new[] { new ValorMetaSensor(identidadeSensor, new MetaSensor(1, 0.1f, 0, 2)) },
            new[]
            {
                new ValorMetaAlarme(
                    new IdentidadeAlarme(identidadeTipoAplicacao, 1),
                    new MetaAlarme(1, 1, 0.1f))
            },
            new[] { new ValorIndicador(new IdentidadeIndicador(identidadeTipoAplicacao, 1), 1) },
            sessaoDeTrabalhoSecaoArray,
            PeriodoTurno.Manha);
        // Same arguments as the session above except the UTM position (0 m, -2 m). This puts the
        // Fertil controller's session 2 m away along the second axis.
        SessaoDeTrabalho sessaoDeTrabalhoFertil1 = new(
            identidadeSessaoDeTrabalho,
            identidadeTrabalho,
            new IdentidadeConfiguracaoAplicativo(new IdentidadeAplicativo(1), 0),
            new IdentidadeCliente(1),
            CoarseSolribexEpochDateTime.Now,
            new PositionUtm2D(Metre.Zero, new Metre(-2)),
            GeoPolyLine2D.Zero,
            new[] { new ValorMetaSensor(identidadeSensor, new MetaSensor(1, 0.1f, 0, 2)) },
            new[]
            {
                new ValorMetaAlarme(
                    new IdentidadeAlarme(identidadeTipoAplicacao, 1),
                    new MetaAlarme(1, 1, 0.1f))
            },
            new[] { new ValorIndicador(new IdentidadeIndicador(identidadeTipoAplicacao, 1), 1) },
            sessaoDeTrabalhoSecaoArray,
            PeriodoTurno.Manha);

        // A single status instance is shared by both controllers, so a change to it shows in both.
        // It carries three sensor values, ids 1, 2, 3 with values 1, 0, 2. Its timestamp uses
        // SolribexEpochDateTime rather than the coarse type used elsewhere.
        StatusControlador statusControlador = new(
            new[]
            {
                new ValorSensor(
                    new IdentidadeSensor(
                        identidadeTipoAplicacao,
                        1),
                    1),
                new ValorSensor(
                    new IdentidadeSensor(
                        identidadeTipoAplicacao,
                        2),
                    0),
                new ValorSensor(
                    new IdentidadeSensor(
                        identidadeTipoAplicacao,
                        3),
                    2),
            },
            true,
            false,
            false,
            GeoPolygon2D.Zero,
            GeoPolyLine2D.Zero,
            GeoPolygon2D.Zero,
            SolribexEpochDateTime.Now,
            Position2D.Zero,
            ArcDegree.Zero,
            Metre.Zero,
            KilometrePerHour.Zero,
            StatusSensorPosicao.QualidadeSensorPosicao.Posicao3D,
            ArcDegree.Zero,
            0,
            0);

        // The two configurations differ only in the session they wrap. Both have empty meta arrays
        // and the same three parameters, ids 1 to 3 labelled "1" to "3".
        ConfiguracaoControlador configuracaoControladorVeiculo = new(
            sessaoDeTrabalho,
            true,
            true,
            Array.Empty<ValorMetaSensor>(),
            Array.Empty<ValorMetaAlarme>(),
            Array.Empty<ValorMetaIndicador>(),
            new[]
            {
                new ParametroTipoAplicacao(new IdentidadeParametroTipoAplicacao(identidadeTipoAplicacao, 1), "1", 1, false),
                new ParametroTipoAplicacao(new IdentidadeParametroTipoAplicacao(identidadeTipoAplicacao, 2), "2", 2, false),
                new ParametroTipoAplicacao(new IdentidadeParametroTipoAplicacao(identidadeTipoAplicacao, 3), "3", 3, false),
            });
        ConfiguracaoControlador configuracaoControladorFertil = new(
            sessaoDeTrabalhoFertil1,
            true,
            true,
            Array.Empty<ValorMetaSensor>(),
            Array.Empty<ValorMetaAlarme>(),
            Array.Empty<ValorMetaIndicador>(),
            new[]
            {
                new ParametroTipoAplicacao(new IdentidadeParametroTipoAplicacao(identidadeTipoAplicacao, 1), "1", 1, false),
                new ParametroTipoAplicacao(new IdentidadeParametroTipoAplicacao(identidadeTipoAplicacao, 2), "2", 2, false),
                new ParametroTipoAplicacao(new IdentidadeParametroTipoAplicacao(identidadeTipoAplicacao, 3), "3", 3, false),
            });
        // Despite the variable name, this controller takes the Veiculo controller identity and the
        // Veiculo configuration; the Fertil pair goes to controladorFertil.
        Controlador controladorVeiculoFertil = new(
            identidadeDispositivoControladorVeiculo,
            statusControlador,
            configuracaoControladorVeiculo,
            controladorSecaoArray);
        Controlador controladorFertil = new(
            identidadeDispositivoControladorVeiculoFertil,
            statusControlador,
            configuracaoControladorFertil,
            controladorSecaoArray);

        // Guard before indexing: the first shape entry must exist and have polygons. The vehicle
        // is then placed at Poligonos[0].Poligono[0], the first point of the first polygon in that
        // entry.
        if (ColecaoDeInformacaoShapePoligono.Any() && ColecaoDeInformacaoShapePoligono[0].Poligonos.Any())
        {
            // The sensor status is stamped with the current coarse time at the polygon point.
            // Heading-like and speed-like fields are zero, and quality is set to Posicao3D.
            StatusSensorPosicao statusSensorPosicao = new StatusSensorPosicao(
                CoarseSolribexEpochDateTime.Now,
                ColecaoDeInformacaoShapePoligono[0].Poligonos[0].Poligono[0],
                ArcDegree.Zero,
                Metre.Zero,
                KilometrePerHour.Zero,
                StatusSensorPosicao.QualidadeSensorPosicao.Posicao3D,
                ArcDegree.Zero,
                5,
                0);

            StatusDispositivoTrabalhando statusDispositivoTrabalhando = new StatusDispositivoTrabalhando(
                statusSensorPosicao);

            DispositivoTrabalhando veiculoDispositivoTrabalhando = new(
                identidadeDispositivoVeiculo,
                statusDispositivoTrabalhando,
                trabalho);

            // The null-conditional adds are skipped silently when Veiculos or Implements is null.
            // SelectedVehicle is still assigned in that case, even though the vehicle is not in
            // any list.
            Veiculos?.Add(veiculoDispositivoTrabalhando);
            Implements?.Add(controladorVeiculoFertil);
            Implements?.Add(controladorFertil);
            SelectedVehicle = veiculoDispositivoTrabalhando;
        }

        return Task.CompletedTask;
    }

    /// <summary>
    /// Builds a vehicle on device identity 6 with only a job and a position. It adds no controllers
    /// to Implements.
    /// </summary>
    private Task AddSecondVehicle()
    {
        IdentidadeDispositivo identidadeDispositivoVeiculo = new(6);

        IdentidadePlanejamento identidadePlanejamento = IdentidadePlanejamento.Planejamento1;
        IdentidadeSafra identidadeSafra = new IdentidadeSafra(YearOfEra.FromAnnoDomini(2022), identidadePlanejamento);
        IdentidadeTrabalho identidadeTrabalho = new(identidadeDispositivoVeiculo, identidadeSafra, 1);
        Trabalho trabalho = new(identidadeTrabalho, "Solribex", InformacaoSerializada.Null, CoarseSolribexEpochDateTime.Now, CoarseSolribexEpochDateTime.Today, true);

        // The only check is for null; the next step reads element 0 of the collection and element
        // 0 of its Telemetrias.
        if (ColecaoDeColecaoTelemetriaIntermitente is null)
            return Task.CompletedTask;

        // The vehicle is placed at the end point of the first telemetry geometry, with the same
        // zero and Posicao3D status values used in AddFirstVehicle.
        StatusSensorPosicao statusSensorPosicao = new StatusSensorPosicao(
            CoarseSolribexEpochDateTime.Now,
            ColecaoDeColecaoTelemetriaIntermitente[0].Telemetrias[0].Geometria.EndPoint,
            ArcDegree.Zero,
            Metre.Zero,
            KilometrePerHour.Zero,
            StatusSensorPosicao.QualidadeSensorPosicao.Posicao3D,
            ArcDegree.Zero,
            5,
            0);

        StatusDispositivoTrabalhando statusDispositivoTrabalhando = new StatusDispositivoTrabalhando(
            statusSensorPosicao);

        DispositivoTrabalhando veiculoDispositivoTrabalhando = new(
            identidadeDispositivoVeiculo,
            statusDispositivoTrabalhando,
            trabalho);

        Veiculos?.Add(veiculoDispositivoTrabalhando);
        SelectedVehicle = veiculoDispositivoTrabalhando;
        return Task.CompletedTask;
    }

    /// <summary>
    /// Declared async void, so callers cannot await it or observe its failures. Every exception
    /// from picking or parsing is caught here and shown as a warning instead. Because of
    /// ConfigureAwait(false), the parse and the collection updates may continue off the calling
    /// thread.
    /// </summary>
    private async void LoadShapeKdTree()
    {
        try
        {
            (Stream, Stream) shape = await openShapeFileDialog.OpenShapeFileAsync().ConfigureAwait(false);

            // A null in either stream is treated as no selection, and only a warning is shown.
            if (shape.Item1 is null || shape.Item2 is null)
            {
                await messageDialog.ShowAsync(
                    "No Files",
                    "Selected",
                    EventLevel.Warning).ConfigureAwait(false);
            }
            else
            {
                ReadShapeFromExternalFolderKdTree(shape);
            }
        }
        catch (InvalidOperationException)
        {
            // Any InvalidOperationException, including one thrown while parsing inside
            // ReadShapeFromExternalFolderKdTree, is reported as a read-permission message.
            await messageDialog.ShowAsync(
                "Erro na execução",
                "App sem permissão de leitura no dispositivo",
                EventLevel.Warning).ConfigureAwait(false);
        }
        catch (Exception exception)
        {
            // All other exceptions surface their own message with the same warning level.
            await messageDialog.ShowAsync(
                "Erro na execução",
                exception.Message,
                EventLevel.Warning).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Parses the stream pair and adds one display entry for each geometry kind found in the map.
    /// </summary>
    private void ReadShapeFromExternalFolderKdTree((Stream, Stream) shape)
    {
        // ShapeMapKdTree is replaced on every load, while the three collections are only appended
        // to, so entries from earlier loads remain.
        ShapeMapKdTree = ShapefileParser.ReadShapeFile(shape.Item1, shape.Item2);

        // The filtered lists are used only to test presence; their contents are not read.
        List<PointShape> pointShapes = ShapeMapKdTree.Shapes.OfType<PointShape>().ToList();
        if (pointShapes.Any())
        {
            // The conversion runs on the whole map, not the filtered list. For example, a map with
            // both polylines and polygons yields one entry in the line collection and one in the
            // polygon collection.
            InformacaoShapePonto informacaoShapePonto = ShapeMapKdTree.ToInformacaoShapePonto();
            // The cast throws InvalidCastException if ExampleLegenda3 returns another legend type.
            // LoadShapeKdTree's general catch would then report that as a warning.
            informacaoShapePonto.Legenda = (LegendWithPaint)LegendaAscendingCustomStrategy.ExampleLegenda3();
            ColecaoDeInformacaoShapePonto.Add(informacaoShapePonto);
        }

        List<PolyLineShape> polylineShapes = ShapeMapKdTree.Shapes.OfType<PolyLineShape>().ToList();
        if (polylineShapes.Any())
        {
            InformacaoShapeLinha informacaoShapeLinha = ShapeMapKdTree.ToInformacaoShapeLinha();
            informacaoShapeLinha.Legenda = (LegendWithPaint)LegendaAscendingCustomStrategy.ExampleLegenda3();
            ColecaoDeInformacaoShapeLinha.Add(informacaoShapeLinha);
        }

        List<PolygonShape> polygonShapes = ShapeMapKdTree.Shapes.OfType<PolygonShape>().ToList();
        if (polygonShapes.Any())
        {
            InformacaoShapePoligono informacaoShapePoligono = ShapeMapKdTree.ToInformacaoShapePoligono();
            informacaoShapePoligono.Legenda = (LegendWithPaint)LegendaAscendingCustomStrategy.ExampleLegenda3();
            ColecaoDeInformacaoShapePoligono.Add(informacaoShapePoligono);
        }
    }
}
