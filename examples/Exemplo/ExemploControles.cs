/*
 * Exercises four controls by setting values on their UI wrappers and printing what the wrapped
 * components then hold. The compass gets three headings, with CompassAngle set to 360 minus each
 * one. A value is then set on the component and read back through CompassUI to show the other
 * direction. The bar and pie charts are given observable collections before any items are added,
 * and the collections are filled and edited afterwards. The printout therefore shows whether later
 * collection changes reach the components. The light bar gets three distances, each with a
 * position derived from its arrow spacing.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Solribex.Drawing.Engine.SkiaSharp.Screens.SinglePrecision;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Presentation.View.Components.Guide;
using Solribex.Presentation.View.Components.XamarinForms.Maquina.Components;
using Color = Solribex.Mathematics.Model.Drawing.Color;

namespace Solribex.Presentation.View.Components.XamarinForms.Maquina.Exemplo
{
    /// <summary>
    /// Compass, bar chart, pie chart and light bar.
    /// </summary>
    static class ExemploControles
    {
        public static void Executar()
        {
            Console.WriteLine("== Bússola ==");
            var bussola = new CompassComponent(new SkiaSinglePrecisionScreenFactory());
            var compass = new CompassUI(bussola, false) { UseEnglish = true, AllDirections = false };
            foreach (var heading in new[] { 30f, 95.5f, 271f })
            {
                compass.Angle = heading;
                // For example, heading 95.5 gives a CompassAngle of 264.5.
                compass.CompassAngle = 360f - heading;
                Console.WriteLine($"CompassUI.Angle={heading} -> componente Angle={bussola.Angle} CompassAngle={bussola.CompassAngle} English={bussola.UseEnglish} AllDirections={bussola.AllDirections}");
            }
            bussola.Angle = 12.5f;
            Console.WriteLine($"componente Angle=12.5 -> CompassUI.Angle={compass.Angle}");

            var elementos = new ObservableCollection<Tuple<string, float, Color>>();
            var barras = new BarChartUI { ElementsCollection = elementos, FontSize = 14f };
            var pizza = new PieChartUI { FontSize = 10f };
            var fatias = new ObservableCollection<Tuple<string, float, Color>>();
            pizza.ElementsCollection = fatias;
            foreach (var (nome, valor, cor) in new[] { ("Milho", 42f, Colors.Green), ("Soja", 31.5f, Colors.Blue), ("Trigo", 12f, Colors.Chocolate), ("Algodão", 7f, Colors.Red) })
            {
                elementos.Add(Tuple.Create(nome, valor, cor));
                // Slices are percentages of the fixed total 92.5, for example Milho 42 / 92.5 ×
                // 100 ≈ 45.4 and Algodão ≈ 7.6. The total is not recomputed after the edits below,
                // so the remaining slices no longer add up to 100.
                fatias.Add(Tuple.Create(nome, valor / (42f + 31.5f + 12f + 7f) * 100f, cor));
            }
            // Replacing an element and removing one after the collection is bound tests that
            // Replace and Remove notifications reach the chart; the pie, by contrast, loses its
            // first slice.
            elementos[1] = Tuple.Create("Soja", 35f, Colors.Blue);
            elementos.RemoveAt(3);
            fatias.RemoveAt(0);
            Console.WriteLine($"== Gráfico de barras (fonte {barras.BarChartComponent.FontSize}) ==");
            Console.WriteLine(string.Join(Environment.NewLine, barras.BarChartComponent.Elements.Select(e => $"{e.Item1}: {e.Item2} {e.Item3}")));
            Console.WriteLine($"== Gráfico de pizza (fonte {pizza.PieChartComponent.FontSize}) ==");
            Console.WriteLine(string.Join(Environment.NewLine, pizza.PieChartComponent.Elements.Select(e => $"{e.Item1}: {e.Item2:F1}% {e.Item3}")));

            var lightbar = new LightbarUI { ArrowSpacing = 20, UseMeter = true, Line = 4 };
            foreach (var distancia in new[] { -1.8f, -0.4f, 0.9f })
            {
                lightbar.Distance = distancia;
                // The distance in metres becomes hundredths divided by the spacing: -1.8 gives
                // -180 / 20 = -9, -0.4 gives -2, and 0.9 gives 4.5, which Math.Round's default
                // to-even rounding makes 4.
                lightbar.Position = (int)Math.Round(distancia * 100 / lightbar.ArrowSpacing);
                var c = lightbar.LightbarComponent;
                Console.WriteLine($"Barra de luz: Distance={c.Distance} Position={c.Position} ArrowSpacing={c.ArrowSpacing} Line={c.Line} UseMeter={c.UseMeter}");
            }
        }
    }
}
