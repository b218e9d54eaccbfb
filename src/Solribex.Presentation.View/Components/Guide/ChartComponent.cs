/*
 * Keeps an ordered, editable list of label, value and colour tuples for a chart, and calls
 * OnPropertyChanged with the name of Elements after each change to it.
 */
using System;
using System.Collections.Generic;
using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Drawing.Presentation;
using Color = Solribex.Mathematics.Model.Drawing.Color;

namespace Solribex.Presentation.View.Components.Guide
{
    /// <summary>
    /// Chart of labelled values, each drawn in its colour.
    /// </summary>
    public abstract class ChartComponent : Component
    {
        /// <summary>
        /// Elements hands out this same list, not a copy, so readers see later edits through it.
        /// </summary>
        readonly List<Tuple<string, float, Color>> elements = new List<Tuple<string, float, Color>>();
        float fontSize = 12f;

        protected ChartComponent(SinglePrecisionScreenFactory screenFactory)
        {
        }

        /// <summary>
        /// The elements drawn, in order: label, value and colour.
        /// </summary>
        public IReadOnlyList<Tuple<string, float, Color>> Elements => elements;

        public float FontSize
        {
            get => fontSize;
            // Setting the size it already has raises nothing.
            set { if (fontSize == value) return; fontSize = value; OnPropertyChanged(); }
        }

        public void Add(Tuple<string, float, Color> element)
        {
            elements.Add(element);
            OnPropertyChanged(nameof(Elements));
        }

        public void Insert(int index, Tuple<string, float, Color> element)
        {
            elements.Insert(index, element);
            OnPropertyChanged(nameof(Elements));
        }

        public void Remove(Tuple<string, float, Color> element)
        {
            // Tuples compare by their items, so an equal but separate tuple also matches; nothing
            // is raised when no element was removed.
            if (elements.Remove(element))
                OnPropertyChanged(nameof(Elements));
        }

        public void Replace(Tuple<string, float, Color> element, int index)
        {
            // The index comes second here, unlike Insert; an index outside the list throws before
            // any notice is raised.
            elements[index] = element;
            OnPropertyChanged(nameof(Elements));
        }

        public int IndexOf(Tuple<string, float, Color> element) => elements.IndexOf(element);

        public void Clear()
        {
            elements.Clear();
            OnPropertyChanged(nameof(Elements));
        }
    }
}
