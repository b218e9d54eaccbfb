using System.Collections.Generic;

namespace Solribex.Presentation.View.Components.Relatorio
{
    /// <summary>
    /// Values of the sensors (the columns of a shape) read at one item of a layer.
    /// </summary>
    public class Sensors
    {
        readonly float[] valores;

        public Sensors(float[] valores)
        {
            this.valores = valores ?? new float[0];
        }

        /// <summary>
        /// The values, one per column.
        /// </summary>
        public IReadOnlyList<float> Valores => valores;

        /// <summary>
        /// Value of the given column; 0 when the item has no such column.
        /// </summary>
        internal float Valor(int coluna)
        {
            return coluna >= 0 && coluna < valores.Length ? valores[coluna] : 0f;
        }
    }
}
