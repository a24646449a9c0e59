using System;
using System.Collections.Generic;
namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives
{
    /// <summary>
    /// Represents a comparer that sorts enumeration values based on their name.
    /// </summary>
    /// <threadsafety static="true" instance="false" />
    public class EnumValueNameSortComparer : IComparer<Enum>
    {
        /// <summary>
        /// One shared instance is enough because the comparer holds no state.
        /// </summary>
        private static readonly EnumValueNameSortComparer instance = new EnumValueNameSortComparer();

        /// <summary>
        /// Compares two enumeration values.
        /// </summary>
        /// <param name="x">The first instance to compare.</param>
        /// <param name="y">The second instance to compare.</param>
        /// <returns>A comparison of the specified values.</returns>
        public int Compare(Enum x, Enum y) {
            // If either value is null the result is 0, so null compares equal to every value.
            if ((x != null) && (y != null)) {
                var xName = Enum.GetName(x.GetType(), x);
                var yName = Enum.GetName(y.GetType(), y);
                // Comparison ignores case: "alpha" equals "Alpha". A value with no defined name,
                // such as combined flags, gets a null name and sorts before named values.
                return string.Compare(xName, yName, StringComparison.OrdinalIgnoreCase);
            }
            return 0;
        }

        /// <summary>
        /// Returns the singleton instance of the <see cref="EnumValueNameSortComparer" />.
        /// </summary>
        public static EnumValueNameSortComparer Instance {
            get { return instance; }
        }
    }
}
