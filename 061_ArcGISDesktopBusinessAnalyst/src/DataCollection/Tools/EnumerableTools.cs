using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection.Tools
{
    /// <summary>
    /// Various methods used to manipulate with generic collections require for arcgis OM object model
    /// </summary>
    internal static class EnumerableTools
    {
        #region StaticMethods
        /// <summary>
        /// Returns IEnumerable of required length filled with items created ty the provided function
        /// </summary>
        /// <typeparam name="T">Type of enumerable items</typeparam>
        /// <param name="count">the length of the required enumerable</param>
        /// <param name="getItem">function used to get items</param>
        /// <returns>the enumerable of required lngth filled with items created ty the provided function</returns>
        public static IEnumerable<T> MakeSequence<T>(int count, Func<int, T> getItem)
        {
            // Lazy: getItem runs again on every enumeration, with indexes 0 to count-1 in order. A
            // zero or negative count yields an empty sequence.
            for (var i = 0; i < count; ++i)
                yield return getItem(i);
        }

        /// <summary>
        /// Returns IEnumerable of required length filled with items created ty the provided function
        /// </summary>
        /// <typeparam name="T">Type of enumerable items</typeparam>
        /// <param name="count">the length of the required enumerable</param>
        /// <param name="getItem">function used to get items</param>
        /// <returns>the enumerable of required lngth filled with items created ty the provided function</returns>
        public static IEnumerable<T> MakeSequence<T>(long count, Func<long, T> getItem)
        {
            // Same as the int overload, but with a long index. getItem receives 0L to count-1.
            for (var i = 0L; i < count; ++i)
                yield return getItem(i);
        }

        /// <summary>
        /// Returns List of required length filled with items created ty the provided function
        /// </summary>
        /// <typeparam name="T">Type of list items</typeparam>
        /// <param name="count">the length of the required list</param>
        /// <param name="getItem">function used to get items</param>
        /// <returns>the list of required lngth filled with items created ty the provided function</returns>
        public static List<T> MakeList<T>(long count, Func<long, T> getItem)
        {
            // ToList enumerates once, so getItem is called exactly count times. A count of 0 or
            // less gives an empty list.
            return MakeSequence(count, getItem).ToList();
        }

        /// <summary>
        /// Returns List of required length filled with items created ty the provided function
        /// </summary>
        /// <typeparam name="T">Type of list items</typeparam>
        /// <param name="count">the length of the required list</param>
        /// <param name="getItem">function used to get items</param>
        /// <returns>the list of required lngth filled with items created ty the provided function</returns>
        public static List<T> MakeList<T>(int count, Func<int, T> getItem)
        {
            // Materializes the lazy sequence, so later reads of the list never call getItem again.
            return MakeSequence(count, getItem).ToList();
        }
        #endregion
    }
}
