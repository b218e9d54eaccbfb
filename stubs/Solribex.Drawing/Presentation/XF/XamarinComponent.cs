// Stand-in for the maker's renderer (Solribex.Drawing): the Xamarin.Forms view that shows a Component. It draws nothing.
using Xamarin.Forms;

namespace Solribex.Drawing.Presentation.XF
{
    /// <summary>
    /// Xamarin.Forms view that shows a <see cref="Component"/>.
    /// </summary>
    public abstract class XamarinComponent : ContentView
    {
        protected XamarinComponent(bool useOpenGl)
        {
            UseOpenGl = useOpenGl;
        }

        public bool UseOpenGl { get; }

        /// <summary>
        /// The component this view shows.
        /// </summary>
        protected abstract Component BareComponent { get; }
    }
}
