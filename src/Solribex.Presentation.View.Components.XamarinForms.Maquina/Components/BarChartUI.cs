/*
 * Wraps a BarChartComponent as a Xamarin.Forms control that exposes the chart's bars as a bindable
 * ObservableCollection of string, float and Color tuples, along with a bindable font size. When
 * the collection property is reassigned, the change handler detaches from the old collection,
 * clears the chart, attaches to the new collection and adds its entries in order. After that,
 * edits to the collection are turned into Insert, Remove, Replace and Clear calls on the
 * component. The base class reaches the same component through BareComponent.
 */
using System;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using Xamarin.Forms;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Drawing.Presentation;
using Solribex.Drawing.Presentation.XF;
using Solribex.Presentation.View.Components.Guide;
using Solribex.Drawing.Engine.SkiaSharp;
using Solribex.Drawing.Engine.SkiaSharp.Screens.SinglePrecision;
using Color = Solribex.Mathematics.Model.Drawing.Color;

namespace Solribex.Presentation.View.Components.XamarinForms.Maquina.Components
{
    public class BarChartUI : XamarinComponent
    {
        #region Properties
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        BarChartComponent _barChartComponent;
        public BarChartComponent BarChartComponent
        {
            get { return _barChartComponent; }
            set
            {
                // Reassigning the same instance raises no notifications.
                if (Equals(_barChartComponent, value)) return;
                _barChartComponent = value;
                // BareComponent returns BarChartComponent, so listeners of both property names are
                // told the component changed.
                OnPropertyChanged(nameof(BareComponent));
                OnPropertyChanged(nameof(BarChartComponent));
            }
        }
        /// <summary>
        /// Bindable Property for Elements of the Chart
        /// </summary>
        public static readonly BindableProperty ElementsCollectionProperty =
            BindableProperty.Create(
                propertyName: nameof(ElementsCollection),
                returnType: typeof(ObservableCollection<Tuple<string, float, Color>>),
                declaringType: typeof(BarChartUI),
                defaultBindingMode: BindingMode.OneWay,
                propertyChanged: ElementsCollectionPropertyChanged
            );
        public ObservableCollection<Tuple<string, float, Color>> ElementsCollection
        {
            get
            {
                return (ObservableCollection<Tuple<string, float, Color>>)GetValue(ElementsCollectionProperty);
            }
            set
            {
                // The early return skips SetValue, so the static change handler is not triggered
                // for the same collection.
                if (Equals(ElementsCollection, value)) return;
                // SetValue runs ElementsCollectionPropertyChanged, which resubscribes to the
                // collection and rebuilds the chart.
                SetValue(ElementsCollectionProperty, value);
                OnPropertyChanged(nameof(ElementsCollection));
            }
        }

        /// <summary>
        /// Bindable Property for Font Size
        /// </summary>
        public static readonly BindableProperty FontSizeProperty =
            BindableProperty.Create(
                propertyName: nameof(FontSize),
                returnType: typeof(float),
                declaringType: typeof(BarChartUI),
                defaultValue: 12f,
                defaultBindingMode: BindingMode.OneWay,
                propertyChanged: FontSizePropertyChanged
            );
        public float FontSize
        {
            get { return (float)GetValue(FontSizeProperty); }
            set
            {
                // This is an exact float comparison, so any numeric difference goes on to SetValue
                // and reaches the component.
                if (FontSize == value) return;
                SetValue(FontSizeProperty, value);
                OnPropertyChanged(nameof(FontSize));
            }
        }
        #endregion Properties
        /// <summary>
        /// Supplies a component built on the Skia single-precision screen factory and passes false
        /// for useOpenGl.
        /// </summary>
        public BarChartUI()
            : this(new BarChartComponent(new SkiaSinglePrecisionScreenFactory()), false)
        {

        }
        public BarChartUI(BarChartComponent barChartComponent, bool useOpenGl)
            : base(useOpenGl)
        {
            BarChartComponent = barChartComponent;
        }

        #region Changed Methods

        static void ElementsCollectionPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // The objects are compared by reference, so a handler call that carries the same
            // instance leaves the chart untouched.
            if (!(bindable is BarChartUI barChart) || oldValue == newValue)
                return;

