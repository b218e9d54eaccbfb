/*
 * Drives the light-bar page model without a screen: it runs the model, switches navigation and
 * perspective on, adds a vehicle and assigns it a line, then wires a BarraDeLuzUI to the model the
 * way page bindings would. The vehicle and the line go from the model to the bar, and the bar's
 * current edge comes back to the model. A fixed script of sixteen move, turn, reverse and
 * invert-line commands is then executed. After each step the vehicle's UTM position, heading,
 * cross distance, lit circles and current edge are printed.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Solribex.Drawing.Engine.SkiaSharp.Screens.SinglePrecision;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Presentation.View.Components.XamarinForms.Maquina.Components;
using Solribex.Presentation.View.Components.XamarinForms.Maquina.ViewModels;

namespace Solribex.Presentation.View.Components.XamarinForms.Maquina.Exemplo
{
    /// <summary>
    /// Light-bar page: the page model's commands move a vehicle beside the line it follows, and the light bar shows it.
    /// </summary>
    static class ExemploBarraDeLuz
    {
        /// <summary>
        /// One fixed zone is used for every printed coordinate, so values from different steps can
        /// be compared directly.
        /// </summary>
        static readonly UtmZone Zona = UtmZone.FromPosition(Position2D.Zero);

        public static void Executar()
        {
            Console.WriteLine("== Barra de luz ==");
            var modelo = new ModeloApresentacaoBarraDeLuz();
            // Executar is synchronous, so the run is awaited by blocking; it finishes before the
            // modes are set and any command is pressed.
            modelo.RunAsync(new SkiaSinglePrecisionScreenFactory()).GetAwaiter().GetResult();
            modelo.NavigationMode = true;
            modelo.PerspectiveMode = true;
            Console.WriteLine($"NavigationMode={modelo.NavigationMode} PerspectiveMode={modelo.PerspectiveMode}");

            Pressionar(modelo.BtnAddVehicle);
            Pressionar(modelo.BtnAssignLine);
            // The double [0] index assumes the two presses above left at least one line set with
            // at least one line in it; otherwise this indexing throws.
            var linha = modelo.ColecaoDeInformacaoShapeLinhaMutable[0].Linhas[0].Linha;
            Console.WriteLine($"veículos={modelo.Veiculos.Count} implementos={modelo.Implements.Count} linha a seguir: {string.Join(" ", linha.Select(Utm))}");

            // O que a página liga: o veículo e a linha vão à barra, a aresta atual volta ao modelo.
            var barra = new BarraDeLuzUI();
            // Only changes of CurrentEdgeToFollow that hold a GeoEdge2D are copied back; a null
            // edge is not forwarded, so the model keeps its previous edge.
            barra.PropertyChanged += (_, e) =>
            {
                if (e.PropertyName == nameof(BarraDeLuzUI.CurrentEdgeToFollow) && barra.CurrentEdgeToFollow is GeoEdge2D aresta)
                    modelo.CurrentEdgeToFollow = aresta;
            };
            // The handler is attached before the vehicle and line are assigned, so an edge change
            // raised during these assignments already reaches the model.
            barra.SelectedVehicle = modelo.SelectedVehicle;
            barra.LineToFollow = modelo.LineToFollow;
            Mostrar("início", modelo, barra);

            var frente = ("frente", modelo.BtnMoveVehicleUp);
            foreach (var (nome, comando) in new (string, ICommand)[]
            {
                frente, frente, frente, ("direita", modelo.BtnTurnVehicleRight), ("direita", modelo.BtnTurnVehicleRight),
                frente, frente, frente, frente, frente, frente, frente, ("esquerda", modelo.BtnTurnVehicleLeft),
                ("trás", modelo.BtnMoveVehicleDown), ("inverter linha", modelo.BtnChangeDireccionLineToFollow), frente,
            })
            {
                Pressionar(comando);
                Mostrar(nome, modelo, barra);
            }
            var linhas = modelo.ColecaoDeInformacaoShapeLinhaMutable;
            Console.WriteLine($"linhas no mapa: {linhas.Count}; a segunda (aresta atual): {string.Join(" -> ", linhas[1].Linhas[0].Linha.Select(Utm))}");
        }

        /// <summary>
        /// A command that reports it cannot execute is skipped silently, and the step is still
        /// printed by Mostrar.
        /// </summary>
        static void Pressionar(ICommand comando)
        {
            if (comando.CanExecute(null))
                comando.Execute(null);
        }

        static void Mostrar(string passo, ModeloApresentacaoBarraDeLuz modelo, BarraDeLuzUI barra)
        {
            var status = modelo.SelectedVehicle.Status.StatusSensorPosicao;
            // Lit circles print 'o'. An unlit circle at index 10 prints '|' and every other unlit
            // one prints '.', so index 10 stays visible in each row.
            string circulos = string.Concat(barra.BarraDeLuz.CirculosAcesos.Select((aceso, i) => aceso ? 'o' : i == 10 ? '|' : '.'));
            string aresta = barra.CurrentEdgeToFollow is GeoEdge2D e ? $"{Utm(e.StartPoint)} -> {Utm(e.EndPoint)}" : "-";
            Console.WriteLine($"{passo,-15} veículo {Utm(status.Posicao)} rumo {status.Heading.Value,5:0}°  distância {barra.LineToFollow.DistanceToCross.Value,6:0.00} m  [{circulos}]  aresta {aresta}");
        }

        static string Utm(Position2D posicao)
        {
            var utm = posicao.ToUtm(Zona);
            // Adding 0.0 turns a rounded negative zero into positive zero, so -0.04 prints "0.0"
            // rather than "-0.0".
            return $"({Math.Round(utm.X.Value, 1) + 0.0:0.0}; {Math.Round(utm.Y.Value, 1) + 0.0:0.0})";
        }
    }
}
