/*
 * Wraps a MapaComponent given at construction and exposes map operations to a Xamarin.Forms view;
 * its methods forward to that component. Layer clear and show/hide methods pair a
 * LayerPrimitiveKdTree member with a caller's index, and several methods are aliases that call
 * other methods here. The only state of its own is two index properties, and only ClearAllVehicles
 * writes one of them, resetting it to -1. A static property-changed callback moves the component's
 * selected vehicle when a bound GPS position changes.
 */
using Solribex.Drawing.Presentation;
using Solribex.Drawing.Presentation.XF;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Presentation.View.Components.MapaShape;
using Xamarin.Forms;

namespace Solribex.Presentation.View.Components.XamarinForms
{
    /// <summary>
    /// Xamarin.Forms view of a <see cref="MapaComponent"/>: it counts the vehicles and implements it put on the map
    /// and clears, shows and hides the map's layers and images.
    /// </summary>
    public class MapaShapeUI : XamarinComponent
    {
        /// <summary>
        /// AddBandeira passes this name to the component as the image key, so every flag uses the
        /// same key.
        /// </summary>
        const string Bandeira = "Bandeira";

        #region Constructors

        /// <summary>
        /// Protected, so only subclasses create this view; useOpenGl goes to the base class, and
        /// the component must be non-null because every method dereferences it.
        /// </summary>
        protected MapaShapeUI(MapaComponent mapaComponent, bool useOpenGl)
            : base(useOpenGl)
        {
            MapaComponent = mapaComponent;
        }

        #endregion Constructors

        #region Propriedades Publicas

        /// <summary>
        /// Set only in the constructor, so every call from this view reaches the same component.
        /// </summary>
        public MapaComponent MapaComponent { get; }

        /// <summary>Index of the last vehicle put on the map (-1: none).</summary>
        public int CurrentVehiclesIndex { get; protected set; } = -1;

        /// <summary>Index of the last implement put on the map (-1: none).</summary>
        public int CurrentImplementIndex { get; protected set; } = -1;

        /// <summary>
        /// Hands the same component to the base class under its base type.
        /// </summary>
        protected override Component BareComponent => MapaComponent;

        #endregion Propriedades Publicas

        #region Vehicles

        /// <summary>
        /// The index is reset after the component clears, so it reads -1 ("none"); an override that
        /// skips the base call leaves it naming a vehicle that is gone.
        /// </summary>
        protected virtual void ClearAllVehicles()
        {
            MapaComponent.ClearAllVehicles();
            CurrentVehiclesIndex = -1;
        }

        /// <summary>Turns the selected vehicle and, with it, the map (navigation mode).</summary>
        public void RotateVehicleNavigationModeAbsoluteAngle(ArcDegree angulo)
        {
            // The vehicle is rotated first and the map rotation is then set to the same angle, so
            // vehicle and map stay aligned.
            MapaComponent.RotateVehicle(angulo, -1);
            MapaComponent.RotacaoMapa = angulo;
        }

        /// <summary>Turns a vehicle (-1: the selected one) on a map that keeps North up (compass mode).</summary>
        public void RotateVehicleCompasAbsoluteAngle(ArcDegree angulo, int vehicleIndex)
        {
            // Unlike navigation mode, RotacaoMapa is left unchanged, so only the vehicle turns.
            MapaComponent.RotateVehicle(angulo, vehicleIndex);
        }

