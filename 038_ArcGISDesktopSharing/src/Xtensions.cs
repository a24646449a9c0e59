using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Sharing
{
    /// <summary>
    /// Xtensions
    /// </summary>
    static class Xtensions
    {
        /// <summary>
        /// Convert a comma separated values string to string list
        /// </summary>
        /// <param name="xObj"></param>
        /// <returns></returns>
        public static List<string> CSVToList(this string xObj)
        {
            // Null and "" both give an empty list, so ListToCSV of that list round-trips to "".
            if (string.IsNullOrEmpty(xObj))
                return new List<string>();

            // Pieces are neither trimmed nor filtered: "a, b,,c" gives "a", " b", "" and "c".
            return xObj.Split(',').ToList();
        }

        /// <summary>
        /// Convert a string list to comma separated values string
        /// </summary>
        /// <param name="xObj"></param>
        /// <returns></returns>
        public static string ListToCSV(this List<string> xObj)
        {
            // A null list gives "", the same as an empty list, so converting back yields an empty
            // list rather than null.
            if (xObj == null)
                return string.Empty;
            return string.Join(",", xObj);
        }
    }
}
