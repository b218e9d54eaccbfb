namespace Solribex.Mathematics.Model.Drawing
{
    /// <summary>
    /// How a primitive is stroked: line width, colour and antialiasing.
    /// </summary>
    public class Paint
    {
        public Paint(double strokeWidth, Color color, bool isAntialias = false)
        {
            StrokeWidth = strokeWidth;
            Color = color;
            IsAntialias = isAntialias;
        }

        /// <summary>
        /// Width of the stroke, in pixels (0 is the thinnest line).
        /// </summary>
        public double StrokeWidth { get; }

        public Color Color { get; }

        public bool IsAntialias { get; }
    }
}
