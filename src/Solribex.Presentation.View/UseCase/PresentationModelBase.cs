using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Solribex.Presentation.View.UseCase
{
    /// <summary>
    /// Base of the presentation models: notifies its property changes to the page bound to it, and runs with an
    /// input of type <typeparamref name="TIn"/> for a result of type <typeparamref name="TOut"/>.
    /// </summary>
    public abstract class PresentationModelBase<TIn, TOut> : INotifyPropertyChanged
    {
        protected PresentationModelBase()
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Runs the model: <see cref="OnRunStarting"/> with <paramref name="input"/>, then <see cref="OnRunFinishing"/>.
        /// A run that gives no result of its own ends with the default of <typeparamref name="TOut"/>.
        /// </summary>
        public async Task<TOut> RunAsync(TIn input)
        {
            await OnRunStarting(input);
            await OnRunFinishing();
            return default;
        }

        /// <summary>
        /// Prepares the model for a run with <paramref name="input"/>.
        /// </summary>
        protected abstract Task OnRunStarting(TIn input);

        /// <summary>
        /// Ends a run.
        /// </summary>
        protected abstract Task OnRunFinishing();

        /// <summary>
        /// Tells the bound page that the property <paramref name="propertyName"/> (the caller when not given) changed.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
