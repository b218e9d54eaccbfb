using Solribex.Mathematics.Model.Drawing;

namespace Solribex.Presentation.View.Components.Relatorio.Strategies
{
    /// <summary>
    /// Legend whose colour goes from <c>from</c> at <c>minValue</c> to <c>to</c> at <c>maxValue</c> as the value rises.
    /// Values outside the range take the colour of the nearest end.
    /// </summary>
    public class LegendaAscendingCustomStrategy : LegendWithPaint
    {
        readonly Color from;
        readonly Color to;
        readonly double minValue;
        readonly double maxValue;

        public LegendaAscendingCustomStrategy(Color from, Color to, double minValue, double maxValue)
        {
            this.from = from;
            this.to = to;
            this.minValue = minValue;
            this.maxValue = maxValue;
        }

        /// <summary>
        /// Example legend for values from 0 to 100, blue to red.
        /// </summary>
        public static LegendaAscendingCustomStrategy ExampleLegenda3()
        {
            return new LegendaAscendingCustomStrategy(Colors.Blue, Colors.Red, 0, 100);
        }

        public override Color ObterCor(double valor) => Interpolar(from, to, Fracao(valor));

        /// <summary>
        /// Where <paramref name="valor"/> lies between the minimum (0) and the maximum (1), clamped.
        /// </summary>
        protected virtual double Fracao(double valor)
        {
            if (maxValue == minValue)
                return valor < minValue ? 0 : 1;
            double fracao = (valor - minValue) / (maxValue - minValue);
            return fracao < 0 ? 0 : fracao > 1 ? 1 : fracao;
        }
    }
}
