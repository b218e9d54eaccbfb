/*
 * Unit tests that check each Xamarin Forms control wrapper copies its properties onto the drawing
 * component it wraps. For the two charts, they also check that the component's element list keeps
 * matching an observable collection through add, replace, insert, remove, clear and a swap of the
 * whole collection. The compass test also checks the reverse direction: an angle written on the
 * component reaches the wrapper. Each test builds its own control, so the only thing the tests
 * share is the three read-only element tuples.
 */
using System;
using System.Collections.ObjectModel;
using Solribex.Drawing.Engine.SkiaSharp.Screens.SinglePrecision;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Presentation.View.Components.Guide;
using Solribex.Presentation.View.Components.XamarinForms.Maquina.Components;
using Xunit;
using Color = Solribex.Mathematics.Model.Drawing.Color;

namespace Solribex.Presentation.View.Components.XamarinForms.Maquina.Tests
{
    public class ControlesTests
    {
        /// <summary>
        /// Shared chart elements holding a label, a value and a colour. Both chart tests reuse
        /// these instances so they can be looked up by position in the component's list.
        /// </summary>
        static readonly Tuple<string, float, Color> Milho = Tuple.Create("Milho", 10f, Colors.Green);
        static readonly Tuple<string, float, Color> Soja = Tuple.Create("Soja", 20f, Colors.Blue);
        static readonly Tuple<string, float, Color> Trigo = Tuple.Create("Trigo", 30f, Colors.Red);

        [Fact]
        public void CompassUI_leva_as_propriedades_ao_componente_e_traz_o_angulo_de_volta()
        {
            // The compass wrapper is handed an existing component, so the test can read and write
            // that component directly.
            var component = new CompassComponent(new SkiaSinglePrecisionScreenFactory());
            var compass = new CompassUI(component, false)
            {
                Angle = 45f,
                CompassAngle = 90f,
                UseEnglish = true,
                AllDirections = false
            };

            // The initializer values are expected on the component as soon as they were assigned,
            // with no further call.
            Assert.Equal(45f, component.Angle);
            Assert.Equal(90f, component.CompassAngle);
            Assert.True(component.UseEnglish);
            Assert.False(component.AllDirections);

            // Writing the component's angle must flow back to the wrapper, so Angle is bound in
            // both directions.
            component.Angle = 180f;
            Assert.Equal(180f, compass.Angle);
        }

        [Fact]
        public void BarChartUI_segue_a_colecao_de_elementos()
        {
            var chart = new BarChartUI();
            var elements = new ObservableCollection<Tuple<string, float, Color>>();
            // The empty collection is assigned before any item is added, so every later item
            // reaches the component only through change notifications.
            chart.ElementsCollection = elements;
            chart.FontSize = 16f;

            elements.Add(Milho);
            elements.Add(Soja);
            // Replacing index 0 swaps Milho for Trigo in place: Trigo takes 0, Soja stays at 1,
            // and Milho is gone, which IndexOf reports as -1.
            elements[0] = Trigo;
            Assert.Equal(0, chart.BarChartComponent.IndexOf(Trigo));
            Assert.Equal(1, chart.BarChartComponent.IndexOf(Soja));
            Assert.Equal(-1, chart.BarChartComponent.IndexOf(Milho));
            // Inserting at the front shifts the others, so the expected order is Milho, Trigo,
            // Soja, matching the collection.
            elements.Insert(0, Milho);
            Assert.Equal(new[] { Milho, Trigo, Soja }, chart.BarChartComponent.Elements);

            elements.Remove(Soja);
            Assert.Equal(-1, chart.BarChartComponent.IndexOf(Soja));
            elements.Clear();
            Assert.Empty(chart.BarChartComponent.Elements);
            // Clearing the elements must leave unrelated settings such as the font size untouched.
            Assert.Equal(16f, chart.BarChartComponent.FontSize);

            // Soja is added to the old collection just before it is replaced. The expected list
            // holds only the new collection's Milho and Trigo.
            elements.Add(Soja);
            chart.ElementsCollection = new ObservableCollection<Tuple<string, float, Color>> { Milho, Trigo };
            Assert.Equal(new[] { Milho, Trigo }, chart.BarChartComponent.Elements);
        }

        [Fact]
        public void PieChartUI_segue_a_colecao_de_elementos()
        {
            var chart = new PieChartUI();
            var elements = new ObservableCollection<Tuple<string, float, Color>>();
            chart.ElementsCollection = elements;
            chart.FontSize = 8f;

            elements.Add(Milho);
            elements.Add(Soja);
            // This is the same sequence as the bar chart but replaces index 1, so Milho stays at 0
            // and Trigo takes 1.
            elements[1] = Trigo;
            Assert.Equal(0, chart.PieChartComponent.IndexOf(Milho));
            Assert.Equal(1, chart.PieChartComponent.IndexOf(Trigo));

            // Removing Milho shifts Trigo down from index 1 to 0.
            elements.Remove(Milho);
            Assert.Equal(0, chart.PieChartComponent.IndexOf(Trigo));
            elements.Insert(0, Soja);
            Assert.Equal(new[] { Soja, Trigo }, chart.PieChartComponent.Elements);
            elements.Clear();
            Assert.Empty(chart.PieChartComponent.Elements);
            Assert.Equal(8f, chart.PieChartComponent.FontSize);

            elements.Add(Soja);
            chart.ElementsCollection = new ObservableCollection<Tuple<string, float, Color>> { Milho, Trigo };
            Assert.Equal(new[] { Milho, Trigo }, chart.PieChartComponent.Elements);
        }

        [Fact]
        public void LightbarUI_leva_as_cinco_propriedades_ao_componente()
        {
            // All five properties are set in one initializer, and each is read back from the
            // wrapped LightbarComponent.
            var lightbar = new LightbarUI
            {
                Position = 3,
                Distance = 1.25f,
                ArrowSpacing = 12,
                Line = 7,
                UseMeter = true
            };

            Assert.Equal(3, lightbar.LightbarComponent.Position);
            Assert.Equal(1.25f, lightbar.LightbarComponent.Distance);
            Assert.Equal(12, lightbar.LightbarComponent.ArrowSpacing);
            Assert.Equal(7, lightbar.LightbarComponent.Line);
            Assert.True(lightbar.LightbarComponent.UseMeter);
        }
    }
}
