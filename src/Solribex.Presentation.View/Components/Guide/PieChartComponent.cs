using Solribex.Drawing.Application.Screens.SinglePrecision;

namespace Solribex.Presentation.View.Components.Guide
{
    /// <summary>
    /// Chart that draws each element as a slice of a pie.
    /// </summary>
    public class PieChartComponent : ChartComponent
    {
        public PieChartComponent(SinglePrecisionScreenFactory screenFactory)
            : base(screenFactory)
        {
        }
    }
}
