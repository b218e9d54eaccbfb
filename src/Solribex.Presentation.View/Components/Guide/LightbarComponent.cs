using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Drawing.Presentation;

namespace Solribex.Presentation.View.Components.Guide
{
    /// <summary>
    /// Light bar that shows how far the machine is from the line it follows.
    /// </summary>
    public class LightbarComponent : Component
    {
        int position;
        float distance;
        int arrowSpacing = 30;
        int line;
        bool useMeter;

        public LightbarComponent(SinglePrecisionScreenFactory screenFactory)
        {
        }

        /// <summary>
        /// Position of the lit arrow on the bar.
        /// </summary>
        public int Position
        {
            get => position;
            set { if (position == value) return; position = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Distance to the line, shown beside the bar.
        /// </summary>
        public float Distance
        {
            get => distance;
            set { if (distance == value) return; distance = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Space between two arrows of the bar.
        /// </summary>
        public int ArrowSpacing
        {
            get => arrowSpacing;
            set { if (arrowSpacing == value) return; arrowSpacing = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Number of the line followed.
        /// </summary>
        public int Line
        {
            get => line;
            set { if (line == value) return; line = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Shows the distance in metres.
        /// </summary>
        public bool UseMeter
        {
            get => useMeter;
            set { if (useMeter == value) return; useMeter = value; OnPropertyChanged(); }
        }
    }
}
