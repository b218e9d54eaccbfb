// Stand-in for the maker's renderer (Solribex.Drawing): creates the images a screen draws.
namespace Solribex.Drawing.Application
{
    public abstract class ImageFactory
    {
    }
}
