// Stand-in for the maker's renderer (Solribex.Drawing): the SkiaSharp image factory.
using Solribex.Drawing.Application;

namespace Solribex.Drawing.Engine.SkiaSharp
{
    public class SkiaImageFactory : ImageFactory
    {
    }
}
