using System;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Presentation.View.Components.Relatorio.Strategies;

namespace Solribex.Presentation.View.Components.Maquina.Legendas
{
    /// <summary>
    /// Legend of the example layers: the range from the minimum to the maximum is cut into equal steps and
    /// every value of a step takes that step's colour, from the first colour to the second.
    /// </summary>
    public class LegendaExample : LegendaAscendingCustomStrategy
    {
        readonly int passos;

        /// <param name="de">Colour of the first step.</param>
        /// <param name="para">Colour of the last step.</param>
        /// <param name="minimo">Value where the first step begins.</param>
        /// <param name="maximo">Value where the last step ends.</param>
        /// <param name="passos">Number of steps (at least 1).</param>
        /// <param name="descendente">The colours go from <paramref name="para"/> to <paramref name="de"/> instead.</param>
        public LegendaExample(Color de, Color para, double minimo, double maximo, int passos, bool descendente)
            : base(descendente ? para : de, descendente ? de : para, minimo, maximo)
        {
            this.passos = Math.Max(1, passos);
        }

        protected override double Fracao(double valor)
        {
            if (passos == 1)
                return 0;
            int passo = Math.Min((int)(base.Fracao(valor) * passos), passos - 1);
            return (double)passo / (passos - 1);
        }
    }
}
