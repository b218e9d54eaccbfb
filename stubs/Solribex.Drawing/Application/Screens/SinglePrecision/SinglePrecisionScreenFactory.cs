// Stand-in for the maker's renderer (Solribex.Drawing): creates the screens components draw on.
namespace Solribex.Drawing.Application.Screens.SinglePrecision
{
    public abstract class SinglePrecisionScreenFactory
    {
    }
}
