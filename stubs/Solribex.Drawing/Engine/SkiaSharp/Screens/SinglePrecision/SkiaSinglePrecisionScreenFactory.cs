// Stand-in for the maker's renderer (Solribex.Drawing): the SkiaSharp screen factory.
using Solribex.Drawing.Application.Screens.SinglePrecision;

namespace Solribex.Drawing.Engine.SkiaSharp.Screens.SinglePrecision
{
    public class SkiaSinglePrecisionScreenFactory : SinglePrecisionScreenFactory
    {
    }
}
