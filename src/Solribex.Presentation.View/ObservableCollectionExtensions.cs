using System.Collections.ObjectModel;

namespace Solribex.Presentation.View
{
    /// <summary>
    /// Helpers on the observable collections the presentation models bind.
    /// </summary>
    public static class ObservableCollectionExtensions
    {
        /// <summary>
        /// Removes the last item of <paramref name="colecao"/>; does nothing when it is empty.
        /// </summary>
        public static void RemoveLast<T>(this ObservableCollection<T> colecao)
        {
            if (colecao.Count > 0)
                colecao.RemoveAt(colecao.Count - 1);
        }
    }
}
