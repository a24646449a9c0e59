/*
 * Hashes a CIM color from its Values array, so colors with equal component values get equal
 * hashes. Lengths 2, 4 and 5 use tuple hashing, and any other length folds the values together.
 */
using System;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Intelligence.Helpers
{
    internal static class ExtensionsForCIMColor
    {
        public static int GetMyHashCode(this CIMColor cimColor)
        {
            var vals = cimColor.Values;

            if (vals.Length == 2)
            {
                return (vals[0], vals[1]).GetHashCode();
            }

            if (vals.Length == 4)
            {
                return (vals[0], vals[1], vals[2], vals[3]).GetHashCode();
            }

            if (vals.Length == 5)
            {
                return (vals[0], vals[1], vals[2], vals[3], vals[4]).GetHashCode();
            }

            // Any other length, empty included, starts at 13, so values {a,b} give
            // (13*397+hash(a))*397+hash(b), wrapping silently on overflow.
            Int32 hashCode = 13;

            foreach (var v in vals)
            {
                hashCode = unchecked((hashCode * 397) + v.GetHashCode());
            }

            return hashCode;
        }
    }
}
