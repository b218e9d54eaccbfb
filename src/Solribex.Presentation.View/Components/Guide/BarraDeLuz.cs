using System;
using System.Collections.Generic;
using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Drawing.Presentation;
using Solribex.Mathematics.Model.Dimensions.Length;

namespace Solribex.Presentation.View.Components.Guide
{
    /// <summary>
    /// Light bar of circles that shows on which side of the line the machine is, and how far:
    /// the middle circle lights up on the line, and one more circle per metre lights up from the middle
    /// towards the side of the machine (left for a negative distance, right for a positive one).
    /// </summary>
    public class BarraDeLuz : Component
    {
        #region Constants
        /// <summary>
        /// Circles on each side of the middle one.
        /// </summary>
        const int CirculosPorLado = 10;

        /// <summary>
        /// Distance, in metres, that each circle of a side stands for.
        /// </summary>
        const double MetrosPorCirculo = 1d;
        #endregion Constants

        /// <summary>
        /// 21 slots: index 10 is the middle circle, index 10-k is the k-th circle to the left and
        /// index 10+k the k-th to the right.
        /// </summary>
        readonly bool[] circulos = new bool[2 * CirculosPorLado + 1];
        readonly IReadOnlyList<bool> circulosAcesos;

        #region Constructors
        public BarraDeLuz(SinglePrecisionScreenFactory screenFactory)
        {
            // Starts in the state a distance under half a metre gives, so such a first call
            // changes nothing and raises no event.
            circulos[CirculosPorLado] = true;
            // A read-only view over the same array, so readers see every update without a new list
            // and cannot write into it.
            circulosAcesos = Array.AsReadOnly(circulos);
        }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// Which circles are lit, from the leftmost to the rightmost (21 circles, the middle one at index 10).
        /// </summary>
        public IReadOnlyList<bool> CirculosAcesos => circulosAcesos;
        #endregion Properties

        /// <summary>
        /// Lights the circles for the signed distance from the line: one circle per metre of |distance|
        /// (rounded, at most 10) from the middle towards the side of the sign;
        /// only the middle one when that rounds to none.
        /// </summary>
        public void SetCirclesVisibilityAccordingToDistance(Metre distance)
        {
            double metros = distance.Value;
            // Rounds away from zero and caps at 10: 0.5 m gives 1, 2.6 gives 3, -4.2 gives 4, 55
            // gives 10; NaN gives 0.
            int acesos = double.IsNaN(metros)
                ? 0
                : (int)Math.Min(CirculosPorLado, Math.Round(Math.Abs(metros) / MetrosPorCirculo, MidpointRounding.AwayFromZero));
            // Nonzero only when some circle is lit, and then |metros| is at least 0.5, so the sign
            // is never 0.
            int lado = acesos == 0 ? 0 : Math.Sign(metros);

            bool mudou = false;
            for (int i = 0; i < circulos.Length; i++)
            {
                // Steps from the middle towards the machine's side; for example side -1 and i = 7
                // give step 3.
                int passo = (i - CirculosPorLado) * lado;
                bool aceso = acesos == 0 ? i == CirculosPorLado : passo >= 1 && passo <= acesos;
                // The event is raised at most once per call, and only if some circle changed.
                mudou |= circulos[i] != aceso;
                circulos[i] = aceso;
            }
            if (mudou)
                OnPropertyChanged(nameof(CirculosAcesos));
        }
    }
}
