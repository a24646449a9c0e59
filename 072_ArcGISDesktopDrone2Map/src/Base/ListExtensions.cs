using System.Collections.Generic;

namespace ArcGIS.Desktop.Drone2Map.Base {
    /// <summary>
    /// Extension methods for IReadOnlyList{T} providing helper functionality for Drone2Map
    /// </summary>
    internal static class ListExtensions {

        /// <summary>
        /// Determines the index of a specific item in a read-only list
        /// </summary>
        /// <typeparam name="T">The type of elements in the collection</typeparam>
        /// <param name="self">The collection to search</param>
        /// <param name="elementToFind">The item to find</param>
        /// <returns>
        /// The zero-based index of the specified item if found; otherwise, -1
        /// </returns>
        /// <remarks>
        /// <para>
        /// This method performs a linear search through the collection, comparing
        /// elements with object.Equals.
        /// </para>
        /// </remarks>
        public static int IndexOf<T>(this IReadOnlyList<T> self, T elementToFind) {

            // Items are compared with object.Equals, so types that override Equals are matched by
            // value rather than by reference, and a null elementToFind matches the first null
            // item.
            int i = 0;
            foreach (T element in self) {
                if (object.Equals(element, elementToFind)) {
                    return i;
                }

                i++;
            }

            // Returns -1 both for an empty list and when no item matches.
            return -1;
        }
    }
}
