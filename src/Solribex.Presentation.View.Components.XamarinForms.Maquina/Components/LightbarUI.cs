/*
 * A Xamarin.Forms view that exposes five bindable properties and forwards each change to a wrapped
 * LightbarComponent, which it hands to the base XamarinComponent through BareComponent. Writing a
 * property, whether through its CLR setter or through a binding, stores the value, and the static
 * changed callback then copies it into the component and raises PropertyChanged. The parameterless
 * constructor builds the component over a SkiaSharp single-precision screen factory with OpenGL
 * off, while the protected one lets a subclass supply both.
 */
using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Presentation.View.Components.Guide;
using Xamarin.Forms;

namespace Solribex.Presentation.View.Components.XamarinForms.Maquina.Components
{
    public class LightbarUI : Drawing.Presentation.XF.XamarinComponent
    {
        #region Bindable Properties

        /// <summary>
        /// Every property here defaults to two-way binding, so changes made in the view also flow
        /// back to a bound view model.
        /// </summary>
        public static readonly BindableProperty PositionProperty = BindableProperty.Create(
            propertyName: "Position",
            returnType: typeof(int),
            declaringType: typeof(LightbarUI),
            defaultValue: 0,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: PositionPropertyChanged
        );

        public static readonly BindableProperty DistanceProperty = BindableProperty.Create(
            propertyName: "Distance",
            returnType: typeof(float),
            declaringType: typeof(LightbarUI),
            defaultValue: 0f,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: DistancePropertyChanged
        );

        /// <summary>
        /// Unlike the other properties, ArrowSpacing starts at 30 rather than zero or false, and
        /// the component only receives that value once the property changes.
        /// </summary>
        public static readonly BindableProperty ArrowSpacingProperty = BindableProperty.Create(
            propertyName: "ArrowSpacing",
            returnType: typeof(int),
            declaringType: typeof(LightbarUI),
            defaultValue: 30,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: ArrowSpacingPropertyChanged
        );

        public static readonly BindableProperty LineProperty = BindableProperty.Create(
            propertyName: "Line",
            returnType: typeof(int),
            declaringType: typeof(LightbarUI),
            defaultValue: 0,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: LinePropertyChanged
        );

        public static readonly BindableProperty UseMeterProperty = BindableProperty.Create(
            propertyName: "UseMeter",
            returnType: typeof(bool),
            declaringType: typeof(LightbarUI),
            defaultValue: false,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: UseMeterPropertyChanged
        );

        #endregion

        /// <summary>
        /// Each CLR wrapper returns early when the value is unchanged, so assigning the same value
        /// raises no notification; bindings call SetValue directly and bypass these setters, which
        /// leaves the static callbacks as the path that updates the component.
        /// </summary>
        public int Position
        {
            get => (int)GetValue(PositionProperty);
            set
            {
                if (Position == value) return;
                SetValue(PositionProperty, value);
                OnPropertyChanged(nameof(Position));
            }
        }

        public float Distance
        {
            get => (float)GetValue(DistanceProperty);
            set
            {
                if (Distance == value) return;
                SetValue(DistanceProperty, value);
                OnPropertyChanged(nameof(Distance));
            }
        }

        public int ArrowSpacing
        {
            get => (int)GetValue(ArrowSpacingProperty);
            set
            {
                if (ArrowSpacing == value) return;
                SetValue(ArrowSpacingProperty, value);
                OnPropertyChanged(nameof(ArrowSpacing));
            }
        }

        public int Line
        {
            get => (int)GetValue(LineProperty);
            set
            {
                if (Line == value) return;
                SetValue(LineProperty, value);
                OnPropertyChanged(nameof(Line));
            }
        }

        public bool UseMeter
        {
            get => (bool)GetValue(UseMeterProperty);
            set
            {
                if (UseMeter == value) return;
                SetValue(UseMeterProperty, value);
                OnPropertyChanged(nameof(UseMeter));
            }
        }

        /// <summary>
        /// The default view draws with SkiaSharp in single precision and passes false so the base
        /// class does not use OpenGL.
        /// </summary>
        public LightbarUI() : this(new LightbarComponent(new Solribex.Drawing.Engine.SkiaSharp.Screens.SinglePrecision.SkiaSinglePrecisionScreenFactory()), false)
        {

        }

        /// <summary>
        /// The component is assigned only after the base constructor has run, so nothing the base
        /// constructor does can reach it through this property yet.
        /// </summary>
        protected LightbarUI(LightbarComponent lightbarComponent, bool useOpenGl) : base(useOpenGl)
        {
            LightbarComponent = lightbarComponent;
        }

        /// <summary>
        /// Get-only, so the component is fixed for the life of the view, and every property
        /// callback writes into this same instance.
        /// </summary>
        public LightbarComponent LightbarComponent { get; }

        /// <summary>
        /// The base class sees the lightbar only through this override, so a subclass that swaps
        /// the component must do it through the protected constructor.
        /// </summary>
        protected override Drawing.Presentation.Component BareComponent => LightbarComponent;

        /// <summary>
        /// Each callback quietly ignores a bindable that is not a LightbarUI and a view whose
        /// component is null, which a subclass could pass in, so in those cases the value is stored
        /// but never reaches a component.
        /// </summary>
        private static void PositionPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is LightbarUI lightbar)) return;
            if (lightbar.LightbarComponent == null)
            {
                return;
            }
            // Convert.ToInt32 accepts any convertible boxed number, for example a boxed long 5
            // becomes 5.
            lightbar.LightbarComponent.Position = System.Convert.ToInt32(newValue);
            lightbar.OnPropertyChanged(nameof(Position));
        }

        private static void DistancePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is LightbarUI lightbar)) return;
            if (lightbar.LightbarComponent == null)
            {
                return;
            }
            // Distance is unboxed with a plain cast rather than Convert, relying on the property's
            // float type so that newValue arrives as a boxed float.
            lightbar.LightbarComponent.Distance = (float)newValue;
            lightbar.OnPropertyChanged(nameof(Distance));
        }

        private static void ArrowSpacingPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is LightbarUI lightbar)) return;
            if (lightbar.LightbarComponent == null)
            {
                return;
            }
            lightbar.LightbarComponent.ArrowSpacing = System.Convert.ToInt32(newValue);
            lightbar.OnPropertyChanged(nameof(ArrowSpacing));
        }

        private static void LinePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is LightbarUI lightbar)) return;
            if (lightbar.LightbarComponent == null)
            {
                return;
            }
            lightbar.LightbarComponent.Line = System.Convert.ToInt32(newValue);
            lightbar.OnPropertyChanged(nameof(Line));
        }

        private static void UseMeterPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is LightbarUI lightbar)) return;
            if (lightbar.LightbarComponent == null)
            {
                return;
            }
            // Convert.ToBoolean turns the boxed value into the flag that the component receives.
            lightbar.LightbarComponent.UseMeter = System.Convert.ToBoolean(newValue);
            lightbar.OnPropertyChanged(nameof(UseMeter));
        }
    }
}
