using Solribex.Mathematics.Model.Dimensions.Length;
using Solribex.Mathematics.Model.Geographic;

namespace Solribex.Presentation.View.Components.Guide
{
    /// <summary>
    /// Line a machine follows: for the machine's position it finds the edge being followed and the signed
    /// distance to it, in the direction of travel (from the first point to the last, or back when reversed).
    /// </summary>
    public class GeoPolyLine2DNavegable
    {
        readonly GeoEdge2D[] arestas;
        bool reversed;
        Position2D? posicao;

        #region Constructors
        public GeoPolyLine2DNavegable(GeoPolyLine2D linha)
        {
            arestas = linha.GetLinesEdge();
        }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// Edge nearest the last position, pointing in the direction of travel; null before a position or on a line without edges.
        /// </summary>
        public GeoEdge2D? Aresta { get; private set; }

        /// <summary>
        /// Distance from the last position to the line of <see cref="Aresta"/>, positive to the right of the
        /// direction of travel and negative to the left.
        /// </summary>
        public Metre DistanceToCross { get; private set; }
        #endregion Properties

        /// <summary>
        /// Takes the machine's new position: finds the nearest edge (the later one in the direction of travel on a tie)
        /// and the distance to cross.
        /// </summary>
        public void UpdatePostion(Position2D posicao)
        {
            this.posicao = posicao;
            Aresta = null;
            DistanceToCross = Metre.Zero;

            Metre menor = default;
            for (int i = 0; i < arestas.Length; i++)
            {
                GeoEdge2D aresta = reversed
                    ? new GeoEdge2D(arestas[arestas.Length - 1 - i].EndPoint, arestas[arestas.Length - 1 - i].StartPoint)
                    : arestas[i];
                Metre distancia = aresta.ToPolyline().Distance(posicao);
                if (Aresta is null || distancia <= menor)
                {
                    menor = distancia;
                    Aresta = aresta;
                }
            }

            if (Aresta is GeoEdge2D atual)
                DistanceToCross = atual.DistanceToCross(posicao).Metre;
        }

        /// <summary>
        /// Reverses the direction of travel: the edge turns round and the distance changes sign.
        /// </summary>
        public void ChangeReversedDirection()
        {
            reversed = !reversed;
            if (posicao is Position2D ultima)
                UpdatePostion(ultima);
        }
    }
}
