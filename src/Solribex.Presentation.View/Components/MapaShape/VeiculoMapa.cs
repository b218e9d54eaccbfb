using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Solribex.Mathematics.Model.Geographic;

namespace Solribex.Presentation.View.Components.MapaShape
{
    /// <summary>
    /// A vehicle drawn on the map: the device it stands for, where it is and where it heads.
    /// </summary>
    public class VeiculoMapa
    {
        internal VeiculoMapa(object dispositivo, Position2D posicao, ArcDegree heading)
        {
            Dispositivo = dispositivo;
            Posicao = posicao;
            Heading = heading;
        }

        public object Dispositivo { get; }

        public Position2D Posicao { get; internal set; }

        public ArcDegree Heading { get; internal set; }
    }
}
