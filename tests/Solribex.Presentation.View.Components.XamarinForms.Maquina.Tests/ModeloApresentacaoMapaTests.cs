/*
 * Drives the map presentation model's buttons through a harness page and checks the results both
 * on the model and on a real map control. Pagina copies each model property by reflection onto the
 * map property of the same name, first all at once and then on each PropertyChanged, so command
 * results reach the map's kd-tree layers. Injected file pickers supply either a shapefile pair
 * read into memory, two null streams, or bytes that are not a shapefile. A recording MessageDialog
 * keeps every message shown. Each button press checks CanExecute, executes and awaits the
 * SynchronizedCommand's Operation before any assertion runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Solribex.Drawing.Engine.SkiaSharp;
using Solribex.Drawing.Engine.SkiaSharp.Screens.SinglePrecision;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasPontual.Dados;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Presentation.View;
using Solribex.Presentation.View.Components.MapaShape.Layers.KDTree;
using Solribex.Presentation.View.Components.XamarinForms.Maquina.Components;
using Solribex.Presentation.View.Components.XamarinForms.Maquina.ViewModels;
using Xunit;

namespace Solribex.Presentation.View.Components.XamarinForms.Maquina.Tests
{
    /// <summary>Run apart from the other classes: reading two different shapefiles at once (here and in ShapefileTests)
    /// now and then fails inside the shapefile reader.</summary>
    [CollectionDefinition(nameof(ModeloApresentacaoMapaTests), DisableParallelization = true)]
    [Collection(nameof(ModeloApresentacaoMapaTests))]
    public class ModeloApresentacaoMapaTests
    {
        /// <summary>File picker of the test: the .shp/.dbf of examples/Exemplo/Dados it names, or no file.</summary>
        sealed class DialogoShape : OpenShapeFileDialog
        {
            /// <summary>
            /// Shapefile base name without extension; null makes the picker return two null
            /// streams, which the model answers with the "No Files" warning.
            /// </summary>
            readonly string nome;
            public DialogoShape(string nome) => this.nome = nome;

            /// <summary>
            /// Both streams come back already completed, so the model's await never waits on file
            /// access.
            /// </summary>
            public override Task<(Stream, Stream)> OpenShapeFileAsync() =>
                Task.FromResult(nome is null ? ((Stream)null, (Stream)null) : (Abrir(nome + ".shp"), Abrir(nome + ".dbf")));

            static Stream Abrir(string arquivo)
            {
                // Starts at the test binaries' folder and climbs one parent per loop step until a
                // folder holding "examples" is found.
                var pasta = new DirectoryInfo(AppContext.BaseDirectory);
                while (!Directory.Exists(Path.Combine(pasta.FullName, "examples")))
                    pasta = pasta.Parent;
                // The whole file is copied into a MemoryStream, so no file handle stays open while
                // the model reads it.
                return new MemoryStream(File.ReadAllBytes(Path.Combine(pasta.FullName, "examples", "Exemplo", "Dados", arquivo)));
            }
        }

        /// <summary>File picker that hands in bytes that are no shapefile.</summary>
        sealed class DialogoInvalido : OpenShapeFileDialog
        {
            /// <summary>
            /// Two streams of 100 zero bytes each; the model's read fails and it shows its "Erro na
            /// execução" message.
            /// </summary>
            public override Task<(Stream, Stream)> OpenShapeFileAsync() =>
                Task.FromResult(((Stream)new MemoryStream(new byte[100]), (Stream)new MemoryStream(new byte[100])));
        }

        sealed class Mensagens : MessageDialog
        {
            /// <summary>
            /// Appended in call order; tests use Assert.Single to prove exactly one message was
            /// shown.
            /// </summary>
            public readonly List<(string, string, EventLevel)> Mostradas = new List<(string, string, EventLevel)>();

            public override Task ShowAsync(string title, string message, EventLevel level)
            {
                Mostradas.Add((title, message, level));
                return Task.CompletedTask;
            }
        }

        /// <summary>The page: the model bound to a real map, each model property set on the map's property of the same name.</summary>
        sealed class Pagina
        {
            public readonly Mensagens Mensagens = new Mensagens();
            public readonly ModeloApresentacaoMapaComponentMaquina Modelo;
            public readonly MapaShapeMaquinaUI Mapa = new MapaShapeMaquinaUI();

            public Pagina(string shape = null, OpenShapeFileDialog dialogo = null)
            {
                // An explicit dialog takes precedence over the shapefile name; with neither, the
                // picker returns null streams.
                Modelo = new ModeloApresentacaoMapaComponentMaquina(dialogo ?? new DialogoShape(shape), Mensagens);
                // The initial copy makes commands and collections that exist at construction reach
                // the map before any change event.
                foreach (var propriedade in Modelo.GetType().GetProperties())
                    Ligar(propriedade.Name);
                // Subscribed after the initial copy, so later replacements and changes are copied
                // by name as they happen.
                Modelo.PropertyChanged += (_, e) => Ligar(e.PropertyName);
            }

            void Ligar(string nome)
            {
                // Model properties the map lacks or cannot write are skipped rather than failing
                // the page.
                var destino = Mapa.GetType().GetProperty(nome);
                if (destino?.CanWrite == true)
                    destino.SetValue(Mapa, Valor(nome));
            }

            /// <summary>
            /// A name the model lacks makes GetProperty return null, so the call throws.
            /// </summary>
            public object Valor(string nome) => Modelo.GetType().GetProperty(nome).GetValue(Modelo);

            /// <summary>
            /// A null value or one that is not an ICollection counts as 0, so a missing collection
            /// reads as empty.
            /// </summary>
            public int Quantos(string colecao) => (Valor(colecao) as ICollection)?.Count ?? 0;

            /// <summary>
            /// Layers are read from the map, not the model, so assertions see only what the binding
            /// delivered.
            /// </summary>
            public LayerPrimitiveKdTree Layers => Mapa.MapaComponentMaquina.LayerPrimitiveKdTree;

            /// <summary>Presses the button bound to the command <paramref name="nome"/> and waits for its work.</summary>
            public Task Botao(string nome)
            {
                var comando = (ICommand)Valor(nome);
                Assert.True(comando.CanExecute(null));
                comando.Execute(null);
                // Awaiting Operation lets callers assert only after the command's asynchronous
                // work has finished.
                return ((SynchronizedCommand)comando).Operation;
            }
        }

        /// <summary>Each kind: its Load/AddRnd/ChangeVisibility suffix, its collection, the map layers it goes to and the items its Load computes
        /// (continuous telemetry: one polygon per section of each of its 18 stretches).</summary>
        static readonly (string Tipo, Func<LayerPrimitiveKdTree, IReadOnlyList<LayerKdTreeShapes>> Layers, int Itens)[] Tipos =
        {
            ("TelemetriaPontual", l => l.LayerPontos, 20),
            ("TelemetriaIntermitente", l => l.LayerPolyLine, 1),
            ("TelemetriaContinua", l => l.LayerPolygono, 18 * 5),
            ("TelemetriaPontualResumida", l => l.LayerPontosArray, 3),
            ("TelemetriaIntermitenteResumida", l => l.LayerPolylineArray, 5),
            ("TelemetriaContinuaResumida", l => l.LayerPolygonResumido, 1),
            ("ApontamentoAlarme", l => l.LayerPontos, 8),
            ("ApontamentoAlarmeResumido", l => l.LayerPontos, 12),
        };

        /// <summary>
        /// Load command names use the full kind while AddRnd and ChangeVisibility use this suffix,
        /// e.g. "TelemetriaPontualResumida" gives "PontualResumida"; kinds without "Telemetria"
        /// stay unchanged.
        /// </summary>
        static string Sufixo(string tipo) => tipo.Replace("Telemetria", "");

        [Fact]
        public async Task Os_oito_Load_enchem_sua_colecao_e_o_mapa_ganha_a_layer()
        {
            // A fresh page per kind matters because three kinds share LayerPontos; one page would
            // pile layers up and break Assert.Single.
            foreach (var (tipo, layers, itens) in Tipos)
            {
                var pagina = new Pagina();
                await pagina.Botao("BtnLoad" + tipo);

                Assert.Equal(1, pagina.Quantos("ColecaoDeColecao" + tipo));
                // Exactly one layer must appear in the kind's layer list, holding the number of
                // geometries from the Tipos table.
                var layer = Assert.Single(layers(pagina.Layers));
                Assert.Equal(itens, layer.Geometrias.Count);
                Assert.True(layer.Visivel);
                Assert.NotNull(layer.LegendaStrategy);
            }

            var pontual = new Pagina();
            await pontual.Botao("BtnLoadTelemetriaPontual");
            // Converting through the zone of Position2D.Zero, the first point telemetry lands at
            // UTM (6, 2) to three decimals, and the map layer holds an equal geometry.
            var zona = UtmZone.FromPosition(Position2D.Zero);
            var primeira = pontual.Modelo.ColecaoDeColecaoTelemetriaPontual[0].Telemetrias[0].Geometria.ToUtm(zona);
            Assert.Equal(6, primeira.X.Value, 3);
            Assert.Equal(2, primeira.Y.Value, 3);
            Assert.Equal(pontual.Modelo.ColecaoDeColecaoTelemetriaPontual[0].Telemetrias[0].Geometria, pontual.Layers.LayerPontos[0].Geometrias[0]);
        }

        [Fact]
        public async Task Os_seis_AddRnd_juntam_colecoes_a_carregada_e_o_mapa_as_mostra()
        {
            // Only the first six kinds, all telemetry, are pressed here; the two alarm kinds are
            // not.
            foreach (var (tipo, layers, _) in Tipos.Take(6))
            {
                var pagina = new Pagina();
                // AddRnd before any Load leaves the collection empty.
                await pagina.Botao("BtnAddRnd" + Sufixo(tipo));
                Assert.Equal(0, pagina.Quantos("ColecaoDeColecao" + tipo));

                await pagina.Botao("BtnLoad" + tipo);
                for (int i = 0; i < 10; i++)
                    await pagina.Botao("BtnAddRnd" + Sufixo(tipo));

                // One Load plus ten AddRnd presses gives 1 + 10 = 11 collections and 11 layers,
                // none without geometries; the kind name is the failure message.
                Assert.True(11 == pagina.Quantos("ColecaoDeColecao" + tipo), tipo);
                Assert.Equal(11, layers(pagina.Layers).Count);
                Assert.All(layers(pagina.Layers), layer => Assert.NotEmpty(layer.Geometrias));
            }
        }

        [Fact]
        public async Task Os_seis_ChangeVisibility_alternam_a_colecao_e_a_layer()
        {
            foreach (var (tipo, layers, _) in Tipos.Take(6))
            {
                var pagina = new Pagina();
                // ChangeVisibility with nothing loaded adds no layer.
                await pagina.Botao("BtnChangeVisibility" + Sufixo(tipo));
                Assert.Empty(layers(pagina.Layers));
                await pagina.Botao("BtnLoad" + tipo);
                // dynamic because each kind's collection has its own element type, all of them
                // exposing Visivel.
                dynamic colecao = ((IList)pagina.Valor("ColecaoDeColecao" + tipo))[0];

                // Two presses flip the first collection and its layer to hidden, then back to
                // visible, keeping both in step.
                await pagina.Botao("BtnChangeVisibility" + Sufixo(tipo));
                Assert.False((bool)colecao.Visivel);
                Assert.False(layers(pagina.Layers)[0].Visivel);

                await pagina.Botao("BtnChangeVisibility" + Sufixo(tipo));
                Assert.True((bool)colecao.Visivel);
                Assert.True(layers(pagina.Layers)[0].Visivel);
            }
        }

        [Fact]
        public async Task AddVehicle2_vai_ao_fim_da_primeira_intermitente_e_AddVehicle1_ao_poligono_com_dois_implementos()
        {
            var pagina = new Pagina("poligonos");
            await pagina.Botao("BtnAddVehicle2");
            await pagina.Botao("BtnAddVehicle1");
            // With no intermittent telemetry and no shapefile loaded, neither vehicle button adds
            // a vehicle to the model or the map.
            Assert.Empty(pagina.Modelo.Veiculos);
            Assert.Empty(pagina.Mapa.MapaComponentMaquina.Veiculos);

            await pagina.Botao("BtnLoadTelemetriaIntermitente");
            // After the intermittent load, vehicle 2 is placed at the end point of the first
            // telemetry's line and becomes the selected vehicle.
            await pagina.Botao("BtnAddVehicle2");
            var fim = pagina.Modelo.ColecaoDeColecaoTelemetriaIntermitente[0].Telemetrias[0].Geometria.EndPoint;
            var segundo = Assert.Single(pagina.Modelo.Veiculos);
            Assert.Same(segundo, pagina.Modelo.SelectedVehicle);
            Assert.Equal(fim, Assert.Single(pagina.Mapa.MapaComponentMaquina.Veiculos).Posicao);

            await pagina.Botao("BtnOpenShape");
            // After the polygon shapefile is opened, vehicle 1 goes to the first vertex of the
            // first polygon; the second vehicle is selected and the model then holds two
            // implements, both mirrored on the map.
            await pagina.Botao("BtnAddVehicle1");
            var vertice = pagina.Modelo.ColecaoDeInformacaoShapePoligono[0].Poligonos[0].Poligono[0];
            Assert.Equal(2, pagina.Modelo.Veiculos.Count);
            Assert.Same(pagina.Modelo.Veiculos[1], pagina.Modelo.SelectedVehicle);
            Assert.Equal(2, pagina.Modelo.Implements.Count);
            var mapa = pagina.Mapa.MapaComponentMaquina;
            Assert.Equal(2, mapa.Veiculos.Count);
            Assert.Equal(vertice, mapa.Veiculos[mapa.SelectedVehicleIndex].Posicao);
            Assert.Equal(2, mapa.Implementos.Count);
        }

        [Theory]
        [InlineData("pontos")]
        [InlineData("linhas")]
        [InlineData("poligonos")]
        public async Task OpenShape_le_o_shapefile_escolhido_com_legenda(string nome)
        {
            var pagina = new Pagina(nome);
            await pagina.Botao("BtnOpenShape");

            Assert.NotEmpty(pagina.Modelo.ShapeMapKdTree.Shapes);
            var colecoes = new IList[] { pagina.Modelo.ColecaoDeInformacaoShapePonto, pagina.Modelo.ColecaoDeInformacaoShapeLinha, pagina.Modelo.ColecaoDeInformacaoShapePoligono };
            var layers = new[] { pagina.Layers.LayerPontos, pagina.Layers.LayerPolyLine, pagina.Layers.LayerPolygono };
            // Maps the shapefile name to 0, 1 or 2, the index of its collection and layer list in
            // the two arrays above.
            int tipo = Array.IndexOf(new[] { "pontos", "linhas", "poligonos" }, nome);
            for (int i = 0; i < 3; i++)
            {
                // Only the collection and layer list matching the file's geometry type get one
                // entry; the other two stay empty.
                Assert.Equal(i == tipo ? 1 : 0, colecoes[i].Count);
                Assert.Equal(i == tipo ? 1 : 0, layers[i].Count);
            }
            Assert.NotNull(((dynamic)colecoes[tipo][0]).Legenda);
            Assert.NotEmpty(layers[tipo][0].Geometrias);
            // A successful read shows no message.
            Assert.Empty(pagina.Mensagens.Mostradas);
        }

        [Fact]
        public async Task OpenShape_sem_arquivos_ou_com_arquivo_invalido_avisa_e_nao_muda_nada()
        {
            var pagina = new Pagina();
            // The picker returns null streams here: one warning, and no tree or polygon collection
            // appears.
            await pagina.Botao("BtnOpenShape");

            Assert.Equal(("No Files", "Selected", EventLevel.Warning), Assert.Single(pagina.Mensagens.Mostradas));
            Assert.Null(pagina.Modelo.ShapeMapKdTree);
            Assert.Empty(pagina.Modelo.ColecaoDeInformacaoShapePoligono);

            var invalido = new Pagina(dialogo: new DialogoInvalido());
            // Invalid bytes give a single error message titled "Erro na execução", and the tree
            // stays null.
            await invalido.Botao("BtnOpenShape");
            Assert.Equal("Erro na execução", Assert.Single(invalido.Mensagens.Mostradas).Item1);
            Assert.Null(invalido.Modelo.ShapeMapKdTree);
        }

        [Fact]
        public async Task StatusSecao_alterna_as_secoes_1_3_e_5_e_BtnTeste_roda()
        {
            var pagina = new Pagina("poligonos");
            // Pressed before any implement exists, it completes with nothing to switch.
            await pagina.Botao("BtnStatusSecao");
            await pagina.Botao("BtnOpenShape");
            await pagina.Botao("BtnAddVehicle1");
            // Statuses of the second implement, read after the polygon shapefile and vehicle 1
            // added two implements.
            var antes = pagina.Modelo.Implements[1].Secoes.Select(s => s.Status).ToArray();

            await pagina.Botao("BtnStatusSecao");

            var depois = pagina.Modelo.Implements[1].Secoes.Select(s => s.Status).ToArray();
            // The press flips sections 1, 3 and 5 (indices 0, 2 and 4) and keeps 2 and 4; the
            // map's implement shows the same statuses.
            Assert.Equal(new[] { !antes[0], antes[1], !antes[2], antes[3], !antes[4] }, depois);
            Assert.Equal(depois, pagina.Mapa.MapaComponentMaquina.Implementos[1].Secoes);
            // The first implement is left untouched, and its statuses still equal the second
            // implement's statuses from before the press.
            Assert.Equal(antes, pagina.Modelo.Implements[0].Secoes.Select(s => s.Status));

            // With only the vehicle's own controller there is no implement to switch.
            pagina.Modelo.Implements.RemoveAt(1);
            // With the second implement removed, the press leaves the first implement's sections
            // as they were.
            await pagina.Botao("BtnStatusSecao");
            Assert.Equal(antes, pagina.Modelo.Implements[0].Secoes.Select(s => s.Status));

            // BtnTeste is only checked to be executable and to finish without throwing.
            await pagina.Botao("BtnTeste");
        }

        [Fact]
        public async Task Modos_avisam_so_quando_mudam_e_a_execucao_passa_por_OnRunStarting_e_OnRunFinishing()
        {
            var pagina = new Pagina();
            var avisos = new List<string>();
            pagina.Modelo.PropertyChanged += (_, e) => avisos.Add(e.PropertyName);

            // Setting a value equal to the current one raises no event: two true assignments give
            // one PerspectiveMode event, while true then false gives two NavigationMode events.
            pagina.Modelo.PerspectiveMode = true;
            pagina.Modelo.PerspectiveMode = true;
            pagina.Modelo.NavigationMode = true;
            pagina.Modelo.NavigationMode = false;

            Assert.Equal(new[] { "PerspectiveMode", "NavigationMode", "NavigationMode" }, avisos);
            Assert.True(pagina.Modelo.PerspectiveMode);
            Assert.False(pagina.Modelo.NavigationMode);
            // RunAsync with the SkiaSharp single-precision screen factory and image factory must
            // return the default of its result type.
            Assert.Equal(default, await pagina.Modelo.RunAsync((new SkiaSinglePrecisionScreenFactory(), new SkiaImageFactory())));
        }
    }
}
