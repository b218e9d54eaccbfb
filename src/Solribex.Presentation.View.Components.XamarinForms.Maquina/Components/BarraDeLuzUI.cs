/*
 * Wraps a BarraDeLuz drawing component as a Xamarin.Forms control and keeps its circles in step
 * with a selected vehicle and a line to follow. When the vehicle is replaced, the control moves
 * its Status listener from the old vehicle to the new one. When the line changes or the vehicle
 * reports a new Status, the line is updated with the vehicle's sensor position. Then the line's
 * current edge is copied into CurrentEdgeToFollow and the circle visibility is set from the line's
 * distance to cross.
 */
using System.ComponentModel;
using Xamarin.Forms;
using Solribex.Drawing.Presentation;
using Solribex.Drawing.Presentation.XF;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.DispositivosTrabalhando;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Presentation.View.Components.Guide;
using Solribex.Mathematics.Model.Dimensions.Length;
using Solribex.Drawing.Engine.SkiaSharp;
using Solribex.Drawing.Engine.SkiaSharp.Screens.SinglePrecision;

namespace Solribex.Presentation.View.Components.XamarinForms.Maquina.Components
{
    public class BarraDeLuzUI : XamarinComponent
    {
        #region Constructors
        /// <summary>
        /// Default construction builds the BarraDeLuz on a SkiaSharp single-precision screen
        /// factory and leaves OpenGL off.
        /// </summary>
        public BarraDeLuzUI()
            : this(new BarraDeLuz(new SkiaSinglePrecisionScreenFactory()), false)
        {

        }
        protected BarraDeLuzUI(BarraDeLuz barraDeLuz, bool useOpenGl)
            : base(useOpenGl)
        {
            BarraDeLuz = barraDeLuz;
        }
        #endregion Constructors

        #region Properties
        public BarraDeLuz BarraDeLuz { get; }

        public static readonly BindableProperty SelectedVehicleProperty =
            BindableProperty.Create(
                propertyName: nameof(SelectedVehicle),
                returnType: typeof(DispositivoTrabalhando),
                declaringType: typeof(BarraDeLuzUI),
                defaultBindingMode: BindingMode.OneWay,
                propertyChanged: SelectedVehiclePropertyChanged
            );
        public DispositivoTrabalhando SelectedVehicle
        {
            get { return (DispositivoTrabalhando)GetValue(SelectedVehicleProperty); }
            set
            {
                // Returning on an equal vehicle avoids a second SetValue and a repeated
                // PropertyChanged for the same value.
                if (Equals(SelectedVehicle, value)) return;
                SetValue(SelectedVehicleProperty, value);
                OnPropertyChanged(nameof(SelectedVehicle));
            }
        }

        public static readonly BindableProperty LineToFollowProperty =
            BindableProperty.Create(
                propertyName: nameof(LineToFollow),
                returnType: typeof(GeoPolyLine2DNavegable),
                declaringType: typeof(BarraDeLuzUI),
                defaultBindingMode: BindingMode.OneWay,
                propertyChanged: LineToFollowPropertyChanged
            );
        public GeoPolyLine2DNavegable LineToFollow
        {
            get { return (GeoPolyLine2DNavegable)GetValue(LineToFollowProperty); }
            set
            {
                if (Equals(LineToFollow, value)) return;
                SetValue(LineToFollowProperty, value);
                OnPropertyChanged(nameof(LineToFollow));
            }
        }

        public static readonly BindableProperty CurrentEdgeToFollowProperty =
            BindableProperty.Create(
                propertyName: nameof(CurrentEdgeToFollow),
                returnType: typeof(GeoEdge2D),
                declaringType: typeof(BarraDeLuzUI),
                defaultBindingMode: BindingMode.OneWay
            );
        public GeoEdge2D? CurrentEdgeToFollow
        {
            get { return (GeoEdge2D)GetValue(CurrentEdgeToFollowProperty); }
            set
            {
                // This property is written from LineToFollow.Aresta on every position update, so
                // the check stops a notification when the edge has not changed between updates.
                if (CurrentEdgeToFollow.Equals(value)) return;
                SetValue(CurrentEdgeToFollowProperty, value);
                OnPropertyChanged(nameof(CurrentEdgeToFollow));
            }
        }
        #endregion Properties

        #region Overriden Properties
        protected override Solribex.Drawing.Presentation.Component BareComponent
        {
            // Hands the wrapped BarraDeLuz to the XamarinComponent base as its BareComponent.
            get { return BarraDeLuz; }
        }
        #endregion Overriden Properties

        /// <summary>
        /// Drives the circle visibility directly, without a line or vehicle: the number is wrapped
        /// in Metre and used as the distance, so 2.5 is treated as 2.5 metres.
        /// </summary>
        public void SetNewAngleToLineTest(double angle)
        {
            BarraDeLuz.SetCirclesVisibilityAccordingToDistance(new Metre(angle));
        }

        #region Changed Methods

        static void SelectedVehiclePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Moving the handler from the old vehicle to the new one means only the current
            // vehicle's changes reach this control, and a replaced vehicle no longer calls into
            // it. Selecting a vehicle recomputes nothing by itself; the next Status change or line
            // change does.
            if (!(bindable is BarraDeLuzUI barraDeLuz) || oldValue == newValue)
                return;

            if (oldValue is DispositivoTrabalhando oldVehicle)
                oldVehicle.PropertyChanged -= barraDeLuz.VehicleStatusOnPropertyChanged;
            if (newValue is DispositivoTrabalhando newVehicle)
                newVehicle.PropertyChanged += barraDeLuz.VehicleStatusOnPropertyChanged;
        }

        static void LineToFollowPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            if (!(bindable is BarraDeLuzUI barraDeLuz) || oldvalue == newvalue)
                return;

            // Both are required, because the position comes from the vehicle while the edge and
            // distance come from the line.
            if (barraDeLuz.LineToFollow == null ||
                barraDeLuz.SelectedVehicle == null)
            {
                return;
            }
            // The line is given the position first, so Aresta and DistanceToCross are read only
            // after it has taken that position in.
            barraDeLuz.LineToFollow.UpdatePostion(barraDeLuz.SelectedVehicle.Status.StatusSensorPosicao.Posicao);
            barraDeLuz.CurrentEdgeToFollow = barraDeLuz.LineToFollow.Aresta;
            barraDeLuz.BarraDeLuz.SetCirclesVisibilityAccordingToDistance(barraDeLuz.LineToFollow.DistanceToCross);

        }

        #endregion Changed Methods

        #region Notify
        void VehicleStatusOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (LineToFollow == null ||
                SelectedVehicle == null)
            {
                return;
            }

            // Only a Status change carries a new sensor position; any other property name from the
            // vehicle is ignored. The steps and their order match LineToFollowPropertyChanged.
            if (e.PropertyName == nameof(DispositivoTrabalhando.Status))
            {
                LineToFollow.UpdatePostion(SelectedVehicle.Status.StatusSensorPosicao.Posicao);
                CurrentEdgeToFollow = LineToFollow.Aresta;
                BarraDeLuz.SetCirclesVisibilityAccordingToDistance(LineToFollow.DistanceToCross);
            }
        }
        #endregion Notify
    }
}
