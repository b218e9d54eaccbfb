using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Drawing.Presentation;

namespace Solribex.Presentation.View.Components.Guide
{
    /// <summary>
    /// Compass that shows the heading of the machine.
    /// </summary>
    public class CompassComponent : Component
    {
        bool useEnglish;
        bool allDirections = true;
        float angle;
        float compassAngle;

        public CompassComponent(SinglePrecisionScreenFactory screenFactory)
        {
        }

        /// <summary>
        /// Letters of the directions in English (N, E, S, W) instead of Portuguese (N, L, S, O).
        /// </summary>
        public bool UseEnglish
        {
            get => useEnglish;
            set { if (useEnglish == value) return; useEnglish = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Shows the intermediate directions (NE, SE...) beside the four main ones.
        /// </summary>
        public bool AllDirections
        {
            get => allDirections;
            set { if (allDirections == value) return; allDirections = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Angle between the forward direction of the machine and the North, in degrees.
        /// </summary>
        public float Angle
        {
            get => angle;
            set { if (angle == value) return; angle = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Angle the compass rose is turned by, in degrees.
        /// </summary>
        public float CompassAngle
        {
            get => compassAngle;
            set { if (compassAngle == value) return; compassAngle = value; OnPropertyChanged(); }
        }
    }
}
