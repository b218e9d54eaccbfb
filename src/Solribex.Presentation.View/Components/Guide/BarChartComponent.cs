using Solribex.Drawing.Application.Screens.SinglePrecision;

namespace Solribex.Presentation.View.Components.Guide
{
    /// <summary>
    /// Chart that draws each element as a bar.
    /// </summary>
    public class BarChartComponent : ChartComponent
    {
        public BarChartComponent(SinglePrecisionScreenFactory screenFactory)
            : base(screenFactory)
        {
        }
    }
}
