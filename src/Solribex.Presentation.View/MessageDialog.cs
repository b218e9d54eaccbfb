using System.Threading.Tasks;

namespace Solribex.Presentation.View
{
    /// <summary>
    /// Shows a message to the user; the app supplies the dialog of its platform.
    /// </summary>
    public abstract class MessageDialog
    {
        /// <summary>
        /// Shows <paramref name="message"/> under <paramref name="title"/>; ends when the user has seen it.
        /// </summary>
        public abstract Task ShowAsync(string title, string message, EventLevel level);
    }
}
