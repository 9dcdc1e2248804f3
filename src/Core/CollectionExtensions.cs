using System.Collections.Generic;
using System.Linq;

namespace Belsavel.Core
{
    /// <summary>
    /// Small collection helpers the game uses on lists, sequences and dictionaries.
    /// </summary>
    public static class CollectionExtensions
    {
        public static bool IsEmpty<T>(this IEnumerable<T> source)
        {
            return !source.Any();
        }

        /// <summary>The first element, or the default when there is none.</summary>
        public static T GetFirst<T>(this IEnumerable<T> source)
        {
            return source.FirstOrDefault();
        }

        public static void AddIfNotNull<T>(this ICollection<T> collection, T item) where T : class
        {
            if (item != null)
            {
                collection.Add(item);
            }
        }

        /// <summary>Adds every element of the range, which must be given.</summary>
        public static void AddRequiredRange<T>(this List<T> list, IEnumerable<T> range)
        {
            list.AddRange(range);
        }

        /// <summary>Sets the key's value, adding the key when it is new.</summary>
        public static void Update<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key, TValue value)
        {
            dictionary[key] = value;
        }
    }
}
