/*
 * Wraps a CompassComponent as a Xamarin.Forms control and forwards four bindable properties to it:
 * UseEnglish, AllDirections, Angle and CompassAngle. Each property's change callback copies the
 * new value onto the component and raises PropertyChanged for that property. Angle also flows the
 * other way. The control listens to the component from construction onward and writes the
 * component's Angle back whenever the component reports that property changed. The setter's
 * equality check ends that round trip, because the value written back is the one already held.
 */
using System;
using System.ComponentModel;
using Solribex.Drawing.Presentation;
using Solribex.Drawing.Presentation.XF;
using Solribex.Presentation.View.Components.Guide;
using Xamarin.Forms;
using Solribex.Drawing.Engine.SkiaSharp;
using Solribex.Drawing.Engine.SkiaSharp.Screens.SinglePrecision;

namespace Solribex.Presentation.View.Components.XamarinForms.Maquina.Components
{
    public class CompassUI : XamarinComponent
    {
        CompassComponent CompassComponent { get; }

        #region Constructors

        /// <summary>
        /// Default construction uses a SkiaSharp single-precision screen factory with OpenGL off;
        /// the public overload lets a caller supply its own component and rendering choice.
        /// </summary>
        public CompassUI()
            : this(new CompassComponent(new SkiaSinglePrecisionScreenFactory()), false)
        {

        }
        public CompassUI(CompassComponent compassComponent, bool useOpenGl)
            : base(useOpenGl)
        {
            CompassComponent = compassComponent;
            // Subscribing in the constructor means Angle changes made on the component side are
            // picked up as soon as the control exists, before any binding is applied.
            CompassComponent.PropertyChanged += OnCompassComponentPropertyChanged;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// <see cref="BindableProperty"/> for USE English
        /// </summary>
        public static readonly BindableProperty UseEnglishProperty =
            BindableProperty.Create(
                propertyName: nameof(UseEnglish),
                returnType: typeof(bool),
                declaringType: typeof(CompassUI),
                defaultValue: false,
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: UseEnglishPropertyChanged
                );
        /// <summary>
        /// Starts as false. With the TwoWay default binding, a value set on the control also flows
        /// back to a bound source.
        /// </summary>
        public bool UseEnglish
        {
            get { return (bool)GetValue(UseEnglishProperty); }
            set
            {
                if (UseEnglish == value) return;
                SetValue(UseEnglishProperty, value);
                OnPropertyChanged(nameof(UseEnglish));
            }
        }

        /// <summary>
        /// <see cref="BindableProperty"/> for ALL DIRECTIONS
        /// </summary>
        public static readonly BindableProperty AllDirectionsProperty =
            BindableProperty.Create(
                propertyName: nameof(AllDirections),
                returnType: typeof(bool),
                declaringType: typeof(CompassUI),
                defaultValue: true,
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: AllDirectionsPropertyChanged
                );
        /// <summary>
        /// Starts as true, unlike UseEnglish, so the component is asked for all directions once
        /// this value is forwarded.
        /// </summary>
        public bool AllDirections
        {
            get { return (bool)GetValue(AllDirectionsProperty); }
            set
            {
                if (AllDirections == value) return;
                SetValue(AllDirectionsProperty, value);
                OnPropertyChanged(nameof(AllDirections));
            }
        }

        /// <summary>
        /// <see cref="BindableProperty"/> for ANGLE
        /// </summary>
        public static readonly BindableProperty AngleProperty =
            BindableProperty.Create(
                propertyName: nameof(Angle),
                returnType: typeof(float),
                declaringType: typeof(CompassUI),
                defaultValue: 0f,
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: AnglePropertyChanged
                );
        /// <summary>
        /// Angle of inclination between the forward direction of the machine and the North (north correction)
        /// </summary>
        public float Angle
        {
            get { return (float)GetValue(AngleProperty); }
            set
            {
                // Float comparison is exact, so values that differ only by rounding still count as
                // a change and are forwarded.
                if (Angle == value) return;
                SetValue(AngleProperty, value);
                OnPropertyChanged(nameof(Angle));
            }
        }

        /// <summary>
        /// <see cref="BindableProperty"/> for COMPASS ANGLE
        /// </summary>
        public static readonly BindableProperty CompassAngleProperty =
            BindableProperty.Create(
                propertyName: nameof(CompassAngle),
                returnType: typeof(float),
                declaringType: typeof(CompassUI),
                defaultValue: 0f,
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: CompassAnglePropertyChanged
                );

        public float CompassAngle
        {
            get { return (float)GetValue(CompassAngleProperty); }
            set
            {
                if (CompassAngle == value) return;
                SetValue(CompassAngleProperty, value);
                OnPropertyChanged(nameof(CompassAngle));
            }
        }
        #endregion Properties

        #region Overriden Properties
        /// <summary>
        /// Hands the CompassComponent to the XamarinComponent base as its BareComponent.
        /// </summary>
        protected override Solribex.Drawing.Presentation.Component BareComponent
        {
            get { return CompassComponent; }
        }

        #endregion Overriden Properties

        #region Changed Methods

        static void UseEnglishPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Callbacks for anything other than a CompassUI are ignored. A callback that arrives
            // without a component leaves the value only on the control.
            if (!(bindable is CompassUI compass))
                return;

            if (compass.CompassComponent == null)
            {
                return;
            }
            // Convert.ToBoolean turns the boxed value back into a bool; a null would become false.
            compass.CompassComponent.UseEnglish = Convert.ToBoolean(newValue);
            compass.OnPropertyChanged(nameof(UseEnglish));
        }

        static void AllDirectionsPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is CompassUI compass))
                return;

            if (compass.CompassComponent == null)
            {
                return;
            }
            // Same forwarding as UseEnglish, so the component's AllDirections always mirrors the
            // last value set on the control.
            compass.CompassComponent.AllDirections = Convert.ToBoolean(newValue);
            compass.OnPropertyChanged(nameof(AllDirections));
        }

        static void AnglePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is CompassUI compass))
                return;

            if (compass.CompassComponent == null)
            {
                return;
            }
            // For example, binding Angle to 45 sets the component's Angle to 45. If the component
            // then reports an Angle change, OnCompassComponentPropertyChanged writes 45 back, and
            // the setter returns at once because the value is equal.
            compass.CompassComponent.Angle = (float)newValue;
            compass.OnPropertyChanged(nameof(Angle));
        }

        static void CompassAnglePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is CompassUI compass))
                return;

            if (compass.CompassComponent == null)
            {
                return;
            }
            // CompassAngle flows only from the control to the component; no component change is
            // read back into this property.
            compass.CompassComponent.CompassAngle = (float)newValue;
            compass.OnPropertyChanged(nameof(CompassAngle));
        }

        #endregion Changed Methods

        #region Notify
        void OnCompassComponentPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Angle is mirrored back; reports for any other component property, CompassAngle
            // included, are ignored. When the component changes its Angle on its own, this
            // property follows, and through the TwoWay default so does a bound source.
            if (e.PropertyName == nameof(CompassComponent.Angle))
            {
                Angle = CompassComponent.Angle;
            }
        }
        #endregion Notify
    }
}
