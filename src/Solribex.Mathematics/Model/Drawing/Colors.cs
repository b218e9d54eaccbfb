/*
 * Named colours with alpha 255, so every one is opaque. Each value is built once, when the class
 * initialises, and every read returns that stored value.
 */
namespace Solribex.Mathematics.Model.Drawing
{
    /// <summary>
    /// Named opaque colours.
    /// </summary>
    public static class Colors
    {
        public static Color Black { get; } = new Color(255, 0, 0, 0);

        public static Color Blue { get; } = new Color(255, 0, 0, 255);

        public static Color Chocolate { get; } = new Color(255, 210, 105, 30);

        /// <summary>
        /// The green channel here is 128, not 255.
        /// </summary>
        public static Color Green { get; } = new Color(255, 0, 128, 0);

        public static Color Red { get; } = new Color(255, 255, 0, 0);
    }
}