        /// <summary>
        /// Has the shape of a BindableProperty change callback. Because it is static it must cast
        /// bindable, and a bindable of any other type is ignored. Equal old and new values return
        /// early, skipping both the move and the notification.
        /// </summary>
        protected static void SelectedVehiclePosicaoGpsPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is MapaShapeUI viewInstance)
            {
                if (Equals(oldValue, newValue))
                    return;

                viewInstance.MapaComponent.MoveSelectedVehicle((Position2D)newValue);
                // Raised after the move, so anything reacting to the notification sees the map
                // already updated.
                viewInstance.OnPropertyChanged("SelectedVehiclePosicaoGps");
            }
        }

        #endregion Vehicles

        #region Images

        /// <summary>Puts a flag at the position.</summary>
        public void AddBandeira(Position2D position)
        {
            // Each call adds another image under the shared flag key at the given position.
            MapaComponent.AddImage(Bandeira, position);
        }

        public void ClearAllImages()
        {
            // Removes images from the component, including flags added by AddBandeira.
            MapaComponent.ClearAllImages();
        }

        #endregion Images

        #region Clear

        /// <summary>
        /// onlyMarked is passed through unchanged, and the component decides what counts as marked.
        /// </summary>
        public void ClearPontosPrimitives(bool onlyMarked) => MapaComponent.ClearPontosPrimitives(onlyMarked);

        public void ClearPolyLinePrimitives(bool onlyMarked) => MapaComponent.ClearPolyLinePrimitives(onlyMarked);

        public void ClearPolygonoPrimitives(bool onlyMarked) => MapaComponent.ClearPolygonoPrimitives(onlyMarked);

        public void ClearPontosArrayPrimitives(bool onlyMarked) => MapaComponent.ClearPontosArrayPrimitives(onlyMarked);

        public void ClearPolylinesArrayPrimitives(bool onlyMarked) => MapaComponent.ClearPolylinesArrayPrimitives(onlyMarked);

        public void ClearPolygonArrayPrimitives(bool onlyMarked) => MapaComponent.ClearPolygonArrayPrimitives(onlyMarked);

        /// <summary>
        /// Each ClearSpecificLayer method pairs one layer kind with the index and calls
        /// LimparLayer. How an out-of-range index is handled is left to the component.
        /// </summary>
        public void ClearSpecificLayerPontos(int index) => MapaComponent.LimparLayer(MapaComponent.LayerPrimitiveKdTree.Pontos, index);

        public void ClearSpecificLayerPolyline(int index) => MapaComponent.LimparLayer(MapaComponent.LayerPrimitiveKdTree.PolyLine, index);

        public void ClearSpecificLayerPolygon(int index) => MapaComponent.LimparLayer(MapaComponent.LayerPrimitiveKdTree.Polygono, index);

        public void ClearSpecificLayerPontosArray(int index) => MapaComponent.LimparLayer(MapaComponent.LayerPrimitiveKdTree.PontosArray, index);

        public void ClearSpecificLayerPolylineArray(int index) => MapaComponent.LimparLayer(MapaComponent.LayerPrimitiveKdTree.PolylineArray, index);

        public void ClearSpecificLayerPolygonResumido(int index) => MapaComponent.LimparLayer(MapaComponent.LayerPrimitiveKdTree.PolygonResumido, index);

        /// <summary>Empties the layer of points of an alarm collection.</summary>
        public void ClearSpecificColecaoApontamentoAlarme(int index) => ClearSpecificLayerPontos(index);

        /// <summary>
        /// Like the method above, this clears the plain Pontos layer at the same index, not a
        /// PolygonResumido layer.
        /// </summary>
        public void ClearSpecificColecaoApontamentoAlarmeResumido(int index) => ClearSpecificLayerPontos(index);

        /// <summary>
        /// The mutable variants address separate layer kinds, so index 0 here and index 0 in
        /// ClearSpecificLayerPontos name different layers.
        /// </summary>
        public void ClearSpecificLayerPontosMutable(int index) => MapaComponent.LimparLayer(MapaComponent.LayerPrimitiveKdTree.PontosMutable, index);

        public void ClearSpecificLayerPolylineMutable(int index) => MapaComponent.LimparLayer(MapaComponent.LayerPrimitiveKdTree.PolylineMutable, index);

        public void ClearSpecificLayerPolygonMutable(int index) => MapaComponent.LimparLayer(MapaComponent.LayerPrimitiveKdTree.PolygonoMutable, index);

        /// <summary>Empties the points of a mutable layer of points.</summary>
        public void ClearSpecificLayerPontosMutablePontos(int index) => ClearSpecificLayerPontosMutable(index);

        /// <summary>
        /// Alias with no logic of its own: it clears the whole mutable polyline layer at the index.
        /// </summary>
        public void ClearSpecificLayerPolylineMutablePolyline(int index) => ClearSpecificLayerPolylineMutable(index);

        public void ClearSpecificLayerPolygonMutablePolygon(int index) => ClearSpecificLayerPolygonMutable(index);

        #endregion Clear

        #region Show/Hide

        /// <summary>
        /// visivel goes straight to MostrarLayer as its third argument, so one method both shows
        /// and hides.
        /// </summary>
        public void ShowHideSpecificLayerPontos(int index, bool visivel) => MapaComponent.MostrarLayer(MapaComponent.LayerPrimitiveKdTree.Pontos, index, visivel);

        public void ShowHideSpecificLayerPolyline(int index, bool visivel) => MapaComponent.MostrarLayer(MapaComponent.LayerPrimitiveKdTree.PolyLine, index, visivel);

        public void ShowHideSpecificLayerPolygono(int index, bool visivel) => MapaComponent.MostrarLayer(MapaComponent.LayerPrimitiveKdTree.Polygono, index, visivel);

        public void ShowHideSpecificLayerPontosArray(int index, bool visivel) => MapaComponent.MostrarLayer(MapaComponent.LayerPrimitiveKdTree.PontosArray, index, visivel);

        public void ShowHideSpecificLayerPolylineArray(int index, bool visivel) => MapaComponent.MostrarLayer(MapaComponent.LayerPrimitiveKdTree.PolylineArray, index, visivel);

        public void ShowHideSpecificLayerPolygonResumido(int index, bool visivel) => MapaComponent.MostrarLayer(MapaComponent.LayerPrimitiveKdTree.PolygonResumido, index, visivel);

        /// <summary>
        /// Despite the Pontual name, this targets the PontosMutable layer kind.
        /// </summary>
        public void ShowHideSpecificLayerPontualMutable(int index, bool visivel) => MapaComponent.MostrarLayer(MapaComponent.LayerPrimitiveKdTree.PontosMutable, index, visivel);

        public void ShowHideSpecificLayerPolylineMutable(int index, bool visivel) => MapaComponent.MostrarLayer(MapaComponent.LayerPrimitiveKdTree.PolylineMutable, index, visivel);

        /// <summary>
        /// Shows or hides the mutable polygon layer, the same kind that
        /// ClearSpecificLayerPolygonMutable empties.
        /// </summary>
        public void ShowHideSpecificLayerPolygonoMutable(int index, bool visivel) => MapaComponent.MostrarLayer(MapaComponent.LayerPrimitiveKdTree.PolygonoMutable, index, visivel);

        #endregion Show/Hide
    }
}