            if (oldValue is INotifyCollectionChanged oldValueNotify)
            {
                // Detaching stops edits to the replaced collection from reaching this chart.
                oldValueNotify.CollectionChanged -= barChart.ElementsCollection_CollectionChanged;
            }
            // The chart is cleared before repopulating so that it shows only the new collection's
            // entries.
            barChart.ClearChart();
            barChart.OnPropertyChanged(nameof(ElementsCollection));
            // The handler is attached before the existing entries are copied, so later edits are
            // mirrored from this point on.
            if (newValue is INotifyCollectionChanged newValueNotify)
            {
                newValueNotify.CollectionChanged += barChart.ElementsCollection_CollectionChanged;
            }
            // A null value, or one of another type, leaves the chart empty after the clear above.
            if (newValue is ObservableCollection<Tuple<string, float, Color>> elements)
            {
                foreach (Tuple<string, float, Color> currentEntry in elements)
                {
                    barChart.CreateElement(currentEntry);
                }
            }
        }
        static void FontSizePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is BarChartUI barChart))
                return;

            // Without a component the new size is stored in the bindable property but is not
            // applied to any chart.
            if (barChart.BarChartComponent == null)
            {
                return;
            }
            barChart.BarChartComponent.FontSize = (float)newValue;
            barChart.OnPropertyChanged(nameof(BarChartUI.FontSize));
        }

        #endregion Changed Methods

        #region Methods

        void CreateElement(Tuple<string, float, Color> element)
        {
            BarChartComponent.Add(element);
        }

        void RemoveElement(Tuple<string, float, Color> element)
        {
            BarChartComponent.Remove(element);
        }

        void ReplaceElement(Tuple<string, float, Color> elementOld, Tuple<string, float, Color> elementNew)
        {
            // The new element takes the slot that the old element occupies in the component, not
            // the index reported by the collection event.
            BarChartComponent.Replace(elementNew, BarChartComponent.IndexOf(elementOld));
        }

        void ClearChart()
        {
            BarChartComponent.Clear();
        }

        #endregion Methods

        #region Notify
        void ElementsCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // NewStartingIndex keeps the component in step with the collection: adding two
                    // items at index 3 inserts them at 3 and 4.
                    var index = e.NewStartingIndex;
                    foreach (Tuple<string, float, Color> currentEntry in e.NewItems)
                    {
                        BarChartComponent.Insert(index++, currentEntry);
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    // NewItems is gathered here so that entries listed as both new and old are not
                    // removed.
                    ObservableCollection<Tuple<string, float, Color>> newItems = new ObservableCollection<Tuple<string, float, Color>>();

                    if (e.NewItems != null)
                    {
                        foreach (Tuple<string, float, Color> item in e.NewItems)
                        {
                            newItems.Add(item);
                        }
                    }

                    ObservableCollection<Tuple<string, float, Color>> oldItems = new ObservableCollection<Tuple<string, float, Color>>();
                    if (e.OldItems != null)
                    {
                        foreach (Tuple<string, float, Color> item in e.OldItems)
                        {
                            oldItems.Add(item);
                        }
                    }

                    // Except yields distinct elements and compares tuples by value, so if OldItems
                    // holds two equal tuples, RemoveElement runs only once.
                    foreach (Tuple<string, float, Color> currentEntry in oldItems.Except(newItems))
                    {
                        RemoveElement(currentEntry);
                    }

                    break;
                case NotifyCollectionChangedAction.Reset:
                    // ObservableCollection.Clear raises Reset, which has no item lists, so the
                    // whole chart is cleared.
                    ClearChart();
                    break;
                case NotifyCollectionChangedAction.Replace:
                    // OldItems[i] is paired with NewItems[i]. An indexer assignment supplies one
                    // of each.
                    for(int i = 0; i < e.NewItems.Count; i++)
                    {
                        ReplaceElement((Tuple<string, float, Color>)e.OldItems[i], (Tuple<string, float, Color>)e.NewItems[i]);
                    }
                    break;
            }
        }

        #endregion Notify

        /// <summary>
        /// Returns the same component as BarChartComponent, so both properties always refer to one
        /// chart instance.
        /// </summary>
        protected override Component BareComponent
        {
            get { return BarChartComponent; }
        }
    }
}
