namespace Solribex.Mathematics.Model.Drawing
{
    /// <summary>
    /// Legend that paints every value with the same colour.
    /// </summary>
    public class LegendaFixa : LegendWithPaint
    {
        readonly Color cor;

        /// <param name="cor">Colour of every value.</param>
        /// <param name="contorno">Paint of the outline; none when null.</param>
        public LegendaFixa(Color cor, Paint contorno = null)
        {
            this.cor = cor;
            Contorno = contorno;
        }

        /// <summary>
        /// Paint of the outline of the primitives (null: no outline).
        /// </summary>
        public Paint Contorno { get; }

        public override Color ObterCor(double valor) => cor;
    }
}
