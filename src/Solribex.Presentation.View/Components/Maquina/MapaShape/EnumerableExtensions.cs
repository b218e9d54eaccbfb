using System;
using System.Collections.Generic;
using System.Linq;

namespace Solribex.Presentation.View.Components.Maquina.MapaShape
{
    /// <summary>
    /// Sequence helpers the map control uses to find implement sections.
    /// </summary>
    public static class EnumerableExtensions
    {
        /// <summary>
        /// The indexes of the items that match, in order.
        /// </summary>
        public static IEnumerable<int> IndexesOf<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            return source.Select((item, index) => (item, index)).Where(x => predicate(x.item)).Select(x => x.index);
        }

        /// <summary>
        /// The items of the inner sequences, one after the other.
        /// </summary>
        public static IEnumerable<T> Flatten<T>(this IEnumerable<IEnumerable<T>> source)
        {
            return source.SelectMany(x => x);
        }
    }
}
