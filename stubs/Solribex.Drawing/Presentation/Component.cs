// Stand-in for the maker's renderer (Solribex.Drawing): a drawable component that notifies its property changes.
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Solribex.Drawing.Presentation
{
    /// <summary>
    /// Component that a screen draws; it tells when one of its properties changes.
    /// </summary>
    public abstract class Component : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
