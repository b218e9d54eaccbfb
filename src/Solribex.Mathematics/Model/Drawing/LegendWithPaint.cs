using System;

namespace Solribex.Mathematics.Model.Drawing
{
    /// <summary>
    /// Legend of a layer: gives the colour a value is painted with.
    /// </summary>
    public abstract class LegendWithPaint
    {
        /// <summary>
        /// Colour of the value <paramref name="valor"/>.
        /// </summary>
        public abstract Color ObterCor(double valor);

        /// <summary>
        /// Colour at <paramref name="fracao"/> (0 to 1, clamped) of the way from <paramref name="de"/> to <paramref name="para"/>, channel by channel.
        /// </summary>
        protected static Color Interpolar(Color de, Color para, double fracao)
        {
            double t = double.IsNaN(fracao) ? 0 : Math.Clamp(fracao, 0, 1);
            return new Color(
                Canal(de.Alpha, para.Alpha, t),
                Canal(de.Red, para.Red, t),
                Canal(de.Green, para.Green, t),
                Canal(de.Blue, para.Blue, t));
        }

        static int Canal(byte de, byte para, double t) => (int)Math.Round(de + (para - de) * t);
    }
}
