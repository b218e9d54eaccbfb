/*
 * Drives the map page model with no UI. The model gets a scripted shapefile picker and a console
 * message dialog. A MapaShapeMaquinaUI is kept in step by reflection: each model property is
 * copied onto the map property of the same name, once at start and again on every PropertyChanged.
 * After RunAsync, groups of Btn commands are looked up by composed name, executed and waited on.
 * After each group, the map component's non-empty layers, vehicles and implements are printed.
 * Output is read from the map rather than the model, so it shows what the bindings delivered.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Solribex.Drawing.Engine.SkiaSharp;
using Solribex.Drawing.Engine.SkiaSharp.Screens.SinglePrecision;
using Solribex.Presentation.View.Components.MapaShape.Layers.KDTree;
using Solribex.Presentation.View.Components.XamarinForms.Maquina.Components;
using Solribex.Presentation.View.Components.XamarinForms.Maquina.ViewModels;

namespace Solribex.Presentation.View.Components.XamarinForms.Maquina.Exemplo
{
    /// <summary>
    /// The map page: its model bound to the machine map, its buttons pressed in turn.
    /// </summary>
    static class ExemploModeloMapa
    {
        /// <summary>File picker of the example: hands the shapefiles of Dados/ one after the other, then none.</summary>
        sealed class DialogoShape : OpenShapeFileDialog
        {
            /// <summary>
            /// Three names for four OpenShape presses: the fourth press finds the queue empty.
            /// </summary>
            readonly Queue<string> arquivos = new Queue<string>(new[] { "poligonos", "linhas", "pontos" });

            public override Task<(Stream, Stream)> OpenShapeFileAsync()
            {
                // Once the queue is empty, a pair of null streams is returned instead of throwing.
                if (arquivos.Count == 0)
                    return Task.FromResult(((Stream)null, (Stream)null));
                string nome = Path.Combine(AppContext.BaseDirectory, "Dados", arquivos.Dequeue());
                Console.WriteLine($"  (arquivo escolhido: {Path.GetFileName(nome)}.shp/.dbf)");
                // The path is a base name without an extension; the .shp and .dbf files of the
                // same name are opened as the pair.
                return Task.FromResult(((Stream)File.OpenRead(nome + ".shp"), (Stream)File.OpenRead(nome + ".dbf")));
            }
        }

        /// <summary>
        /// Prints each message with its level and completes at once, so a command that shows a
        /// message never waits for a user.
        /// </summary>
        sealed class Mensagem : MessageDialog
        {
            public override Task ShowAsync(string title, string message, EventLevel level)
            {
                Console.WriteLine($"  [{level}] {title}: {message}");
                return Task.CompletedTask;
            }
        }

        public static void Executar()
        {
            Console.WriteLine("== Página do mapa ==");
            var modelo = new ModeloApresentacaoMapaComponentMaquina(new DialogoShape(), new Mensagem());
            var mapa = new MapaShapeMaquinaUI();

            // A page's bindings: each model property on the map's property of the same name, again when it changes.
            void Ligar(string nome)
            {
                // The copy is skipped when the map has no property of that name or the property is
                // read-only.
                var destino = typeof(MapaShapeMaquinaUI).GetProperty(nome);
                if (destino?.CanWrite == true)
                    destino.SetValue(mapa, typeof(ModeloApresentacaoMapaComponentMaquina).GetProperty(nome).GetValue(modelo));
            }
            // Bindings are set up before RunAsync, so values the model sets while running reach
            // the map through PropertyChanged.
            foreach (var propriedade in typeof(ModeloApresentacaoMapaComponentMaquina).GetProperties())
                Ligar(propriedade.Name);
            modelo.PropertyChanged += (_, e) => Ligar(e.PropertyName);
            modelo.RunAsync((new SkiaSinglePrecisionScreenFactory(), new SkiaImageFactory())).Wait();

            // The alarms and the point telemetry of one device share its point layer: the last loaded is the one shown.
            var tipos = new[] { "ApontamentoAlarme", "ApontamentoAlarmeResumido", "TelemetriaPontual", "TelemetriaIntermitente", "TelemetriaContinua",
                "TelemetriaPontualResumida", "TelemetriaIntermitenteResumida", "TelemetriaContinuaResumida" };
            // Command names are "Btn" + group + button, for example BtnLoadApontamentoAlarme.
            Pressionar(modelo, mapa, "Load", tipos);
            // Only telemetry types have random-data and visibility buttons; removing "Telemetria"
            // leaves names such as "Pontual" or "ContinuaResumida", giving six buttons per group.
            var comAleatorias = tipos.Where(t => t.StartsWith("Telemetria")).Select(t => t.Replace("Telemetria", "")).ToArray();
            Pressionar(modelo, mapa, "AddRnd", comAleatorias);
            Pressionar(modelo, mapa, "ChangeVisibility", comAleatorias);
            // An empty group composes names such as BtnAddVehicle1 directly.
            Pressionar(modelo, mapa, "", new[] { "AddVehicle1", "AddVehicle2" });
            Pressionar(modelo, mapa, "", new[] { "OpenShape", "OpenShape", "OpenShape", "OpenShape" });
            Pressionar(modelo, mapa, "", new[] { "AddVehicle1", "StatusSecao", "Teste" });

            modelo.NavigationMode = true;
            modelo.PerspectiveMode = true;
            Console.WriteLine($"NavigationMode={modelo.NavigationMode} PerspectiveMode={modelo.PerspectiveMode}");
        }

        static void Pressionar(ModeloApresentacaoMapaComponentMaquina modelo, MapaShapeMaquinaUI mapa, string grupo, IEnumerable<string> botoes)
        {
            foreach (var botao in botoes)
            {
                // Each composed name must exist as a model property holding an ICommand.
                var comando = (ICommand)typeof(ModeloApresentacaoMapaComponentMaquina).GetProperty("Btn" + grupo + botao).GetValue(modelo);
                Console.WriteLine($"Btn{grupo}{botao}");
                // Execute may return before the work is done; the cast to SynchronizedCommand and
                // the wait on its Operation let each press finish before the next press and before
                // the printout.
                comando.Execute(null);
                ((SynchronizedCommand)comando).Operation.Wait();
            }
            Imprimir(mapa);
        }

        static void Imprimir(MapaShapeMaquinaUI mapa)
        {
            var componente = mapa.MapaComponentMaquina;
            var layers = componente.LayerPrimitiveKdTree;
            // Six layer lists are checked, and empty ones are left out of the output.
            foreach (var (tipo, lista) in new[] { ("pontos", layers.LayerPontos), ("linhas", layers.LayerPolyLine), ("polígonos", layers.LayerPolygono),
                ("pontos resumidos", layers.LayerPontosArray), ("linhas resumidas", layers.LayerPolylineArray), ("polígonos resumidos", layers.LayerPolygonResumido) })
                if (lista.Count > 0)
                    Console.WriteLine($"  layers de {tipo}: {string.Join(", ", lista.Select(Descrever))}");
            // The selected vehicle is marked by comparing each index with SelectedVehicleIndex.
            for (int i = 0; i < componente.Veiculos.Count; i++)
                Console.WriteLine($"  veículo {i}{(i == componente.SelectedVehicleIndex ? " (selecionado)" : "")} em {componente.Veiculos[i].Posicao}");
            foreach (var implemento in componente.Implementos)
                Console.WriteLine($"  implemento: seções {string.Join(" ", implemento.Secoes.Select(s => s ? "ligada" : "desligada"))}");
        }

        /// <summary>
        /// Describes a layer by its item count, a hidden marker when it is not visible, and a
        /// sample of its first geometry.
        /// </summary>
        static string Descrever(LayerKdTreeShapes layer) =>
            $"{layer.Geometrias.Count} itens{(layer.Visivel ? "" : " (oculta)")} 1º em {Primeira(layer.Geometrias.FirstOrDefault())}";

        /// <summary>
        /// A line or polygon that enumerates its points yields its first point, and anything else
        /// is returned as is. An empty layer passes null here, which is not enumerable, so null
        /// comes back.
        /// </summary>
        static object Primeira(object geometria) => geometria is System.Collections.IEnumerable pontos ? pontos.Cast<object>().FirstOrDefault() : geometria;
    }
}
