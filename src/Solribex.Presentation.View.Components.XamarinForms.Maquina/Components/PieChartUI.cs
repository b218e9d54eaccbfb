/*
 * A Xamarin.Forms view that keeps a pie chart component in step with a bindable collection of
 * (label, value, colour) tuples. When ElementsCollection is assigned, the view stops listening to
 * the old collection, clears the chart, listens to the new one and adds its items. After that,
 * each change to the collection is forwarded to the chart as an insert, remove, replace or clear.
 * FontSize is copied to the chart component on every change, and the same component is handed to
 * the base class through BareComponent.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Solribex.Drawing.Application.Screens;
using Solribex.Drawing.Engine.SkiaSharp.Screens.SinglePrecision;
using Solribex.Drawing.Presentation;
using Solribex.Drawing.Presentation.XF;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Presentation.View.Components.Guide;
using Xamarin.Forms;
using Color = Solribex.Mathematics.Model.Drawing.Color;

namespace Solribex.Presentation.View.Components.XamarinForms.Maquina.Components
{
    public class PieChartUI : XamarinComponent
    {
        /// <summary>
        /// Defaults to null, so the chart starts empty until a collection is bound. Its change
        /// callback moves the event subscription from the old collection to the new one.
        /// </summary>
        [SuppressMessage("Style", "IDE1006:Estilos de Nomenclatura", Justification = "<Pendente>")]
        public static readonly BindableProperty ElementsCollectionProperty = BindableProperty.Create(
            nameof(ElementsCollection), typeof(ObservableCollection<Tuple<string, float, Color>>), typeof(PieChartUI), null, BindingMode.TwoWay,
            propertyChanged: ElementsCollectionPropertyChanged);

        /// <summary>
        /// The change callback copies the value to the chart component. At the default of 12
        /// nothing is pushed until the value changes.
        /// </summary>
        [SuppressMessage("Style", "IDE1006:Estilos de Nomenclatura", Justification = "<Pendente>")]
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(
            nameof(FontSize), typeof(float), typeof(PieChartUI), 12f, BindingMode.TwoWay,
            propertyChanged: FontSizePropertyChanged);

        /// <summary>
        /// Set by the constructor. BareComponent also reads it.
        /// </summary>
        private PieChartComponent pieChartComponent;

        [SuppressMessage("Style", "IDE1006:Estilos de Nomenclatura", Justification = "<Pendente>")]
        public PieChartComponent PieChartComponent
        {
            get => this.pieChartComponent;
            set
            {
                // Assigning the same instance returns early, so no change notifications are
                // raised.
                if (Equals(this.pieChartComponent, value))
                    return;

                this.pieChartComponent = value;
                // BareComponent returns this field, so its listeners are notified along with
                // PieChartComponent's.
                this.OnPropertyChanged("BareComponent");
                this.OnPropertyChanged(nameof(this.PieChartComponent));
            }
        }

        [SuppressMessage("Style", "IDE1006:Estilos de Nomenclatura", Justification = "<Pendente>")]
        public ObservableCollection<Tuple<string, float, Color>> ElementsCollection
        {
            get => (ObservableCollection<Tuple<string, float, Color>>)this.GetValue(ElementsCollectionProperty);
            set
            {
                if (Equals(ElementsCollection, value))
                    return;

                this.SetValue(ElementsCollectionProperty, value);
                this.OnPropertyChanged(nameof(this.ElementsCollection));
            }
        }

        public float FontSize
        {
            get => (float)this.GetValue(FontSizeProperty);
            set
            {
                if (FontSize == value)
                    return;

                this.SetValue(FontSizeProperty, value);
                this.OnPropertyChanged(nameof(this.FontSize));
            }
        }

        /// <summary>
        /// Uses a chart drawn with SkiaSharp single-precision screens and no OpenGL.
        /// </summary>
        public PieChartUI()
            : this(new PieChartComponent(new SkiaSinglePrecisionScreenFactory()), false)
        {
        }

        public PieChartUI(PieChartComponent pieChartComponent, bool useOpenGl)
            : base(useOpenGl)
        {
            this.PieChartComponent = pieChartComponent;
        }

        private static void ElementsCollectionPropertyChanged(BindableObject bindable,
            object oldValue, object newValue)
        {
            if (!(bindable is PieChartUI pieChartUi))
                return;

            // Same-reference check: assigning the same instance again does not add a second
            // handler or rebuild the chart.
            if (oldValue == newValue)
                return;

            // Detaching first stops changes to the old collection from reaching the chart.
            if (oldValue is INotifyCollectionChanged oldColletionChanged)
                oldColletionChanged.CollectionChanged -= pieChartUi.ElementsCollection_CollectionChanged;

            // Clearing before the items are added back leaves the chart holding only the new
            // collection's items, in its order.
            pieChartUi.ClearChart();
            pieChartUi.OnPropertyChanged(nameof(ElementsCollection));

            if (newValue is INotifyCollectionChanged newCollectionChanged)
                newCollectionChanged.CollectionChanged += pieChartUi.ElementsCollection_CollectionChanged;

            // Items are appended with Add, so chart positions match collection indices. Later Add
            // and Replace events depend on this.
            if (newValue is ObservableCollection<Tuple<string, float, Color>> elements)
                foreach (Tuple<string, float, Color> element in elements)
                    pieChartUi.CreateElement(element);
        }

        private static void FontSizePropertyChanged(BindableObject bindable,
            object oldValue, object newValue)
        {
            if (!(bindable is PieChartUI pieChartUi))
                return;

            // The only null check on the chart component in this class.
            if (pieChartUi.PieChartComponent == null)
                return;

            pieChartUi.PieChartComponent.FontSize = (float)newValue;
            pieChartUi.OnPropertyChanged(nameof(FontSize));
        }

        private void CreateElement(Tuple<string, float, Color> element)
        {
            this.PieChartComponent.Add(element);
        }

        private void RemoveElement(Tuple<string, float, Color> element)
        {
            this.PieChartComponent.Remove(element);
        }

        private void ReplaceElement(Tuple<string, float, Color> elementOld,
            Tuple<string, float, Color> elementNew)
        {
            // The slot is found by looking up the old element in the chart, not from the event's
            // index. This only works while the chart's contents match the collection's.
            this.PieChartComponent.Replace(elementNew, PieChartComponent.IndexOf(elementOld));
        }

        private void ClearChart()
        {
            this.PieChartComponent.Clear();
        }

        private void ElementsCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // A batch insert uses consecutive positions, so the items keep their order.
                    // For example, two items at starting index 2 go to positions 2 and 3.
                    var index = e.NewStartingIndex;
                    foreach (Tuple<string, float, Color> element in e.NewItems)
                    {
                        this.PieChartComponent.Insert(index++, element);
                    }

                    break;
                case NotifyCollectionChangedAction.Remove:
                    // NewItems and OldItems are copied into typed collections so that LINQ's
                    // Except can compare them. A null list is treated as empty.
                    var newItems = new Collection<Tuple<string, float, Color>>();
                    if (e.NewItems != null)
                    {
                        foreach (Tuple<string, float, Color> item in e.NewItems)
                        {
                            newItems.Add(item);
                        }
                    }

                    var oldItems = new Collection<Tuple<string, float, Color>>();
                    if (e.OldItems != null)
                    {
                        foreach (Tuple<string, float, Color> item in e.OldItems)
                        {
                            oldItems.Add(item);
                        }
                    }

                    // Except compares the tuples by value and keeps the old items that are not in
                    // NewItems. For a plain Remove event, NewItems is null, so every old item is
                    // removed by value.
                    var itensToRemove = oldItems.Except(newItems);

                    foreach (Tuple<string, float, Color> element in itensToRemove)
                    {
                        RemoveElement(element);
                    }

                    break;
                // ObservableCollection.Clear raises Reset, which empties the chart here.
                case NotifyCollectionChangedAction.Reset:
                    ClearChart();
                    break;
                case NotifyCollectionChangedAction.Replace:
                    // OldItems[i] is paired with NewItems[i], so each old element's slot receives
                    // the new element at the same position.
                    for (int i = 0; i < e.NewItems.Count; i++)
                    {
                        ReplaceElement((Tuple<string, float, Color>)e.OldItems[i], (Tuple<string, float, Color>)e.NewItems[i]);
                    }

                    break;
            }
        }

        /// <summary>
        /// The base class draws whatever component this returns.
        /// </summary>
        protected override Solribex.Drawing.Presentation.Component BareComponent => PieChartComponent;
    }
}
