/*
 * Extension methods that return the zero-based position of the first entry whose key or value
 * equals the given one. They walk the dictionary in its enumeration order and return -1 when
 * nothing matches.
 */
using System.Collections.Generic;

namespace Marine
{
    public static class DictionaryExtensions
    {
        public static int IndexByKey<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key)
        {
            int index = 0;
            // This is a linear scan in which the index counts the entries visited, so for entries
            // enumerated as a, b, c, a lookup of c returns 2.
            foreach (var keyValuePair in dictionary)
            {
                if (keyValuePair.Key.Equals(key))
                {
                    return index;
                }
                index++;
            }
            return -1;
        }

        public static int IndexByValue<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TValue value)
        {
            var index = 0;
            foreach (var keyValuePair in dictionary)
            {
                if (keyValuePair.Value.Equals(value))
                {
                    return index;
                }
                index++;
            }
            return -1;
        }
    }
}
