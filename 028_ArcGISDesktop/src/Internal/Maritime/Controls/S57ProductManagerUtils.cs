using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Data;

namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
    /// <summary>
    /// Helpers of the S-57 product manager.
    /// </summary>
    internal static class S57ProductManagerUtils
    {
        /// <summary>
        /// Returns false if either string is null; otherwise an ordinal, case-insensitive substring
        /// test.
        /// </summary>
        public static bool ContainsIgnoreCase(string str, string searchStr)
        {
            return S58ErrMgrUtil.ContainsIgnoreCase(str, searchStr);
        }

        /// <summary>
        /// The long and short display strings of a connection, as the products sources show them.
        /// </summary>
        public static Tuple<string, string> GetFormattedConnectionStrings(Connector connector)
        {
            return ProductsSourceVM.GetFormattedConnectionStrings(connector);
        }

        /// <summary>
        /// The item as a sequence of one.
        /// </summary>
        public static IEnumerable<T> Yield<T>(this T item)
        {
            yield return item;
        }

        /// <summary>
        /// True when the sequence has no items.
        /// </summary>
        public static bool IsEmpty<T>(this IEnumerable<T> items)
        {
            return !items.Any();
        }
    }
}
